/*
 * Bindable state for the camera connector page: a status text and an activity indicator flag. Each
 * setter stores the value and raises a change notification under the property's name.
 */
using LANRAREL.classes;

namespace LANRAREL.ui.models
{
    class CameraConnectorModel : PropertyChangedNotifier
    {

        private string status;
        public string Status
        {
            get { return status; }
            set
            {
                status = value;
                // The notification is raised on every assignment, even when the value is
                // unchanged.
                OnPropertyChanged("Status");
            }
        }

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

        public CameraConnectorModel()
        {

        }
    }
}
