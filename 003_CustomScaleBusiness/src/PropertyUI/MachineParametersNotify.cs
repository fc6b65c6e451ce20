/*
 * Bindable manual-mode parameters: the table of formulas to choose from, the chosen formula code,
 * and the formula detail for one bucket. Each setter stores the value and raises PropertyChanged
 * with the property's name. Nothing here ties FormulaCode to a row of Formulas or to
 * FormulaDetail.
 */
using System.Data;
using CustomScale.Business.CustomModel;

namespace CustomScale.Business.PropertyUI
{
    /// <summary>
    /// 手动模式的配方参数：可选的配方、选中的配方代码、选好的一桶配方
    /// </summary>
    public class MachineParametersNotify : PropertyNotify
    {
        private DataTable formulas;
        /// <summary>
        /// 配方（FormulaCode、FormulaName）
        /// </summary>
        public DataTable Formulas
        {
            get { return formulas; }
            set { formulas = value; OnPropertyChanged("Formulas"); }
        }

        private string formulaCode;
        public string FormulaCode
        {
            get { return formulaCode; }
            set { formulaCode = value; OnPropertyChanged("FormulaCode"); }
        }

        private FormulaDetailModel formulaDetail;
        public FormulaDetailModel FormulaDetail
        {
            get { return formulaDetail; }
            set { formulaDetail = value; OnPropertyChanged("FormulaDetail"); }
        }
    }
}
