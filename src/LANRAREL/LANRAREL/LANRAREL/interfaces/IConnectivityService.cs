/*
 * Platform service with a single awaitable call, ForceUseWifi.
 */
using System.Threading.Tasks;

namespace LANRAREL.interfaces
{
    public interface IConnectivityService
    {
        Task ForceUseWifi();
    }
}
