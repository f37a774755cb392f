/*
 * Starts the app on a navigation stack rooted at WifiConnectorPage, and keeps one shared static
 * list of two Network entries that any page can read.
 */
using System.Collections.Generic;
using LANRAREL.classes.dataContainer;
using LANRAREL.ui.views;
using Xamarin.Forms;

namespace LANRAREL
{
    public class App : Application
    {
        // the camera's networks: [0] BCYT, [1] LANRAREL
        public static List<Network> Networks { get; } = new List<Network>
        {
            new Network("BCYT", "bcyt1234"),
            new Network("LANRAREL", "lanrarel1234")
        };

        public App()
        {
            MainPage = new NavigationPage(new WifiConnectorPage());
        }
    }
}
