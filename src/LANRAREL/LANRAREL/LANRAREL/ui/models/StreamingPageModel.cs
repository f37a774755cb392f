/*
 * Bindable state for the streaming page: the current wifi name, indicator flags for frames, saving
 * and the gallery, visibility flags for the save and gallery buttons, and three canvases. Each
 * flag or text setter stores its value and raises a change notification under a literal property
 * name, with no equality check. The canvas properties are plain auto-properties and raise no
 * notification when replaced.
 */
using LANRAREL.classes;
using LANRAREL.classes.dataContainer;

namespace LANRAREL.ui.models
{
    class StreamingPageModel : PropertyChangedNotifier
    {

        private string currentWifi;
        public string CurrentWifi
        {
            get { return currentWifi; }
            set {
                currentWifi = value;
                // The name is passed as a literal string, so it must be kept in step with the
                // property name if the property is renamed.
                OnPropertyChanged("CurrentWifi");
            }
        }

        private bool isActivityIndicatorFramesRunning;
        public bool IsActivityIndicatorFramesRunning
        {
            get { return isActivityIndicatorFramesRunning; }
            set
            {
                isActivityIndicatorFramesRunning = value;
                OnPropertyChanged("IsActivityIndicatorFramesRunning");
            }
        }
        
        private bool isActivityIndicatorSaveRunning;
        public bool IsActivityIndicatorSaveRunning
        {
            get { return isActivityIndicatorSaveRunning; }
            set
            {
                isActivityIndicatorSaveRunning = value;
                OnPropertyChanged("IsActivityIndicatorSaveRunning");
            }
        }

        private bool isActivityIndicatorGalleryRunning;
        public bool IsActivityIndicatorGalleryRunning
        {
            get { return isActivityIndicatorGalleryRunning; }
            set
            {
                isActivityIndicatorGalleryRunning = value;
                OnPropertyChanged("IsActivityIndicatorGalleryRunning");
            }
        }

        /// <summary>
        /// The constructor does not set this flag, so it starts false like every other flag here.
        /// </summary>
        private bool isBtnSaveVisible;
        public bool IsBtnSaveVisible
        {
            get { return isBtnSaveVisible; }
            set
            {
                isBtnSaveVisible = value;
                OnPropertyChanged("IsBtnSaveVisible");
            }
        }

        private bool isBtnOpenGalleryVisible;
        public bool IsBtnOpenGalleryVisible
        {
            get { return isBtnOpenGalleryVisible; }
            set
            {
                isBtnOpenGalleryVisible = value;
                OnPropertyChanged("IsBtnOpenGalleryVisible");
            }
        }

        public Canvas Canvas1 { get; set; }
        public Canvas Canvas2 { get; set; }
        public Canvas Canvas3 { get; set; }

        /// <summary>
        /// All three canvases start visible, and their other properties keep the Canvas defaults.
        /// </summary>
        public StreamingPageModel()
        {
            Canvas1 = new Canvas { IsVisible = true};
            Canvas2= new Canvas { IsVisible = true };
            Canvas3 = new Canvas { IsVisible = true };
        }
    }
}
