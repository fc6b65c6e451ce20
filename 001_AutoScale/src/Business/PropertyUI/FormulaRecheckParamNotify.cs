/*
 * Stores the current values for one formula recheck weighing: formula identity and weight,
 * tolerance and the up and down over-limit values, batch barcode, weight and count, the measured
 * weight, and four status flags. Each property setter stores its value and then calls
 * OnPropertyChanged with the property's own name. That call raises PropertyChanged, so data
 * bindings and other subscribers can refresh. Nothing here computes or checks a value; setters
 * accept whatever they are given, and the meaning of the numbers is up to the caller.
 */
using System.ComponentModel;

namespace AutoScale.Business.PropertyUI
{
    public class FormulaRecheckParamNotify : INotifyPropertyChanged
    {
        /// <summary>
        /// String fields start as empty strings rather than null, so a binding reads "" before the
        /// first assignment; the decimals and the int start at 0 and the flags at false.
        /// </summary>
        private string _FormulaGUID = "";
        private string _FormulaCode = "";
        private string _FormulaName = "";
        private decimal _FormulaWeight;
        private decimal _Tolerance;
        /// <summary>
        /// OverproofUp and OverproofDown are stored independently with no range check, so nothing
        /// here keeps them in any order or relates them to Tolerance.
        /// </summary>
        private decimal _OverproofUp;
        private decimal _OverproofDown;
        private string _BatchBarcode = "";
        private decimal _BatchWeight;
        private int _CompleteBatch;
        public decimal _RealWeight;
        public decimal _RealWeightValue;
        private bool _ScaleState = false;
        private bool _RSState = false;
        private bool _SystemMetering = false;
        private bool _MaterialMetering = false;
        //per Property Changed Events.
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The delegate is copied to a local before the null check so that a handler removed
        /// between the check and the call cannot cause a null invocation; with no subscribers the
        /// call does nothing.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }

        }
        public string FormulaGUID
        {
            get { return _FormulaGUID; }
            // Every setter raises the event even when the new value equals the old one, so
            // assigning the same value again still makes bound controls refresh.
            set
            {
                _FormulaGUID = value;
                // The string passed must match the property name exactly; if a property is renamed
                // and this literal is not, bindings to the new name will never refresh.
                OnPropertyChanged("FormulaGUID");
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
        public decimal FormulaWeight
        {
            get { return _FormulaWeight; }
            set
            {
                _FormulaWeight = value;
                OnPropertyChanged("FormulaWeight");
            }
        }
        public decimal Tolerance
        {
            get { return _Tolerance; }
            set
            {
                _Tolerance = value;
                OnPropertyChanged("Tolerance");
            }
        }
        public decimal OverproofUp
        {
            get { return _OverproofUp; }
            set
            {
                _OverproofUp = value;
                OnPropertyChanged("OverproofUp");
            }
        }
        public decimal OverproofDown
        {
            get { return _OverproofDown; }
            set
            {
                _OverproofDown = value;
                OnPropertyChanged("OverproofDown");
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
        public decimal BatchWeight
        {
            get { return _BatchWeight; }
            set
            {
                _BatchWeight = value;
                OnPropertyChanged("BatchWeight");
            }
        }
        public int CompleteBatch
        {
            get { return _CompleteBatch; }
            set
            {
                _CompleteBatch = value;
                OnPropertyChanged("CompleteBatch");
            }
        }

        public decimal RealWeight
        {
            get { return _RealWeight; }
            set
            {
                _RealWeight = value;
                OnPropertyChanged("RealWeight");
            }
        }
        public decimal RealWeightValue
        {
            get { return _RealWeightValue; }
            set
            {
                _RealWeightValue = value;
                OnPropertyChanged("RealWeightValue");
            }
        }
        //秤状态
        public bool ScaleState
        {
            get { return _ScaleState; }
            set
            {
                // The flags notify like every other property, so a control bound to ScaleState,
                // RSState, SystemMetering or MaterialMetering updates as soon as the flag is
                // assigned.
                _ScaleState = value;
                OnPropertyChanged("ScaleState");
            }
        }
        //通讯状态
        public bool RSState
        {
            get { return _RSState; }
            set
            {
                _RSState = value;
                OnPropertyChanged("RSState");
            }
        }
        //系统称量状态
        public bool SystemMetering
        {
            get { return _SystemMetering; }
            set
            {
                _SystemMetering = value;
                OnPropertyChanged("SystemMetering");
            }
        }
        //物料称量状态
        public bool MaterialMetering
        {
            get { return _MaterialMetering; }
            set
            {
                _MaterialMetering = value;
                OnPropertyChanged("MaterialMetering");
            }
        }
    }
}
