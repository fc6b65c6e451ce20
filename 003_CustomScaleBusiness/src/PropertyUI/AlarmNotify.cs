/*
 * Holds the names of the active PLC alarm points and a bindable text built from them. Setting
 * Alarms replaces the list and rebuilds AlarmText. AlarmChange can also be called on its own after
 * a language switch, because it rereads the word table and the current language each time.
 */
using System.Collections.Generic;
using System.Linq;
using CustomScale.Business.Common.SystemManage.SystemClass;

namespace CustomScale.Business.PropertyUI
{
    /// <summary>
    /// 报警：PLC 报警组中为真的点位，文字取当前语言的词码（Code 为点位名称），没有词码时为点位名称
    /// </summary>
    public class AlarmNotify : PropertyNotify
    {
        private List<string> listAlarms = new List<string>();

        private string alarmText = "";
        public string AlarmText
        {
            get { return alarmText; }
            set { alarmText = value; OnPropertyChanged("AlarmText"); }
        }

        /// <summary>
        /// 为真的报警点位名称
        /// </summary>
        public List<string> Alarms
        {
            get { return listAlarms; }
            set { listAlarms = value; AlarmChange(); }
        }

        /// <summary>
        /// 按当前语言重排报警文字
        /// </summary>
        public void AlarmChange()
        {
            // For example, names ["A","B"] with a word only for A in the current language give
            // "<A's text>  B", two spaces apart. An empty list gives "".
            AlarmText = string.Join("  ", listAlarms.Select(name =>
            {
                var word = LoadDeviceXml.ListWordCodeModels.FirstOrDefault(w => w.Code == name && w.LanguageCode == global::Common.Mtd.Language);
                return word == null ? name : word.LanguageText;
            }));
        }
    }
}
