/*
 * Tests that model and system description files on disk load into the libraries, that broken files
 * are reported rather than dropped, and that saved descriptions read back unchanged. Each test
 * instance gets its own temporary folder, which is filled through Descriptions and deleted by
 * Dispose. The precedence test instead writes into the shared installed and user directories and
 * cleans up in its finally block. The FileStream alias picks the library's own stream class over
 * the one in System.IO.
 */
using System;
using System.IO;
using NationalInstruments.PinMapFramework.InstrumentLibrary.ATML;
using NationalInstruments.PinMapFramework.InstrumentLibrary.ATML.SysDescription;
using NationalInstruments.PinMapFramework.InstrumentLibrary.Utilities;
using Xunit;
using FileStream = NationalInstruments.PinMapFramework.InstrumentLibrary.Utilities.FileStream;

namespace NationalInstruments.PinMapFramework.InstrumentLibrary.Tests
{
    /// <summary>
    /// Model and system description files read through the embedded schemas.
    /// </summary>
    public class DescriptionFileTests : IDisposable
    {
        /// <summary>
        /// A fresh folder for every test, since xUnit creates a new class instance for each test.
        /// </summary>
        private readonly string mFolder = Descriptions.NewFolder();

        public void Dispose() => Directory.Delete(mFolder, true);

        /// <summary>
        /// Writes each name and text pair into the test folder, then builds a ModelLibrary over
        /// that folder alone.
        /// </summary>
        private ModelLibrary LoadModels(params (string FileName, string Text)[] files)
        {
            foreach (var file in files)
                Descriptions.Write(mFolder, file.FileName, file.Text);
            return new ModelLibrary(mFolder);
        }

        [Fact]
        public void ModelFileLoadsWithItsDescription()
        {
            // The file is called Power.xml and its name attribute says Other, yet the model is
            // listed as DCPower2, the ModelName in its Identification.
            ModelLibrary models = LoadModels(("Power.xml", Descriptions.ModelFile(name: "Other")));

            Assert.Empty(models.GetErrorList());
            Assert.Equal(new[] { "DCPower2" }, models.GetModelList());
            Model model = models.GetModel("DCPower2");
            Assert.Equal(("SMU", "Power", "SMU", Descriptions.Uuid, "1.0"),
                (model.Designator, model.Category, model.Subcategory, model.Uuid, model.Version));
            Assert.Equal(new[] { "CH0", "CH1" }, model.GetPortNames());
            Assert.True(model.TryGetProperty("Channel0", "Aperture", out IPropertyItem aperture));
            Assert.Equal("1", aperture.StringValue);

            // The file's single network joins CH0 to Channel0's HI, so that is the only connection
            // found.
            var instrument = new InstrumentLibrary(models).CreateInstrument("DCPower2", "SMU1");
            instrument.GetModelResourcesConnectedToInstrumentPort("CH0", out string[] resources, out string[] ports);
            Assert.Equal(new[] { "Channel0" }, resources);
            Assert.Equal(new[] { "HI" }, ports);
        }

        /// <summary>
        /// Each row breaks the file in one way. A RealProperty with only a value gives an error
        /// quoting a line. Schema version 3.00 is refused by its value. A truncated Property makes
        /// Broken.xml unreadable, so the model is listed under its file name.
        /// </summary>
        [Theory]
        [InlineData("Power.xml", "DCPower2", "Line ", "<Property xsi:type=\"ce:RealProperty\" value=\"1\"/>", "2.10")]
        [InlineData("Power.xml", "DCPower2", "'3.00'", "", "3.00")]
        [InlineData("Broken.xml", "Broken", "Broken.xml:", "<Property", "2.10")]
        public void BrokenModelFileIsListedWithItsErrors(string fileName, string listedName, string error, string extraProperty, string schemaVersion)
        {
            ModelLibrary models = LoadModels((fileName, Descriptions.ModelFile(schemaVersion: schemaVersion, extraProperty: extraProperty)));

            Assert.Equal(new[] { listedName }, models.GetModelList());
            Assert.Contains(error, Assert.Single(models.GetErrorList()));
            Assert.Throws<InstrumentLibraryException>(() => new InstrumentLibrary(models).CreateInstrument(listedName, "SMU1"));
        }

        [Fact]
        public void HigherInstalledVersionWinsAndUserModelReplacesIt()
        {
            // These are the shared installed and user folders that the parameterless ModelLibrary
            // loads from, not the test folder.
            string installed = InstrumentLibraryConstants.InstalledModelDescriptionDirectory;
            string user = InstrumentLibraryConstants.UserModelDescriptionDirectory;
            try
            {
                Descriptions.Write(installed, "New.xml", Descriptions.ModelFile(modelName: "Precedence", version: "2.0"));
                Descriptions.Write(installed, "Old.xml", Descriptions.ModelFile(modelName: "Precedence", version: "1.5"));
                // Two installed files describe one model, and the one with version 2.0 is kept
                // over 1.5.
                Assert.Equal("2.0", new ModelLibrary().GetModel("Precedence").Version);

                Descriptions.Write(user, "Mine.xml", Descriptions.ModelFile(modelName: "Precedence", version: "0.1"));
                // A user file takes precedence over installed ones even with the lower version
                // 0.1.
                Assert.Equal("0.1", new ModelLibrary().GetModel("Precedence").Version);
            }
            finally
            {
                Directory.Delete("National Instruments", true);
            }
        }

