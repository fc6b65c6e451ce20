/*
 * Holds one barcode string and raises PropertyChanged whenever it is set to a different value, so
 * a bound view can refresh. Handlers are added and removed with a compare-and-swap loop instead of
 * a lock.
 */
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
                PropertyChangedEventHandler current = this._PropertyChanged, expected;
                do
                {
                    expected = current;
                    PropertyChangedEventHandler updated = (PropertyChangedEventHandler)Delegate.Combine(expected, value);
                    // If another thread replaced the delegate between the read and this exchange,
                    // the returned value differs from expected and the loop retries with the newer
                    // list.
                    current = System.Threading.Interlocked.CompareExchange(ref this._PropertyChanged, updated, expected);
                } while (current != expected);
            }
            remove
            {
                // Ensure atomicity when updating the event handler
                PropertyChangedEventHandler current = this._PropertyChanged, expected;
                do
                {
                    expected = current;
                    // Delegate.Remove yields null once the last handler is removed, leaving the
                    // field null so OnPropertyChanged raises nothing.
                    PropertyChangedEventHandler updated = (PropertyChangedEventHandler)Delegate.Remove(expected, value);
                    current = System.Threading.Interlocked.CompareExchange(ref this._PropertyChanged, updated, expected);
                } while (current != expected);
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            if (this._PropertyChanged != null)
                this._PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        private string _ErrorBarcode = "";
        public string ErrorBarcode
        {
            get { return _ErrorBarcode; }
            set
            {
                // Assigning an equal string, including the initial empty one, raises no event.
                if (_ErrorBarcode != value)
                {
                    _ErrorBarcode = value;
                    OnPropertyChanged("ErrorBarcode");
                }
            }
        }
    }
}
