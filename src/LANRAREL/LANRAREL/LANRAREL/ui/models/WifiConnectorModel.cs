/*
 * Bindable state for the wifi connector page: gray and green image flags for each of two network
 * images, a status text, an activity indicator flag, and visibility flags for the enable-GPS,
 * grant-location and refresh buttons. Every setter stores the value and raises a change
 * notification under a literal property name, even when the value did not change. The gray and
 * green flags for the same image are separate properties with no rule tying them together, so code
 * that switches an image must set both, as RefreshCommand does. The constructor assigns nothing,
 * so every flag starts false and the status starts null.
 */
using LANRAREL.classes;

namespace LANRAREL.ui.models
{
    class WifiConnectorModel : PropertyChangedNotifier
    {
        /// <summary>
        /// This green flag and the gray flag below are a pair for the same image and are set
        /// independently.
        /// </summary>
        private bool isImgBcytGreenVisible;
        public bool IsImgBcytGreenVisible {
            get { return isImgBcytGreenVisible; }
            set {
                isImgBcytGreenVisible = value;
                OnPropertyChanged("IsImgBcytGreenVisible");
            }
        }

        private bool isImgBcytGrayVisible;
        public bool IsImgBcytGrayVisible
        {
            get { return isImgBcytGrayVisible;}
            set {
                isImgBcytGrayVisible = value;
                OnPropertyChanged("IsImgBcytGrayVisible");
            }
        }

        /// <summary>
        /// This green flag pairs with the gray flag below in the same way as the other image's
        /// pair.
        /// </summary>
        private bool isImgLanrarelGreenVisible;
        public bool IsImgLanrarelGreenVisible
        {
            get { return isImgLanrarelGreenVisible; }
            set
            {
                isImgLanrarelGreenVisible = value;
                OnPropertyChanged("IsImgLanrarelGreenVisible");
            }
        }

        private bool isImgLanrarelGrayVisible;
        public bool IsImgLanrarelGrayVisible
        {
            get { return isImgLanrarelGrayVisible; }
            set {
                isImgLanrarelGrayVisible = value;
                OnPropertyChanged("IsImgLanrarelGrayVisible");
            }
        }

        private string status;
        public string Status
        {
            get { return status; }
            set
            {
                status = value;
                OnPropertyChanged("Status");
            }
        }

        /// <summary>
        /// LanrarelClickedCommand reads a property with this name on its view model's Model and
        /// stays disabled while it is true.
        /// </summary>
        private bool isActivityIndicatorRunning;
        public bool IsActivityIndicatorRunning
        {
            get { return isActivityIndicatorRunning; }
            set
            {
                isActivityIndicatorRunning = value;
                OnPropertyChanged("IsActivityIndicatorRunning");
            }
        }

        private bool isBtnEnableGpsVisible;
        public bool IsBtnEnableGpsVisible
        {
            get { return isBtnEnableGpsVisible; }
            set {
                isBtnEnableGpsVisible = value;
                OnPropertyChanged("IsBtnEnableGpsVisible");
            }
        }

        private bool isBtnGrantLocationVisible;
        public bool IsBtnGrantLocationVisible
        {
            get { return isBtnGrantLocationVisible; }
            set
            {
                isBtnGrantLocationVisible = value;
                OnPropertyChanged("IsBtnGrantLocationVisible");
            }
        }

        /// <summary>
        /// RefreshCommand uses a property with this name as its can-execute test, and hides it when
        /// a refresh starts.
        /// </summary>
        private bool isBtnRefreshVisible;
        public bool IsBtnRefreshVisible
        {
            get { return isBtnRefreshVisible; }
            set
            {
                isBtnRefreshVisible = value;
                OnPropertyChanged("IsBtnRefreshVisible");
            }
        }

        public WifiConnectorModel()
        {

        }
    }
}
