/*
 * Raises INotifyPropertyChanged's event for a named property so bound views refresh; with no
 * subscriber it does nothing.
 */
using System.ComponentModel;

namespace LANRAREL.classes
{
    public class PropertyChangedNotifier : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
