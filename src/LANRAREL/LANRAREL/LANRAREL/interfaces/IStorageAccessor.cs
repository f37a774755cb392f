/*
 * Platform storage that resolves file paths by name and folder, updates the gallery, and checks
 * for writable storage and enough free space.
 */
using System;
using System.Threading.Tasks;

namespace LANRAREL.interfaces
{
    public interface IStorageAccessor
    {
        Task<string> GetFilePathAsync(string fileName, string folderName);
        Task UpdateGalleryAsync(string filePath);
        Boolean HasWritableExternalStorage();
        Task<Boolean> HasEnoughStorage(int frameSize);
    }
}
