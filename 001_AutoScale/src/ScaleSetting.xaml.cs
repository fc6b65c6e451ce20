/*
 * A settings window for a scale. On load it fills its text boxes and manual-tare check box from
 * the application's saved settings. On save it parses the four numeric fields as decimals, logs
 * each setting's old and new value under the station name, then writes and persists the settings,
 * raises AfterSave and closes. Cancel closes without writing anything. Any exception in these
 * handlers is shown in a message box and leaves the window open.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections;
using Common;

namespace AutoScale
{
    /// <summary>
    /// ScaleSetting.xaml 的交互逻辑
    /// </summary>
    public partial class ScaleSetting : Window
    {
        /// <summary>
        /// Raised only after the settings have been saved, just before the window closes, so
        /// subscribers can pick up the new values.
        /// </summary>
        public event Action AfterSave;

        /// <summary>
        /// Station name passed to the operation log; the constructor replaces this initial value
        /// with its argument.
        /// </summary>
        private string StationName = "PCManualScale";
        public ScaleSetting(string StationName)
        {
            InitializeComponent();
            this.StationName = StationName;
        }


        /// <summary>
        /// Shows the stored values as text formatted with the current culture, which is the same
        /// format the save handler's decimal.TryParse reads back.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                tbZeroUpperlimit.Text = Properties.Settings.Default.ZeroUpperlimit.ToString();
                tbZeroLowerlimit.Text = Properties.Settings.Default.ZeroLowerlimit.ToString();
                tbZeroStableTimes.Text = Properties.Settings.Default.ZeroStableTimes.ToString();
                tbWeightStableTimes.Text = Properties.Settings.Default.WeightStableTimes.ToString();
                IsManualTare.IsChecked = Properties.Settings.Default.IsManualTare;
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
                decimal ZeroUpperlimit = 0;
                decimal ZeroLowerlimit = 0;
                decimal ZeroStableTimes = 0;
                decimal WeightStableTimes = 0;
                string msg = string.Empty;
                // Fields are checked in the order upper limit, lower limit, zero stable time,
                // weight stable time. The first invalid one shows a message, selects its text for
                // re-entry and stops the save, so nothing is logged or stored. For example, "abc"
                // in the upper limit box ends the save here even if later boxes are also empty.
                if (string.IsNullOrWhiteSpace(tbZeroUpperlimit.Text) || !decimal.TryParse(tbZeroUpperlimit.Text, out ZeroUpperlimit))
                {
                    // Uses the localized string resource when the key is found, otherwise a
                    // built-in message.
                    msg = this.TryFindResource("A242") == null ? "零点上限必须为数字格式！" : this.TryFindResource("A242").ToString();
                    MessageBox.Show(msg);
                    tbZeroUpperlimit.SelectAll();
                    return;
                }

                if (string.IsNullOrWhiteSpace(tbZeroLowerlimit.Text) || !decimal.TryParse(tbZeroLowerlimit.Text, out ZeroLowerlimit))
                {
                    msg = this.TryFindResource("A243") == null ? "零点下限必须为数字格式！" : this.TryFindResource("A243").ToString();
                    MessageBox.Show(msg);
                    tbZeroLowerlimit.SelectAll();
                    return;
                }

                if (string.IsNullOrWhiteSpace(tbZeroStableTimes.Text) || !decimal.TryParse(tbZeroStableTimes.Text, out ZeroStableTimes))
                {
                    msg = this.TryFindResource("A244") == null ? "零点稳定时间必须为数字格式！" : this.TryFindResource("A244").ToString();
                    MessageBox.Show(msg);
                    tbZeroStableTimes.SelectAll();
                    return;
                }

                if (string.IsNullOrWhiteSpace(tbWeightStableTimes.Text) || !decimal.TryParse(tbWeightStableTimes.Text, out WeightStableTimes))
                {
                    msg = this.TryFindResource("A245") == null ? "称重稳定时间必须为数字格式！" : this.TryFindResource("A245").ToString();
                    MessageBox.Show(msg);
                    tbWeightStableTimes.SelectAll();
                    return;
                }

                //在保存之前记录下来配置从什么值变成了什么值
                ArrayList orderMsgLst = new ArrayList();
                orderMsgLst.Add(string.Format("零点下限{0}==>{1}", Properties.Settings.Default.ZeroLowerlimit, ZeroLowerlimit));
                orderMsgLst.Add(string.Format("零点上限{0}==>{1}", Properties.Settings.Default.ZeroUpperlimit, ZeroUpperlimit));
                orderMsgLst.Add(string.Format("零点稳定时间{0}==>{1}", Properties.Settings.Default.ZeroStableTimes, ZeroStableTimes));
                orderMsgLst.Add(string.Format("称重稳定时间{0}==>{1}", Properties.Settings.Default.WeightStableTimes, WeightStableTimes));
                orderMsgLst.Add(string.Format("手动去皮{0}==>{1}", Properties.Settings.Default.IsManualTare, IsManualTare.IsChecked));

                // The log entry is written before the settings are assigned and saved, so if a
                // later step throws, the change has already been logged even though Save did not
                // complete.
                Log.GetIns().WriteReadmeLog(orderMsgLst, Log.LogType.系统操作日志,StationName);

                Properties.Settings.Default.ZeroLowerlimit = ZeroLowerlimit;
                Properties.Settings.Default.ZeroUpperlimit = ZeroUpperlimit;
                Properties.Settings.Default.ZeroStableTimes = ZeroStableTimes;
                Properties.Settings.Default.WeightStableTimes = WeightStableTimes;
                Properties.Settings.Default.IsManualTare = IsManualTare.IsChecked.Value;
                // Save persists the in-memory values assigned above; without it the new values
                // would only last until the application exits.
                Properties.Settings.Default.Save();

                // The null check avoids a NullReferenceException when no handler is attached.
                if (AfterSave != null)
                    AfterSave();
                this.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
