namespace NationalInstruments.PinMapFramework.InstrumentLibrary.ATML
{
    using System;
    using System.Linq;
    using System.Xml.Serialization;
    using System.Collections.Generic;

    ///<remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ni.com/TestStand/SemiconductorModule/CommonExtension.xsd")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PortListProperty))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(BoolProperty))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(FileProperty))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(EnumProperty))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RealProperty))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(IntProperty))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(StringProperty))]
    public abstract partial class PropertyItem : IPropertyItem
    {
        private string nameField;

        private useSelection useField;

        private string valueField;

        private string defaultField;

        private static readonly string[] ComparatorSymbols = { "==", "!=", ">", ">=", "<", "<=" };

        /// <summary>
        /// Initializes a new instance of the PropertyItem class.
        /// </summary>
        protected PropertyItem()
        {
            this.useField = useSelection.Required;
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
        [System.ComponentModel.DefaultValueAttribute(useSelection.Required)]
        public useSelection use
        {
            get
            {
                return this.useField;
            }
            set
            {
                this.useField = value;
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

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string @default
        {
            get
            {
                return this.defaultField;
            }
            set
            {
                this.defaultField = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the property.
        /// </summary>
        [XmlIgnore]
        public string Name { get { return this.name; } set { this.name = value; } }

        /// <summary>
        /// Gets or sets the value of the property without validation. A property without a value has its default.
        /// </summary>
        [XmlIgnore]
        public string Value { get { return this.value ?? this.@default; } set { this.value = value; } }

        /// <summary>
        /// Gets the default value of the property.
        /// </summary>
        [XmlIgnore]
        public string DefaultValue { get { return this.@default; } }

        /// <summary>
        /// Gets the value of the property, or sets it to what <see cref="Validate"/> gives for the new value.
        /// </summary>
        /// <exception cref="Utilities.InstrumentLibraryPropertyValidationException">The value is not valid for the property.</exception>
        [XmlIgnore]
        public string StringValue { get { return this.Value; } set { this.value = this.Validate(value); } }

        /// <summary>
        /// Returns true if the name of this property equals the given name, ignoring case.
        /// </summary>
        /// <param name="propertyName">The name to compare</param>
        /// <returns></returns>
        public bool NameEquals(string propertyName) { return this.name.EqualsOrdinalIgnoreCase(propertyName); }

        /// <summary>
        /// Creates a copy of this object
        /// </summary>
        /// <returns></returns>
        public abstract PropertyItem Copy();

        /// <summary>
        /// Returns true if this object equals the parameter object
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public abstract bool Equals(PropertyItem obj);

        /// <summary>
        /// Returns true if this object equals the parameter object
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj) { return this.Equals(obj as PropertyItem); }

        public override int GetHashCode() { return this.name == null ? 0 : this.name.GetHashCode(); }

        /// <summary>
        /// Validates the string value against the property element type
        /// </summary>
        /// <param name="value">value</param>
        /// <returns>The value to store if the validation is successful</returns>
        public abstract string Validate(string value);

        /// <summary>
        /// Copies the members of this property into the target property.
        /// </summary>
        /// <param name="target">The property to copy into</param>
        /// <returns>The target property</returns>
        protected PropertyItem CopyTo(PropertyItem target)
        {
            target.name = this.name;
            target.use = this.use;
            target.value = this.value;
            target.@default = this.@default;
            return target;
        }

        /// <summary>
        /// Returns true if this property is optional and the value is blank, so that the property takes its default.
        /// </summary>
        /// <param name="value">value</param>
        /// <returns></returns>
        protected bool ValueIsOptionalAndDefault(string value) { return this.use == useSelection.Optional && string.IsNullOrWhiteSpace(value); }

        /// <summary>
        /// Returns true if the number is within the limit, a <see cref="SingleLimit"/> or a <see cref="LimitPair"/>.
        /// A null limit allows every number.
        /// </summary>
        /// <param name="number">The number to check</param>
        /// <param name="limit">The limit</param>
        /// <returns></returns>
        protected bool ValidateNumberValueAgainstLimits(double number, object limit)
        {
            SingleLimit singleLimit = limit as SingleLimit;
            if (singleLimit != null)
            {
                switch (singleLimit.comparator)
                {
                    case ComparisonOperator.EQ:
                        return number == singleLimit.value;
                    case ComparisonOperator.NE:
                        return number != singleLimit.value;
                    case ComparisonOperator.GT:
                        return number > singleLimit.value;
                    case ComparisonOperator.GE:
                        return number >= singleLimit.value;
                    case ComparisonOperator.LT:
                        return number < singleLimit.value;
                    case ComparisonOperator.LE:
                    default:
                        return number <= singleLimit.value;
                }
            }
            LimitPair limitPair = limit as LimitPair;
            if (limitPair != null)
            {
                List<bool> results = limitPair.Limit.Select(pairLimit => this.ValidateNumberValueAgainstLimits(number, pairLimit.Item)).ToList();
                return ResultElementsValidatesCorrectly(results, limitPair.@operator);
            }
            return true;
        }

        /// <summary>
        /// Describes the limit, e.g. "(&gt;= -10 AND &lt;= 10)"; empty when there is no limit.
        /// </summary>
        /// <param name="limit">The limit</param>
        /// <returns></returns>
        protected string CreateNumberLimitsMessage(object limit)
        {
            SingleLimit singleLimit = limit as SingleLimit;
            if (singleLimit != null)
                return ComparatorSymbols[(int)singleLimit.comparator] + " " + singleLimit.value;
            LimitPair limitPair = limit as LimitPair;
            if (limitPair != null)
                return "(" + string.Join(" " + limitPair.@operator + " ", limitPair.Limit.Select(pairLimit => this.CreateNumberLimitsMessage(pairLimit.Item))) + ")";
            return string.Empty;
        }

        /// <summary>
        /// Combines the results with the logical operator: AND needs all of them, OR any of them.
        /// </summary>
        /// <param name="results">The results</param>
        /// <param name="logicalOperator">The logical operator</param>
        /// <returns></returns>
        protected static bool ResultElementsValidatesCorrectly(List<bool> results, LogicalOperator logicalOperator)
        {
            if (logicalOperator == LogicalOperator.OR)
                return results.Any(result => result);
            return results.All(result => result);
        }
    }

    ///<remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ni.com/TestStand/SemiconductorModule/CommonExtension.xsd")]
    public enum useSelection
    {
        /// <remarks/>
        Required,

        /// <remarks/>
        Optional,

        /// <remarks/>
        Internal,
    }

    ///<remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ni.com/TestStand/SemiconductorModule/CommonExtension.xsd")]
    public enum PathType
    {
        /// <remarks/>
        Absolute,

        /// <remarks/>
        Relative,

        /// <remarks/>
        AbsoluteOrRelative,
    }

    ///<remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:IEEE-1671:2010:Common")]
    public enum LogicalOperator
    {
        /// <remarks/>
        AND,

        /// <remarks/>
        OR,
    }

    ///<remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:IEEE-1671:2010:Common")]
    public enum ComparisonOperator
    {
        /// <remarks/>
        EQ,

        /// <remarks/>
        NE,

        /// <remarks/>
        GT,

        /// <remarks/>
        GE,

        /// <remarks/>
        LT,

        /// <remarks/>
        LE,
    }

    ///<remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:IEEE-1671:2010:Common")]
    public partial class Limit
    {
        private object itemField;

        /// <summary>
        /// A <see cref="SingleLimit"/> or a <see cref="LimitPair"/>.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("LimitPair", typeof(LimitPair))]
        [System.Xml.Serialization.XmlElementAttribute("SingleLimit", typeof(SingleLimit))]
        public object Item
        {
            get
            {
                return this.itemField;
            }
            set
            {
                this.itemField = value;
            }
        }
    }

    ///<remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:IEEE-1671:2010:Common")]
    public partial class SingleLimit
    {
        private ComparisonOperator comparatorField;

        private double valueField;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ComparisonOperator comparator
        {
            get
            {
                return this.comparatorField;
            }
            set
            {
                this.comparatorField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double value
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

    ///<remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:IEEE-1671:2010:Common")]
    public partial class LimitPair
    {
        private Limit[] limitField;

        private LogicalOperator operatorField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Limit")]
        public Limit[] Limit
        {
            get
            {
                return this.limitField;
            }
            set
            {
                this.limitField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public LogicalOperator @operator
        {
            get
            {
                return this.operatorField;
            }
            set
            {
                this.operatorField = value;
            }
        }
    }
}
