using System.Collections.Generic;
using System.ComponentModel;

namespace TaldaNor.Common.Tools {
    /// <summary>
    /// Base of data objects that tell bound editors when a property changes.
    /// </summary>
    public abstract class NotifyData : INotifyPropertyChanged {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName) {
            if (PropertyChanged != null) {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Sets the field and raises PropertyChanged when the value differs; true when it did.
        /// </summary>
        protected bool SetField<T>(ref T field, T value, string propertyName) {
            if (EqualityComparer<T>.Default.Equals(field, value)) {
                return false;
            }
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }
    }
}
