/*
 * Holds an image source and a visibility flag, and raises a change notification on every set so
 * bound views refresh.
 */
using Xamarin.Forms;

namespace LANRAREL.classes.dataContainer
{
    class Canvas : PropertyChangedNotifier
    {
        private ImageSource imageSource;
        private bool isVisible;
        public ImageSource ImageSource
        {
            get { return imageSource; }
            set
            {
                imageSource = value;
                // The name string must match the property name, or bindings will not update.
                OnPropertyChanged("ImageSource");
            }
        }
        public bool IsVisible
        {
            get { return isVisible; }
            set
            {
                isVisible = value;
                OnPropertyChanged("IsVisible");
            }
        }
    }
}
