/*
 * Hosts the streaming screen for the network handed over by the connector page. It builds a
 * StreamingViewModel, gives it a Navigator and the network, binds it and starts streaming. Grid
 * rows are rebuilt on size changes, and the back button stops the stream and the FPS timer before
 * default handling.
 */
using LANRAREL.classes.dataContainer;
using LANRAREL.ui.viewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.Generic;
using LANRAREL.classes;

namespace LANRAREL.ui.views
{
	public partial class StreamingPage : ContentPage
	{
        StreamingViewModel streamingViewModel;
        double width;
        double height;

		public StreamingPage (Network currentNetwork)
		{
			InitializeComponent ();
            Logger.Log(LogLevel.Information, "creating streamingPage");
            NavigationPage.SetHasNavigationBar(this, false);
            streamingViewModel = new StreamingViewModel
            {
                Navigator = new classes.helpers.utils.Navigator(Navigation, this),
                CurrentNetwork = currentNetwork
            };
            BindingContext = streamingViewModel;
            // Startup reads CurrentNetwork.Ssid, so it has to follow the initializer that sets
            // CurrentNetwork.
            streamingViewModel.Startup();
		}

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // The cached size starts at 0, so the first allocation always rebuilds; unchanged
            // sizes leave the grid as it is.
            if(width != this.width || height != this.height)
            {
                this.width = width;
                this.height = height;
                var rowDefinitions = new List<RowDefinition>
                {
                    new RowDefinition { Height = new GridLength(20) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }
                };
                outerGrid.RowDefinitions.Clear();
                foreach (var rowDefinition in rowDefinitions)
                    outerGrid.RowDefinitions.Add(rowDefinition);
                outerGrid.HeightRequest = 10000;
                // Final rows: a 20-unit top row, a row taking the remaining space, and a bottom
                // row of 40 units in landscape or 70 in portrait.
                if (width > height) //landscape
                {
                    Logger.Log(LogLevel.Information, "device is in landscape mode");
                    outerGrid.RowDefinitions.Add(new RowDefinition{Height = new GridLength(40) });
                }
                else
                {
                    Logger.Log(LogLevel.Information, "device is in portrait mode");
                    outerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(70) });
                }
            }
        }

        protected override bool OnBackButtonPressed()
        {
            Logger.Log(LogLevel.Information, "back button pressed");
            // Detaches the frame handlers and stops the socket; StopFpsTimer lets the one-second
            // timer end on its next tick.
            streamingViewModel.StopStreaming();
            streamingViewModel.StopFpsTimer = true;
            return base.OnBackButtonPressed();
        }
    }
}
