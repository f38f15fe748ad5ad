using System;
using System.IO;

namespace NationalInstruments.PinMapFramework.InstrumentLibrary
{
    /// <summary>
    /// Helper class for instrument constants.
    /// </summary>
    public static class InstrumentLibraryConstants
    {
        private static string GetModelsBaseDirectory()
        {
            // Installed content lives under Program Files, for example "C:\Program Files\National
            // Instruments\Shared\InstrumentLibrary".
            return Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles),
                "National Instruments", "Shared"), "InstrumentLibrary");
        }

        private static string GetUserDirectory()
        {
            // User content lives under the common (all-users) Documents folder, so every account
            // on the machine shares it.
            return Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments),
                "National Instruments"), "InstrumentLibrary");
        }

        /// <summary>
        /// Provides the path to the installed System Description library. This will be based
        /// off of the program files directory.
        /// </summary>
        public static readonly string InstalledSystemDescriptionDirectory =
            Path.Combine(GetModelsBaseDirectory(), "SystemDescriptions");

        /// <summary>
        /// Provides the path to the user defined System Descriptions.  This will be based
        /// off of user's common documents directories. 
        /// </summary>
        public static readonly string UserSystemDescriptionDirectory =
            Path.Combine(GetUserDirectory(), "SystemDescriptions");

        /// <summary>
        /// Provides the path to the installed Model Definitions within the 
        /// System Description Library. This will be based off of the 
        /// program files directory.
        /// </summary>
        public static readonly string InstalledModelDescriptionDirectory =
            Path.Combine(InstalledSystemDescriptionDirectory, "ModelDescriptions");

        /// <summary>
        /// Provides the path to the user defined Model Descriptions.  This will be based
        /// off of user's common documents directories. 
        /// </summary>
        public static readonly string UserModelDescriptionDirectory =
            Path.Combine(UserSystemDescriptionDirectory, "ModelDescriptions");

        /// <summary>
        /// Provides the system description name used for storing system description definitions.
        /// </summary>
        public static readonly string SystemDescriptionFileName = "SystemDescription.xml";
    }
}
