/*
 * Base of the view models that follow the Xamarin.Forms template: property change notification,
 * IsBusy and Title, and SetProperty that notifies only when the value changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Ponto_Digital_GPS.ViewModels
{
    /// <summary>
    /// Base of the view models in the Xamarin.Forms template style: a property backed by
    /// SetProperty raises PropertyChanged only when its value actually changes.
    /// </summary>
    public class BaseViewModel : INotifyPropertyChanged
    {
        bool isBusy = false;
        public bool IsBusy
        {
            get { return isBusy; }
            set { SetProperty(ref isBusy, value); }
        }

        string title = string.Empty;
        public string Title
        {
            get { return title; }
            set { SetProperty(ref title, value); }
        }

        /// <summary>
        /// Compares values with EqualityComparer&lt;T&gt;.Default. If the value is equal, it
        /// returns false and neither onChanged nor the event runs. Otherwise it stores the value,
        /// runs onChanged, raises PropertyChanged and returns true. CallerMemberName supplies the
        /// name, so Title's setter raises "Title".
        /// </summary>
        protected bool SetProperty<T>(ref T backingStore, T value,
            [CallerMemberName] string propertyName = "",
            Action onChanged = null)
        {
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            backingStore = value;
            onChanged?.Invoke();
            OnPropertyChanged(propertyName);
            return true;
        }

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // Reads the event into a local once, so the null check and the invoke use the same
            // handler list.
            var changed = PropertyChanged;
            if (changed == null)
                return;

            changed.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
