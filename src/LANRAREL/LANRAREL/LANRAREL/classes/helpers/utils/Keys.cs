/*
 * Collects string constants that serve as lookup keys, so callers share one spelling instead of
 * repeating literals. Only the value is compared at lookup time. Renaming a constant is harmless,
 * but changing a value changes which entry is found. Several values differ from their constant
 * names, as noted below.
 */
namespace LANRAREL.classes.helpers.utils
{
    static class Keys
    {
        public const string KeyFindingStrongestNetwork = "findingStrongestNetwork";
        public const string KeyLocationPermissionRequired = "locationPermissionRequired";
        public const string KeyAlertGpsPermissionRequiredHeading = "alertGpsPermissionRequiredHeading";
        public const string KeyAlertGpsPermissionRequiredText = "alertGpsPermissionRequiredText";
        public const string KeyOk = "ok";
        public const string KeyGpsRequiredStatusText = "gpsRequiredStatusText";
        public const string KeyAlertGpsRequiredHeading = "alertGpsRequiredHeading";
        public const string KeyAlertGpsRequiredText = "alertGpsRequiredText";
        public const string KeyEnablingWifi = "enablingWifi";
        public const string KeyConnectingToCamera = "connectingToCamera";
        public const string KeyCantConnectToCamera = "cantConnectToCamera";
        public const string KeyRequestingCameraInformation = "requestingCameraInformation";
        public const string KeyWifiConnectTakesTooLong = "wifiConnectTakesTooLong";
        public const string KeyExceptionMessage = "exceptionMessage";
        public const string KeyConnectingToWifi = "connectingToWifi";
        /// <summary>
        /// The name says Info, but the value ends in Data.
        /// </summary>
        public const string KeyNoDateTimeInfo = "noDateTimeData";
        /// <summary>
        /// This has the same Info and Data difference as the date and time key.
        /// </summary>
        public const string KeyNoGpsInfo = "noGpsData";
        /// <summary>
        /// The value keeps the key prefix that the other values drop.
        /// </summary>
        public const string KeyLblWifiPrefix = "keyLblWifiPrefix";
        public const string KeyAlertPermissionRequired = "alertPermissionRequired";
        public const string KeyAlertPermissionStorageRequiredText = "alertPermissionStorageRequiredText";
        public const string KeyWaitingForStream = "waitingForStream";
        /// <summary>
        /// The value adds an alert prefix that the constant name lacks.
        /// </summary>
        public const string KeyNotEnoughSpaceText = "alertNotEnoughSpaceText";
        public const string KeyNetworkSuggestion = "networkSuggestion";
        public const string KeyLanrarel = "lanrarel";
        public const string KeyBcyt = "bcyt";
        public const string KeyImageSaved = "imageSaved";
        public const string KeyImageNotSaved = "imageNotSaved";
        public const string KeyNoNetworkFound = "noNetworkFound";
    }
}
