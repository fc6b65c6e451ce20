/*
 * Drives the backup and restore form on the test database. The data must survive a backup followed
 * by a restore, and a failed restore must leave it unchanged. Captions must follow the language
 * passed to the form without touching the thread's cultures. Every test starts from a reset
 * database. Dump renders the whole database as one string, so a before-and-after comparison covers
 * every table. Dispose removes the backup file after each test.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using AutoScale.BLL.DAL;
using DataBackupRestore;
using Xunit;

namespace AutoScale.Tests
{
    /// <summary>
    /// Shares the "Database" collection so that no other test changes rows while Dump is being
    /// compared.
    /// </summary>
    [Collection("Database")]
    public class DataBackupRestoreTests : IDisposable
    {
        /// <summary>
        /// Both cultures are captured when the instance is created, before any form opens.
        /// CaptionsFollowTheLanguageGiven uses them to show that the form left them as they were.
        /// </summary>
        private readonly CultureInfo culture = Thread.CurrentThread.CurrentCulture;
        private readonly CultureInfo uiCulture = Thread.CurrentThread.CurrentUICulture;
        /// <summary>
        /// There is one fixed path for every test. File.Delete in Dispose does not throw when a
        /// test never wrote the file.
        /// </summary>
        private readonly string file = Path.Combine(Path.GetTempPath(), "AutoScaleBackupTest.xml");

        public DataBackupRestoreTests()
        {
            TestDatabase.Reset();
        }

        public void Dispose()
        {
            File.Delete(file);
        }

        // Every row of every table, as text (the same in any culture).
        private static string Dump()
        {
            // Lists the base tables only (SHOW FULL TABLES, views excluded). Each row becomes its
            // fields joined by "|", and the rows are sorted, so a restore that inserts rows in
            // another order still gives the same dump.
            return string.Join("\n", DbHelper.GetTable("SHOW FULL TABLES WHERE Table_type = 'BASE TABLE'").Rows.Cast<DataRow>()
                .Select(t => t[0] + ":" + string.Join(";", DbHelper.GetTable("SELECT * FROM `" + t[0] + "`").Rows.Cast<DataRow>()
                    .Select(r => string.Join("|", r.ItemArray.Select(v => Convert.ToString(v, CultureInfo.InvariantCulture)))).OrderBy(s => s))));
        }

        /// <summary>
        /// Show, not ShowDialog, returns at once, so the test can call Backup and Restore itself.
        /// The form's message boxes are collected by the MessageBoxWatcher the test opens.
        /// </summary>
        private static PCDataBackRestore Open(string language)
        {
            var form = new PCDataBackRestore(language);
            form.Show();
            return form;
        }

        [Fact]
        public void BackupThenRestoreBringsTheOldRowsBack()
        {
            string before = Dump();
            using (var boxes = new MessageBoxWatcher())
            using (var form = Open("en-US"))
            {
                // After the backup, one material is renamed and batch 2's weighing rows are
                // deleted, so the restore must bring back both changed and deleted rows.
                form.Backup(file);
                DbHelper.Execute("UPDATE Material SET MaterialName = 'changed' WHERE MaterialNo = 'MAT001'");
                DbHelper.Execute("DELETE FROM WeighingRecord WHERE Batch = 2");
                Assert.NotEqual(before, Dump());

                form.Restore(file);

                // Each operation reports its outcome in one message box, in English for "en-US".
                Assert.Equal(new[] { "Back Up: Succeeded", "Restore: Succeeded" }, boxes.Texts);
            }
            // Checked after the form is disposed, so the comparison sees what the restore left in
            // the database.
            Assert.Equal(before, Dump());
        }

        [Fact]
        public void RestoreFromAMissingOrUnfittingFileFailsAndChangesNothing()
        {
            string before = Dump();
            // Unfitting: Material reads well, but the next table is not in the database, so the
            // deletion of Material is rolled back.
            var ds = new DataSet("AutoScale");
            ds.Tables.Add("Material").Columns.Add("MaterialNo");
            ds.Tables.Add("NoSuchTable").Columns.Add("x");
            // WriteSchema puts the column definitions in the file, so the reader sees both tables
            // even though they have no rows.
            ds.WriteXml(file, XmlWriteMode.WriteSchema);
            using (var boxes = new MessageBoxWatcher())
            using (var form = Open("en-US"))
            {
                // A file that does not exist must fail in the same way as the unfitting one. Each
                // failure gives a text starting with "Restore: Failed" and a line break.
                form.Restore(file + ".missing");
                form.Restore(file);

                Assert.Equal(2, boxes.Texts.Count);
                Assert.All(boxes.Texts, t => Assert.StartsWith("Restore: Failed\r\n", t));
            }
            // The whole database is unchanged, including the Material rows whose deletion was
            // rolled back.
            Assert.Equal(before, Dump());
        }

        [Fact]
        public void CaptionsFollowTheLanguageGiven()
        {
            // Each case holds a language, the form's expected caption and the expected text of its
            // backup button, one for Simplified Chinese and one for Thai.
            foreach (var c in new[] { new[] { "zh-CN", "数据备份与还原", "数据备份" }, new[] { "th-TH", "สำรองและกู้คืนข้อมูล", "สำรองข้อมูล" } })
            {
                using (var form = Open(c[0]))
                {
                    Assert.Equal(c[1], form.Text);
                    Assert.Equal(c[2], form.Controls["btnBackup"].Text);
                }
            }
            // The language selects the form's resources only: the thread keeps its cultures.
            Assert.Equal(culture, Thread.CurrentThread.CurrentCulture);
            Assert.Equal(uiCulture, Thread.CurrentThread.CurrentUICulture);
        }

        [Fact]
        public void GridHeaderWithoutResourceKeepsItsText()
        {
            using (Open("en-US"))
            using (var form = new Form { Name = "PCDataBackRestore" })
            {
                // The bare form carries the real form's name and a column named colTable.
                // ShowFormResource is expected to leave a header it has no text for as "Table".
                var grid = new DataGridView();
                grid.Columns.Add("colTable", "Table");
                form.Controls.Add(grid);
                ResourceHelper.ShowFormResource(form);
                Assert.Equal("Table", grid.Columns[0].HeaderText);
            }
        }
    }
}
