/*
 * Hosts the camera connection screen: the constructor builds a CameraConnectorViewModel with a
 * Navigator for this page, binds it and starts StartupAsync without awaiting it, so connecting
 * continues after construction returns. Grid rows are rebuilt only when the size changes, and the
 * back button stops the model's wait and timer.
 */
using System.Collections.Generic;
using LANRAREL.classes;
using LANRAREL.classes.dataContainer;
using LANRAREL.ui.views;
using LANRAREL.ui.viewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LANRAREL.ui.views
{
    public partial class CameraConnectorPage : ContentPage
    {
        public CameraConnectorPage(Network network)

        {
            InitializeComponent();
            Logger.Log(LogLevel.Information, "creating CameraConnectorPage");
            NavigationPage.SetHasNavigationBar(this, false);
            viewModel = new CameraConnectorViewModel(new classes.helpers.utils.Navigator(Navigation, this));
            BindingContext = viewModel;
            viewModel.StartupAsync(network);
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // The cached size starts at 0, so the first allocation always rebuilds, and repeated
            // calls with an unchanged size do nothing.
            if (width != this.width || height != this.height)
            {
                this.width = width;
                this.height = height;
                var rowDefinitions = new List<RowDefinition>
                {
                        new RowDefinition{ Height = new GridLength(50)},
                        new RowDefinition { Height = new GridLength(50)}
                };
                outerGrid.RowDefinitions.Clear();
                foreach (var rowDefinition in rowDefinitions)
                    outerGrid.RowDefinitions.Add(rowDefinition);

                // Final rows: a top row taking the remaining space in landscape or sized to its
                // content in portrait, followed by the two 50-unit rows.
                if (width > height)
                {
                    Logger.Log(LogLevel.Information, "device is in landscape mode");
                    outerGrid.RowDefinitions.Insert(0, new RowDefinition{Height = new GridLength(1, GridUnitType.Star) });
                }
                else
                {
                    Logger.Log(LogLevel.Information, "device is in portrait mode");
                    outerGrid.RowDefinitions.Insert(0, new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                }
            }
        }

        protected override bool OnBackButtonPressed()
        {
            Logger.Log(LogLevel.Information, "back button pressed");
            // Cancelling the token ends the polling loop and makes OnWifiEnabledAsync skip
            // navigation; CancelTimer suppresses the 20-second message.
            viewModel.EnsuringNetworkTokenSrc.Cancel();
            viewModel.CancelTimer = true;
            return base.OnBackButtonPressed();
        }

        double width;
        double height;
        CameraConnectorViewModel viewModel;
    }
}
