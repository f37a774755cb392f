/*
 * Command that stops streaming and the FPS timer, then picks the network after the current one in
 * App.Networks, wrapping from the last entry back to the first. It connects to that network,
 * navigates to a camera connector page for it, and then removes the current page from the
 * navigation stack.
 */
using LANRAREL.classes;
using LANRAREL.classes.dataContainer;
using LANRAREL.ui.viewModels;
using LANRAREL.ui.views;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace LANRAREL.ui.commands
{
    class SwitchWifiCommand : Command
    {
        static StreamingViewModel vm;
        public SwitchWifiCommand(StreamingViewModel vm) : base(async () => await SwitchWifiAsync())
        {
            SwitchWifiCommand.vm = vm;
        }

        private static async Task SwitchWifiAsync()
        {

            try
            {
                Logger.Log(LogLevel.Information, "button switch wifi clicked");
                vm.StopStreaming();
                vm.StopFpsTimer = true;
                // First throws if the current SSID is not in the list. The catch below logs it;
                // streaming stays stopped and no connection is attempted.
                int currentNetworkIndex = App.Networks.Select((network, index) => new { network, index }).First(x => x.network.Ssid == vm.CurrentNetwork.Ssid).index;
                // With three networks, index 2 becomes (2 + 1) % 3 = 0, so the switch wraps to the
                // first network.
                int newNetworkIndex = (currentNetworkIndex + 1) % App.Networks.Count;

                Network newNetwork = App.Networks[newNetworkIndex];

                Logger.Log(LogLevel.Information, String.Format("new network = {0}", newNetwork.Ssid));

                await vm.WifiConnector.ConnectToNetworkAsync(newNetwork);
                await vm.Navigator.NavigateToAsync(new CameraConnectorPage(newNetwork), true);
                vm.Navigator.RemoveCurrentPageFromStack();
            }
            catch (Exception e)
            {
                await Logger.LogAsync(e);
            }
        }
    }
}
