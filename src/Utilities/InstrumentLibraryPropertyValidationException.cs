/*
 * Exception for a property value that fails validation. It carries the property name, the rejected
 * value and optional limits, along with a message formatted from a template. The template
 * constructors supply name, value and limits as format arguments {0}, {1} and {2}. Serialization
 * writes all three under fixed keys and reads them back with those keys.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;

namespace NationalInstruments.PinMapFramework.InstrumentLibrary.Utilities
{
    [Serializable]
    public class InstrumentLibraryPropertyValidationException : Exception
    {
        public string PropertyName { get; }

        public string Value { get; }

        public string Limits { get; }

        /// <summary>
        /// The constructors that take no template leave PropertyName, Value and Limits null.
        /// </summary>
        public InstrumentLibraryPropertyValidationException()
        {
        }

        public InstrumentLibraryPropertyValidationException(string message)
            : base(message)
        {
        }

        public InstrumentLibraryPropertyValidationException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// For example, the template "Property {0} has invalid value {1}" with "Gain" and "x" gives
        /// "Property Gain has invalid value x"; Limits stays null.
        /// </summary>
        public InstrumentLibraryPropertyValidationException(string messageTemplate, string name, string value)
            : base(string.Format(messageTemplate, name, value))
        {
            PropertyName = name;
            Value = value;
            Limits = null;
        }

        /// <summary>
        /// For example, "{0}={1} is outside {2}" with "Gain", "12" and "0-10" gives "Gain=12 is
        /// outside 0-10".
        /// </summary>
        public InstrumentLibraryPropertyValidationException(string messageTemplate, string name, string value,
            string limits)
            : base(string.Format(messageTemplate, name, value, limits))
        {
            PropertyName = name;
            Value = value;
            Limits = limits;
        }

        /// <summary>
        /// For derived exceptions whose template takes more arguments: name as {0}, value as {1},
        /// limits as {2} and the further arguments after them.
        /// </summary>
        protected InstrumentLibraryPropertyValidationException(string messageTemplate, string name, string value,
            string limits, params string[] furtherArguments)
            : base(string.Format(messageTemplate, new[] { name, value, limits }.Concat(furtherArguments).ToArray()))
        {
            PropertyName = name;
            Value = value;
            Limits = limits;
        }

        protected InstrumentLibraryPropertyValidationException(SerializationInfo serializationInfo,
            StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
            // The keys must match those written by GetObjectData; null values written there are
            // read back as null.
            PropertyName = (string)serializationInfo.GetValue("PropertyName", typeof(string));
            Value = (string)serializationInfo.GetValue("Value", typeof(string));
            Limits = (string)serializationInfo.GetValue("Limits", typeof(string));
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("PropertyName", PropertyName);
            info.AddValue("Value", Value);
            info.AddValue("Limits", Limits);
        }
    }
}
