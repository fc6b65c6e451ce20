/*
 * Holds one row of recheck results as display text: a sequence number, formula code, name and
 * weight, completed batch, batch barcode and weight, and the recheck weight. Each setter stores
 * the value and raises PropertyChanged with the property's name, so bound views refresh on every
 * assignment.
 */
using System.ComponentModel;

namespace AutoScale.Business.PropertyUI
{
    public class FormulaRecheckRecordNotify : INotifyPropertyChanged
    {
        /// <summary>
        /// The sequence number starts at 1, not 0, and nothing here increments it; the code that
        /// builds the list must set it for each row.
        /// </summary>
        private int _No = 1;
        private string _FormulaCode = "";
        private string _FormulaName = "";
        /// <summary>
        /// Weights and the batch count are kept as strings, so rounding and unit formatting must be
        /// done before assignment, and any numeric comparison needs parsing first.
        /// </summary>
        private string _FormulaWeight = "";
        private string _CompleteBatch = "";
        private string _BatchBarcode = "";
        private string _BatchWeight = "";
        private string _RecheckWeight = "";

        //per Property Changed Events.
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The handler is copied to a local before the check so it cannot become null between the
        /// test and the call.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public int No
        {
            get { return _No; }
            set
            {
                // Raised on every set, including when the value is unchanged.
                _No = value;
                OnPropertyChanged("No");
            }
        }
        public string FormulaCode
        {
            get { return _FormulaCode; }
            set
            {
                _FormulaCode = value;
                OnPropertyChanged("FormulaCode");
            }
        }
        public string FormulaName
        {
            get { return _FormulaName; }
            set
            {
                _FormulaName = value;
                OnPropertyChanged("FormulaName");
            }
        }
        public string FormulaWeight
        {
            get { return _FormulaWeight; }
            set
            {
                _FormulaWeight = value;
                OnPropertyChanged("FormulaWeight");
            }
        }
        public string CompleteBatch
        {
            get { return _CompleteBatch; }
            set
            {
                _CompleteBatch = value;
                OnPropertyChanged("CompleteBatch");
            }
        }
        public string BatchBarcode
        {
            get { return _BatchBarcode; }
            set
            {
                _BatchBarcode = value;
                OnPropertyChanged("BatchBarcode");
            }
        }
        public string BatchWeight
        {
            get { return _BatchWeight; }
            set
            {
                _BatchWeight = value;
                OnPropertyChanged("BatchWeight");
            }
        }
        public string RecheckWeight
        {
            get { return _RecheckWeight; }
            set
            {
                _RecheckWeight = value;
                OnPropertyChanged("RecheckWeight");
            }
        }
    }
}
