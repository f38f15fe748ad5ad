using System.IO;

namespace NationalInstruments.PinMapFramework.InstrumentLibrary.Utilities
{
    /// <summary>
    /// File access used to read and write description files, so that file handling can be replaced.
    /// </summary>
    internal interface IFileStream
    {
        StreamReader GetNewStreamReader(string fileName);

        StreamWriter GetNewStreamWriter(string fileName);

        bool FileExists(string path);
    }
}
