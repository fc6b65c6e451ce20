/*
 * Plain data holder with four auto-properties and no logic; WordCodeGroupModel collects these
 * entries in lists.
 */
namespace AutoScale.Model.XML
{
    /// <summary>
    /// 词码：一个词码在一种语言下的文字，以及显示它的控件
    /// </summary>
    public class WordCodeModel
    {
        public string Code { get; set; }

        public string ControlName { get; set; }

        public string LanguageCode { get; set; }

        public string LanguageText { get; set; }
    }
}
