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
using UserAuthorityManagementWinform.BLL;
using UserAuthorityManagementWinform.DAL;
using UserAuthorityManagementWinform.FormsStyle2;
using UserAuthorityManagementWinform.Model;
using Xunit;
using AuthMtd = UserAuthorityManagementWinform.Common.Mtd;

namespace AutoScale.Tests
{
    /// <summary>
    /// The menu ucMenu2 generates from the sign-in stand-in (jobs 7 and 10), read without WPF:
    /// the payload each code carries, the language under its names, sign-in.
    /// </summary>
    [Collection("Database")] // the language and the signed-in user are process-wide
    public class MenuDefinitionTests
    {
        // What each code's case opens (ManualScalePC01.MenuClickEvent, ucMenu2.MenuClickDelegEvent2):
        // kind 1 or 2 with the form type (kind 2: and the AfterMenuClick code), kind 3 with the command
        // of ucMenu2.MenuClickDelegEvent, or the code itself where only ManualScalePC01 has the case.
        private static readonly Dictionary<string, string> Expected = new[]
        {
            "M003 2 AutoScale.Forms.frm_MaterialAndBucket MaterialAndBucket", "M004 1 AutoScale.Forms.frm_Formula",
            "M005 3 exit", "M007 1 AutoScale.Forms.frm_MaterialBarcode", "M008 2 AutoScale.Forms.frm_BucketStockAdjust BucketStock",
            "M010 1 AutoScale.Forms.frm_WorkOrder", "M011 1 AutoScale.Forms.frm_FinishWorkOrder",
            "M013 1 AutoScale.Forms.frm_Rpt_WeighingRecord", "M014 1 AutoScale.Forms.frm_WeighingBarcode",
            "M015 1 AutoScale.Forms.frm_Rpt_ErrorLog", "M016 1 AutoScale.Forms.frm_Rpt_BucketStockAdjust",
            "M017 1 AutoScale.Forms.frm_Rpt_WorkOrderCostAnalysis", "M018 1 AutoScale.Forms.frm_Rpt_BucketStockInRecord",
            "M020 1 AutoScale.Forms.frm_Rpt_ManualWeighingInquiry", "M022 1 UserAuthorityManagementWinform.FormsStyle2.frm_UserChangePassword",
            "M024 3 zh-CN", "M025 3 zh-TW", "M026 3 en-US", "M027 3 id-ID", "M028 3 vi-VN", "M053 MenuNo",
            "M029 3 WeighingParaConfClick", "M030 3 FactoryParaConfClick", "M031 3 logout", "M032 3 login",
            "M034 1 UserAuthorityManagementWinform.FormsStyle2.frm_UserGroup", "M035 1 UserAuthorityManagementWinform.FormsStyle2.frm_GroupAuthUserWinform",
            "M038 1 UserAuthorityManagementWinform.FormsStyle2.frm_User", "M039 1 UserAuthorityManagementWinform.FormsStyle2.frm_UserGroupMapping",
            "M040 1 AutoScale.Forms.frm_Rpt_BatchReport", "M041 2 AutoScale.Forms.frm_TankStorageAdd BucketStock",
            "M042 1 UserAuthorityManagementWinform.FormsStyle2.frm_Init", "M043 1 AutoScale.Forms.frm_FormulaGroup",
            "M044 1 AutoScale.Forms.frm_MFG_InterfaceLog", "M045 MenuNo", "M046 1 AutoScale.Forms.frm_Material",
            "M047 1 AutoScale.Forms.ReportsForms.frm_Rpt_DataAnalyse",
        }.ToDictionary(s => s.Substring(0, 4), s => s.Substring(5));

