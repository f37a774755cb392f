/*
 * Drives a simulated phone with typed command scripts and asserts on the text transcript it
 * prints. Phone.Run returns the whole transcript, and Phone.Shows cuts out each snapshot in order,
 * so an index into shows follows the order of the show commands in the script. A net line gives a
 * name, then further fields, the last being a signal level where a value closer to zero ranks
 * stronger, e.g. -40 beats -60 here and -30 beats -50 below. Waits advance time so that scans,
 * blinking and page changes can finish before a snapshot.
 */
using System.Linq;
using Xunit;

namespace LANRAREL.Tests
{
    // the start page's jobs, and rotation on every page, typed into the phone
    public class WifiConnectorPageTests
    {
        /// <summary>
        /// Shared network used by most tests; its -40 is only outranked in the refresh test, where
        /// LANRAREL comes in at -20.
        /// </summary>
        const string Bcyt = "net BCYT bcyt1234 -40";
        /// <summary>
        /// Status expected once BCYT has been picked as the strongest camera network.
        /// </summary>
        const string BcytSuggested = "lblStatus: text=\"Tap BCYT to connect to the camera.\"";

        [Fact]
        public void StartSuggestsTheStrongestCameraNetworkAndBlinksItsImage()
        {
            // Five snapshots: one right after start while the scan runs, one after the 1.5 s wait,
            // and three spaced 0.4 s apart so both phases of the blink are caught.
            var shows = Phone.Shows(Phone.Run(Bcyt, "net LANRAREL lanrarel1234 -60", "start", "show", "wait 1.5", "show", "wait 0.4", "show", "wait 0.4", "show", "wait 0.4", "show"));

            Assert.Contains("lblStatus: text=\"Finding the strongest network ...\"", shows[0]);
            Assert.Contains("btnRefresh: image=68B#43739C56 visible=False", shows[0]);
            Assert.All(shows.Skip(1), show => Assert.Contains(BcytSuggested, show));
            Assert.All(shows.Skip(1), show => Assert.Contains("btnRefresh: image=68B#43739C56 visible=True tappable", show));
            // Some snapshot must show green while a later one shows gray, so the BCYT image
            // alternates rather than staying fixed.
            Assert.Contains(shows, show => show.Contains("imgBcytGreen: image=68B#43739C56 visible=True") && show.Contains("imgBcytGray: image=68B#43739C56 visible=False"));
            Assert.Contains(shows.Skip(1), show => show.Contains("imgBcytGreen: image=68B#43739C56 visible=False") && show.Contains("imgBcytGray: image=68B#43739C56 visible=True"));
            // LANRAREL is weaker here, so its green image never appears.
            Assert.All(shows, show => Assert.Contains("imgLanrarelGreen: image=68B#43739C56 visible=False", show));
        }

        /// <summary>
        /// Each case is a semicolon-separated list of net lines; the empty case splits into one
        /// empty command and adds no network.
        /// </summary>
        [Theory]
        [InlineData("net BCYT bcyt1234 -50;net LANRAREL lanrarel1234 -30", "Tap LANRAREL to connect to the camera.")]
        [InlineData("net BCYT bcyt1234 -50;net Cafe coffee -30", "")]
        [InlineData("", "No camera network found.")]
        public void OnlyACameraNetworkIsSuggested(string networks, string status)
        {
            // Single() requires exactly one snapshot, matching the one show command.
            var show = Phone.Shows(Phone.Run(networks.Split(';').Concat(new[] { "start", "wait 1.5", "show" }).ToArray())).Single();

            Assert.Contains($"lblStatus: text=\"{status}\"", show);
            Assert.Contains("btnRefresh: image=68B#43739C56 visible=True tappable", show);
        }

        [Fact]
        public void WifiOffAtStartIsEnabledAndTheScanGoesOn()
        {
            // The first snapshot already reports WiFi on next to the enabling status; the 2.5 s
            // wait lets the scan finish.
            var output = Phone.Run(Bcyt, "wifi off", "start", "show", "wait 2.5", "show");
            var shows = Phone.Shows(output);

            Assert.Contains("lblStatus: text=\"Enabling WiFi ...\"", shows[0]);
            Assert.Contains("wifi: on", shows[0]);
            Assert.Contains(BcytSuggested, shows[1]);
        }

        [Fact]
        public void DeniedLocationShowsTheGrantButtonWhichScansOnceItIsAllowed()
        {
            // The grant button is tapped twice: first while still denied, which asks again and is
            // denied again, then after allowing, when the scan starts.
            var output = Phone.Run(Bcyt, "deny location", "start", "show", "tap btnGrantLocation", "allow location", "tap btnGrantLocation", "wait 1.5", "show");
            var shows = Phone.Shows(output);

            Assert.Contains("alert: Location permission required:", output);
            Assert.Contains("lblStatus: text=\"The location permission is needed to find the camera's network.\"", shows[0]);
            Assert.Contains("btnGrantLocation: text=\"Grant permission\" visible=True tappable", shows[0]);
            // Splitting on a text gives one more piece than its occurrences, so this asserts
            // exactly two denied answers.
            Assert.Equal(2, output.Split("permission asked: Location, answered Denied").Length - 1);
            Assert.Contains(BcytSuggested, shows[1]);
            Assert.Contains("btnGrantLocation: text=\"Grant permission\" visible=False", shows[1]);
        }

