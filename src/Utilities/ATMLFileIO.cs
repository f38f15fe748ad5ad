/*
 * Reads and writes ATML documents of type T with XmlSerializer. Loading first checks the file name
 * and that the file exists. With validation on, it then reads the file once to check the declared
 * schema version, and reads it again through a schema-validating reader. The schema set is built
 * once per closed type T from embedded resources, on first use. Validation errors are gathered
 * during deserialization and thrown together afterward. Saving checks only the extension and
 * overwrites the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using NationalInstruments.PinMapFramework.Properties;

namespace NationalInstruments.PinMapFramework.InstrumentLibrary.Utilities
{
    internal class AtmlFileIO<T>
    {
        /// <summary>
        /// Returning null for every external entity means schema imports are never fetched; every
        /// needed schema is added to the set directly from embedded resources instead.
        /// </summary>
        private class ImportsInResourcesResolver : XmlUrlResolver
        {
            public override object GetEntity(Uri absoluteUri, string role, Type ofObjectToReturn)
            {
                return null;
            }
        }

        private static readonly Lazy<XmlSchemaSet> AtmlXmlSchemas = new Lazy<XmlSchemaSet>(() =>
        {
            var schemaSet = new XmlSchemaSet { XmlResolver = new ImportsInResourcesResolver() };

            var assembly = Assembly.GetExecutingAssembly();

            var schemaResourceNames = new List<string>
            {
                "NationalInstruments.PinMapFramework.InstrumentLibrary.ATML.Extensions.ModelDescription.xsd",
                "NationalInstruments.PinMapFramework.InstrumentLibrary.ATML.Extensions.CommonExtension.xsd",
                "NationalInstruments.PinMapFramework.InstrumentLibrary.ATML.Extensions.HardwareCommonExtension.xsd",
                "NationalInstruments.PinMapFramework.InstrumentLibrary.ATML.Extensions.InterfaceDescription.xsd",
                "NationalInstruments.PinMapFramework.InstrumentLibrary.ATML.Extensions.SystemDescription.xsd",

                "NationalInstruments.PinMapFramework.InstrumentLibrary.ATML.Common.xsd",
                "NationalInstruments.PinMapFramework.InstrumentLibrary.ATML.HardwareCommon.xsd",
                "NationalInstruments.PinMapFramework.InstrumentLibrary.ATML.InstrumentDescription.xsd",
                "NationalInstruments.PinMapFramework.InstrumentLibrary.ATML.TestEquipment.xsd",
                "NationalInstruments.PinMapFramework.InstrumentLibrary.ATML.UUTDescription.xsd",
            };

            foreach (var schemaResourceName in schemaResourceNames)
            {
                using (var schemaStream = assembly.GetManifestResourceStream(schemaResourceName))
                using (var schemaReader = XmlReader.Create(schemaStream))
                {
                    // A null target namespace makes the set take each schema's own target
                    // namespace.
                    schemaSet.Add(null, schemaReader);
                }
            }
            return schemaSet;
        });

        internal static T LoadFromXml(string xmlFilename, IFileStream fileStream,
            bool performSchemaValidation = true)
        {
            // Filled by the validation handler and inspected only after deserialization completes.
            var schemaValidationErrors = new List<string>();

            FileUtilities.ValidateFileName(xmlFilename, ".xml", true, fileStream);
            if (performSchemaValidation)
            {
                using (var xmlStreamReader = fileStream.GetNewStreamReader(xmlFilename))
                {
                    // The version check uses its own reader, which is disposed before the
                    // validating read opens the file again.
                    var validationWasSuccessful = new AtmlSchemaVersionVerifier().ValidateSchemaVersionIfSpecified(xmlStreamReader, out string messageOut);
                    if (!validationWasSuccessful)
                    {
                        throw new InstrumentLibraryException(messageOut, true);
                    }
                }
            }
            var settings = new XmlReaderSettings
            {
                CloseInput = false,
                Schemas = AtmlXmlSchemas.Value,
                ValidationType = performSchemaValidation
                    ? ValidationType.Schema
                    : ValidationType.None,
                ValidationFlags = XmlSchemaValidationFlags.ReportValidationWarnings |
                                  XmlSchemaValidationFlags.ProcessIdentityConstraints
            };
            // Because a handler is attached, validation errors are reported here instead of being
            // thrown by the reader. Warnings are dropped, and errors are formatted with their line
            // and position.
            settings.ValidationEventHandler += (sender, args) =>
            {
                if (args.Severity != XmlSeverityType.Warning)
                {
                    schemaValidationErrors.Add(string.Format(ErrorMessages.ErrorATMLFileIOXMLValidationMessage,
                        args.Exception.LineNumber, args.Exception.LinePosition, args.Exception.Message));
                }
            };
            using (var streamReader = fileStream.GetNewStreamReader(xmlFilename))
            using (var xmlReader = XmlReader.Create(streamReader, settings))
            {
                var serializer = new XmlSerializer(typeof(T));
                var atmlObject = (T)serializer.Deserialize(xmlReader);
                // The whole document is deserialized first, so every validation error is reported
                // at once, joined by newlines and flagged as a schema validation error.
                if (schemaValidationErrors.Count != 0)
                {
                    throw new InstrumentLibraryException(string.Join("\n", schemaValidationErrors), true);
                }
                return atmlObject;
            }
        }

        /// <summary>
        /// Existence is not checked because the file is about to be written; the writer replaces
        /// any existing content.
        /// </summary>
        internal static void SaveToXml(string xmlFilename, T atmlObject, IFileStream fileStream)
        {
            FileUtilities.ValidateFileName(xmlFilename, ".xml", false, fileStream);
            var serializer = new XmlSerializer(typeof(T));
            using (var streamWriter = fileStream.GetNewStreamWriter(xmlFilename))
            {
                serializer.Serialize(streamWriter, atmlObject);
            }
        }

        /// <summary>
        /// Checks the version declared on ModelDescription. "2.00" and "2.10" are accepted, 2.10 is
        /// current, and no future version is accepted. Two of the messages throw
        /// NotSupportedException if requested.
        /// </summary>
        private class AtmlSchemaVersionVerifier : XmlSchemaVersionVerifier
        {
            protected override string VersionedElement => "ModelDescription";

            protected override string XmlValidationErrorMessage =>ErrorMessages.XmlValidationErrorMessage;

            protected override string XmlValidationWarningMessage => ErrorMessages.XmlValidationWarningMessage;

            protected override string InvalidXmlSchemaVersionErrorMessage => ErrorMessages.InvalidModelDescriptionXmlSchemaVersionErrorMessage;

            protected override string InvalidXmlSchemaVersionWarningMessage => throw new NotSupportedException();

            protected override string MissingXmlSchemaVersionErrorMessage => throw new NotSupportedException();

            protected override Version CurrentSchemaVersion => new Version("2.10");

            protected override bool IsSupportedSchemaVersion(string schemaVersion)
            {
                return schemaVersion == "2.00" || schemaVersion == "2.10";
            }

            protected override bool IsFutureSupportedSchemaVersion(string schemaVersion) => false;
        }
    }
}
