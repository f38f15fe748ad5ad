/*
 * Tests drive a model library and the instrument library built on it through their public calls,
 * with every test starting from one power-supply model named DCPower2 with ports CH0 to CH2.
 * Models are added from descriptions, and instruments are then created, looked up, configured and
 * removed by name against those models. Configuration goes through IInstrumentConfigure and reads
 * go through IInstrumentConsumer, both reached by casting the same instrument object. xUnit builds
 * a new class instance per test, so each test starts with a fresh model and instrument library and
 * no instruments.
 */
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.PinMapFramework.InstrumentLibrary.ATML;
using NationalInstruments.PinMapFramework.InstrumentLibrary.Utilities;
using Xunit;

namespace NationalInstruments.PinMapFramework.InstrumentLibrary.Tests
{
    /// <summary>
    /// Models added as descriptions, and the instruments made from them, as a caller joins them.
    /// </summary>
    public class InstrumentLibraryTests
    {
        /// <summary>
        /// The instrument library below is built on this model library, so the model must be added
        /// before that library is constructed.
        /// </summary>
        private readonly ModelLibrary mModels = new ModelLibrary();
        private readonly InstrumentLibrary mInstruments;

        public InstrumentLibraryTests()
        {
            mModels.TryAddModel(Descriptions.PowerSupply());
            mInstruments = new InstrumentLibrary(mModels);
        }

        /// <summary>
        /// Fails the test if no instrument has this name. If the instrument does not implement T,
        /// the cast throws an InvalidCastException instead.
        /// </summary>
        private T GetInstrument<T>(string name)
        {
            Assert.True(mInstruments.TryGetInstrument(name, out IInstrument instrument));
            return (T)instrument;
        }

        [Fact]
        public void AddedModelIsListedWithItsDescription()
        {
            // Adding a second copy with a different name field still succeeds, yet only DCPower2
            // is listed, so that field does not set the listed model name.
            ModelDescription renamed = Descriptions.PowerSupply();
            renamed.name = "Renamed";
            Assert.True(mModels.TryAddModel(renamed));
            Assert.Contains("DCPower2", mModels.GetModelList());
            Assert.DoesNotContain("Renamed", mModels.GetModelList());
            Assert.Equal("SMU", mModels.GetModelDesignator("DCPower2"));
            // Model lookups ignore case: "dcpower2" finds DCPower2.
            mModels.GetModelCategory("dcpower2", out string category, out string subcategory);
            Assert.Equal(("Power", "SMU"), (category, subcategory));
            Assert.Equal(new[] { "CH0", "CH1", "CH2" }, mModels.GetModelPortNames("DCPower2"));

            PropertyItemList[] userProperties = mModels.GetModelUserProperties("DCPower2");
            // The model's own list comes first, then one list per resource. The Driver entry is
            // not among the model-level user properties.
            Assert.Equal(new[] { "DCPower2", "Channel0", "Channel1" }, userProperties.Select(list => list.Name));
            Assert.DoesNotContain(userProperties[0].Properties.Cast<PropertyItem>(), property => property.Name == "Driver");
            PropertyItem resourceName = (PropertyItem)userProperties[1].Properties[0];
            Assert.Equal(("Resource Name", "SMU1/0"), (resourceName.Name, resourceName.StringValue));
            // A second call must give lists that compare equal and collapse to one HashSet entry.
            PropertyItemList[] again = mModels.GetModelUserProperties("DCPower2");
            Assert.True(userProperties[0] == again[0]);
            Assert.Single(new HashSet<PropertyItemList> { userProperties[0], again[0] });

            var error = Assert.Throws<InstrumentLibraryException>(() => mModels.GetModelDesignator("DMM"));
            Assert.Contains("DMM", error.Message);
        }

        [Fact]
        public void InstrumentsAreCreatedOnceByNameAndRemoved()
        {
            Instrument instrument = mInstruments.CreateInstrument("DCPower2", "SMU1");
            // Instrument names ignore case for lookup and for duplicates, but the name keeps the
            // spelling it was created with.
            Assert.Same(instrument, mInstruments["smu1"]);
            Assert.Throws<InstrumentLibraryException>(() => mInstruments.CreateInstrument("DCPower2", "smu1"));
            Assert.Equal(new[] { "SMU1" }, mInstruments.GetInstrumentNames());

            // After removal, both lookup and a second removal throw instead of failing quietly.
            mInstruments.RemoveInstrument("SMU1");
            Assert.Empty(mInstruments.GetInstrumentNames());
            Assert.Throws<InstrumentLibraryException>(() => mInstruments["SMU1"]);
            Assert.Throws<InstrumentLibraryException>(() => mInstruments.RemoveInstrument("SMU1"));
        }

