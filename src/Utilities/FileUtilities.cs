/*
 * Checks a file name before use. It throws InstrumentLibraryException for a null or empty name,
 * for a name without the expected extension, or, when requested, for a file the given IFileStream
 * reports missing.
 */
using NationalInstruments.PinMapFramework.Properties;

namespace NationalInstruments.PinMapFramework.InstrumentLibrary.Utilities
{
    internal static class FileUtilities
    {
        public static void ValidateFileName(string filename, string targetFileType, bool validateThatFileExists,
            IFileStream fileStream)
        {
            if (!string.IsNullOrEmpty(filename))
            {
                // The extension test ignores case and matches anywhere in the name; for example,
                // "Sys.XML" and "a.xml.txt" both pass for ".xml".
                if (!filename.ToUpper().Contains(targetFileType.ToUpper()))
                {
                    throw new InstrumentLibraryException(string.Format(ErrorMessages.ErrorFileUtilWrongFileType, filename));
                }
                if (validateThatFileExists && !fileStream.FileExists(filename))
                {
                    throw new InstrumentLibraryException(ErrorMessages.ErrorFileUtilMissingTargetFile);
                }
            }
            else
            {
                throw new InstrumentLibraryException(ErrorMessages.ErrorFileUtilMissingTargetFile);
            }
        }
    }
}
