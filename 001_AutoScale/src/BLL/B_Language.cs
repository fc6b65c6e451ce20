/*
 * Reads one language's UI strings from the LanguageText table as a ControlName-to-ControlText
 * table, passing the language code as a query parameter.
 */
using System.Data;
using AutoScale.BLL.DAL;
using MySqlConnector;

namespace AutoScale.BLL
{
    /// <summary>
    /// 界面多语言文字
    /// </summary>
    public class B_Language
    {
        /// <summary>
        /// 某语言的全部文字：ControlName、ControlText
        /// </summary>
        public DataTable GetLanguage(string languageCode)
        {
            // An unknown code gives an empty table.
            return DbHelper.GetTable("SELECT ControlName, ControlText FROM LanguageText WHERE LanguageCode = @LanguageCode",
                new MySqlParameter("@LanguageCode", languageCode));
        }
    }
}
