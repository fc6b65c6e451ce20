/*
 * A base window for the program's forms that fixes its layout and fills its captions from embedded
 * resources once it has loaded. The constructor hooks AfterLoad to Load, which sets up
 * ResourceHelper for the form's language and then writes resource text over the form's controls.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing;

namespace DataBackupRestore
{
    public class BaseForm : Form
    {

        public static CultureInfo cultureInfo;

        // The language the captions are shown in; a derived form sets it from its caller.
        protected string language = "zh-CN";

        public BaseForm()
        {
            InitializeComponent();
            Load += AfterLoad;
        }
        #region WndProc

        /// <summary>
        /// A system command message (0x0112) whose command value is exactly 0xf122 has it replaced
        /// by zero before default handling, so that command is not acted on; every other message
        /// passes through unchanged.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == 0x0112)
            {
                var sc = (int)m.WParam;
                if (sc == 0xf122)
                    m.WParam = IntPtr.Zero;
            }

            base.WndProc(ref m);
        }
        #endregion

        #region Method
        /// <summary>
        /// InitResourcePath must run before the other two calls, since each resource set's base
        /// name is built from the product name and assembly it stores.
        /// </summary>
        protected void AfterLoad(object sender, EventArgs e)
        {
            this.StartPosition = FormStartPosition.CenterParent;
            this.AutoSize = false;
            this.AutoScroll = false;
            this.MaximizeBox = false;
       
            ResourceHelper.InitResourcePath(language, ProductName, Assembly.GetExecutingAssembly());
            ResourceHelper.LoadFormResource(Name);
            ResourceHelper.ShowFormResource(this);
        }

        /// <summary>
        /// Looks up key plus "Resource" in this form's own resource set, keyed by Name; a missing
        /// entry yields an empty string.
        /// </summary>
        public string GetLocalResourceObject(string key)
        {
            return ResourceHelper.GetLocalResourceObject(Name, key, true);
        }
        public string GetGlobalResourceObject(string key)
        {
            return ResourceHelper.GetGlobalResourceObject(key, true);
        }
        #endregion

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Text = "BaseForm";
        }

        #endregion
    }
}
