/*
 * Command that resets the wifi connector page to its starting look and runs the view model's
 * startup sequence again. It is enabled only while the refresh button is visible.
 */
using LANRAREL.classes;
using LANRAREL.ui.viewModels;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace LANRAREL.ui.commands
{
    class RefreshCommand : Command
    {
        static WifiConnectorViewModel vm;
        public RefreshCommand(WifiConnectorViewModel vm) : base(async () => await RefreshAsync(), () => { return vm.Model.IsBtnRefreshVisible; })
        {
            RefreshCommand.vm = vm;
        }

        private static async Task RefreshAsync()
        {
            Logger.Log(LogLevel.Information, "refreshing wifiConnectorPage");
            // Hiding the button also makes the can-execute predicate return false until something
            // makes it visible again.
            vm.Model.IsBtnRefreshVisible = false;
            // Both network images go back to their gray variants, with each green variant hidden.
            vm.Model.IsImgBcytGrayVisible = true;
            vm.Model.IsImgBcytGreenVisible = false;
            vm.Model.IsImgLanrarelGrayVisible = true;
            vm.Model.IsImgLanrarelGreenVisible = false;
            vm.Model.IsActivityIndicatorRunning = false;
            // The blinking timer is asked to stop before StartupAsync is awaited.
            vm.StopBlinkingTimer = true;
            await vm.StartupAsync();
        }
    }
}
