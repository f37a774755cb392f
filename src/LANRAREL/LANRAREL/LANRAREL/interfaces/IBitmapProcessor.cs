/*
 * Saves image bytes to a file path as JPEG or PNG, returning a bool result.
 */
using System;

namespace LANRAREL.interfaces
{
    public enum ImageExtension { jpeg, png }
    public interface IBitmapProcessor
    {
        bool SaveBitmap(byte[] bytes, String filePath, ImageExtension extension);
    }
}
