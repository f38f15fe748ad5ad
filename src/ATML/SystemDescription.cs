/*
 * Classes that the XML serializer maps to and from a system description: a list of instruments,
 * each naming its model by name and uuid, giving configured property values grouped by owner and
 * giving aliases to model ports. The Port class comes from the enclosing model description
 * namespace. Two helpers on InstrumentData read the property lists and treat a missing Properties
 * element or ConfiguredProperty list as empty.
 */
namespace NationalInstruments.PinMapFramework.InstrumentLibrary.ATML.SysDescription
{
    using System;
    using System.Linq;
    using System.Xml.Serialization;

    ///<remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ni.com/TestStand/SemiconductorModule/SystemDescription.xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.ni.com/TestStand/SemiconductorModule/SystemDescription.xsd", IsNullable=false)]
    public partial class SystemDescription
    {
        /// <summary>
        /// One Instrument element per entry, inside the Instruments wrapper; the tests reject a
        /// file that names the same instrument twice.
        /// </summary>
        private InstrumentData[] instrumentsField;

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Instrument", IsNullable=false)]
        public InstrumentData[] Instruments
        {
            get
            {
                return this.instrumentsField;
            }
            set
            {
                this.instrumentsField = value;
            }
        }
    }

    ///<remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ni.com/TestStand/SemiconductorModule/SystemDescription.xsd")]
    public partial class InstrumentData
    {
        /// <summary>
        /// PropertyList elements inside a Properties wrapper; several lists may share an owner.
        /// </summary>
        private PropertyList[] propertiesField;

        /// <summary>
        /// Port elements inside a Ports wrapper, each pairing an instrumentPort with a portAlias.
        /// </summary>
        private Port[] portsField;

        /// <summary>
        /// Matched against the name an instrument is created with. An instrument missing from the
        /// file keeps its model's plain settings; for example, SMU2 keeps ports CH0 and CH1.
        /// </summary>
        private string instrumentNameField;

        /// <summary>
        /// Must name a loaded model; the tests reject DMM.
        /// </summary>
        private string modelNameField;

        /// <summary>
        /// Must equal the model's uuid attribute; otherwise the system description reports an
        /// error.
        /// </summary>
        private string modelUuidField;

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("PropertyList", IsNullable=false)]
        public PropertyList[] Properties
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

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string instrumentName
        {
            get
            {
                return this.instrumentNameField;
            }
            set
            {
                this.instrumentNameField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string modelName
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
        public string modelUuid
        {
            get
            {
                return this.modelUuidField;
            }
            set
            {
                this.modelUuidField = value;
            }
        }

        /// <summary>
        /// Gets the ports that the instrument gives aliases; empty when there are none.
        /// </summary>
        [XmlIgnore]
        public Port[] PortAliases { get { return this.Ports ?? Array.Empty<Port>(); } }

        /// <summary>
        /// Gets the owners (the model or its resources) whose properties the instrument configures.
        /// </summary>
        /// <returns>The owner names, each once.</returns>
        public string[] GetPropertyOwnerList()
        {
            // Owners are compared as exact strings and each appears once; lists for DCPower2,
            // Channel0 and Channel0 again give DCPower2 and Channel0.
            return (this.Properties ?? Array.Empty<PropertyList>()).Select(propertyList => propertyList.owner).Distinct().ToArray();
        }

        /// <summary>
        /// Gets the configured properties of an owner.
        /// </summary>
        /// <param name="owner">The model or resource name</param>
        /// <returns>The configured properties of every property list of that owner.</returns>
        public ConfiguredProperty[] GetConfiguredProperties(string owner)
        {
            // Every list whose owner equals the argument exactly adds its properties, in list
            // order. A list without ConfiguredProperty elements adds nothing, and an owner with no
            // list gives an empty array.
            return (this.Properties ?? Array.Empty<PropertyList>())
                .Where(propertyList => propertyList.owner == owner)
                .SelectMany(propertyList => propertyList.ConfiguredProperty ?? Array.Empty<ConfiguredProperty>())
                .ToArray();
        }
    }

    ///<remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ni.com/TestStand/SemiconductorModule/SystemDescription.xsd")]
    public partial class PropertyList
    {
        /// <summary>
        /// ConfiguredProperty elements sit directly inside PropertyList.
        /// </summary>
        private ConfiguredProperty[] configuredPropertyField;

        /// <summary>
        /// The model name for model-level properties or a resource name, e.g. DCPower2 or Channel0;
        /// the tests reject an unknown owner such as Channel9.
        /// </summary>
        private string ownerField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ConfiguredProperty")]
        public ConfiguredProperty[] ConfiguredProperty
        {
            get
            {
                return this.configuredPropertyField;
            }
            set
            {
                this.configuredPropertyField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string owner
        {
            get
            {
                return this.ownerField;
            }
            set
            {
                this.ownerField = value;
            }
        }
    }

    ///<remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ni.com/TestStand/SemiconductorModule/SystemDescription.xsd")]
    public partial class ConfiguredProperty
    {
        /// <summary>
        /// Must name a property of the owner; the tests reject Gain on Channel0.
        /// </summary>
        private string nameField;

        /// <summary>
        /// The value as text, e.g. 2.5 for Voltage Level or PXI1Slot2/0 for Resource Name.
        /// </summary>
        private string valueField;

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
        public string value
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
