using System;
using System.Threading.Tasks;

namespace LANRAREL.interfaces
{
    public interface IFileAccessor
    {
        Task EnusreFileExistsAsync(string path);
        Task WriteToFileAsync(String path, String text);
    }
}
