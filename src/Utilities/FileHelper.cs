/*
 * File access over System.IO: an existence check that holds for a file or a directory, and reading
 * a whole file's bytes.
 */
using System.IO;

namespace Skyless.Assets.Code.Skyless.Utilities
{
    public class FileHelper : IFileHelper
    {
        public bool FileOrDirectoryExists(string path)
        {
            return File.Exists(path) || Directory.Exists(path);
        }

        public byte[] ReadBinary(string path)
        {
            return File.ReadAllBytes(path);
        }
    }
}
