/*
 * Hosts the Wi-Fi selection screen: it binds a WifiConnectorViewModel built with a Navigator and
 * starts its StartupAsync without awaiting it. The grid's three rows are rebuilt whenever the size
 * changes, and the back button disconnects Wi-Fi and sets the view model's StopBlinkingTimer flag
 * before default back handling.
 */
using LANRAREL.classes;
using LANRAREL.ui.viewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LANRAREL.ui.views
{
    public partial class WifiConnectorPage : ContentPage
    {
        double width;
        double height;
        WifiConnectorViewModel vm;

        public WifiConnectorPage()
        {
            InitializeComponent();
            Logger.Log(LogLevel.Information, "creating WifiConnectorPage");
            NavigationPage.SetHasNavigationBar(this, false);
            // Unlike the other two pages, this Navigator gets only Navigation and no page.
            vm = new WifiConnectorViewModel(new classes.helpers.utils.Navigator(Navigation));
            BindingContext = vm;
            vm.StartupAsync();
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // The cached size starts at 0, so the first allocation always builds rows; repeated
            // calls with an unchanged size do nothing.
            if(width != this.width || height != this.height)
            {
                this.width = width;
                this.height = height;
                // After clearing, inserting at 0, 1 and 2 builds the rows in order: remaining
                // space, 50 and 40 in landscape, or content-sized, 70 and 50 in portrait.
                outerGrid.RowDefinitions.Clear();
                if (width > height) //landscape
                {
                    Logger.Log(LogLevel.Information, "device is in landscape mode now");
                    outerGrid.RowDefinitions.Insert(0, new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                    outerGrid.RowDefinitions.Insert(1, new RowDefinition { Height = new GridLength(50) });
                    outerGrid.RowDefinitions.Insert(2, new RowDefinition { Height = new GridLength(40) });
                }
                else
                {
                    Logger.Log(LogLevel.Information, "device is in portrait mode now");
                    outerGrid.RowDefinitions.Insert(0, new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                    outerGrid.RowDefinitions.Insert(1, new RowDefinition { Height = new GridLength(70) });
                    outerGrid.RowDefinitions.Insert(2, new RowDefinition { Height = new GridLength(50) });
                }
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Runs before default back handling, so leaving this page also drops the current
            // connection.
            vm.WifiConnector.Disconnect();
            vm.StopBlinkingTimer = true;
            return base.OnBackButtonPressed();
        }
    }
}
