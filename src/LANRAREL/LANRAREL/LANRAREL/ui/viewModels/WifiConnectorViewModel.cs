/*
 * Drives the Wi-Fi selection screen: startup requests storage permission, prepares log
 * directories, enables Wi-Fi and tries a scan. A scan first needs location permission, then
 * enabled GPS; each outcome sets buttons, spinner and status text on the shared model, and with
 * GPS off a two-second poll retries once it turns on. The strongest network is matched against the
 * first two configured networks, and the matching icon blinks until StopBlinkingTimer is set. The
 * commands created here get this view model and read or change its state.
 */
using System;
using Xamarin.Forms;
using LANRAREL.Translations;
using Acr.UserDialogs;
using LANRAREL.classes;
using LANRAREL.classes.dataContainer;
using System.Threading.Tasks;
using LANRAREL.classes.helpers.utils;
using LANRAREL.ui.views;
using LANRAREL.ui.commands;
using LANRAREL.interfaces;
using LANRAREL.ui.models;

namespace LANRAREL.ui.viewModels
{
    class WifiConnectorViewModel
    {
        public IWifiConnector WifiConnector { get; set; }
        public IGpsHandler GpsHandler { get; set; }
        public WifiConnectorModel Model { get; set; }

        public EnableGpsCommand EnableGpsCommand { get; set; }
        public BcytClickedCommand BcytClickedCommand { get; set; }
        public LanrarelClickedCommand LanrarelClickedCommand { get; set; }
        public RefreshCommand RefreshCommand { get; set; }
        public GrantGpsPermissionCommand GrantGpsPermissionCommand { get; set; }

        public Navigator Navigator { get; set; }

        /// <summary>
        /// Read by the 700 ms blink timers on each tick; setting it true makes the next tick show
        /// the gray icon and end that timer.
        /// </summary>
        public bool StopBlinkingTimer { get; set; }

        private bool canNavigate;
        public bool CanNavigate
        {
            get { return canNavigate; }
            // Every assignment starts a one-shot two-second timer that inverts the flag instead of
            // restoring a fixed value, so setting false yields true two seconds later; it then
            // re-evaluates both navigation commands' CanExecute.
            set {
                canNavigate = value;
                Device.StartTimer(new TimeSpan(0, 0, 2), () => {
                    canNavigate = !canNavigate;
                    LanrarelClickedCommand.ChangeCanExecute();
                    BcytClickedCommand.ChangeCanExecute();
                    return false;
                });
            }
        }

        public WifiConnectorViewModel(Navigator navigator)
        {
            Navigator = navigator;

            WifiConnector = DependencyService.Get<IWifiConnector>();
            GpsHandler = DependencyService.Get<IGpsHandler>();

            EnableGpsCommand = new EnableGpsCommand();
            BcytClickedCommand = new BcytClickedCommand(this);
            LanrarelClickedCommand = new LanrarelClickedCommand(this);
            RefreshCommand = new RefreshCommand(this);
            GrantGpsPermissionCommand = new GrantGpsPermissionCommand(this);

            StopBlinkingTimer = false;
            // Assigns the field directly so the setter's timer, which calls ChangeCanExecute, is
            // not started.
            canNavigate = true;

            Model = new WifiConnectorModel
            {
                IsImgBcytGrayVisible = true,
                IsImgBcytGreenVisible = false,
                IsImgLanrarelGrayVisible = true,
                IsImgLanrarelGreenVisible = false,
                IsActivityIndicatorRunning = true,
                IsBtnEnableGpsVisible = false
            };
        }

        /// <summary>
        /// Requests storage permission before creating log directories; EnableWifiAsync runs even
        /// when Wi-Fi is already on, and only the status text depends on the check.
        /// </summary>
        public async Task StartupAsync()
        {
            await PermissionHelper.CheckStoragePermissionAsync();
            await Logger.CreateDirsAsync();

            if (!WifiConnector.IsWifiEnabled)
            {
                Logger.Log(LogLevel.Information, "wifi is not enabled");
                Model.Status = Translator.GetText("enablingWifi");
                Model.IsActivityIndicatorRunning = true;
            }
            await WifiConnector.EnableWifiAsync();
            await TryScanningAsync();
        }

        /// <summary>
        /// Permission is checked before GPS state, so without permission the grant button appears
        /// rather than the enable-GPS button; GrantGpsPermissionCommand and the GPS polling timer
        /// also call this.
        /// </summary>
        public async Task TryScanningAsync()
        {
            Logger.Log(LogLevel.Information, "trying to scan networks");

            if(!await PermissionHelper.CheckLocationPermissionAsync())
            {
                await OnLocationPermissionNotGrantedAsync();
            }
            else if(!GpsHandler.IsGpsEnabled())
            {
                await OnGpsDisabledActionAsync();
            }
            else
            {
                await OnGpsEnabledActionAsync();
            }
        }

