namespace LANRAREL.Translations {
    using System.Reflection;
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class AppResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal AppResources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("LANRAREL.Translations.AppResources", typeof(AppResources).GetTypeInfo().Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string alertGpsPermissionRequiredHeading {
            get {
                return ResourceManager.GetString("alertGpsPermissionRequiredHeading", resourceCulture);
            }
        }
        
        internal static string alertGpsPermissionRequiredText {
            get {
                return ResourceManager.GetString("alertGpsPermissionRequiredText", resourceCulture);
            }
        }
        
        internal static string alertGpsRequiredHeading {
            get {
                return ResourceManager.GetString("alertGpsRequiredHeading", resourceCulture);
            }
        }
        
        internal static string alertGpsRequiredText {
            get {
                return ResourceManager.GetString("alertGpsRequiredText", resourceCulture);
            }
        }
        
        internal static string alertPermissionRequired {
            get {
                return ResourceManager.GetString("alertPermissionRequired", resourceCulture);
            }
        }
        
        internal static string alertPermissionStorageRequiredText {
            get {
                return ResourceManager.GetString("alertPermissionStorageRequiredText", resourceCulture);
            }
        }
        
        internal static string bcyt {
            get {
                return ResourceManager.GetString("bcyt", resourceCulture);
            }
        }
        
        internal static string cantConnectToCamera {
            get {
                return ResourceManager.GetString("cantConnectToCamera", resourceCulture);
            }
        }
        
        internal static string connectingToCamera {
            get {
                return ResourceManager.GetString("connectingToCamera", resourceCulture);
            }
        }
        
        internal static string connectingToWifi {
            get {
                return ResourceManager.GetString("connectingToWifi", resourceCulture);
            }
        }
        
        internal static string lanrarel {
            get {
                return ResourceManager.GetString("lanrarel", resourceCulture);
            }
        }
        
        internal static string enableGps {
            get {
                return ResourceManager.GetString("enableGps", resourceCulture);
            }
        }
        
        internal static string enablingWifi {
            get {
                return ResourceManager.GetString("enablingWifi", resourceCulture);
            }
        }
        
        internal static string exceptionMessage {
            get {
                return ResourceManager.GetString("exceptionMessage", resourceCulture);
            }
        }
        
        internal static string findingStrongestNetwork {
            get {
                return ResourceManager.GetString("findingStrongestNetwork", resourceCulture);
            }
        }
        
        internal static string gpsRequiredStatusText {
            get {
                return ResourceManager.GetString("gpsRequiredStatusText", resourceCulture);
            }
        }
        
        internal static string grantPermission {
            get {
                return ResourceManager.GetString("grantPermission", resourceCulture);
            }
        }
        
        internal static string imageNotSaved {
            get {
                return ResourceManager.GetString("imageNotSaved", resourceCulture);
            }
        }
        
        internal static string imageSaved {
            get {
                return ResourceManager.GetString("imageSaved", resourceCulture);
            }
        }
        
        internal static string keyLblWifiPrefix {
            get {
                return ResourceManager.GetString("keyLblWifiPrefix", resourceCulture);
            }
        }
        
        internal static string locationPermissionRequired {
            get {
                return ResourceManager.GetString("locationPermissionRequired", resourceCulture);
            }
        }
        
        internal static string networkSuggestion {
            get {
                return ResourceManager.GetString("networkSuggestion", resourceCulture);
            }
        }
        
        internal static string noDateTimeData {
            get {
                return ResourceManager.GetString("noDateTimeData", resourceCulture);
            }
        }
        
        internal static string noGpsData {
            get {
                return ResourceManager.GetString("noGpsData", resourceCulture);
            }
        }
        
        internal static string noNetworkFound {
            get {
                return ResourceManager.GetString("noNetworkFound", resourceCulture);
            }
        }
        
        internal static string notEnoughSpaceText {
            get {
                return ResourceManager.GetString("notEnoughSpaceText", resourceCulture);
            }
        }
        
        internal static string ok {
            get {
                return ResourceManager.GetString("ok", resourceCulture);
            }
        }
        
        internal static string openGallery {
            get {
                return ResourceManager.GetString("openGallery", resourceCulture);
            }
        }
        
        internal static string requestingCameraInformation {
            get {
                return ResourceManager.GetString("requestingCameraInformation", resourceCulture);
            }
        }
        
        internal static string saveFrame {
            get {
                return ResourceManager.GetString("saveFrame", resourceCulture);
            }
        }
        
        internal static string switchWifi {
            get {
                return ResourceManager.GetString("switchWifi", resourceCulture);
            }
        }
        
        internal static string waitingForStream {
            get {
                return ResourceManager.GetString("waitingForStream", resourceCulture);
            }
        }
        
        internal static string wifiConnectTakesTooLong {
            get {
                return ResourceManager.GetString("wifiConnectTakesTooLong", resourceCulture);
            }
        }
    }
}
