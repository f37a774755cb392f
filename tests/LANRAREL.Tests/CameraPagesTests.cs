/*
 * Drives the phone program through its stdin commands, with a camera process serving JPEG frames,
 * and checks what the phone prints: page changes, the view dumps from show, and the lines its
 * services print for wifi, files, toasts and alerts. Timing rests on wait commands, which the
 * phone sleeps through while the app's timers and tasks run, and on Thread.Sleep between batches
 * of typed commands. To reach the streaming page, a test defines the networks, starts the app and
 * taps the BCYT image on the start page.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;
using Xunit;

namespace LANRAREL.Tests
{
    // the connector and streaming pages' jobs, typed into the phone with the camera running
    public class CameraPagesTests
    {
        /// <summary>
        /// The level -40 is higher than LANRAREL's -60, so a scan that orders by level picks BCYT.
        /// </summary>
        const string Bcyt = "net BCYT bcyt1234 -40";

        // the phone on the streaming page for BCYT, then the commands
        static Phone Streaming(Camera camera, params string[] commands) =>
            new Phone(camera).Type(Bcyt, "net LANRAREL lanrarel1234 -60", "start", "wait 1.5", "tap imgBcytGray", "wait 4.5").Type(commands);

        /// <summary>
        /// Matches the phone's Describe output for the camera's 1024-byte default frames: the size,
        /// then the first 8 hex digits of the SHA-256.
        /// </summary>
        static string Image(byte[] frame) => $"image=1024B#{Convert.ToHexString(SHA256.HashData(frame))[..8]}";

        [Fact]
        public void ConnectorEnablesWifiWaitsForTheNetworkThenShowsStreamingAndLeavesTheStack()
        {
            // With wifi off, the tap leads to the connector, which turns wifi on. The show at 0.5
            // s catches it still enabling, the show 5 s later sees streaming, and after back the
            // start page is current.
            var output = Phone.Run(Bcyt, "start", "wait 1.5", "wifi off", "tap imgBcytGray", "wait 0.5", "show", "wait 5", "show", "back", "show");
            var shows = Phone.Shows(output);

            Assert.StartsWith("CameraConnectorPage", shows[0]);
            Assert.Contains("lblStatus: text=\"Enabling WiFi ...\"", shows[0]);
            Assert.Contains("activityIndicator: running=True", shows[0]);
            // These lines are adjacent and in this order: the radio comes on, joining the chosen
            // network succeeds, then traffic is forced over it.
            Assert.Contains("wifi: on\nwifi: connected to BCYT\ntraffic forced over wifi BCYT\n", output);
            Assert.StartsWith("StreamingPage", shows[1]);
            Assert.StartsWith("WifiConnectorPage", shows[2]);
        }

        [Fact]
        public void ConnectorSaysWhenConnectingTakesTooLongAndBackStopsTheWaiting()
        {
            // The wrong password makes every join fail. At 19 s the status still says connecting,
            // and 2 s later it says the wait is long. After back, fixing the password and toggling
            // wifi rejoins BCYT, since it stays the chosen network.
            var output = Phone.Run("net BCYT wrong -40", "start", "wait 1.5", "tap imgBcytGray", "wait 19", "show", "wait 2", "show",
                "back", "net BCYT bcyt1234 -40", "wifi off", "wifi on", "wait 4", "show");
            var shows = Phone.Shows(output);

            Assert.Contains("wifi: can't connect to BCYT", output);
            Assert.Contains("lblStatus: text=\"Connecting to the camera's WiFi network ...\"", shows[0]);
            Assert.StartsWith("CameraConnectorPage", shows[1]);
            Assert.Contains("lblStatus: text=\"Connecting to the camera's WiFi network takes unusually long. Is the camera on?\"", shows[1]);
            // Each Shows part runs up to the next show, so this line was printed between the
            // second and third shows: it is the rejoin after wifi on.
            Assert.Contains("wifi: connected to BCYT", shows[1]);
            Assert.StartsWith("WifiConnectorPage", shows[2]);
            // The rejoin came after back had stopped the connector's waiting, so no streaming page
            // may appear.
            Assert.DoesNotContain("StreamingPage", output);
        }

        [Fact]
        public void StreamingShowsTheCamerasFramesInTurnAndWaitsAgainWhenTheCameraIsGone()
        {
            var camera = new Camera();
            var phone = Streaming(camera, "show", "wait 0.15", "show", "wait 0.15", "show");
            // Outlasts the typed waits, about 6.3 s, before the camera is killed.
            Thread.Sleep(7000);
            camera.Dispose();
            // 1.5 s after the camera is gone, the page should be waiting again. A new camera on
            // the same port with the same frames should then be streaming within 2.5 s.
            phone.Type("wait 1.5", "show");
            Thread.Sleep(2000);
            string output;
            using (new Camera(camera.Port, camera.Frames))
                output = phone.Type("wait 2.5", "show").Quit();
            var shows = Phone.Shows(output);

            // For the first three shows, 0.15 s apart, every canvas must hold one of the camera's
            // frames while the page is no longer waiting.
            Assert.All(shows.Take(3), show =>
            {
                Assert.Contains("lblCurrentWifi: text=\"Wifi: BCYT\"", show);
                Assert.Contains("activityIndicatorFrames: running=False", show);
                Assert.Contains("lblWaitingForStream: text=\"Waiting for the camera's stream ...\" visible=False", show);
                foreach (var canvas in new[] { "canvas1", "canvas2", "canvas3" })
                    Assert.Contains(camera.Frames, frame => show.Contains($"{canvas}: {Image(frame)}"));
            });
            // Single requires exactly one visible canvas per show, and Distinct needs which canvas
            // it is to change across the three shows.
            Assert.True(shows.Take(3).Select(show => show.Split('\n').Single(line => line.StartsWith("  canvas") && line.EndsWith("visible=True"))).Distinct().Count() > 1);
            Assert.Contains("activityIndicatorFrames: running=True", shows[3]);
            Assert.Contains("lblWaitingForStream: text=\"Waiting for the camera's stream ...\" visible=True", shows[3]);
            Assert.Contains("activityIndicatorFrames: running=False", shows[4]);
        }

        [Fact]
        public void SaveFrameWritesTheCamerasJpegUnlessSpaceOrPermissionLack()
        {
            using (var camera = new Camera())
            {
                // The first save has room. With 2047 bytes free, the second is refused, and the
                // toast names 2 KB as needed. With storage denied, the third asks for permission
                // instead, so one file at most may result.
                var phone = Streaming(camera, "tap btnSave", "wait 1", "storage 2047", "tap btnSave", "wait 1", "deny storage", "tap btnSave", "wait 1");
                var output = phone.Quit();
                var saved = Directory.GetFiles(Path.Combine(phone.Storage, "LANRAREL Images"));

                var file = Assert.Single(saved);
                Assert.Contains(camera.Frames, frame => frame.SequenceEqual(File.ReadAllBytes(file)));
                Assert.Contains($"gallery updated: LANRAREL Images/{Path.GetFileName(file)}\ntoast: Image saved.", output);
                Assert.Contains("toast: Not enough space left on the storage: 2 KB needed.", output);
                Assert.Contains("alert: Permission required: To save images, LANRAREL needs the permission to use this device's storage.", output);
            }
        }

        [Fact]
        public void OpenGalleryListsTheSavedImages()
        {
            using (var camera = new Camera())
            {
                var phone = new Phone(camera);
                // The file is written before the app starts, so the gallery lists an image that
                // the app never saved.
                Directory.CreateDirectory(Path.Combine(phone.Storage, "LANRAREL Images"));
                File.WriteAllBytes(Path.Combine(phone.Storage, "LANRAREL Images", "saved.jpeg"), camera.Frames[0]);

                Assert.Contains("gallery: LANRAREL Images/saved.jpeg\n", phone.Type(Bcyt, "start", "wait 1.5", "tap imgBcytGray", "wait 4.5", "tap btnOpenGallery").Quit());
            }
        }

        [Fact]
        public void SwitchWifiConnectsToTheOtherNetworkThroughTheConnector()
        {
            using (var camera = new Camera())
            {
                // Switching networks drops the camera stream and opens it again, which shows in
                // the camera's own output.
                var output = Streaming(camera, "tap btnSwitchWifi", "wait 0.5", "show", "wait 4", "show", "back", "show").Quit();
                var shows = Phone.Shows(output);

                Assert.Contains("wifi: connected to LANRAREL\n", output);
                Assert.StartsWith("CameraConnectorPage", shows[0]);
                Assert.StartsWith("StreamingPage", shows[1]);
                Assert.Contains("lblCurrentWifi: text=\"Wifi: LANRAREL\"", shows[1]);
                Assert.StartsWith("WifiConnectorPage", shows[2]);
                Assert.Contains("camera: client disconnected\ncamera: client connected", camera.Printed);
            }
        }

        [Fact]
        public void BackOnStreamingStopsStreamingAndShowsTheStartPage()
        {
            using (var camera = new Camera())
            {
                var phone = Streaming(camera, "back", "show");
                // Lets the queued commands (6 s of waits) run and gives the camera time to see the
                // socket close.
                Thread.Sleep(7500);

                Assert.Contains("camera: client disconnected", camera.Printed);
                // Single holds because only one show was typed.
                Assert.StartsWith("WifiConnectorPage", Phone.Shows(phone.Quit()).Single());
            }
        }
    }
}
