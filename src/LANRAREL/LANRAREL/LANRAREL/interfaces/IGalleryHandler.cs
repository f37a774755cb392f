/*
 * Platform service with a single call that opens the gallery.
 */
namespace LANRAREL.interfaces
{
    public interface IGalleryHandler
    {
        void OpenGallery();
    }
}
