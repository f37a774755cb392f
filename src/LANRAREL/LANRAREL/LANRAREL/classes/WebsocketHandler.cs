/*
 * Streams camera frames over a websocket. Connect starts a background loop that connects, reads
 * messages until the socket closes or fails, then waits a second and reconnects, until
 * StopStreaming cancels the token. Each complete binary message becomes an ImageSource handed to
 * FrameParsed, and ReconnectTriggered fires before each retry. Both events are raised on
 * thread-pool threads, not on the caller's thread.
 */
using System;
using System.IO;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace LANRAREL.classes
{
    class WebsocketHandler
    {
        public event Action<ImageSource> FrameParsed;
        public event Action ReconnectTriggered;

        CancellationTokenSource streamingTokenSrc;

        public void Connect()
        {
            streamingTokenSrc = new CancellationTokenSource();
            // the camera's address is a setting
            var address = new Uri(Environment.GetEnvironmentVariable("LANRAREL_CAMERA") ?? "ws://127.0.0.1:8080/");
            // Runs on the thread pool, so Connect returns at once; the loop catches its own
            // exceptions.
            Task.Run(() => StreamAsync(address, streamingTokenSrc.Token));
        }

        public void StopStreaming()
        {
            streamingTokenSrc?.Cancel();
        }

        // receives the camera's frames, one JPEG a binary message; connects again whenever the connection fails or ends
        async Task StreamAsync(Uri address, CancellationToken token)
        {
            while (!token.IsCancellationRequested)
            {
                try
                {
                    using (var socket = new ClientWebSocket())
                    {
                        await socket.ConnectAsync(address, token);
                        Logger.Log(LogLevel.Information, $"connected to camera: {address}");
                        await ReceiveFramesAsync(socket, token);
                    }
                    Logger.Log(LogLevel.Warning, "camera closed the connection");
                }
                catch (Exception e)
                {
                    Logger.Log(LogLevel.Warning, $"camera connection: {e.Message}");
                }
                // Cancellation comes out of ConnectAsync or ReceiveAsync as an exception, which is
                // logged above; this check then ends the loop instead of reconnecting.
                if (token.IsCancellationRequested)
                    break;
                ReconnectTriggered?.Invoke();
                // The delay takes no token, so a stop during this second is noticed only when the
                // while condition is checked again.
                await Task.Delay(1000);
            }
            Logger.Log(LogLevel.Information, "streaming stopped");
        }

        async Task ReceiveFramesAsync(ClientWebSocket socket, CancellationToken token)
        {
            var buffer = new byte[64 * 1024];
            // Gathers one message's pieces, because a message longer than the 64 KB buffer arrives
            // over several receives.
            var frame = new MemoryStream();
            while (true)
            {
                var result = await socket.ReceiveAsync(new ArraySegment<byte>(buffer), token);
                if (result.MessageType == WebSocketMessageType.Close)
                    return;
                frame.Write(buffer, 0, result.Count);
                if (result.EndOfMessage)
                {
                    // Copied before SetLength(0) empties the stream, so the ImageSource factory
                    // keeps its own bytes and can open a fresh stream each time.
                    var bytes = frame.ToArray();
                    frame.SetLength(0);
                    // Text messages are assembled too, but then dropped.
                    if (result.MessageType == WebSocketMessageType.Binary)
                        FrameParsed?.Invoke(ImageSource.FromStream(() => new MemoryStream(bytes)));
                }
            }
        }
    }
}
