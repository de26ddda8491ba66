/*
 * Base class for objects that notify bound views. Derived setters call OnPropertyChanged with the
 * property's name.
 */
using System.ComponentModel;

namespace WeltaVik.Common.Observables
{
    public abstract class BaseObservable : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