        [Fact]
        public void EveryCodeCarriesThePayloadItsCaseOpensAndItsFormTypeResolvesAsTheDispatcherLoadsIt()
        {
            // ucMenu2: Type.GetType in AutoScale.exe, or the stand-in dll loaded by file name.
            Assembly program = typeof(FrmTemp).Assembly;
            Assembly authority = Assembly.LoadFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UserAuthorityManagementWinform.dll"));
            List<Definition> items = Definition.Menus.Where(d => d.Click != "").ToList();
            Assert.Equal(Expected.Keys.OrderBy(k => k), items.Select(d => d.MenuNo).OrderBy(k => k));

            foreach (Definition d in items)
            {
                string[] p = d.Click.Split(',');
                string route = d.Click == "MenuNo" ? d.Click : string.Join(" ", p.Take(p[0] == "2" ? 3 : 2));
                Assert.Equal(Expected[d.MenuNo], route);
                if (p[0] != "1" && p[0] != "2") continue;

                Assert.Equal(p[0] == "1" ? 3 : 4, p.Length);
                Type form = (p[1].Contains("UserAuthorityManagementWinform") ? authority : program).GetType(p[1]);
                Assert.True(form != null && (p[0] == "1" ? typeof(Form) : typeof(FrmTemp)).IsAssignableFrom(form), d.MenuNo);
                Assert.NotNull(form.GetConstructor(Type.EmptyTypes));
            }
        }

        [Fact]
        public void EachClickGoesThroughExactlyOneOfTheTwoRegisteredCallbacks()
        {
            List<string> calls = new List<string>();
            B_Interface bll = new B_Interface();
            bll.SetMenuClickDelegentEvent((string[] p) => calls.Add(string.Join(",", p)));
            bll.SetMenuClickDelegentEvent((string menuNo, List<AuthModel> auth) => calls.Add(menuNo));

            foreach (Definition d in Definition.Menus.Where(d => d.Click != ""))
            {
                calls.Clear();
                D_Api.MenuClick(d.MenuNo);
                Assert.Equal(new[] { d.Click == "MenuNo" ? d.MenuNo : d.Click }, calls);
            }
        }

        [Fact]
        public void TheLanguageIsOneValueUnderEachName()
        {
            string old = AutoScale.Common.Mtd.Language;
            try
            {
                AutoScale.Common.Mtd.Language = "en-US"; // ucMenu2._changeLanguage
                Assert.Equal("en-US", AuthMtd.Language);
                Assert.Equal("en-US", global::Common.Mtd.Language);

                AuthMtd.Language = "th-TH"; // the language commands, ManualScalePC01 M053
                Assert.Equal("th-TH", AutoScale.Common.Mtd.Language);
                global::Common.Mtd.Language = "ko-KR"; // ucMenuMS
                Assert.Equal("ko-KR", AuthMtd.Language);
                Assert.Equal("Language", Definition.Find("MLanguage").Caption(AutoScale.Common.Mtd.Language)); // no ko-KR captions: English
            }
            finally
            {
                AutoScale.Common.Mtd.Language = old;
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

        [Fact]
        public void LoginSetsTheChosenUserAndCallsBackLogoutClearsItACancelledLoginChangesNothing()
        {
            B_Interface bll = new B_Interface();
            int checks = 0, inits = 0;
            bll.SetFormAuthCheckDelegentEvent(p => checks++);
            bll.SetFormAuthInitDelegentEvent(p => inits++);

            FormDriver.WhenShown<frm_Login>(f =>
            {
                FormDriver.Get<ComboBox>(f, "cbUser").SelectedIndex = 1;
                FormDriver.Click(f, "btnOK_Click");
            });
            bll.Login();
            Assert.Equal("operator", AuthMtd.UserNo);
            Assert.Equal("操作员", AuthMtd.UserNickName);
            Assert.Equal(1, checks);
            Assert.Equal(1, inits);
            Assert.Equal("operator", bll.GetAuthByMenuNo("M004").Single().UserNo);

            bll.Logout();
            Assert.Equal("", AuthMtd.UserNickName);
            Assert.Equal(2, checks);
            Assert.Empty(bll.GetAuthByMenuNo("M004"));
            Assert.Single(bll.GetAuthByMenuNo("M032")); // login needs no sign-in

            FormDriver.WhenShown<frm_Login>(f => f.DialogResult = DialogResult.Cancel);
            bll.Login();
            Assert.Equal("", AuthMtd.UserNickName);
            Assert.Equal(2, checks);
        }
    }
}
