/*
 * Builds the fixtures the tests share: an in-memory power supply model, and the XML text of a
 * model description file and of a system description file. The two files take optional parameters
 * that can break one part of each. Helpers make a unique temporary folder and write files into it.
 * The assembly attribute turns off parallel test runs, so tests that write into the shared
 * installed and user model folders never overlap with tests that load them.
 */
using System;
using System.IO;
using System.Linq;
using NationalInstruments.PinMapFramework.InstrumentLibrary.ATML;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NationalInstruments.PinMapFramework.InstrumentLibrary.Tests
{
    /// <summary>
    /// The model descriptions and description files the tests use.
    /// </summary>
    internal static class Descriptions
    {
        /// <summary>
        /// Used both as the model's uuid and as the system file's default modelUuid, so the two
        /// match unless a test passes another value. It is a const so that InlineData attributes
        /// can use it.
        /// </summary>
        public const string Uuid = "4a1f0c1e-0000-4000-8000-000000000001";

        /// <summary>
        /// {0} is the port name; these paths address a port on the model's own interface.
        /// </summary>
        private const string ModelPath = "/md:ModelDescription/hc:Interface/c:Ports/c:Port[@name='{0}']";
        /// <summary>
        /// {0} is the resource name and {1} the port name on that resource's interface.
        /// </summary>
        private const string ResourcePath = "/md:ModelDescription/md:Resources/md:ModelResource[@name='{0}']/hc:Interface/c:Ports/c:Port[@name='{1}']";

        /// <summary>
        /// A power supply with one property of each class. The networks join CH0 to Channel0's HI, and
        /// that port to Channel1's LO; CH1 reaches Channel1's HI; CH2 is not connected.
        /// </summary>
        public static ModelDescription PowerSupply(params string[] extraNetworkPaths)
        {
            // Voltage Level must satisfy both limits, from -10 to 10 inclusive, because the pair
            // is joined with AND, and Aperture must be above 0. Channel1 has ports but no
            // properties. Any extra paths are added to the CH1 network and so join CH1 and
            // Channel1's HI.
            return new ModelDescription
            {
                name = "DCPower2", version = "1.0", uuid = Uuid, category = "Power", subcategory = "SMU",
                Identification = new Identification { designator = "SMU", ModelName = "DCPower2" },
                Interface = Ports("CH0", "CH1", "CH2"),
                Properties = new PropertyItem[]
                {
                    new RealProperty { name = "Voltage Level", value = "0", Limits = new Limit { Item = new LimitPair
                    {
                        @operator = LogicalOperator.AND,
                        Limit = new[] { Single(ComparisonOperator.GE, -10), Single(ComparisonOperator.LE, 10) },
                    } } },
                    new EnumProperty { name = "Sense", value = "Local", EnumElements = new[]
                        { new EnumElement { text = "Local", value = 0 }, new EnumElement { text = "Remote", value = 1 } } },
                    new BoolProperty { name = "Output Enabled", value = "False" },
                    new FileProperty { name = "Calibration", value = "/cal/smu.cal", FileExtensionElements = new[]
                        { new FileExtensionElement { extension = "*.cal", description = "Calibration" } } },
                    new PortListProperty { name = "Pins", value = "", Ports = new[]
                        { new Port { name = "CH0" }, new Port { name = "CH1" }, new Port { name = "CH2" } } },
                    new StringProperty { name = "Driver", use = useSelection.Internal, value = "dcpower" },
                },
                Resources = new ModelDescriptionResources { ModelResource = new[]
                {
                    new ModelResourceItem { name = "Channel0", ResourceName = "SMU1/0", Interface = Ports("HI", "LO"), Properties = new PropertyItem[]
                    {
                        new IntProperty { name = "Aperture", use = useSelection.Optional, value = "1", @default = "1",
                            Limits = Single(ComparisonOperator.GT, 0) },
                        new StringProperty { name = "Label", value = "A", RegularExpression = new RegularExpression
                            { Value = "^[A-Z]+$", validationDescription = "capital letters" } },
                    } },
                    new ModelResourceItem { name = "Channel1", ResourceName = "SMU1/1", Interface = Ports("HI", "LO") },
                } },
                NetworkList = new[]
                {
                    Network(string.Format(ModelPath, "CH0"), string.Format(ResourcePath, "Channel0", "HI")),
                    Network(string.Format(ResourcePath, "Channel0", "HI"), string.Format(ResourcePath, "Channel1", "LO")),
                    Network(new[] { string.Format(ModelPath, "CH1"), string.Format(ResourcePath, "Channel1", "HI") }.Concat(extraNetworkPaths).ToArray()),
                },
            };
        }

        private static Interface Ports(params string[] names)
        {
            // One Port per name, in the given order, with only the name set.
            return new Interface { Ports = names.Select(name => new Port { name = name }).ToArray() };
        }

        private static Limit Single(ComparisonOperator comparator, double value)
        {
            // Wraps a single comparison in a Limit, e.g. GT 0 for Aperture.
            return new Limit { Item = new SingleLimit { comparator = comparator, value = value } };
        }

        private static Network Network(params string[] paths)
        {
            // Every path becomes one node of the same network, so all the given ports are joined.
            return new Network { Node = paths.Select(path => new NetworkNode { Path = new NetworkNodePath { Value = path } }).ToArray() };
        }

        /// <summary>
        /// A model description file in the format of shared/formats.md.
        /// </summary>
        public static string ModelFile(string name = "Model", string modelName = "DCPower2", string version = "1.0",
            string schemaVersion = "2.10", string extraProperty = "")
        {
            // Unlike PowerSupply, this file has only CH0 and CH1, only the Channel0 resource and a
            // single network joining CH0 to Channel0's HI. The name parameter fills only the name
            // attribute, while modelName fills Identification/ModelName. extraProperty is pasted
            // verbatim after the Driver property, so it can add a property or break the XML.
            return $@"<?xml version=""1.0"" encoding=""utf-8""?>
<ModelDescription xmlns=""http://www.ni.com/TestStand/SemiconductorModule/ModelDescription.xsd"" xmlns:c=""urn:IEEE-1671:2010:Common""
    xmlns:hc=""urn:IEEE-1671:2010:HardwareCommon"" xmlns:ce=""http://www.ni.com/TestStand/SemiconductorModule/CommonExtension.xsd""
    xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" name=""{name}"" version=""{version}"" uuid=""{Uuid}""
    category=""Power"" subcategory=""SMU"" schemaVersion=""{schemaVersion}"">
  <c:Identification designator=""SMU""><c:ModelName>{modelName}</c:ModelName></c:Identification>
  <hc:Interface><c:Ports><c:Port name=""CH0""/><c:Port name=""CH1""/></c:Ports></hc:Interface>
  <Properties>
    <Property xsi:type=""ce:RealProperty"" name=""Voltage Level"" use=""Required"" value=""0"" default=""0"">
      <ce:Limits><c:LimitPair operator=""AND"">
        <c:Limit><c:SingleLimit comparator=""GE"" value=""-10""/></c:Limit>
        <c:Limit><c:SingleLimit comparator=""LE"" value=""10""/></c:Limit>
      </c:LimitPair></ce:Limits>
    </Property>
    <Property xsi:type=""ce:EnumProperty"" name=""Sense"" value=""Local"">
      <ce:EnumElements><ce:EnumElement text=""Local"" value=""0""/><ce:EnumElement text=""Remote"" value=""1""/></ce:EnumElements>
    </Property>
    <Property xsi:type=""ce:StringProperty"" name=""Driver"" use=""Internal"" value=""dcpower""/>{extraProperty}
  </Properties>
  <Resources>
    <ModelResource name=""Channel0"">
      <ResourceName>SMU1/0</ResourceName>
      <hc:Interface><c:Ports><c:Port name=""HI""/><c:Port name=""LO""/></c:Ports></hc:Interface>
      <Properties>
        <Property xsi:type=""ce:IntProperty"" name=""Aperture"" use=""Optional"" value=""1"" default=""1"">
          <ce:Limits><c:SingleLimit comparator=""GT"" value=""0""/></ce:Limits>
        </Property>
      </Properties>
    </ModelResource>
  </Resources>
  <NetworkList>
    <Network>
      <Node><Path>/md:ModelDescription/hc:Interface/c:Ports/c:Port[@name='CH0']</Path></Node>
      <Node><Path>/md:ModelDescription/md:Resources/md:ModelResource[@name='Channel0']/hc:Interface/c:Ports/c:Port[@name='HI']</Path></Node>
    </Network>
  </NetworkList>
</ModelDescription>";
        }

        /// <summary>
        /// A system description file with one instrument of the model in <see cref="ModelFile"/>.
        /// </summary>
        public static string SystemFile(string instrument = "SMU1", string modelName = "DCPower2", string uuid = Uuid,
            string owner = "Channel0", string property = "Resource Name", string port = "CH0", string extraInstrument = "")
        {
            // The first PropertyList always sets Voltage Level on DCPower2. The owner, property
            // and port parameters shape the second list and the alias, and extraInstrument is
            // pasted after the closing Instrument tag, e.g. to name SMU1 twice.
            return $@"<?xml version=""1.0"" encoding=""utf-8""?>
<SystemDescription xmlns=""http://www.ni.com/TestStand/SemiconductorModule/SystemDescription.xsd"">
  <Instruments>
    <Instrument instrumentName=""{instrument}"" modelName=""{modelName}"" modelUuid=""{uuid}"">
      <Properties>
        <PropertyList owner=""DCPower2""><ConfiguredProperty name=""Voltage Level"" value=""2.5""/></PropertyList>
        <PropertyList owner=""{owner}""><ConfiguredProperty name=""{property}"" value=""PXI1Slot2/0""/></PropertyList>
      </Properties>
      <Ports><Port instrumentPort=""{port}"" portAlias=""VDD""/></Ports>
    </Instrument>{extraInstrument}
  </Instruments>
</SystemDescription>";
        }

        /// <summary>
        /// Makes a new empty folder for a test's files.
        /// </summary>
        public static string NewFolder()
        {
            // A GUID in N format gives a new folder name on every call, under one shared folder in
            // the system temporary directory.
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "InstrumentLibraryTests", Guid.NewGuid().ToString("N"))).FullName;
        }

        /// <summary>
        /// Writes a file into a folder and returns its path.
        /// </summary>
        public static string Write(string folder, string fileName, string text)
        {
            string path = Path.Combine(folder, fileName);
            // Creates the folder when it is missing, so tests can write into directories that
            // don't exist yet, such as the installed and user model folders.
            Directory.CreateDirectory(folder);
            // Overwrites any file already at that path.
            File.WriteAllText(path, text);
            return path;
        }
    }
}