        private async Task OnLocationPermissionNotGrantedAsync()
        {
            Logger.Log(LogLevel.Information, "location permission not granted!");
            
            // Swaps the enable-GPS button for the grant-location button and stops the spinner
            // before alerting.
            Model.IsBtnEnableGpsVisible = false;
            Model.IsActivityIndicatorRunning = false;
            Model.IsBtnGrantLocationVisible = true;
            Model.Status = Translator.GetText("locationPermissionRequired");

            await UserDialogs.Instance.AlertAsync(new AlertConfig
            {
                Title = Translator.GetText("alertGpsPermissionRequiredHeading"),
                Message = Translator.GetText("alertGpsPermissionRequiredText"),
                OkText = Translator.GetText("ok")
            });
        }

        private async Task OnGpsDisabledActionAsync()
        {
            Logger.Log(LogLevel.Information, "gps is disabled");
            
            Model.IsBtnGrantLocationVisible = false;
            Model.IsActivityIndicatorRunning = false;
            Model.Status = Translator.GetText("gpsRequiredStatusText");
            Model.IsBtnEnableGpsVisible = true;

            await UserDialogs.Instance.AlertAsync(new AlertConfig
            {
                Title = Translator.GetText("alertGpsRequiredHeading"),
                Message = Translator.GetText("alertGpsRequiredText"),
                OkText = Translator.GetText("ok")
            });

            // Asks the platform to turn GPS on after the user dismisses the alert.
            GpsHandler.EnableGps();

            // Polls every two seconds; returning true keeps the timer alive, and once GPS is on it
            // starts a new scan attempt, not awaited by the timer, and returns false to stop.
            Device.StartTimer(new TimeSpan(0, 0, 2), () =>
            {
                if (GpsHandler.IsGpsEnabled())
                {
                    TryScanningAsync();
                    return false;
                }
                else
                {
                    return true;
                }
            });
        }

        private async Task OnGpsEnabledActionAsync()
        {
            Logger.Log(LogLevel.Information, "gps is enabled");
            
            Model.IsBtnGrantLocationVisible = false;
            Model.IsBtnEnableGpsVisible = false;
            Model.IsActivityIndicatorRunning = true;
            Model.Status = Translator.GetText("findingStrongestNetwork");

            HandleStrongestNetwork(await WifiConnector.GetStrongestNetworkAsync());
        }

        private void HandleStrongestNetwork(Network network)
        {
            // Cleared so the blink timer started below keeps running until something sets it
            // again.
            StopBlinkingTimer = false;
            Model.IsActivityIndicatorRunning = false;
            Model.IsBtnRefreshVisible = true;
            // Cleared first; it stays empty only when the SSID matches neither configured network.
            Model.Status = "";
            if (network != null)
            {
                Logger.Log(LogLevel.Information, String.Format("handling strongest network: {0}", network.Ssid));
                // Only the first two entries of App.Networks are compared: a match on entry 0
                // blinks the Bcyt icon, on entry 1 the Lanrarel icon.
                if (network.Ssid == App.Networks[0].Ssid)
                {
                    // networkSuggestion is a format string whose {0} receives the translated
                    // network name.
                    Model.Status = String.Format(Translator.GetText("networkSuggestion"), Translator.GetText("bcyt"));
                    Device.StartTimer(new TimeSpan(0, 0, 0, 0, 700), () => {
                        if (!StopBlinkingTimer)
                        {
                            // Gray always shows the opposite of green; from the gray start the
                            // first tick at 700 ms shows green, the next gray, and so on.
                            Model.IsImgBcytGreenVisible = !Model.IsImgBcytGreenVisible;
                            Model.IsImgBcytGrayVisible = !Model.IsImgBcytGreenVisible;
                        }
                        else
                        {
                            Model.IsImgBcytGreenVisible = false;
                            Model.IsImgBcytGrayVisible = true;
                        }
                        // Returning false ends the timer on the tick after StopBlinkingTimer
                        // becomes true, leaving the icon gray.
                        return !StopBlinkingTimer;
                    });
                }
                else if (network.Ssid == App.Networks[1].Ssid)
                {
                    Model.Status = String.Format(Translator.GetText("networkSuggestion"), Translator.GetText("lanrarel"));
                    // Unlike the Bcyt case, green is shown at once, so the first tick at 700 ms
                    // turns it gray.
                    Model.IsImgLanrarelGreenVisible = true;
                    Model.IsImgLanrarelGrayVisible = false;
                    Device.StartTimer(new TimeSpan(0, 0, 0, 0, 700), () => {
                        if (!StopBlinkingTimer)
                        {
                            Model.IsImgLanrarelGreenVisible = !Model.IsImgLanrarelGreenVisible;
                            Model.IsImgLanrarelGrayVisible = !Model.IsImgLanrarelGreenVisible;
                        }
                        else
                        {
                            Model.IsImgLanrarelGreenVisible = false;
                            Model.IsImgLanrarelGrayVisible = true;
                        }
                        return !StopBlinkingTimer;
                    });
                }
                else{
                    Logger.Log(LogLevel.Warning, String.Format("strongest network: {0} does not match any configured networks!", network.Ssid));
                }
            }
            else
            {
                // A null result means no network was found; the refresh button shown above stays
                // visible.
                Model.Status = Translator.GetText("noNetworkFound");
                Logger.Log(LogLevel.Warning, "no network found!");
            }
            
        }
    }
}
