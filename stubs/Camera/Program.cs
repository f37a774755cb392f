// Stand-in for the WiFi camera: a websocket server on 127.0.0.1 that sends the JPEG files it is given, one binary
// message a frame, ten frames a second, over and over, to each client until it disconnects.
// Usage: Camera PORT FILE.jpg [FILE.jpg ...]
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.WebSockets;
using System.Threading.Tasks;

var frames = args.Skip(1).Select(File.ReadAllBytes).ToArray();
var listener = new HttpListener();
listener.Prefixes.Add($"http://127.0.0.1:{args[0]}/");
listener.Start();
Console.WriteLine($"camera: listening on ws://127.0.0.1:{args[0]}/ with {frames.Length} frames");

while (true)
{
    var context = await listener.GetContextAsync();
    if (!context.Request.IsWebSocketRequest)
    {
        context.Response.StatusCode = 400;
        context.Response.Close();
        continue;
    }
    _ = Task.Run(async () =>
    {
        var socket = (await context.AcceptWebSocketAsync(null)).WebSocket;
        Console.WriteLine("camera: client connected");
        try
        {
            for (var frame = 0; socket.State == WebSocketState.Open; frame = (frame + 1) % frames.Length)
            {
                await socket.SendAsync(frames[frame], WebSocketMessageType.Binary, true, default);
                await Task.Delay(100);
            }
        }
        catch (Exception e) when (e is WebSocketException || e is IOException)
        {
        }
        Console.WriteLine("camera: client disconnected");
    });
}
