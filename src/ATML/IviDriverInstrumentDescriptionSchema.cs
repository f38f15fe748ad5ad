namespace NationalInstruments.PinMapFramework.InstrumentLibrary.ATML
{
    using System;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:IEEE-1671.2:2012:InstrumentDescription")]
    public partial class InstrumentDescription : HardwareItemDescription
    {
        
        private Bus2[] busesField;
        
        private NamedValue[] powerOnDefaultsField;
        
        private Path[] pathsField;
        
        private Specifications specificationsField;
        
        private Resource[] resourcesField;
        
        private Switching switchingField;
        
        private Capabilities capabilitiesField;
        
        private InstrumentDescriptionType typeField;
        
        private string uuidField;

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public Bus2[] Buses
        {
            get
            {
                return this.busesField;
            }
            set
            {
                this.busesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Default", IsNullable = false)]
        public NamedValue[] PowerOnDefaults
        {
            get
            {
                return this.powerOnDefaultsField;
            }
            set
            {
                this.powerOnDefaultsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="urn:IEEE-1671:2010:TestEquipment", IsNullable = false)]
        public Path[] Paths
        {
            get
            {
                return this.pathsField;
            }
            set
            {
                this.pathsField = value;
            }
        }
        
        /// <remarks/>
        public Specifications Specifications
        {
            get
            {
                return this.specificationsField;
            }
            set
            {
                this.specificationsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="urn:IEEE-1671:2010:HardwareCommon", IsNullable = false)]
        public Resource[] Resources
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
        public Switching Switching
        {
            get
            {
                return this.switchingField;
            }
            set
            {
                this.switchingField = value;
            }
        }
        
        /// <remarks/>
        public Capabilities Capabilities
        {
            get
            {
                return this.capabilitiesField;
            }
            set
            {
                this.capabilitiesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public InstrumentDescriptionType type
        {
            get
            {
                return this.typeField;
            }
            set
            {
                this.typeField = value;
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
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName = "Bus", Namespace="urn:IEEE-1671.2:2012:InstrumentDescription")]
    [System.Xml.Serialization.XmlInclude(typeof(PCI1))]
    [System.Xml.Serialization.XmlInclude(typeof(PXI1))]
    [System.Xml.Serialization.XmlInclude(typeof(PXIe1))]
    [System.Xml.Serialization.XmlInclude(typeof(PCIe))]
    [System.Xml.Serialization.XmlInclude(typeof(IEEE1394))]
    [System.Xml.Serialization.XmlInclude(typeof(USB))]
    [System.Xml.Serialization.XmlInclude(typeof(EIA232))]
    [System.Xml.Serialization.XmlInclude(typeof(Ethernet))]
    [System.Xml.Serialization.XmlInclude(typeof(LXI))]
    [System.Xml.Serialization.XmlInclude(typeof(VME))]
    [System.Xml.Serialization.XmlInclude(typeof(IEEE488))]
    [System.Xml.Serialization.XmlInclude(typeof(VXI))]
    public abstract partial class Bus2
    {
        
        private string defaultAddressField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string defaultAddress
        {
            get
            {
                return this.defaultAddressField;
            }
            set
            {
                this.defaultAddressField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName = "PCI", Namespace="urn:IEEE-1671.2:2012:InstrumentDescription")]
    [System.Xml.Serialization.XmlInclude(typeof(PXI1))]
    [System.Xml.Serialization.XmlInclude(typeof(PXIe1))]
    [System.Xml.Serialization.XmlInclude(typeof(PCIe))]
    public partial class PCI1 : Bus2
    {
        
        private string vendorIDField;
        
        private string deviceIDField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string vendorID
        {
            get
            {
                return this.vendorIDField;
            }
            set
            {
                this.vendorIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string deviceID
        {
            get
            {
                return this.deviceIDField;
            }
            set
            {
                this.deviceIDField = value;
            }
        }
    }
}
