// Stand-in for the Android phone's platform services, which the app gets from DependencyService, over this machine:
// the WiFi radio and the networks in range, GPS, the storage folder and the gallery, and the permission settings.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using LANRAREL.classes.dataContainer;
using LANRAREL.interfaces;
using Plugin.Permissions.Abstractions;

namespace Phone
{
    // the phone's settings, which its commands change
    static class PhoneState
    {
        public static readonly Dictionary<string, Network> Networks = new Dictionary<string, Network>();
        public static readonly Dictionary<Permission, bool> Allowed = new Dictionary<Permission, bool> { [Permission.Location] = true, [Permission.Storage] = true };
        public static volatile bool Wifi = true, Gps = true;
        public static volatile string ConnectedSsid;
        // the network that the app chose last: Android joins it again whenever wifi comes on
        public static Network Chosen;
        public static long? FreeBytes;
        public static string Storage;

        public static void SetWifi(bool on)
        {
            Wifi = on;
            Console.WriteLine($"wifi: {(on ? "on" : "off")}");
            if (!on)
                ConnectedSsid = null;
            else if (Chosen != null)
                JoinChosen();
        }

        // only with the right password
        public static void JoinChosen()
        {
            if (Wifi && Networks.TryGetValue(Chosen.Ssid, out var inRange) && inRange.Password == Chosen.Password)
            {
                ConnectedSsid = Chosen.Ssid;
                Console.WriteLine($"wifi: connected to {Chosen.Ssid}");
            }
            else
                Console.WriteLine($"wifi: can't connect to {Chosen.Ssid}");
        }

        public static string Relative(string path) => Path.GetRelativePath(Storage, path);
    }

    class WifiConnector : IWifiConnector
    {
        public bool IsWifiEnabled => PhoneState.Wifi;

        // the radio takes a second to come on
        public async Task EnableWifiAsync()
        {
            if (PhoneState.Wifi)
                return;
            await Task.Delay(1000);
            PhoneState.SetWifi(true);
        }

        // a scan takes a second
        public async Task<Network> GetStrongestNetworkAsync()
        {
            await Task.Delay(1000);
            var strongest = PhoneState.Wifi ? PhoneState.Networks.Values.OrderByDescending(network => network.Level).FirstOrDefault() : null;
            return strongest == null ? null : new Network(strongest.Ssid, null) { Level = strongest.Level };
        }

        public Task ConnectToNetworkAsync(Network network)
        {
            PhoneState.Chosen = network;
            PhoneState.JoinChosen();
            return Task.CompletedTask;
        }

        public bool IsConnectedToNetwork(Network network) => PhoneState.Wifi && PhoneState.ConnectedSsid == network.Ssid;

        public void Disconnect()
        {
            PhoneState.ConnectedSsid = null;
            Console.WriteLine("wifi: disconnected");
        }
    }

    class GpsHandler : IGpsHandler
    {
        // Android lets no app turn GPS on: it opens the location settings, where the user does
        public void EnableGps() => Console.WriteLine("location settings opened");

        public bool IsGpsEnabled() => PhoneState.Gps;
    }

    class ConnectivityService : IConnectivityService
    {
        public Task ForceUseWifi()
        {
            Console.WriteLine($"traffic forced over wifi {PhoneState.ConnectedSsid}");
            return Task.CompletedTask;
        }
    }

    class GalleryHandler : IGalleryHandler
    {
        public void OpenGallery()
        {
            var images = Directory.GetFiles(PhoneState.Storage, "*.jpeg", SearchOption.AllDirectories).Select(PhoneState.Relative).OrderBy(path => path);
            Console.WriteLine($"gallery: {string.Join(", ", images)}");
        }
    }

    class StorageAccessor : IStorageAccessor
    {
        public Task<string> GetFilePathAsync(string fileName, string folderName)
        {
            var folder = Directory.CreateDirectory(Path.Combine(PhoneState.Storage, folderName));
            return Task.FromResult(Path.Combine(folder.FullName, fileName));
        }

        public Task UpdateGalleryAsync(string filePath)
        {
            Console.WriteLine($"gallery updated: {PhoneState.Relative(filePath)}");
            return Task.CompletedTask;
        }

        /// <summary>
        /// This is fixed at true here, while on Android external storage can be unmounted or
        /// read-only.
        /// </summary>
        public bool HasWritableExternalStorage() => true;

        public Task<bool> HasEnoughStorage(int frameSize) =>
            Task.FromResult((PhoneState.FreeBytes ?? new DriveInfo(PhoneState.Storage).AvailableFreeSpace) >= frameSize);
    }

    class BitmapProcessor : IBitmapProcessor
    {
        public bool SaveBitmap(byte[] bytes, string filePath, ImageExtension extension)
        {
            File.WriteAllBytes(filePath, bytes);
            Console.WriteLine($"file written: {PhoneState.Relative(filePath)} ({bytes.Length} bytes)");
            return true;
        }
    }

    class FileAccessor : IFileAccessor
    {
        public Task EnsureFileExistsAsync(string path)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            if (!File.Exists(path))
                File.Create(path).Dispose();
            return Task.CompletedTask;
        }

        public async Task WriteToFileAsync(string path, string text)
        {
            await File.AppendAllTextAsync(path, text);
            Console.WriteLine($"file written: {PhoneState.Relative(path)}");
        }
    }

    // the permission settings: a permission's state, and the user's answer when the app asks for it
    class Permissions : IPermissions
    {
        public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission) => Task.FromResult(Status(permission));

        /// <summary>
        /// No dialog is shown: the answer is the allow or deny setting as it stands, whereas the
        /// real plugin asks the user.
        /// </summary>
        public Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions)
        {
            foreach (var permission in permissions)
                Console.WriteLine($"permission asked: {permission}, answered {Status(permission)}");
            return Task.FromResult(permissions.ToDictionary(permission => permission, Status));
        }

        static PermissionStatus Status(Permission permission) => PhoneState.Allowed[permission] ? PermissionStatus.Granted : PermissionStatus.Denied;
    }
}
