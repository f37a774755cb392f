/*
 * Platform Wi-Fi control to enable Wi-Fi, find the strongest network, connect to it, check the
 * connection and disconnect.
 */
using System.Threading.Tasks;
using LANRAREL.classes.dataContainer;

namespace LANRAREL.interfaces
{
    public interface IWifiConnector
    {
        bool IsWifiEnabled { get; }
        Task<Network> GetStrongestNetworkAsync();
        Task ConnectToNetworkAsync(Network network);
        Task EnableWifiAsync();
        bool IsConnectedToNetwork(Network network);
        void Disconnect();
    }
}
