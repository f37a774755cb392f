using LANRAREL.classes.helpers.utils;
using LANRAREL.ui.viewModels;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace LANRAREL.ui.commands
{
    class GrantGpsPermissionCommand : Command
    {
        static WifiConnectorViewModel vm;
        public GrantGpsPermissionCommand(WifiConnectorViewModel vm) : base(async () => await GrandGpsPermissionAsync())
        {
            GrantGpsPermissionCommand.vm = vm;
        }

        private static async Task GrandGpsPermissionAsync()
        {
            if(await PermissionHelper.CheckLocationPermissionAsync())
            {
                await vm.TryScanningAsync();
            }
        }
    }
}
