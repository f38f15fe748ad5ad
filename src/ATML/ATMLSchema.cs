namespace NationalInstruments.PinMapFramework.InstrumentLibrary.ATML
{
    using System;
    using System.Linq;
    using System.Xml.Serialization;
    using System.ComponentModel;
    using System.Collections;
    using System.Collections.Generic;
    using System.Text.RegularExpressions;
    
    
    ///<remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ni.com/TestStand/SemiconductorModule/CommonExtension.xsd")]
    public partial class PortListProperty : PropertyItem, IPortListProperty, IPropertyItem
    {
        private Port[] portsField;
        
        ///<remarks/>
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
        /// Gets the expanded port names that are defined by this property
        /// </summary>
        [XmlIgnore]
        public string[] PortNames { get { return GetPortNames(); } }

        /// <summary>
        /// Creates a copy of this object
        /// </summary>
        /// <returns></returns>
        public override PropertyItem Copy() { return CopyTo((PortListProperty)MemberwiseClone()); }

        /// <summary>
        /// Returns true if this object equals the parameter object
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(PropertyItem obj)
        {
            if (obj == null)
                return false;
            PortListProperty other = obj as PortListProperty;
            if (other == null)
                return false;
            // Since null results returned if properties do not exist, we cannot return false if references fail the equals comparison.
            return this.Equals(other);
        }

        /// <summary>
        /// Returns true if this object equals the parameter object
        /// </summary>
        /// <param name="p">p</param>
        /// <returns></returns>
        public bool Equals(PortListProperty p) { return this.Name.Equals(p.Name) && this.Value.Equals(p.Value); }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Validates the string value against the property element type
        /// </summary>
        /// <param name="value">value</param>
        /// <returns>The value if the validation is successful</returns>
        public override string Validate(string value)
        {
            if (this.ValueIsOptionalAndDefault(value))
                return this.DefaultValue;
            string[] expandedSetPorts = ExpandPortNames(value);
            var definedPorts = this.Ports.Select(port => port.name);
            var undefinedPorts = expandedSetPorts.Except(definedPorts).ToArray();
            if (undefinedPorts.Any())
                throw new Utilities.InstrumentLibraryPortListPropertyValidationException(Properties.ErrorMessages.PortListPropertyUndefinedPortNames, this.Name, value, string.Join(", ", undefinedPorts), string.Join(", ", definedPorts));
            return value;
        }

        private string[] ExpandPortNames(string commaSeparatedCollapsedPortNames) { return commaSeparatedCollapsedPortNames.Split(',').Where(x => !string.IsNullOrWhiteSpace(x)).SelectMany(ExpandCollapsedPortName).ToArray(); }

        private IEnumerable<string> ExpandCollapsedPortName(string collapsedPortName)
        {
            collapsedPortName = collapsedPortName.Trim();
            var match = Regex.Match(collapsedPortName, @"^([^0-9]*)([0-9]+):([0-9]+)$");
            if (match.Success)
            {
                // A range was specified
                var baseName = match.Groups[1].Value;
                var lowerLimit = int.Parse(match.Groups[2].Value);
                var upperLimit = int.Parse(match.Groups[3].Value);
                for (var i = lowerLimit; i <= upperLimit; i++)
                    yield return $"{baseName}{i}";
            }
            else
            {
                // A single port was specified
                yield return collapsedPortName;
            }
        }

        /// <summary>
        /// Retrieves and returns the port names in expanded form
        /// </summary>
        /// <returns>An array of the port names</returns>
        private string[] GetPortNames() { return this.Ports.Select(port => port.name).Intersect(this.ExpandPortNames(this.StringValue)).ToArray(); }
    }
    
    ///<remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ni.com/TestStand/SemiconductorModule/CommonExtension.xsd")]
    public partial class BoolProperty : PropertyItem, IBoolProperty, IPropertyItem
    {
        private BoolElement[] boolElementsField;
        
        ///<remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public BoolElement[] BoolElements
        {
            get
            {
                return this.boolElementsField;
            }
            set
            {
                this.boolElementsField = value;
            }
        }
        /// <summary>
        /// Returns the boolean values specified in this boolean property as an array of <see cref="IBoolElement"/> objects
        /// </summary>
        [XmlIgnore]
        public IBoolElement[] BoolValueElements
        {
            get
            {
                if (this.BoolElements == null)
                    this.BoolElements = new BoolElement[] { new BoolElement() { value = true, text = "True" }, new BoolElement() { value = false, text = "False" } };
                return this.BoolElements.Cast<IBoolElement>().ToArray();
            }
        }

        /// <summary>
        /// Creates a copy of this object
        /// </summary>
        /// <returns></returns>
        public override PropertyItem Copy() { return CopyTo((BoolProperty)MemberwiseClone()); }

        /// <summary>
        /// Returns true if this object equals the parameter object
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(PropertyItem obj)
        {
            if (obj == null)
                return false;
            BoolProperty other = obj as BoolProperty;
            if (other == null)
                return false;
            // Since null results returned if properties do not exist, we cannot return false if references fail the equals comparison.
            return this.Equals(other);
        }
        /// <summary>
        /// Returns true if this object equals the parameter object
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public bool Equals(BoolProperty p) { return this.Name.Equals(p.Name) && this.Value.Equals(p.Value); }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Validates the string value against the property element type
        /// </summary>
        /// <param name="value">value</param>
        /// <returns>The value if the validation is successful</returns>
        public override string Validate(string value)
        {
            if (value != null)
            {
                if (this.BoolElements != null)
                {
                    foreach (BoolElement element in this.BoolElements)
                        if (element.text != null)
                        {
                            if (element.text.Equals(value, StringComparison.InvariantCultureIgnoreCase))
                                return element.text;
                        }
                        else if (element.BoolValue.ToString().Equals(value, StringComparison.InvariantCultureIgnoreCase))
                            return element.BoolValue.ToString();
                }
                else
                {
                    switch (value.ToLower())
                    {
                        case "true":
                            return "True";
                        case "false":
                            return "False";
                    }
                }
            }
            throw new Utilities.InstrumentLibraryPropertyValidationException(Properties.ErrorMessages.PropertyOutOfLimitWithLimits, this.name, value, CreateLimitsMessage());
        }

        private string CreateLimitsMessage() { return string.Join(" | ", BoolValueElements.Select(i => i.StringValue)); }
    }
    
    ///<remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ni.com/TestStand/SemiconductorModule/CommonExtension.xsd")]
    public partial class BoolElement : IBoolElement
    {
        private string textField;
        
        private bool valueField;
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string text
        {
            get
            {
                return this.textField;
            }
            set
            {
                this.textField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool value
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

        /// <summary>
        /// Returns the text value of this element if specified, else returns the boolean value as a string.
        /// </summary>
        [XmlIgnore]
        public string StringValue { get { return text ?? value.ToString(); } }

        /// <summary>
        /// Returns the boolean value of this element.
        /// </summary>
        [XmlIgnore]
        public bool BoolValue { get { return value; } }
    }


    ///<remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.ni.com/TestStand/SemiconductorModule/CommonExtension.xsd")]
    public partial class FileProperty : PropertyItem, IFileProperty, IPropertyItem
    {

        private FileExtensionElement[] fileExtensionElementsField;

        private PathType pathTypeField;

        /// <summary>
        /// Initializes a new instance of the FileProperty class.
        /// </summary>
        public FileProperty()
        {
            this.pathTypeField = PathType.Absolute;
        }

        ///<remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public FileExtensionElement[] FileExtensionElements
        {
            get
            {
                return this.fileExtensionElementsField;
            }
            set
            {
                this.fileExtensionElementsField = value;
            }
        }

        ///<remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(PathType.Absolute)]
        public PathType pathType
        {
            get
            {
                return this.pathTypeField;
            }
            set
            {
                this.pathTypeField = value;
            }
        }

        /// <summary>
        /// Gets an array of <see cref="IFileExtensionElement"/> specified for this FileProperty object.
        /// </summary>
        [XmlIgnore]
        public IFileExtensionElement[] FileExtensions
        {
            get { return Array.ConvertAll(this.FileExtensionElements, fe => (IFileExtensionElement)fe); }
        }

        /// <summary>
        /// Indicates if this property specifies Absolute path type. 
        /// </summary>
        [XmlIgnore]
        public bool UseAbsolutePath { get { return this.pathType == PathType.Absolute; } }

        /// <summary>
        /// Creates a copy of this object
        /// </summary>
        /// <returns></returns>
        public override PropertyItem Copy() { return CopyTo((FileProperty)MemberwiseClone()); }

        /// <summary>
        /// Returns true if this object equals the parameter object
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(PropertyItem obj)
        {
            if (obj == null)
                return false;
            FileProperty other = obj as FileProperty;
            if (other == null)
                return false;
            // Since null results returned if properties do not exist, we cannot return false if references fail the equals comparison.
            return this.Equals(other);
        }
        /// <summary>
        /// Returns true if this object equals the parameter object
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public bool Equals(FileProperty p) { return this.Name.Equals(p.Name) && this.Value.Equals(p.Value); }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Validates the string value against the property element type
        /// </summary>
        /// <param name="value">value</param>
        /// <returns>The value if the validation is successful</returns>
        public override string Validate(string value)
        {
            if (this.ValueIsOptionalAndDefault(value))
                return this.DefaultValue;
            if (PathIsLegalFilePath(value))
            {
                if (FileHasLegalExtension(value))
                    return value;
                throw new Utilities.InstrumentLibraryFilePropertyValidationException(Utilities.InstrumentLibraryFilePropertyValidationException.ViolationTypeCode.FileTypeError, Properties.ErrorMessages.FilePropertyFileTypeNotCorrect, this.Name, value, CreateFileTypesLimitsMessage());
            }
            switch (this.pathType)
            {
                case PathType.Absolute:
                    throw new Utilities.InstrumentLibraryFilePropertyValidationException(Utilities.InstrumentLibraryFilePropertyValidationException.ViolationTypeCode.AbsolutePathError, Properties.ErrorMessages.FilePropertyIncorrectAbsolutePath, this.Name, value);
                case PathType.Relative:
                    throw new Utilities.InstrumentLibraryFilePropertyValidationException(Utilities.InstrumentLibraryFilePropertyValidationException.ViolationTypeCode.RelativePathError, Properties.ErrorMessages.FilePropertyIncorrectRelativePath, this.Name, value);
                case PathType.AbsoluteOrRelative:
                default:
                    throw new Utilities.InstrumentLibraryFilePropertyValidationException(Utilities.InstrumentLibraryFilePropertyValidationException.ViolationTypeCode.PathError, Properties.ErrorMessages.FilePropertyIncorrectPath, this.Name, value);
            }
        }

        private bool FileHasLegalExtension(string filepath)
        {
            string pattern = "^(?:" + string.Join("|", FileExtensionElements.Select(fe => Regex.Escape(fe.Extension).Replace(@"\*", ".*")).ToArray()) + ")$";
            return Regex.IsMatch(System.IO.Path.GetExtension(filepath), pattern, RegexOptions.IgnoreCase);
        }

        private bool PathIsLegalFilePath(string filePath) { return FileInfoDetectsBadFilePath(filePath) == false && PathTypeMatchesTarget(filePath, this.pathType); }

        private static bool PathTypeMatchesTarget(string filePath, PathType targetPathType)
        {
            switch (targetPathType)
            {
                case PathType.Relative:
                    if (System.IO.Path.IsPathRooted(filePath))
                        return ContainsDriveRelativePath(filePath);
                    return System.IO.Path.IsPathRooted(filePath) == false;
                case PathType.Absolute:
                    if (System.IO.Path.IsPathRooted(filePath))
                        return ContainsDriveRelativePath(filePath) == false;
                    return System.IO.Path.IsPathRooted(filePath);
                case PathType.AbsoluteOrRelative:
                default:
                    return true;
            }
        }

        private static bool ContainsDriveRelativePath(string filePath) { return Regex.IsMatch(filePath, @":[a-z]", RegexOptions.IgnoreCase); }

        private static bool FileInfoDetectsBadFilePath(string filePath)
        {
            System.IO.FileInfo newFile = null;
            try
            {
                newFile = new System.IO.FileInfo(filePath);
            }
            catch (NotSupportedException) { }
            catch (ArgumentException) { }
            catch (System.IO.PathTooLongException) { }
            if (newFile != null)
            {
                var fileNameInvalidCharArray = System.IO.Path.GetInvalidFileNameChars();
                var filePathInvalidCharArray = System.IO.Path.GetInvalidPathChars();
                return newFile.DirectoryName == null || newFile.DirectoryName.IndexOfAny(filePathInvalidCharArray) >= 0 ||
                       newFile.Name.IndexOfAny(fileNameInvalidCharArray) >= 0 || filePath.IndexOfAny(new char[] { '*', '?' }) >= 0;
            }
            return newFile == null || string.IsNullOrEmpty(newFile.Name);
        }

        private string CreateFileTypesLimitsMessage() { return string.Join(" | ", this.FileExtensionElements.Select(i => i.Extension)); }

    }
    
    ///<remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ni.com/TestStand/SemiconductorModule/CommonExtension.xsd")]
    public partial class FileExtensionElement : IFileExtensionElement
    {
        private string extensionField;
        
        private string descriptionField;
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string extension
        {
            get
            {
                return this.extensionField;
            }
            set
            {
                this.extensionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string description
        {
            get
            {
                return this.descriptionField;
            }
            set
            {
                this.descriptionField = value;
            }
        }

        /// <summary>
        /// Gets the file extension specified by this FileExtensionElement.
        /// </summary>
        public string Extension { get { return extension; } }
        /// <summary>
        /// Gets the description of the file extension specified by this FileExtensionElement.
        /// </summary>
        public string Description { get { return description; } }
    }

    ///<remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ni.com/TestStand/SemiconductorModule/CommonExtension.xsd")]
    public partial class EnumProperty : PropertyItem, IEnumProperty, IPropertyItem
    {

        private EnumElement[] enumElementsField;

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public EnumElement[] EnumElements
        {
            get
            {
                return this.enumElementsField;
            }
            set
            {
                this.enumElementsField = value;
            }
        }
        /// <summary>
        /// Gets the enum values specified in the EnumProperty as an array of <see cref="IEnumElement"/> objects
        /// </summary>
        [XmlIgnore]
        public IEnumElement[] EnumValueElements { get { return this.EnumElements.Cast<IEnumElement>().ToArray(); } }

        /// <summary>
        /// Creates a copy of this object
        /// </summary>
        /// <returns></returns>
        public override PropertyItem Copy() { return CopyTo((EnumProperty)MemberwiseClone()); }

        /// <summary>
        /// Returns true if this object equals the parameter object
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(PropertyItem obj)
        {
            if (obj == null)
                return false;
            EnumProperty other = obj as EnumProperty;
            if (other == null)
                return false;
            // Since null results returned if properties do not exist, we cannot return false if references fail the equals comparison.
            return this.Equals(other);
        }
        /// <summary>
        /// Returns true if this object equals the parameter object
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public bool Equals(EnumProperty p) { return this.Name.Equals(p.Name) && this.Value.Equals(p.Value); }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        /// <summary>
        /// Validates the string value against the property element type
        /// </summary>
        /// <param name="value">value</param>
        /// <returns>The value if the validation is successful</returns>
        public override string Validate(string value)
        {
            foreach (EnumElement element in this.EnumElements)
            {
                if (element.text.Equals(value, StringComparison.InvariantCultureIgnoreCase))
                    return element.text;
            }
            throw new Utilities.InstrumentLibraryPropertyValidationException(Properties.ErrorMessages.PropertyOutOfLimitWithLimits, this.name, value, CreateLimitsMessage());
        }

        private string CreateLimitsMessage() { return string.Join(" | ", this.EnumElements.Select(i => i.text)); }
    }
    
    ///<remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ni.com/TestStand/SemiconductorModule/CommonExtension.xsd")]
    public partial class EnumElement : IEnumElement
    {
        private string textField;
        
        private int valueField;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string text
        {
            get
            {
                return this.textField;
            }
            set
            {
                this.textField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int value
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

        /// <summary>
        /// Returns the string value of this enum element.
        /// </summary>
        [XmlIgnore]
        public string StringValue { get { return text; } }
        /// <summary>
        /// Returns the integer value of this enum element.
        /// </summary>
        [XmlIgnore]
        public int IntValue { get { return value; } }
    }

    ///<remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ni.com/TestStand/SemiconductorModule/CommonExtension.xsd")]
    public partial class RealProperty : PropertyItem, IRealProperty, IPropertyItem
    {
        private Limit limitsField;

        ///<remarks/>
        public Limit Limits
        {
            get
            {
                return this.limitsField;
            }
            set
            {
                this.limitsField = value;
            }
        }

        /// <summary>
        /// Creates a copy of this object
        /// </summary>
        /// <returns></returns>
        public override PropertyItem Copy() { return CopyTo((RealProperty)MemberwiseClone()); }

        /// <summary>
        /// Returns true if this object equals the parameter object
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(PropertyItem obj)
        {
            if (obj == null)
                return false;
            RealProperty other = obj as RealProperty;
            if (other == null)
                return false;
            // Since null results returned if properties do not exist, we cannot return false if references fail the equals comparison.
            return this.Equals(other);
        }
        /// <summary>
        /// Returns true if this object equals the parameter object
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public bool Equals(RealProperty p) { return this.Name.Equals(p.Name) && this.Value.Equals(p.Value); }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Validates the string value against the property element type
        /// </summary>
        /// <param name="value">value</param>
        /// <returns>The value if the validation is successful</returns>
        public override string Validate(string value)
        {
            if (ValueIsOptionalAndDefault(value))
                return DefaultValue;
            if (double.TryParse(value, out double numvalue) && !double.IsInfinity(numvalue))
            {
                if (this.ValidateNumberValueAgainstLimits(numvalue, this.Limits?.Item))
                    return value;
            }
            string limitsString = CreateNumberLimitsMessage(this.Limits?.Item);
            string errorMessage = Properties.ErrorMessages.PropertyOutOfLimitWithLimits;
            if (string.IsNullOrEmpty(limitsString))
                errorMessage = Properties.ErrorMessages.PropertyOutOfLimit;
            throw new Utilities.InstrumentLibraryPropertyValidationException(errorMessage, name, value, limitsString);
        }
    }
    
    ///<remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ni.com/TestStand/SemiconductorModule/CommonExtension.xsd")]
    public partial class IntProperty : PropertyItem, IIntProperty, IPropertyItem
    {

        private Limit limitsField;

        /// <remarks/>
        public Limit Limits
        {
            get
            {
                return this.limitsField;
            }
            set
            {
                this.limitsField = value;
            }
        }

        /// <summary>
        /// Creates a copy of this object
        /// </summary>
        /// <returns></returns>
        public override PropertyItem Copy() { return CopyTo((IntProperty)MemberwiseClone()); }

        /// <summary>
        /// Returns true if this object equals the parameter object
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(PropertyItem obj)
        {
            if (obj == null)
                return false;
            IntProperty other = obj as IntProperty;
            if (other == null)
                return false;
            // Since null results returned if properties do not exist, we cannot return false if references fail the equals comparison.
            return this.Equals(other);
        }
        /// <summary>
        /// Returns true if this object equals the parameter object
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public bool Equals(IntProperty p) { return this.Name.Equals(p.Name) && this.Value.Equals(p.Value); }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        /// <summary>
        /// Validates the string value against the property element type
        /// </summary>
        /// <param name="value">value</param>
        /// <returns>The value if the validation is successful</returns>
        public override string Validate(string value)
        {
            if (ValueIsOptionalAndDefault(value))
                return this.DefaultValue;
            if (int.TryParse(value, out int intValue))
            {
                if (this.ValidateNumberValueAgainstLimits(intValue, this.Limits?.Item))
                    return value;
            }
            var limitsString = this.CreateNumberLimitsMessage(this.Limits?.Item);
            var errorString = Properties.ErrorMessages.PropertyOutOfLimitWithLimits;
            if (string.IsNullOrEmpty(limitsString))
                errorString = Properties.ErrorMessages.PropertyOutOfLimit;
            throw new Utilities.InstrumentLibraryPropertyValidationException(errorString, this.name, value, limitsString);
        }
    }

    ///<remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ni.com/TestStand/SemiconductorModule/CommonExtension.xsd")]
    public partial class StringProperty : PropertyItem, IStringProperty, IPropertyItem
    {

        private RegularExpression regularExpressionField;

        /// <remarks/>
        public RegularExpression RegularExpression
        {
            get
            {
                return this.regularExpressionField;
            }
            set
            {
                this.regularExpressionField = value;
            }
        }

        /// <summary>
        /// Creates a copy of this object
        /// </summary>
        /// <returns></returns>
        public override PropertyItem Copy() { return CopyTo((StringProperty)MemberwiseClone()); }

        /// <summary>
        /// Returns true if this object equals the parameter object
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(PropertyItem obj)
        {
            if (obj == null)
                return false;
            StringProperty other = obj as StringProperty;
            if (other == null)
                return false;
            // Since null results returned if properties do not exist, we cannot return false if references fail the equals comparison.
            return this.Equals(other);
        }
        /// <summary>
        /// Returns true if this object equals the parameter object
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public bool Equals(StringProperty p) { return this.Name.Equals(p.Name) && this.Value.Equals(p.Value); }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Validates the string value against the property element type
        /// </summary>
        /// <param name="value">value</param>
        /// <returns>The value if the validation is successful</returns>
        public override string Validate(string value)
        {
            if (this.ValueIsOptionalAndDefault(value))
                return this.DefaultValue;
            List<bool> results = new List<bool>();
            if (this.RegularExpression != null)
            {
                Regex regex = new Regex(this.RegularExpression.Value);
                results.Add(regex.IsMatch(value));
                if (ResultElementsValidatesCorrectly(results, LogicalOperator.AND))
                    return value;
                if (string.IsNullOrEmpty(this.RegularExpression.validationDescription))
                    throw new Utilities.InstrumentLibraryStringPropertyValidationException(Properties.ErrorMessages.PropertyOutOfLimit, this.Name, value, this.RegularExpression.validationDescription);
                throw new Utilities.InstrumentLibraryStringPropertyValidationException(Properties.ErrorMessages.StringPropertyValidationFailureWithDescription, this.Name, value, this.RegularExpression.validationDescription);
            }
            return value;
        }
    }
    
    ///<remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ni.com/TestStand/SemiconductorModule/CommonExtension.xsd")]
    public partial class RegularExpression
    {
        
        private string validationDescriptionField;
        
        private string valueField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string validationDescription
        {
            get
            {
                return this.validationDescriptionField;
            }
            set
            {
                this.validationDescriptionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlTextAttribute(DataType="normalizedString")]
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
