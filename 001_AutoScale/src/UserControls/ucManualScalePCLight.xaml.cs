/*
 * Paints the ellipse elLight from two dependency properties. Setting OnLine chooses Light, and a
 * change of Light repaints through ShowLight, which maps each LightSignal to a brush.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using AutoScale.Business.StationUI.Manual;

namespace AutoScale.UserControls
{
    /// <summary>
    /// 手工秤状态灯：OnLine 时绿灯，否则红灯
    /// </summary>
    public partial class ucManualScalePCLight : UserControl
    {
        public ucManualScalePCLight()
        {
            InitializeComponent();
            // Property-changed callbacks do not run for the registered default value, so the
            // initial red fill is painted here.
            ShowLight();
        }

        /// <summary>
        /// The callback runs only on an actual change: OnLine true gives GreenLight and false gives
        /// RedLight. Light can also be set directly, for example to YellowLight.
        /// </summary>
        public static readonly DependencyProperty OnLineProperty = DependencyProperty.Register("OnLine", typeof(bool), typeof(ucManualScalePCLight),
            new PropertyMetadata(false, (d, e) => ((ucManualScalePCLight)d).Light = (bool)e.NewValue ? LightSignal.GreenLight : LightSignal.RedLight));
        public static readonly DependencyProperty LightProperty = DependencyProperty.Register("Light", typeof(LightSignal), typeof(ucManualScalePCLight),
            new PropertyMetadata(LightSignal.RedLight, (d, e) => ((ucManualScalePCLight)d).ShowLight()));

        public bool OnLine
        {
            get { return (bool)GetValue(OnLineProperty); }
            set { SetValue(OnLineProperty, value); }
        }

        /// <summary>
        /// 灯显示的颜色
        /// </summary>
        public LightSignal Light
        {
            get { return (LightSignal)GetValue(LightProperty); }
            set { SetValue(LightProperty, value); }
        }

        private void ShowLight()
        {
            switch (Light)
            {
                case LightSignal.RedLight: elLight.Fill = Brushes.Red; break;
                case LightSignal.GreenLight: elLight.Fill = Brushes.LimeGreen; break;
                case LightSignal.YellowLight: elLight.Fill = Brushes.Yellow; break;
                case LightSignal.WhiteLight: elLight.Fill = Brushes.White; break;
                // Any other LightSignal value shows dim gray.
                default: elLight.Fill = Brushes.DimGray; break;
            }
        }
    }
}
