/*
 * Re-checks location permission when the user asks to grant it and, if it is granted, restarts the
 * view model's network scan.
 */
using LANRAREL.classes.helpers.utils;
using LANRAREL.ui.viewModels;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace LANRAREL.ui.commands
{
    class GrantGpsPermissionCommand : Command
    {
        /// <summary>
        /// Static, so every instance uses the view model from the latest constructor call.
        /// </summary>
        static WifiConnectorViewModel vm;
        public GrantGpsPermissionCommand(WifiConnectorViewModel vm) : base(async () => await GrantGpsPermissionAsync())
        {
            GrantGpsPermissionCommand.vm = vm;
        }

        private static async Task GrantGpsPermissionAsync()
        {
            if(await PermissionHelper.CheckLocationPermissionAsync())
            {
                await vm.TryScanningAsync();
            }
        }
    }
}
