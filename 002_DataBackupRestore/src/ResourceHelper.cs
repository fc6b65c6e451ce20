/*
 * Caches one ResourceManager per form name and uses them to replace control texts and grid column
 * headers with strings for a chosen culture. InitResourcePath must be called first, because it
 * stores the culture, product name and assembly that later lookups and new managers depend on.
 * ShowFormResource walks a form's control tree, taking each caption from GetLocalResourceObject
 * and leaving the current text whenever that returns an empty string.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

namespace DataBackupRestore
{
    public static class ResourceHelper
    {
        /// <summary>
        /// Keyed only by form name, so a cached manager is not rebuilt by a later InitResourcePath
        /// with another product name or assembly; a new culture still applies because it is passed
        /// on every lookup.
        /// </summary>
        public static Dictionary<string, ResourceManager> dicResourceManager = new Dictionary<string, ResourceManager>();
        public static CultureInfo cultureInfo;
        public static string productName;
        public static Assembly assembly;
        public static void InitResourcePath(string language, string proName, Assembly ass)
        {
            // The language given selects the culture the resource lookups use; the thread's own
            // cultures stay as they are.
            cultureInfo = new CultureInfo(language);

            assembly = ass;
            productName = proName;
            LoadFormResource("BaseForm");
        }

    
        #region method
        /// <summary>
        /// Example: product name DataBackupRestore and form MainForm give a manager for the
        /// embedded resource base name DataBackupRestore.MainForm in the stored assembly.
        /// </summary>
        public static void LoadFormResource(string formName)
        {
            if (!dicResourceManager.ContainsKey(formName))
            {
                //定位为嵌入资源(格式：命名空间.资源名.资源格式)
                dicResourceManager.Add(formName, new ResourceManager(productName + "." + formName,
                                                                       assembly));
            }
        }
        public static void ShowFormResource(Form frm)
        {
            // A form with an empty Name gets no captions.
            if (!"".Equals(frm.Name))
            {
                LoadFormResource(frm.Name);

                bindControl(frm.Name, frm);

                TraversalControl(frm.Name, frm);
            }
        }

        /// <summary>
        /// Each control is captioned before its children, so nested controls are reached depth
        /// first; a TextBox also gets a GotFocus handler that selects all its text.
        /// </summary>
        static void TraversalControl(string formName, Control con)
        {
            string str = GetLocalResourceObject(formName, con.Name, true);
            if (!string.IsNullOrEmpty(str)) { con.Text = str; }

            if (con is TextBox)
            {
                con.GotFocus +=
                    (obj, args) =>
                    {
                        (obj as TextBox).SelectAll();
                     };
            }

          

            foreach (Control item in con.Controls)
            {
                // A column header without a resource keeps its designer text; this runs once per
                // child of the grid.
                if (con.GetType() == typeof(DataGridView))
                {
                    foreach (DataGridViewColumn itm in ((DataGridView)con).Columns)
                    {
                        str = GetLocalResourceObject(formName, itm.Name, true);
                        if (!string.IsNullOrEmpty(str)) { itm.HeaderText = str; }
                    }
                }
                TraversalControl(formName, item);
            }
        }

        static void bindControl(string formName, Control con)
        {
            string str = GetLocalResourceObject(formName, con.Name, true);
            if (!string.IsNullOrEmpty(str)) { con.Text = str; }
        }


        /// <summary>
        /// Example: formName MainForm, key btnOk and addResStr true look up btnOkResource in the
        /// MainForm set for cultureInfo; a null result becomes an empty string.
        /// </summary>
        public static string GetLocalResourceObject(string formName, string key, bool addResStr)
        {
            if (addResStr) key += "Resource";
            ResourceHelper.LoadFormResource(formName);
            var obj = ResourceHelper.dicResourceManager[formName].GetObject(key,
                             cultureInfo);
            if (obj != null) return obj.ToString();
            return "";
        }
        /// <summary>
        /// Same lookup as above, but always in the BaseForm set that holds the captions shared by
        /// all forms.
        /// </summary>
        public static string GetGlobalResourceObject(string key, bool addResStr)
        {
            if (addResStr) key += "Resource";
            ResourceHelper.LoadFormResource("BaseForm");
            var obj = ResourceHelper.dicResourceManager["BaseForm"].GetObject(key,
                             cultureInfo);
            if (obj != null) return obj.ToString();
            return "";
        }
        #endregion
    }
}
