/*
 * Command that, when run, gets the platform GPS handler from the Xamarin dependency service and
 * asks it to enable GPS.
 */
using LANRAREL.interfaces;
using LANRAREL.ui.viewModels;
using Xamarin.Forms;

namespace LANRAREL.ui.commands
{
    class EnableGpsCommand : Command
    {
        public EnableGpsCommand() : base(() => 
        {
            IGpsHandler gpsHandler = DependencyService.Get<IGpsHandler>();
            gpsHandler.EnableGps();
        })
        {

        }
    }
}