        [Fact]
        public void GpsOffOpensTheLocationSettingsAndTheScanGoesOnOnceItIsOn()
        {
            // After the tap, GPS stays off and the status is unchanged; only after gps on and a 4
            // s wait does the suggestion appear.
            var output = Phone.Run(Bcyt, "gps off", "start", "show", "tap btnEnableGps", "wait 2.5", "show", "gps on", "wait 4", "show");
            var shows = Phone.Shows(output);

            Assert.Contains("alert: GPS required:", output);
            Assert.Contains("lblStatus: text=\"GPS is needed to find the camera's network.\"", shows[0]);
            Assert.Contains("btnEnableGps: text=\"Enable GPS\" visible=True tappable", shows[0]);
            // The settings must open twice over the run, though the button is tapped only once.
            Assert.Equal(2, output.Split("location settings opened").Length - 1);
            Assert.Contains("lblStatus: text=\"GPS is needed to find the camera's network.\"", shows[1]);
            Assert.Contains(BcytSuggested, shows[2]);
            Assert.Contains("btnEnableGps: text=\"Enable GPS\" visible=False", shows[2]);
        }

        [Fact]
        public void RefreshResetsTheImagesAndScansAgain()
        {
            // LANRAREL is added after the first scan, so only the rescan started by refresh can
            // find it; the first snapshot is taken mid-rescan.
            var shows = Phone.Shows(Phone.Run(Bcyt, "start", "wait 1.5", "net LANRAREL lanrarel1234 -20", "tap btnRefresh", "show", "wait 1.5", "show"));

            Assert.Contains("lblStatus: text=\"Finding the strongest network ...\"", shows[0]);
            Assert.Contains("btnRefresh: image=68B#43739C56 visible=False not tappable", shows[0]);
            Assert.Contains("imgBcytGreen: image=68B#43739C56 visible=False", shows[0]);
            Assert.Contains("lblStatus: text=\"Tap LANRAREL to connect to the camera.\"", shows[1]);
            Assert.Contains("imgBcytGreen: image=68B#43739C56 visible=False", shows[1]);
            Assert.Contains("imgBcytGray: image=68B#43739C56 visible=True", shows[1]);
        }

        [Fact]
        public void TappingACameraNetworkConnectsToItAndOpensTheCameraConnectorPage()
        {
            // The first tap, before the scan has finished, is refused; after the 1.5 s wait the
            // same tap connects.
            var output = Phone.Run(Bcyt, "start", "tap imgBcytGray", "wait 1.5", "tap imgBcytGray", "wait 0.5", "show");

            Assert.Contains("phone: imgBcytGray can't be tapped now", output);
            Assert.Contains("wifi: connected to BCYT\n", output);
            Assert.StartsWith("CameraConnectorPage", Phone.Shows(output).Single());
        }

        [Fact]
        public void BackOnTheStartPageDisconnectsWifiAndClosesTheApp()
        {
            // The transcript must end with the disconnect then the close, so the show typed after
            // back adds nothing.
            Assert.EndsWith("wifi: disconnected\napp closed\n", Phone.Run(Bcyt, "start", "wait 1.5", "back", "show"));
        }

        [Fact]
        public void RotateGivesEachPageItsLandscapeOrPortraitRows()
        {
            // Two rotations on the start page, a tap to reach CameraConnectorPage, a rotation
            // there, then the 4 s wait brings up StreamingPage without a tap before a last
            // rotation.
            var shows = Phone.Shows(Phone.Run(Bcyt, "start", "wait 1.5", "rotate", "show", "rotate", "show",
                "tap imgBcytGray", "wait 0.5", "show", "rotate", "show", "wait 4", "show", "rotate", "show"));

            // Each snapshot begins with the page, its orientation and the outer grid row heights;
            // the phone starts in portrait, so the first rotate gives landscape.
            Assert.StartsWith("WifiConnectorPage (landscape)\n  outerGrid rows: 1* 50 40\n", shows[0]);
            Assert.StartsWith("WifiConnectorPage (portrait)\n  outerGrid rows: Auto 70 50\n", shows[1]);
            Assert.StartsWith("CameraConnectorPage (portrait)\n  outerGrid rows: Auto 50 50\n", shows[2]);
            Assert.StartsWith("CameraConnectorPage (landscape)\n  outerGrid rows: 1* 50 50\n", shows[3]);
            Assert.StartsWith("StreamingPage (landscape)\n  outerGrid rows: 20 1* 40\n", shows[4]);
            Assert.StartsWith("StreamingPage (portrait)\n  outerGrid rows: 20 1* 70\n", shows[5]);
        }
    }
}
