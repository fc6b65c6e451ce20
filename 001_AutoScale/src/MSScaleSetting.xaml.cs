/*
 * Edits the manual-scale thresholds. On load, the first row of the ManualScaleParam table fills
 * four text boxes. On save, each box is parsed as a decimal, the four values are written back
 * under the same keys, ModifySystemConfig is raised, and the window closes. Validation stops at
 * the first field that fails, so nothing is written unless all four parse. Load and save failures
 * are shown in message boxes instead of reaching the caller.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace AutoScale
{
    /// <summary>
    /// MSScaleSetting.xaml 的交互逻辑
    /// </summary>
    public partial class MSScaleSetting : Window
    {
        public delegate void delModifyFactoryConfig();
        /// <summary>
        /// Raised only after the values have been written, so subscribers can reload the settings;
        /// it carries no data.
        /// </summary>
        public event delModifyFactoryConfig ModifySystemConfig;

        private string StationName = "PCManualScale";

        public MSScaleSetting(string StationName)
        {
            InitializeComponent();
            this.StationName = StationName;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                GetManualParam();

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (SaveManualParam())
                    this.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void GetManualParam()
        {
            try
            {
                // Only row 0 is read, so any further rows are ignored. A null or empty table
                // leaves the boxes with their XAML defaults. The column names must match the keys
                // that SaveManualParam writes.
                System.Data.DataTable dt = Common.XMLHelper.GetXmlToDataTable("ManualScaleParam");

                if (dt != null && dt.Rows.Count > 0)
                {
                    tbZeroUpperlimit.Text = dt.Rows[0]["ZeroUpperlimit"].ToString();
                    tbZeroLowerlimit.Text = dt.Rows[0]["ZeroLowerlimit"].ToString();
                    tbZeroStableTimes.Text = dt.Rows[0]["ZeroStableTimes"].ToString();
                    tbWeightStableTimes.Text = dt.Rows[0]["WeightStableTimes"].ToString();

                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }


        /// <summary>
        /// Returns true only when all four fields parse and the save and notification finish
        /// without throwing. Otherwise it shows a message and returns false, which keeps the window
        /// open.
        /// </summary>
        private bool SaveManualParam()
        {
            try
            {
                decimal defUpperlimit = 0;
                decimal defLowerlimit = 0;
                decimal defZeroStableTimes = 0;
                decimal defWeightStableTimes = 0;

                // The resource text is used as a format pattern whose placeholder receives the
                // label of the failing field. Each check returns right after formatting, so the
                // pattern is formatted at most once.
                string ErrMsg = Application.Current.FindResource("A0091").ToString();

                if (string.IsNullOrWhiteSpace(tbZeroUpperlimit.Text) || !decimal.TryParse(tbZeroUpperlimit.Text, out defUpperlimit))
                {
                    // Both ASCII and full-width colons are stripped so the label reads cleanly
                    // inside the message. SelectAll highlights the bad entry for retyping.
                    ErrMsg = string.Format(ErrMsg, lbZeroUpper.Text.Replace(":", "").Replace("：", ""));
                    MessageBox.Show(ErrMsg);
                    this.tbZeroUpperlimit.SelectAll();
                    return false;
                }

                if (string.IsNullOrWhiteSpace(tbZeroLowerlimit.Text) || !decimal.TryParse(tbZeroLowerlimit.Text, out defLowerlimit))
                {
                    ErrMsg = string.Format(ErrMsg, lbZeroLower.Text.Replace(":", "").Replace("：", ""));
                    MessageBox.Show(ErrMsg);
                    this.tbZeroLowerlimit.SelectAll();
                    return false;
                }

                if (string.IsNullOrWhiteSpace(tbZeroStableTimes.Text) || !decimal.TryParse(tbZeroStableTimes.Text, out defZeroStableTimes))
                {
                    ErrMsg = string.Format(ErrMsg, lbZeroStableTimes.Text.Replace(":", "").Replace("：", ""));
                    MessageBox.Show(ErrMsg);
                    this.tbZeroStableTimes.SelectAll();
                    return false;
                }

                if (string.IsNullOrWhiteSpace(tbWeightStableTimes.Text) || !decimal.TryParse(tbWeightStableTimes.Text, out defWeightStableTimes))
                {
                    ErrMsg = string.Format(ErrMsg, lbWeightStableTimes.Text.Replace(":", "").Replace("：", ""));
                    MessageBox.Show(ErrMsg);
                    this.tbWeightStableTimes.SelectAll();
                    return false;
                }

                // The stored text comes from the parsed decimals, not from the raw box text. For
                // example, " 5.50 " is saved as "5.50", because the parse accepts surrounding
                // spaces and a decimal keeps its trailing zero.
                Dictionary<string, string> para = new Dictionary<string, string>();
                para.Add("ZeroUpperlimit", defUpperlimit.ToString()); //零位置偏移的上限值(KG数)
                para.Add("ZeroLowerlimit", defLowerlimit.ToString());//零位置偏移的下限值(KG数)
                para.Add("ZeroStableTimes", defZeroStableTimes.ToString());//零位稳定判断的次数
                para.Add("WeightStableTimes", defWeightStableTimes.ToString());//负荷稳定判断的的次数

                Common.XMLHelper.SaveXMLNodesValue("ManualScaleParam", para);


                // If a subscriber throws, the catch shows the message and returns false, so the
                // window stays open even though the values were already written.
                if (ModifySystemConfig != null) ModifySystemConfig();
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }
        }

    }
}
