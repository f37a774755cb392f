/*
 * Platform file access that Logger uses to make sure a file exists and to write text to it.
 */
using System;
using System.Threading.Tasks;

namespace LANRAREL.interfaces
{
    public interface IFileAccessor
    {
        Task EnsureFileExistsAsync(string path);
        Task WriteToFileAsync(String path, String text);
    }
}
