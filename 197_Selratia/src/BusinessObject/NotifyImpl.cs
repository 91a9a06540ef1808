/*
 * Base class whose subclasses call Changed to raise PropertyChanged for a named property; nothing
 * is raised without subscribers.
 */
using System.ComponentModel;

namespace Selratia.BusinessObject
{
    public class NotifyImpl : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected void Changed(string propertyName)
        {
            if(PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));        
            }
        }
    }
}
