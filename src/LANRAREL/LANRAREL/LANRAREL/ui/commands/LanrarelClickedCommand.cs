/*
 * Command that connects to the second entry of App.Networks and then navigates to a camera
 * connector page for that same network. It can run only while the view model allows navigation and
 * its model's activity indicator is not running.
 */
using LANRAREL.classes;
using LANRAREL.ui.viewModels;
using LANRAREL.ui.views;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace LANRAREL.ui.commands
{
    class LanrarelClickedCommand : Command
    {
        /// <summary>
        /// Static, so every instance of this command uses the view model passed to the most
        /// recently constructed one.
        /// </summary>
        static WifiConnectorViewModel vm;

        public LanrarelClickedCommand(WifiConnectorViewModel vm) : base(async () => await ConnectAsync(), () => { return vm.CanNavigate && !vm.Model.IsActivityIndicatorRunning; })
        {
            LanrarelClickedCommand.vm = vm;
        }

        private static async Task ConnectAsync()
        {
            Logger.Log(LogLevel.Information, String.Format("processing network: {0} click", App.Networks[1].Ssid));
            // Clearing CanNavigate before connecting makes the can-execute predicate return false
            // while the connection and navigation are under way.
            vm.CanNavigate = false;
            await vm.WifiConnector.ConnectToNetworkAsync(App.Networks[1]);
            await vm.Navigator.NavigateToAsync(new CameraConnectorPage(App.Networks[1]), true);
        }
    }
}
