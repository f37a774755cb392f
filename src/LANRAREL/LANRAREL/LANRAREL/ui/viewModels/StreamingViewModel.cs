/*
 * Shows a live frame stream on three stacked canvases. Startup subscribes to the
 * WebsocketHandler's FrameParsed and ReconnectTriggered events and connects. Each parsed frame is
 * moved to the main thread, where the first two fill Canvas1 and Canvas2 and every later one goes
 * to the canvas picked by CurrentFrame, a counter cycling 0, 1, 2. A one-second timer started in
 * the constructor turns the frame count into Fps until StopFpsTimer is set. StopStreaming detaches
 * both handlers before stopping the socket. Startup reads CurrentNetwork.Ssid, so CurrentNetwork
 * must be set before it runs.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using LANRAREL.classes;
using LANRAREL.classes.dataContainer;
using LANRAREL.classes.helpers.utils;
using LANRAREL.interfaces;
using LANRAREL.ui.commands;
using LANRAREL.ui.models;
using Xamarin.Forms;

namespace LANRAREL.ui.viewModels
{
    class StreamingViewModel
    {
        DateTime fpsCalculationStart;
        int frameCounter;
        /// <summary>
        /// Static, so the value is shared by every StreamingViewModel and readable without an
        /// instance.
        /// </summary>
        public static double Fps { get; set; }
        WebsocketHandler websocketHandler;
        public bool StopFpsTimer { get; set; }
        public IStorageAccessor StorageAccessor { get; set; }
        public IBitmapProcessor BitmapProcessor { get; set; }
        public IGalleryHandler GalleryHandler { get; set; }
        public IWifiConnector WifiConnector { get; set; }
        public SaveFrameCommand SaveFrameCommand { get; set; }
        public SwitchWifiCommand SwitchWifiCommand { get; set; }
        public OpenGalleryCommand OpenGalleryCommand { get; set; }
        public Network CurrentNetwork { get; set; }
        public StreamingPageModel Model { get; set; }
        public Navigator Navigator { get; set; }
        public List<Canvas> Canvases { get; set; }
        public int CurrentFrame { get; set; }
        public bool ReceivedAnyFrame { get; set; }
        /// <summary>
        /// Guards CurrentFrame and the canvas visibility changes.
        /// </summary>
        object locker;

        public StreamingViewModel()
        {
            locker = new object();
            StorageAccessor = DependencyService.Get<IStorageAccessor>();
            BitmapProcessor = DependencyService.Get<IBitmapProcessor>();
            GalleryHandler = DependencyService.Get<IGalleryHandler>();
            WifiConnector = DependencyService.Get<IWifiConnector>();
            SaveFrameCommand = new SaveFrameCommand(this);
            SwitchWifiCommand = new SwitchWifiCommand(this);
            OpenGalleryCommand = new OpenGalleryCommand(this);
            fpsCalculationStart = DateTime.Now;
            websocketHandler = new WebsocketHandler();
            Model = new StreamingPageModel
            {
                IsBtnSaveVisible = true,
                IsBtnOpenGalleryVisible = true,
                IsActivityIndicatorFramesRunning = true
            };
            // Indexes 0, 1 and 2 used by ShowCanvasWithIndex map to Canvas1, Canvas2 and Canvas3.
            Canvases = new List<Canvas>
            {
                Model.Canvas1,
                Model.Canvas2,
                Model.Canvas3
            };
            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                // Rate over a window of up to about two seconds: 30 frames after 1.0 s gives 30,
                // then 58 frames at 2.0 s gives 29 and resets the window.
                var physicalSecondsPassed = DateTime.Now.Subtract(fpsCalculationStart).TotalSeconds;
                Fps = frameCounter / physicalSecondsPassed;
                Logger.Log(LogLevel.Information, $"FPS: {Fps}");
                if (physicalSecondsPassed >= 2)
                {
                    fpsCalculationStart = DateTime.Now;
                    frameCounter = 0;
                }
                // Keeps repeating until a tick finds StopFpsTimer true.
                return !StopFpsTimer;
            });
        }

        public void ShowCanvasWithIndex(int index)
        {
            lock (locker)
            {
                for (int i = 0; i < Canvases.Count; i++)
                {
                    // With index 0 to 2 exactly one canvas is visible afterwards; any other index
                    // hides all three.
                    Canvases[i].IsVisible = (i == index) ? true : false;
                }
            }
        }

        public void StopStreaming()
        {
            websocketHandler.FrameParsed -= HandleFrameReceivedAsync;
            websocketHandler.ReconnectTriggered -= HandleReconnectTriggered;
            websocketHandler.StopStreaming();
        }

        public void Startup()
        {
            websocketHandler.FrameParsed += HandleFrameReceivedAsync;
            websocketHandler.ReconnectTriggered += HandleReconnectTriggered;
            websocketHandler.Connect();
            CurrentFrame = 0;
            // Resetting here means every Startup begins again on the first-frame path.
            isFirstFrame = true;
            Model.CurrentWifi = Translator.GetText("keyLblWifiPrefix") + " " + CurrentNetwork.Ssid;
        }
        void HandleReconnectTriggered()
        {
            // Only turns the indicator on; HandleNormalFrame turns it off when frames flow again.
            Model.IsActivityIndicatorFramesRunning = true;
        }

        async void HandleFrameReceivedAsync(ImageSource imgSrc)
        {
            try
            {
                // Null frames are dropped without advancing CurrentFrame or the FPS count.
                if(imgSrc != null)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        if(isFirstFrame)
                        {
                            HandleFirstFrame(imgSrc);
                        }
                        else if(isSecondFrame)
                        {
                            HandleSecondFrame(imgSrc);
                        }
                        else //handle normal 3 canvases
                        {
                            HandleNormalFrame(imgSrc);
                        }
                        // The counter advances after every frame, the first two included, so
                        // CurrentFrame is 2 when the first normal frame arrives and that frame
                        // goes to Canvas3.
                        lock (locker)
                        {
                            CurrentFrame++;
                            CurrentFrame %= 3;
                        }
                        frameCounter++;
                    });
                }
            }
            catch (Exception e)
            {
                await Logger.LogAsync(e);
            }
        }

        void HandleNormalFrame(ImageSource imgSrc)
        {
            if (Model.IsActivityIndicatorFramesRunning)
            {
                Model.IsActivityIndicatorFramesRunning = false;
            }
            // Trace: 2 fills Canvas3 and shows Canvas1, 0 fills Canvas1 and shows Canvas2, 1 fills
            // Canvas2 and shows Canvas3; the visible canvas is the one filled two frames earlier,
            // never the one just assigned.
            switch (CurrentFrame)
            {
                case 0:
                    Model.Canvas1.ImageSource = imgSrc;
                    ShowCanvasWithIndex(1);
                    break;
                case 1:
                    Model.Canvas2.ImageSource = imgSrc;
                    ShowCanvasWithIndex(2);
                    break;
                case 2:
                    Model.Canvas3.ImageSource = imgSrc;
                    ShowCanvasWithIndex(0);
                    break;
            }
        }

        void HandleSecondFrame(ImageSource imgSrc)
        {
            Logger.Log(LogLevel.Information, "handing second frame ...");
            Model.Canvas2.ImageSource = imgSrc;
            isSecondFrame = false;
        }
        void HandleFirstFrame(ImageSource imgSrc)
        {
            Logger.Log(LogLevel.Information, "handling first frame ...");
            Model.Canvas1.ImageSource = imgSrc;
            isFirstFrame = false;
            isSecondFrame = true;
            // Set before ChangeCanExecute so the save command re-queries with the new value.
            ReceivedAnyFrame = true;
            SaveFrameCommand.ChangeCanExecute();
        }
        bool isFirstFrame;
        bool isSecondFrame;
    }
}
