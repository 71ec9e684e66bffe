/*
 * Contract for checking that a path exists and for reading a file's bytes.
 */
namespace Skyless.Assets.Code.Skyless.Utilities
{
    public interface IFileHelper
    {
        bool FileOrDirectoryExists(string path);
        byte[] ReadBinary(string path);
    }
}