        [Fact]
        public void SystemDescriptionPresetsItsInstruments()
        {
            ModelLibrary models = LoadModels(("Power.xml", Descriptions.ModelFile()));
            // The system file is written into the test folder, and its path is handed to
            // SystemLibrary along with the models it checks against.
            var system = new SystemLibrary(models, Descriptions.Write(mFolder, "SystemDescription.xml", Descriptions.SystemFile()));
            var instruments = new InstrumentLibrary(models, system);

            Assert.False(system.ContainsErrors);
            Instrument preset = instruments.CreateInstrument("DCPower2", "SMU1");
            // A null owner reads a model-level property; 2.5 comes from the DCPower2 property list
            // in the system file.
            Assert.True(preset.TryGetPropertyValue(null, "Voltage Level", out string voltage));
            Assert.Equal("2.5", voltage);
            Assert.Equal("PXI1Slot2/0", preset.GetResourceName("Channel0"));
            // The alias VDD replaces CH0 in place and keeps the port order, while SMU2, absent
            // from the file, keeps the model's own names.
            Assert.Equal(new[] { "VDD", "CH1" }, preset.GetPortNames());
            Assert.Equal(new[] { "CH0", "CH1" }, instruments.CreateInstrument("DCPower2", "SMU2").GetPortNames());

            Assert.False(new SystemLibrary(models, "").ContainsErrors);
        }

        /// <summary>
        /// Each row spoils one part of SMU1's entry or adds a second SMU1; the expected text is
        /// what the single error message must contain.
        /// </summary>
        [Theory]
        [InlineData("DMM", Descriptions.Uuid, "Channel0", "Resource Name", "CH0", "", "'DMM'")]
        [InlineData("DCPower2", "0000", "Channel0", "Resource Name", "CH0", "", "'0000'")]
        [InlineData("DCPower2", Descriptions.Uuid, "Channel9", "Resource Name", "CH0", "", "'Channel9'")]
        [InlineData("DCPower2", Descriptions.Uuid, "Channel0", "Gain", "CH0", "", "'Gain'")]
        [InlineData("DCPower2", Descriptions.Uuid, "Channel0", "Resource Name", "CH9", "", "'CH9'")]
        [InlineData("DCPower2", Descriptions.Uuid, "Channel0", "Resource Name", "CH0", "<Instrument instrumentName=\"SMU1\" modelName=\"DCPower2\"/>", "more than once")]
        public void SystemDescriptionErrorsStopInstruments(string modelName, string uuid, string owner, string property, string port, string extraInstrument, string error)
        {
            ModelLibrary models = LoadModels(("Power.xml", Descriptions.ModelFile()));
            string file = Descriptions.Write(mFolder, "SystemDescription.xml", Descriptions.SystemFile(
                modelName: modelName, uuid: uuid, owner: owner, property: property, port: port, extraInstrument: extraInstrument));
            var system = new SystemLibrary(models, file);

            Assert.True(system.ContainsErrors);
            Assert.Contains(error, Assert.Single(system.GetErrorList()));
            // SMU2 is not in the file at all, yet creating it still fails with the same message,
            // so any system error blocks every instrument.
            var refused = Assert.Throws<InstrumentLibraryException>(() => new InstrumentLibrary(models, system).CreateInstrument("DCPower2", "SMU2"));
            Assert.Contains(error, refused.Message);
        }

        [Fact]
        public void SavedDescriptionsLoadAgainThroughTheSchemas()
        {
            string modelFile = Path.Combine(mFolder, "Model.xml");
            // Saving, loading and saving again must give identical text, so nothing from the first
            // save is lost in the serializer round trip.
            AtmlFileIO<ModelDescription>.SaveToXml(modelFile, Descriptions.PowerSupply(), new FileStream());
            string saved = File.ReadAllText(modelFile);
            AtmlFileIO<ModelDescription>.SaveToXml(modelFile, AtmlFileIO<ModelDescription>.LoadFromXml(modelFile, new FileStream()), new FileStream());
            Assert.Equal(saved, File.ReadAllText(modelFile));

            string systemFile = Descriptions.Write(mFolder, "System.xml", Descriptions.SystemFile());
            SystemDescription system = AtmlFileIO<SystemDescription>.LoadFromXml(systemFile, new FileStream());
            AtmlFileIO<SystemDescription>.SaveToXml(systemFile, system, new FileStream());
            system = AtmlFileIO<SystemDescription>.LoadFromXml(systemFile, new FileStream());
            // After a save and reload, the owners keep their order and the port alias survives.
            Assert.Equal(new[] { "DCPower2", "Channel0" }, system.Instruments[0].GetPropertyOwnerList());
            Assert.Equal("VDD", system.Instruments[0].PortAliases[0].portAlias);
        }
    }
}
