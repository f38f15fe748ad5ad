using System;
using System.IO;
using System.Xml;

namespace NationalInstruments.PinMapFramework.InstrumentLibrary.Utilities
{
    /// <summary>
    /// Checks the schemaVersion attribute of a versioned element before a file is read against its schemas.
    /// </summary>
    internal abstract class XmlSchemaVersionVerifier
    {
        private const string SchemaVersionAttributeName = "schemaVersion";

        /// <summary>
        /// Local name of the element that carries the schemaVersion attribute.
        /// </summary>
        protected abstract string VersionedElement { get; }

        /// <summary>
        /// Message for an error, with the error's text as {0}.
        /// </summary>
        protected abstract string XmlValidationErrorMessage { get; }

        /// <summary>
        /// Message for a warning, with the warning's text as {0}.
        /// </summary>
        protected abstract string XmlValidationWarningMessage { get; }

        /// <summary>
        /// Message for an unsupported version, with the version found as {0} and the current version as {1}.
        /// </summary>
        protected abstract string InvalidXmlSchemaVersionErrorMessage { get; }

        /// <summary>
        /// Message for a version of a later schema that can still be read, with the version found as {0}
        /// and the current version as {1}.
        /// </summary>
        protected abstract string InvalidXmlSchemaVersionWarningMessage { get; }

        /// <summary>
        /// Message for a versioned element without a version, for verifiers that require one.
        /// </summary>
        protected abstract string MissingXmlSchemaVersionErrorMessage { get; }

        protected abstract Version CurrentSchemaVersion { get; }

        protected abstract bool IsSupportedSchemaVersion(string schemaVersion);

        protected abstract bool IsFutureSupportedSchemaVersion(string schemaVersion);

        /// <summary>
        /// Validates the schema version of the first versioned element, when the document has one that
        /// names its version.
        /// </summary>
        /// <param name="reader">The document.</param>
        /// <param name="message">The error or warning found; null when there is none.</param>
        /// <returns><c>false</c> when the version is not supported or the document cannot be read, <c>true</c> otherwise.</returns>
        public bool ValidateSchemaVersionIfSpecified(TextReader reader, out string message)
        {
            message = null;
            string schemaVersion;
            try
            {
                if (!TryReadSchemaVersion(reader, out schemaVersion))
                {
                    return true;
                }
            }
            catch (XmlException xmlError)
            {
                message = string.Format(XmlValidationErrorMessage, xmlError.Message);
                return false;
            }

            if (IsSupportedSchemaVersion(schemaVersion))
            {
                return true;
            }
            if (IsFutureSupportedSchemaVersion(schemaVersion))
            {
                message = string.Format(XmlValidationWarningMessage,
                    string.Format(InvalidXmlSchemaVersionWarningMessage, schemaVersion, CurrentSchemaVersion));
                return true;
            }
            message = string.Format(XmlValidationErrorMessage,
                string.Format(InvalidXmlSchemaVersionErrorMessage, schemaVersion, CurrentSchemaVersion));
            return false;
        }

        /// <summary>
        /// Reads up to the first versioned element and gets its schemaVersion attribute.
        /// </summary>
        /// <returns><c>false</c> when there is no such element or it has no schemaVersion attribute.</returns>
        private bool TryReadSchemaVersion(TextReader reader, out string schemaVersion)
        {
            schemaVersion = null;
            using (XmlReader xmlReader = XmlReader.Create(reader, new XmlReaderSettings { CloseInput = false }))
            {
                while (xmlReader.Read())
                {
                    if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.LocalName == VersionedElement)
                    {
                        schemaVersion = xmlReader.GetAttribute(SchemaVersionAttributeName);
                        return schemaVersion != null;
                    }
                }
            }
            return false;
        }
    }
}
