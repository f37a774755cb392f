/*
 * Platform GPS access that checks whether GPS is on and turns it on.
 */
namespace LANRAREL.interfaces
{
    public interface IGpsHandler
    {
        void EnableGps(); 
        bool IsGpsEnabled();
    }
}