        /// <summary>
        /// Each row sets a good value, reads back its normalised form, then tries a bad one. For
        /// example, "remote" is kept as "Remote" and "TRUE" as "True", while 11 volts and an
        /// aperture of 0 are refused. A null owner means the property belongs to the instrument,
        /// not to a resource.
        /// </summary>
        [Theory]
        [InlineData(null, "Voltage Level", "2.5", "2.5", "11")]
        [InlineData("Channel0", "Aperture", "5", "5", "0")]
        [InlineData(null, "Sense", "remote", "Remote", "Floating")]
        [InlineData(null, "Output Enabled", "TRUE", "True", "maybe")]
        [InlineData(null, "Calibration", "/cal/new.cal", "/cal/new.cal", "/cal/new.txt")]
        [InlineData(null, "Calibration", "/cal/new.cal", "/cal/new.cal", "cal/new.cal")]
        [InlineData("Channel0", "Label", "ABC", "ABC", "abc")]
        [InlineData(null, "Pins", "CH0:1", "CH0:1", "CH0:3")]
        public void PropertyKeepsAGoodValueAndRefusesABadOne(string owner, string property, string good, string kept, string bad)
        {
            mInstruments.CreateInstrument("DCPower2", "SMU1");
            var configure = GetInstrument<IInstrumentConfigure>("SMU1");
            var instrument = mInstruments["SMU1"];

            Assert.True(configure.TrySetPropertyValue(owner, property, good));
            Assert.True(instrument.TryGetPropertyValue(owner, property, out string value));
            Assert.Equal(kept, value);

            // The Try form reports failure with false. The throwing form raises a validation
            // exception that carries the property name and the rejected value.
            Assert.False(configure.TrySetPropertyValue(owner, property, bad));
            var error = Assert.ThrowsAny<InstrumentLibraryPropertyValidationException>(() => configure.SetPropertyValue(owner, property, bad));
            Assert.Equal((property, bad), (error.PropertyName, error.Value));
            Assert.Contains(property, error.Message);
            // A refused value must leave the earlier good value in place.
            instrument.TryGetPropertyValue(owner, property, out value);
            Assert.Equal(kept, value);
        }

        [Fact]
        public void OptionalPropertyTakesItsDefaultAndPortListReplacesPortNames()
        {
            mInstruments.CreateInstrument("DCPower2", "SMU1");
            var configure = GetInstrument<IInstrumentConfigure>("SMU1");
            var instrument = mInstruments["SMU1"];

            configure.SetPropertyValue("Channel0", "Aperture", "5");
            // A whitespace value clears the property back to its default of "1". Owner and
            // property names ignore case here.
            configure.SetPropertyValue("channel0", "aperture", " ");
            instrument.TryGetPropertyValue("Channel0", "Aperture", out string aperture);
            Assert.Equal("1", aperture);

            // Pins narrows this instrument's ports to CH0 and CH1, while the model keeps all three
            // ports.
            configure.SetPropertyValue(null, "Pins", "CH0:1");
            Assert.Equal(new[] { "CH0", "CH1" }, instrument.GetPortNames());
            Assert.Equal(new[] { "CH0", "CH1", "CH2" }, mModels.GetModelPortNames("DCPower2"));

            // Aperture exists only on a resource, so setting it at instrument level throws. An
            // unknown resource also throws.
            Assert.Throws<InstrumentLibraryException>(() => configure.SetPropertyValue(null, "Aperture", "5"));
            Assert.Throws<InstrumentLibraryException>(() => configure.SetPropertyValue("Channel9", "Aperture", "5"));
        }

        [Fact]
        public void ConsumerReadsResourcesAndConnectedResourcePorts()
        {
            mInstruments.CreateInstrument("DCPower2", "SMU1");
            var consumer = GetInstrument<IInstrumentConsumer>("SMU1");

            Assert.Equal("SMU1/0", consumer.GetResourceName("Channel0"));
            Assert.Equal(new[] { "Resource Name", "Aperture", "Label" },
                consumer.GetPropertiesForResourceName("SMU1/0").Select(property => property.Name));
            Assert.Throws<InstrumentLibraryException>(() => consumer.GetPropertiesForResourceName("SMU9/0"));

            // The two out arrays run in parallel: CH0 reaches Channel0 at HI and Channel1 at LO.
            consumer.GetModelResourcesConnectedToInstrumentPort("CH0", out string[] resources, out string[] ports);
            Assert.Equal(new[] { "Channel0", "Channel1" }, resources);
            Assert.Equal(new[] { "HI", "LO" }, ports);
            consumer.GetModelResourcesConnectedToInstrumentPort("CH1", out resources, out ports);
            Assert.Equal(new[] { "Channel1" }, resources);
            Assert.Equal(new[] { "HI" }, ports);

            // CH2 is a port of the model with no resource connected to it, so the lookup throws
            // and names the port.
            var error = Assert.Throws<InstrumentLibraryException>(() => consumer.GetModelResourcesConnectedToInstrumentPort("CH2", out _, out _));
            Assert.Contains("CH2", error.Message);
        }

        [Fact]
        public void ModelWithUnknownNetworkPortsHasErrorsAndMakesNoInstrument()
        {
            var models = new ModelLibrary();
            // Each path names a port, a resource or a resource port the model does not declare:
            // CH9, Channel9, and XX on Channel0.
            ModelDescription description = Descriptions.PowerSupply(
                "/md:ModelDescription/hc:Interface/c:Ports/c:Port[@name='CH9']",
                "/md:ModelDescription/md:Resources/md:ModelResource[@name='Channel9']/hc:Interface/c:Ports/c:Port[@name='HI']",
                "/md:ModelDescription/md:Resources/md:ModelResource[@name='Channel0']/hc:Interface/c:Ports/c:Port[@name='XX']");
            models.TryAddModel(description);

            // All three problems are gathered into one error entry rather than one entry per
            // problem. The TryAddModel result itself is not checked.
            string errors = Assert.Single(models.GetErrorList());
            Assert.Contains("'CH9'", errors);
            Assert.Contains("'Channel9'", errors);
            Assert.Contains("'XX'", errors);
            // The faulty model can still be named, but creating an instrument from it throws with
            // the problem in the message.
            var error = Assert.Throws<InstrumentLibraryException>(() => new InstrumentLibrary(models).CreateInstrument("DCPower2", "SMU1"));
            Assert.Contains("'CH9'", error.Message);
        }
    }
}
