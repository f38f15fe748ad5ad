namespace NationalInstruments.PinMapFramework.InstrumentLibrary.Utilities
{
    /// <summary>
    /// Thrown when a port list property value names ports that the property does not define.
    /// </summary>
    public class InstrumentLibraryPortListPropertyValidationException : InstrumentLibraryPropertyValidationException
    {
        public string UndefinedPorts { get; }

        public string DefinedPorts { get; }

        /// <summary>
        /// The template takes name as {0}, value as {1}, the undefined ports as {2} and the defined ports as {3}.
        /// </summary>
        public InstrumentLibraryPortListPropertyValidationException(string messageTemplate, string name, string value,
            string undefinedPorts, string definedPorts)
            : base(messageTemplate, name, value, undefinedPorts, definedPorts)
        {
            UndefinedPorts = undefinedPorts;
            DefinedPorts = definedPorts;
        }
    }

    /// <summary>
    /// Thrown when a file property value is not a path of the property's path type or not of an allowed file type.
    /// </summary>
    public class InstrumentLibraryFilePropertyValidationException : InstrumentLibraryPropertyValidationException
    {
        /// <summary>
        /// What the value violates.
        /// </summary>
        public enum ViolationTypeCode
        {
            FileTypeError,
            AbsolutePathError,
            RelativePathError,
            PathError,
        }

        public ViolationTypeCode ViolationType { get; }

        /// <summary>
        /// The template takes name as {0} and value as {1}.
        /// </summary>
        public InstrumentLibraryFilePropertyValidationException(ViolationTypeCode violationType, string messageTemplate,
            string name, string value)
            : base(messageTemplate, name, value)
        {
            ViolationType = violationType;
        }

        /// <summary>
        /// The template takes name as {0}, value as {1} and the allowed file types as {2}.
        /// </summary>
        public InstrumentLibraryFilePropertyValidationException(ViolationTypeCode violationType, string messageTemplate,
            string name, string value, string limits)
            : base(messageTemplate, name, value, limits)
        {
            ViolationType = violationType;
        }
    }

    /// <summary>
    /// Thrown when a string property value does not match the property's regular expression.
    /// </summary>
    public class InstrumentLibraryStringPropertyValidationException : InstrumentLibraryPropertyValidationException
    {
        public string Description { get; }

        /// <summary>
        /// The template takes name as {0}, value as {1} and the description of the expected values as {2}.
        /// </summary>
        public InstrumentLibraryStringPropertyValidationException(string messageTemplate, string name, string value,
            string description)
            : base(messageTemplate, name, value, description)
        {
            Description = description;
        }
    }
}
