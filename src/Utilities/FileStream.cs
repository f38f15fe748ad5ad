/*
 * Implements IFileStream over the real file system: readers open files as they are, writers create
 * or overwrite, and existence checks use File.Exists.
 */
using System.IO;

namespace NationalInstruments.PinMapFramework.InstrumentLibrary.Utilities;

internal class FileStream : IFileStream
{
    public StreamReader GetNewStreamReader(string fileName)
    {
        return new StreamReader(fileName);
    }

    public StreamWriter GetNewStreamWriter(string fileName)
    {
        return new StreamWriter(fileName, false);
    }

    public bool FileExists(string path)
    {
        return File.Exists(path);
    }
}
