using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Windows.Forms;
using AutoScale.Forms.frmTemplates;
using UserAuthorityManagementWinform.DAL;
using Xunit;

namespace AutoScale.Tests
{
    /// <summary>
    /// The menu ucMenu2 generates from the sign-in stand-in, read without WPF: what
    /// each code's click opens, and the resource dictionaries of the languages it switches to.
    /// </summary>
    public class MenuDefinitionTests
    {
        [Fact]
        public void EveryCodeOpensAFormOfTheProgramOrACommandTheMainWindowHandles()
        {
            // ucMenu2.MenuClickDelegEvent: kind 1 or 2 load the form type (Type.GetType in AutoScale.exe,
            // or the stand-in dll loaded by file name), kind 3 runs one of its commands; "MenuNo" goes
            // to ManualScalePC01.MenuClickEvent.
            Assembly program = typeof(FrmTemp).Assembly;
            Assembly authority = Assembly.LoadFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UserAuthorityManagementWinform.dll"));
            string[] commands = "exit logout login zh-CN zh-TW en-US id-ID vi-VN WeighingParaConfClick FactoryParaConfClick".Split(' ');
            foreach (Definition d in Definition.Menus.Where(d => d.Click != ""))
            {
                string[] p = d.Click.Split(',');
                if (p[0] == "3") Assert.Contains(p[1], commands);
                else if (d.Click == "MenuNo") Assert.Contains(d.MenuNo, new[] { "M045", "M053" });
                else
                {
                    Type form = (p[1].Contains("UserAuthorityManagementWinform") ? authority : program).GetType(p[1]);
                    Assert.True(form != null && (p[0] == "1" ? typeof(Form) : typeof(FrmTemp)).IsAssignableFrom(form), d.MenuNo);
                    Assert.NotNull(form.GetConstructor(Type.EmptyTypes));
                }
            }
        }

        [Fact]
        public void EveryLanguageTheMenusSwitchToHasItsDictionaryWithTheKeysTheCodeLooksUp()
        {
            Dictionary<string, string> baml = new Dictionary<string, string>();
            using (ResourceReader reader = new ResourceReader(typeof(FrmTemp).Assembly.GetManifestResourceStream("AutoScale.g.resources")))
            {
                foreach (DictionaryEntry e in reader)
                {
                    MemoryStream ms = new MemoryStream();
                    ((Stream)e.Value).CopyTo(ms);
                    baml[(string)e.Key] = Encoding.UTF8.GetString(ms.ToArray());
                }
            }
            // ucMenu2 (and ManualScalePC01 M053), ucMenuMS: "Resources/Resources.{lang}.xaml"
            foreach (string lang in new[] { "zh-CN", "zh-TW", "en-US", "id-ID", "vi-VN", "th-TH", "ko-KR", "es-ES" })
            {
                string text = baml["resources/resources." + lang.ToLowerInvariant() + ".baml"];
                foreach (string key in "A0091 A242 A243 A244 A245 A246 A247 A248 A249 W0510 W0511 W0512 W0513 W0514 W0515 LoginUser".Split(' '))
                {
                    Assert.Contains(key, text);
                }
            }
        }
    }
}
