/*
 * Exception for instrument library failures, with a flag marking those raised by schema version
 * checks or schema validation. The flag is written by GetObjectData and read back by the
 * serialization constructor.
 */
using System;
using System.Runtime.Serialization;

namespace NationalInstruments.PinMapFramework.InstrumentLibrary.Utilities
{
    [Serializable]
    public class InstrumentLibraryException : Exception
    {
        public bool SchemaValidationError { get; }

        public InstrumentLibraryException()
        {
        }

        public InstrumentLibraryException(string message)
            : base(message)
        {
        }

        public InstrumentLibraryException(string message, bool schemaValidationError)
            : base(message)
        {
            // Only this constructor sets the flag; all the others leave it false.
            SchemaValidationError = schemaValidationError;
        }

        public InstrumentLibraryException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected InstrumentLibraryException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
            // Reading requires the entry written by GetObjectData, because GetBoolean throws if
            // the name is absent.
            SchemaValidationError = serializationInfo.GetBoolean(nameof(SchemaValidationError));
        }

        /// <summary>
        /// SchemaValidationError is serialised with the exception and restored from it.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue(nameof(SchemaValidationError), SchemaValidationError);
        }
    }
}
