using System;
using System.ComponentModel;

namespace AutoScale.Business.PropertyUI
{
    public class WeighingErrorNotify : INotifyPropertyChanged
    {
        private PropertyChangedEventHandler _PropertyChanged;
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                // Ensure atomicity when updating the event handler
                PropertyChangedEventHandler a = this._PropertyChanged, b;
                do
                {
                    b = a;
                    PropertyChangedEventHandler c = (PropertyChangedEventHandler)Delegate.Combine(b, value);
                    // Publishes the combined list only if no other thread replaced the field since
                    // it was read; otherwise the loop retries with the newer list, so no
                    // concurrent subscription is lost.
                    a = System.Threading.Interlocked.CompareExchange(ref this._PropertyChanged, c, b);
                } while (a != b);
            }
            remove
            {
                // Ensure atomicity when updating the event handler
                PropertyChangedEventHandler a = this._PropertyChanged, b;
                do
                {
                    b = a;
                    // Removing a handler that was never added returns the same list, so the swap
                    // succeeds and nothing changes.
                    PropertyChangedEventHandler c = (PropertyChangedEventHandler)Delegate.Remove(b, value);
                    a = System.Threading.Interlocked.CompareExchange(ref this._PropertyChanged, c, b);
                } while (a != b);
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            if (this._PropertyChanged != null)
                this._PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Starts empty rather than null; no notification fires until a different value is set.
        /// </summary>
        private string _ErrorBarcode = "";
        public string ErrorBarcode
        {
            get { return _ErrorBarcode; }
            set
            {
                // Raises the event only on a real change, so assigning the same barcode again does
                // not refresh bound elements.
                if (_ErrorBarcode != value)
                {
                    _ErrorBarcode = value;
                    OnPropertyChanged("ErrorBarcode");
                }
            }
        }
    }
}
