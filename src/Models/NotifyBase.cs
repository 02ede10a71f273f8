/*
 * Base class for bindable models: OnChange raises PropertyChanged with the given name and does
 * nothing when there is no listener.
 */
using System.ComponentModel;

namespace VisualPackingList.Models
{
    public class NotifyBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnChange(string name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
    }
}
