/*
 * Classes that the XML serializer maps to and from a model description document: a model's
 * identification, its ports, its properties, its resources with their own ports and properties,
 * and the networks that join ports by path. Each class keeps one private field per element or
 * attribute behind a plain property, and the serializer attributes name the element, attribute and
 * XML namespace. A few helper methods read port and resource names and treat null members as
 * empty. Copy clones a whole description by writing it to XML text and reading it back.
 */
namespace NationalInstruments.PinMapFramework.InstrumentLibrary.ATML
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Xml.Serialization;

    ///<remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ni.com/TestStand/SemiconductorModule/ModelDescription.xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.ni.com/TestStand/SemiconductorModule/ModelDescription.xsd", IsNullable=false)]
    public partial class ModelDescription
    {
        /// <summary>
        /// Holds the designator and the ModelName element. The tests list a model by ModelName, so
        /// a file whose name attribute says Other is still listed as DCPower2.
        /// </summary>
        private Identification identificationField;

        /// <summary>
        /// The model's own ports; GetPortNames reads their names from here.
        /// </summary>
        private Interface interfaceField;

        /// <summary>
        /// The model-level properties. Each entry is a derived property class, written in the file
        /// with an xsi:type attribute such as ce:RealProperty.
        /// </summary>
        private PropertyItem[] propertiesField;

        /// <summary>
        /// Wraps the ModelResource elements. It is null when the file has no Resources element, and
        /// the name helpers then report no resources.
        /// </summary>
        private ModelDescriptionResources resourcesField;

        /// <summary>
        /// Each Network lists node paths that are joined together; the tests find that CH0 reaches
        /// Channel0's HI because both paths share one network.
        /// </summary>
        private Network[] networkListField;

        /// <summary>
        /// The name attribute, kept separate from Identification.ModelName.
        /// </summary>
        private string nameField;

        /// <summary>
        /// Compared when several installed files describe the same model: the tests show 2.0 chosen
        /// over 1.5, while a user file replaces it even with 0.1.
        /// </summary>
        private string versionField;

        /// <summary>
        /// An instrument in a system description must carry the same value in modelUuid; the tests
        /// reject an instrument whose modelUuid is 0000.
        /// </summary>
        private string uuidField;

        /// <summary>
        /// The example program prints this together with subcategory as category/subcategory.
        /// </summary>
        private string categoryField;

        private string subcategoryField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="urn:IEEE-1671:2010:Common")]
        public Identification Identification
        {
            get
            {
                return this.identificationField;
            }
            set
            {
                this.identificationField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="urn:IEEE-1671:2010:HardwareCommon")]
        public Interface Interface
        {
            get
            {
                return this.interfaceField;
            }
            set
            {
                this.interfaceField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Property", IsNullable=false)]
        public PropertyItem[] Properties
        {
            get
            {
                return this.propertiesField;
            }
            set
            {
                this.propertiesField = value;
            }
        }

        /// <remarks/>
        public ModelDescriptionResources Resources
        {
            get
            {
                return this.resourcesField;
            }
            set
            {
                this.resourcesField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public Network[] NetworkList
        {
            get
            {
                return this.networkListField;
            }
            set
            {
                this.networkListField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string version
        {
            get
            {
                return this.versionField;
            }
            set
            {
                this.versionField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string uuid
        {
            get
            {
                return this.uuidField;
            }
            set
            {
                this.uuidField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string category
        {
            get
            {
                return this.categoryField;
            }
            set
            {
                this.categoryField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string subcategory
        {
            get
            {
                return this.subcategoryField;
            }
            set
            {
                this.subcategoryField = value;
            }
        }

        /// <summary>
        /// Gets the names of the model's interface ports.
        /// </summary>
        /// <returns>An array of port names, empty when the model has no ports.</returns>
        public string[] GetPortNames() { return Interface.GetPortNames(this.Interface); }

        /// <summary>
        /// Gets the names of the model's resources.
        /// </summary>
        /// <returns>An array of resource names, empty when the model has no resources.</returns>
        public string[] GetModelResourceNames()
        {
            // Any null link in Resources or ModelResource yields an empty array. Otherwise the
            // names keep file order, and duplicates are kept.
            return this.Resources?.ModelResource?.Select(resource => resource.name).ToArray() ?? Array.Empty<string>();
        }

        /// <summary>
        /// Gets the names of the interface ports of a model resource.
        /// </summary>
        /// <param name="resourceName">The name of the model resource</param>
        /// <returns>An array of port names, empty when there is no such resource or it has no ports.</returns>
        public string[] GetResourcePortNames(string resourceName)
        {
            // Matches with string ==, so the comparison is ordinal and case-sensitive, unlike
            // NameEquals. When several resources share a name, the first one wins.
            ModelResourceItem resource = this.Resources?.ModelResource?.FirstOrDefault(item => item.name == resourceName);
            // An unknown name leaves resource null, which reaches GetPortNames as a null interface
            // and so returns an empty array.
            return Interface.GetPortNames(resource?.Interface);
        }

        /// <summary>
        /// Creates a deep copy of this object
        /// </summary>
        /// <returns></returns>
        public ModelDescription Copy()
        {
            // The copy goes through XML text rather than member by member, so it shares no objects
            // with this instance and keeps only what the serializer writes.
            XmlSerializer serializer = new XmlSerializer(typeof(ModelDescription));
            using (StringWriter writer = new StringWriter())
            {
                // Serialization must finish first, because the reader is built from the complete
                // string.
                serializer.Serialize(writer, this);
                using (StringReader reader = new StringReader(writer.ToString()))
                {
                    return (ModelDescription)serializer.Deserialize(reader);
                }
            }
        }
    }

    ///<remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:IEEE-1671:2010:Common")]
    public partial class Identification
    {
        /// <summary>
        /// Read from the ModelName child element, in the common namespace set on the type.
        /// </summary>
        private string modelNameField;

        /// <summary>
        /// An attribute of Identification, e.g. SMU for the test model.
        /// </summary>
        private string designatorField;

        /// <remarks/>
        public string ModelName
        {
            get
            {
                return this.modelNameField;
            }
            set
            {
                this.modelNameField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string designator
        {
            get
            {
                return this.designatorField;
            }
            set
            {
                this.designatorField = value;
            }
        }
    }

    ///<remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:IEEE-1671:2010:HardwareCommon")]
    public partial class Interface
    {
        /// <summary>
        /// Wrapped in a Ports element in the common namespace, with one Port element per item.
        /// </summary>
        private Port[] portsField;

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Namespace="urn:IEEE-1671:2010:Common")]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public Port[] Ports
        {
            get
            {
                return this.portsField;
            }
            set
            {
                this.portsField = value;
            }
        }

        /// <summary>
        /// Gets the names of the ports of an interface.
        /// </summary>
        /// <param name="portInterface">The interface; may be null</param>
        /// <returns>An array of port names, empty when there is no interface or it has no ports.</returns>
        internal static string[] GetPortNames(Interface portInterface)
        {
            // Shared by the model and its resources. A null interface or Ports array gives an
            // empty array, and a port without a name gives a null entry.
            return portInterface?.Ports?.Select(port => port.name).ToArray() ?? Array.Empty<string>();
        }
    }

    ///<remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:IEEE-1671:2010:Common")]
    public partial class Port
    {
        /// <summary>
        /// Set for ports in model interfaces and in port list properties.
        /// </summary>
        private string nameField;

        /// <summary>
        /// Used by instruments in a system description, which reach this class through the
        /// enclosing namespace; names a model port, e.g. CH0.
        /// </summary>
        private string instrumentPortField;

        /// <summary>
        /// The name an instrument gives to that port; in the tests, CH0 is listed as VDD once it is
        /// aliased.
        /// </summary>
        private string portAliasField;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string instrumentPort
        {
            get
            {
                return this.instrumentPortField;
            }
            set
            {
                this.instrumentPortField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string portAlias
        {
            get
            {
                return this.portAliasField;
            }
            set
            {
                this.portAliasField = value;
            }
        }
    }

    ///<remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ni.com/TestStand/SemiconductorModule/ModelDescription.xsd")]
    public partial class ModelDescriptionResources
    {
        /// <summary>
        /// Each ModelResource element sits directly inside Resources, with no further wrapper
        /// element.
        /// </summary>
        private ModelResourceItem[] modelResourceField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ModelResource")]
        public ModelResourceItem[] ModelResource
        {
            get
            {
                return this.modelResourceField;
            }
            set
            {
                this.modelResourceField = value;
            }
        }
    }

    ///<remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ni.com/TestStand/SemiconductorModule/ModelDescription.xsd")]
    public partial class ModelResourceItem
    {
        /// <summary>
        /// The ResourceName child element, e.g. SMU1/0. It is separate from the name attribute,
        /// which identifies the resource within the model.
        /// </summary>
        private string resourceNameField;

        /// <summary>
        /// The resource's own ports, e.g. HI and LO, which network paths address under the
        /// resource's name.
        /// </summary>
        private Interface interfaceField;

        /// <summary>
        /// Properties owned by this resource; a system description sets them through a PropertyList
        /// whose owner is the resource name.
        /// </summary>
        private PropertyItem[] propertiesField;

        private string nameField;

        /// <remarks/>
        public string ResourceName
        {
            get
            {
                return this.resourceNameField;
            }
            set
            {
                this.resourceNameField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="urn:IEEE-1671:2010:HardwareCommon")]
        public Interface Interface
        {
            get
            {
                return this.interfaceField;
            }
            set
            {
                this.interfaceField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Property", IsNullable=false)]
        public PropertyItem[] Properties
        {
            get
            {
                return this.propertiesField;
            }
            set
            {
                this.propertiesField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        /// <summary>
        /// Returns true if the name of this resource equals the given name, ignoring case.
        /// </summary>
        /// <param name="resourceName">The name to compare</param>
        /// <returns></returns>
        public bool NameEquals(string resourceName) { return this.name.EqualsOrdinalIgnoreCase(resourceName); }
    }

    ///<remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ni.com/TestStand/SemiconductorModule/ModelDescription.xsd")]
    public partial class Network
    {
        /// <summary>
        /// Node elements sit directly inside Network, and every path listed in one network is
        /// joined to the others.
        /// </summary>
        private NetworkNode[] nodeField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Node")]
        public NetworkNode[] Node
        {
            get
            {
                return this.nodeField;
            }
            set
            {
                this.nodeField = value;
            }
        }
    }

    ///<remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ni.com/TestStand/SemiconductorModule/ModelDescription.xsd")]
    public partial class NetworkNode
    {
        /// <summary>
        /// One end of a network connection.
        /// </summary>
        private NetworkNodePath pathField;

        /// <remarks/>
        public NetworkNodePath Path
        {
            get
            {
                return this.pathField;
            }
            set
            {
                this.pathField = value;
            }
        }
    }

    ///<remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ni.com/TestStand/SemiconductorModule/ModelDescription.xsd")]
    public partial class NetworkNodePath
    {
        /// <summary>
        /// The element's text content, not an attribute.
        /// </summary>
        private string valueField;

        /// <summary>
        /// The path of a port, e.g. /md:ModelDescription/hc:Interface/c:Ports/c:Port[@name='CH0'].
        /// </summary>
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value
        {
            get
            {
                return this.valueField;
            }
            set
            {
                this.valueField = value;
            }
        }
    }
}
