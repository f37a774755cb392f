/*
 * Read-only device and app facts supplied by the platform, such as the device ID, package name,
 * version name and code, OS version and screen size.
 */
using System;

namespace LANRAREL.interfaces
{
    public interface IInfoService
    {
        String DeviceId { get; }
        string PackageName { get; }
        string AppVersionName { get; }
        string OsVersion { get; }
        string DeviceName { get; }
        int AppVersionCode { get; }
        double DeviceScreenWidth { get; }
        double DeviceScreenHeight { get; }
    }
}
