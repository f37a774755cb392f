/*
 * Checks and requests runtime permissions through the CrossPermissions API and writes each step to
 * the logger's buffer. HasPermissionAsync only queries the current status. CheckPermissionAsync
 * requests a missing permission and reports whether it ended up granted. The location and storage
 * helpers log a line and then delegate to CheckPermissionAsync.
 */
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System;
using System.Threading.Tasks;

namespace LANRAREL.classes.helpers.utils
{
    static class PermissionHelper
    {
        public static async Task<bool> CheckPermissionAsync(Permission permission)
        {
            Logger.Log(LogLevel.Information, string.Format("checking permission: {0}", permission.ToString()));
            // A permission that is already granted skips the request and falls through to the
            // final true.
            if (!(await HasPermissionAsync(permission)))
            {
                Logger.Log(LogLevel.Information, string.Format("permission: {0} not granted!", permission.ToString()));

                Logger.Log(LogLevel.Information, string.Format("requesting permission: {0}", permission.ToString()));
                // The request call takes a set of permissions and returns a status for each one,
                // so the result is read back by key.
                var status = await CrossPermissions.Current.RequestPermissionsAsync(permission);
                if (status[permission] == PermissionStatus.Granted)
                {
                    Logger.Log(LogLevel.Information, string.Format("permission: {0} granted!", permission.ToString()));
                    return true;
                }
                else
                {
                    Logger.Log(LogLevel.Information, string.Format("permission: {0} not granted!", permission.ToString()));
                    return false;
                }
            }

            Logger.Log(LogLevel.Information, string.Format("permission: {0} granted!", permission.ToString()));
            return true;
        }

        public static async Task<bool> HasPermissionAsync(Permission permission)
        {
            var status = await CrossPermissions.Current.CheckPermissionStatusAsync(permission);
            // Any status other than Granted counts as false.
            return status == PermissionStatus.Granted;
        }

        public static async Task<bool> CheckLocationPermissionAsync()
        {
            Logger.Log(LogLevel.Information, string.Format("requesting permission: '{0}'", Permission.Location));
            return await CheckPermissionAsync(Permission.Location);
        }

        public static async Task<bool> CheckStoragePermissionAsync()
        {
            Logger.Log(LogLevel.Information, string.Format("requesting permission: '{0}'", Permission.Storage));
            return await CheckPermissionAsync(Permission.Storage);
        }
    }
}
