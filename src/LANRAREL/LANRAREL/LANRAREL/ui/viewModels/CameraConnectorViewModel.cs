/*
 * Drives the step between choosing a camera network and streaming from it. StartupAsync turns
 * Wi-Fi on through the injected IWifiConnector if needed, then OnWifiEnabledAsync starts a
 * 20-second warning timer and waits on a background task until the desired network has stayed
 * connected for three seconds in a row. If that wait ends without cancellation, it calls
 * ForceUseWifi, silences the timer and replaces the current page with a StreamingPage for the same
 * network. The page cancels EnsuringNetworkTokenSrc and sets CancelTimer on back press, which
 * stops the polling and skips the navigation. The token source is created once per view model, so
 * once cancelled it stays cancelled.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using LANRAREL.classes;
using LANRAREL.classes.dataContainer;
using LANRAREL.classes.helpers.utils;
using LANRAREL.interfaces;
using LANRAREL.ui.models;
using LANRAREL.ui.views;
using Xamarin.Forms;

namespace LANRAREL.ui.viewModels
{
    class CameraConnectorViewModel
    {
        public CameraConnectorModel Model { get; set; }
        /// <summary>
        /// Shared by the polling task and by the check that follows it in OnWifiEnabledAsync;
        /// cancelling it is the only shown way to abandon the wait.
        /// </summary>
        CancellationTokenSource ensuringNetworkTokenSrc;
        public CancellationTokenSource EnsuringNetworkTokenSrc
        {
            get { return ensuringNetworkTokenSrc; }
            set { ensuringNetworkTokenSrc = value; }
        }



        /// <summary>
        /// Read by the one-shot timer callback; true suppresses the slow-connection message, and it
        /// is set after success or by the page's back press.
        /// </summary>
        bool cancelTimer;
        public bool CancelTimer
        {
            get { return cancelTimer; }
            set { cancelTimer = value; }
        }
        public IWifiConnector WifiConnector { get; set; }

        public CameraConnectorViewModel(Navigator navigator)
        {
            WifiConnector = DependencyService.Get<IWifiConnector>();
            Model = new CameraConnectorModel
            {
                Status = Translator.GetText("connectingToWifi"),
                IsActivityIndicatorRunning = true
            };
            this.navigator = navigator;
            ensuringNetworkTokenSrc = new CancellationTokenSource();
        }

        

        public async Task StartupAsync(Network network)
        {
            Logger.Log(LogLevel.Information, $"desired network = {network.Ssid}");
            // Stored before any await, because the connectivity polling and the later
            // StreamingPage both read desiredNetwork.
            desiredNetwork = network;
            if (WifiConnector.IsWifiEnabled)
            {
                Logger.Log(LogLevel.Information, "wifi is enabled");
                await OnWifiEnabledAsync();
            }
            else
            {
                Logger.Log(LogLevel.Information, "wifi is not enabled");
                await OnWifiDisabledAsync();
            }
        }

        

        void StartWifiTimer()
        {
            CancelTimer = false;
            // The callback returns false, so it fires only once, 20 seconds after the start, and
            // changes the status only if neither CancelTimer nor isConnectedToWifi was set by
            // then.
            Device.StartTimer(TimeSpan.FromSeconds(20), () =>
            {
                if (!CancelTimer)
                {
                    if (!isConnectedToWifi)
                    {
                        Logger.Log(LogLevel.Warning, "connecting to wifi takes unusually long");
                        Model.Status = Translator.GetText("wifiConnectTakesTooLong");
                    }
                }
                return false;
            });
        }
        private async Task OnWifiDisabledAsync()
        {
            Model.Status = Translator.GetText("enablingWifi");
            Logger.Log(LogLevel.Information, "enabling wifi ...");
            await WifiConnector.EnableWifiAsync();
            Logger.Log(LogLevel.Information, "wifi is now enabled");
            // After enabling, control joins the same path as when Wi-Fi was already on.
            await OnWifiEnabledAsync();
        }

        private async Task OnWifiEnabledAsync()
        {
            Model.Status = Translator.GetText("connectingToWifi");
            StartWifiTimer();
            Logger.Log(LogLevel.Information, "ensuring network connectivity ...");
            // Completes normally even when cancelled, because EnsureNetworkConnectivityAsync
            // catches OperationCanceledException; the token check below is what tells success from
            // cancellation.
            await EnsureNetworkConnectivityAsync(ensuringNetworkTokenSrc.Token);

            if (!ensuringNetworkTokenSrc.Token.IsCancellationRequested)
            {
                Logger.Log(LogLevel.Information, "connected to wifi!");
                isConnectedToWifi = true;
                await DependencyService.Get<IConnectivityService>().ForceUseWifi();
                CancelTimer = true;
               
                // The push and the removal are queued as two separate main-thread calls, so the
                // current page is removed only after NavigateToAsync has completed.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await navigator.NavigateToAsync(new StreamingPage(desiredNetwork), animate: true);
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        navigator.RemoveCurrentPageFromStack();
                    });
                });
            }
        }

        public Task EnsureNetworkConnectivityAsync(CancellationToken cancellationToken)
        {
            return Task.Factory.StartNew(() =>
            {
                try
                {
                    // Each failed check costs up to 3 seconds plus a 500 ms pause; the token is
                    // checked between attempts, and a cancel during the pause ends the wait at
                    // once.
                    while (!IsConnectedForNSeconds(3))
                    {
                        cancellationToken.ThrowIfCancellationRequested();
                        Task.Delay(500)
                            .Wait(cancellationToken);
                    }
                }
                catch (OperationCanceledException e)
                {
                    // Cancellation ends the task with only a warning, so callers must inspect the
                    // token themselves.
                    Logger.Log(LogLevel.Warning, $"EnsureNetworkConnectivityAsync: {e.Message}");
                }
            }
            , cancellationToken);
        }

        bool IsConnectedForNSeconds(int seconds)
        {
            var stopWatch = new Stopwatch();
            stopWatch.Start();
            // Polls every 100 ms while the network stays connected. With seconds = 3, a drop at
            // 1200 ms ends the loop and 1200 < 3000 returns false; if it holds, the loop ends just
            // past 3000 ms and returns true.
            while (WifiConnector.IsConnectedToNetwork(desiredNetwork) && stopWatch.ElapsedMilliseconds <= seconds * 1000)
                Task.Delay(100)
                    .Wait();
            stopWatch.Stop();
            return stopWatch.ElapsedMilliseconds >= seconds * 1000;
        }
        Navigator navigator;
        Network desiredNetwork;
        bool isConnectedToWifi;
    }
}
