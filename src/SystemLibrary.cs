/*
 * Builds the set of system instruments from a system description XML file, checking each
 * instrument against a model library before adding it. The constructor picks the file: an explicit
 * path if one is given, otherwise a standard file searched first in a user directory and then in
 * an installed directory. An empty path, or no standard file found, skips loading entirely. Load
 * failures are caught and recorded in an error list rather than thrown, so callers check
 * ContainsErrors or the error getters after construction. Validated instruments are then looked up
 * by name through TryGetInstrument.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NationalInstruments.PinMapFramework.InstrumentLibrary.ATML.SysDescription;
using NationalInstruments.PinMapFramework.InstrumentLibrary.Utilities;
using NationalInstruments.PinMapFramework.Properties;
using FileStream = NationalInstruments.PinMapFramework.InstrumentLibrary.Utilities.FileStream;

namespace NationalInstruments.PinMapFramework.InstrumentLibrary
{
    public class SystemLibrary
    {
        private readonly SystemInstrumentsLibrary mSystemInstrumentLibrary;
        private readonly ErrorList mErrorList;
        public ModelLibrary ModelLibrary { get; }

        public SystemLibrary(ModelLibrary modelLibrary, string systemDefinitionFileName = null)
        {
            ModelLibrary = modelLibrary;
            mErrorList = new ErrorList();
            mSystemInstrumentLibrary = new SystemInstrumentsLibrary();
            if (systemDefinitionFileName == null)
            {
                systemDefinitionFileName = StandardSystemDefinitionFile();
            }
            if (!string.IsNullOrEmpty(systemDefinitionFileName))
            {
                LoadSystem(systemDefinitionFileName);
            }
        }

        internal string GetErrorString() => mErrorList.ErrorText;

        /// <summary>
        /// All recorded errors are joined by newlines into a single element; with no errors the
        /// array still has one element, an empty string.
        /// </summary>
        public string[] GetErrorList() => new[] { mErrorList.ErrorText };

        /// <summary>
        /// Reports the model library's own errors, not those from loading this system file.
        /// </summary>
        public string[] GetInitializationErrors()
        {
            return ModelLibrary.GetErrorList();
        }

        public bool ContainsErrors => mErrorList.HasErrors;

        internal bool TryGetInstrument(string instrumentName, out InstrumentData instrumentData)
        {
            return mSystemInstrumentLibrary.TryGetInstrument(instrumentName, out instrumentData);
        }

        /// <summary>
        /// The user copy takes precedence over the installed copy. Null means neither exists, which
        /// the constructor treats as nothing to load.
        /// </summary>
        private static string StandardSystemDefinitionFile()
        {
            var userSystemDescriptionPath = Path.Combine(InstrumentLibraryConstants.UserSystemDescriptionDirectory,
                InstrumentLibraryConstants.SystemDescriptionFileName);
            var installedSystemDescriptionPath = Path.Combine(InstrumentLibraryConstants.InstalledSystemDescriptionDirectory,
                InstrumentLibraryConstants.SystemDescriptionFileName);
            if (File.Exists(userSystemDescriptionPath))
            {
                return userSystemDescriptionPath;
            }
            if (File.Exists(installedSystemDescriptionPath))
            {
                return installedSystemDescriptionPath;
            }
            return null;
        }

        /// <summary>
        /// XmlSerializer reports malformed or unreadable XML as InvalidOperationException, so both
        /// that and library exceptions end up in the error list under the file path.
        /// </summary>
        internal void LoadSystem(string systemFilePath)
        {
            try
            {
                var systemDescription = AtmlFileIO<SystemDescription>.LoadFromXml(systemFilePath, new FileStream());
                // Each instrument is validated before it is added, so the first failure keeps the
                // instruments already added and skips all later ones.
                if (systemDescription.Instruments != null)
                {
                    foreach (var instrument in systemDescription.Instruments)
                    {
                        var fileName = Path.GetFileName(systemFilePath);
                        ValidateInstrumentData(fileName, instrument);
                        mSystemInstrumentLibrary.Add(instrument);
                    }
                }
            }
            catch (InstrumentLibraryException e)
            {
                mErrorList.AddAtmlException(systemFilePath, e);
            }
            catch (InvalidOperationException e)
            {
                mErrorList.AddAtmlException(systemFilePath, e);
            }
        }

        /// <summary>
        /// Checks run in this order: the model exists; the model UUID matches when the instrument
        /// states one; each configured property name is known to its owner; each aliased port is a
        /// port of the model. The first failure throws.
        /// </summary>
        private void ValidateInstrumentData(string systemDefinitionFileName, InstrumentData instrumentData)
        {
            if (!ModelLibrary.InstrumentModelExists(instrumentData.modelName))
            {
                throw new InstrumentLibraryException(string.Format(ErrorMessages.ErrorSystemContainsBadModel, instrumentData.modelName, instrumentData.instrumentName));
            }
            var model = ModelLibrary.GetModel(instrumentData.modelName);
            // A null UUID in the instrument data skips this check, so any model with the given
            // name is accepted.
            if (instrumentData.modelUuid != null && model.Uuid != instrumentData.modelUuid)
            {
                throw new InstrumentLibraryException(string.Format(ErrorMessages.ErrorSystemContainsBadModelUuid,
                    instrumentData.instrumentName, instrumentData.modelName, instrumentData.modelUuid, model.Uuid));
            }
            if (instrumentData.Properties != null)
            {
                foreach (var userPropertyList in instrumentData.Properties)
                {
                    var knownPropertyList = GetModelPropertyItemList(systemDefinitionFileName, instrumentData, model, userPropertyList.owner);
                    foreach (var configuredProperty in userPropertyList.ConfiguredProperty)
                    {
                        // Property names are compared exactly and case-sensitively, unlike owner
                        // names.
                        if (knownPropertyList.All(prop => prop.Name != configuredProperty.name))
                        {
                            throw new InstrumentLibraryException(string.Format(ErrorMessages.ErrorSystemContainsBadModelPropertyName,
                                instrumentData.instrumentName, userPropertyList.owner, configuredProperty.name, instrumentData.modelName));
                        }
                    }
                }
            }
            var knownPortNames = model.GetPortNames();
            if (instrumentData.Ports != null)
            {
                foreach (var aliasPort in instrumentData.Ports)
                {
                    // Port names are matched with ordinal, case-sensitive equality.
                    if (knownPortNames.All(port => port != aliasPort.instrumentPort))
                    {
                        throw new InstrumentLibraryException(string.Format(ErrorMessages.ErrorSystemContainsBadModelPortName, instrumentData.instrumentName, aliasPort.instrumentPort, instrumentData.modelName));
                    }
                }
            }
        }

        /// <summary>
        /// The owner is matched case-insensitively, first against the model name and then against
        /// its resource names. For example, owner "dmm" on model "DMM" returns the model-level
        /// properties, and that wins even if a resource has the same name. An unknown owner throws.
        /// </summary>
        private static List<ATML.PropertyItem> GetModelPropertyItemList(string systemDefinitionFile,
            InstrumentData instrumentData, Model model, string propertyItemListOwnerName)
        {
            if (propertyItemListOwnerName.Equals(model.Name, StringComparison.OrdinalIgnoreCase))
            {
                return model.GetModelInstrumentPropertyItemList();
            }
            var resourceNames = model.GetModelResourceNames();
            if (resourceNames != null && resourceNames.Any(rn => rn.Equals(propertyItemListOwnerName, StringComparison.OrdinalIgnoreCase)))
            {
                return model.GetPropertiesForResource(propertyItemListOwnerName);
            }
            throw new InstrumentLibraryException(string.Format(ErrorMessages.ErrorSystemContainsBadModelPropertyListOwner,
                instrumentData.instrumentName, instrumentData.modelName, propertyItemListOwnerName));
        }
    }
}
