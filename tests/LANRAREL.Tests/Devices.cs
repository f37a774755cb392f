/*
 * Starts the phone and camera programs as dotnet child processes from the test's output folder,
 * and appends each line they print to a StringBuilder under a lock. Phone writes commands to the
 * phone's stdin and returns all of its output once its input is closed. Camera writes its frames
 * to temporary .jpg files, starts on a free loopback port and blocks until the camera prints that
 * it is listening. Devices holds the shared process setup, the choice of port and the making of
 * frames.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace LANRAREL.Tests
{
    // the phone (stubs/Phone) as README.md starts it, with a storage folder of its own; commands are typed one a line
    class Phone
    {
        readonly Process process;
        readonly StringBuilder output = new StringBuilder();

        public string Storage { get; } = Directory.CreateTempSubdirectory("lanrarel-test").FullName;

        public Phone(Camera camera = null)
        {
            process = Devices.Start("Phone.dll", output, "--storage", Storage);
            // Set before Start, since a child process takes its environment when it starts;
            // WebsocketHandler reads this variable for its address.
            if (camera != null)
                process.StartInfo.Environment["LANRAREL_CAMERA"] = $"ws://127.0.0.1:{camera.Port}/";
            process.Start();
            // Lines are collected asynchronously into the builder, and the phone's are read back
            // only in Quit.
            process.BeginOutputReadLine();
        }

        public Phone Type(params string[] commands)
        {
            foreach (var command in commands)
                process.StandardInput.WriteLine(command);
            process.StandardInput.Flush();
            return this;
        }

        // ends the input, which quits the phone, and gives all that it printed
        public string Quit()
        {
            // Closing stdin makes the phone's ReadLine return null, which ends its command loop
            // and then its main thread.
            process.StandardInput.Close();
            // After two minutes the phone is killed. The following parameterless WaitForExit also
            // waits until the redirected output has been read to the end, so the builder is
            // complete.
            if (!process.WaitForExit(120_000))
                process.Kill();
            process.WaitForExit();
            return output.ToString();
        }

        public static string Run(params string[] commands) => new Phone().Type(commands).Quit();

        // what each `show` printed, in order
        public static string[] Shows(string output) => output.Split("\npage ").Skip(1).ToArray();
    }

    // the camera (stubs/Camera) on a free port of 127.0.0.1, sending the frames it is given
    class Camera : IDisposable
    {
        readonly Process process;
        readonly StringBuilder output = new StringBuilder();
        public int Port { get; }
        public byte[][] Frames { get; }

        public Camera(int port = 0, params byte[][] frames)
        {
            // Passing a port reuses it, as one test does to start a new camera where an old one
            // was killed.
            Port = port != 0 ? port : Devices.FreePort();
            // By default, two different 1 KB frames, from seeds 1 and 2.
            Frames = frames.Length > 0 ? frames : new[] { Devices.Jpeg(1), Devices.Jpeg(2) };
            var folder = Directory.CreateTempSubdirectory("lanrarel-camera").FullName;
            var files = Frames.Select((frame, i) => Path.Combine(folder, $"frame{i}.jpg")).ToArray();
            for (int i = 0; i < files.Length; i++)
                File.WriteAllBytes(files[i], Frames[i]);
            process = Devices.Start("Camera.dll", output, new[] { Port.ToString() }.Concat(files).ToArray());
            process.Start();
            process.BeginOutputReadLine();
            // Waits, with no timeout, for the listening line, so that the phone's first connect
            // finds the server up.
            while (!Printed.Contains("listening"))
                System.Threading.Thread.Sleep(50);
        }

        public string Printed
        {
            get
            {
                // Takes the same lock as the output handler, which appends on another thread.
                lock (output)
                    return output.ToString();
            }
        }

        public void Dispose()
        {
            // Killing the process drops the open websockets, and the phone's handler sees this as
            // a failed or closed connection.
            process.Kill();
            process.WaitForExit();
        }
    }

    static class Devices
    {
        public static Process Start(string program, StringBuilder output, params string[] args)
        {
            var process = new Process { StartInfo = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true } };
            process.StartInfo.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, program));
            foreach (var arg in args)
                process.StartInfo.ArgumentList.Add(arg);
            process.OutputDataReceived += (sender, e) =>
            {
                lock (output)
                    if (e.Data != null)
                        output.Append(e.Data).Append('\n');
            };
            return process;
        }

        public static int FreePort()
        {
            // Port 0 lets the OS pick a free port. It is released again at once, before the camera
            // binds it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        // a JPEG-framed kilobyte whose bytes depend on the seed
        public static byte[] Jpeg(int seed)
        {
            var bytes = new byte[1024];
            new Random(seed).NextBytes(bytes);
            // FF D8 and FF D9 are JPEG's start-of-image and end-of-image markers. The bytes
            // between them are random but fixed for each seed.
            bytes[0] = 0xFF; bytes[1] = 0xD8; bytes[1022] = 0xFF; bytes[1023] = 0xD9;
            return bytes;
        }
    }
}
