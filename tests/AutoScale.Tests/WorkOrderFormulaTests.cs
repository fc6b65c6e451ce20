/*
 * Opens the formula-lines form for seeded order WO20261201 and checks its grid. Each row is joined
 * into one string of six formatted cells, so the check covers both the values and their display
 * formats, such as three decimals for weights. It also checks that no message box appears.
 */
using System.Linq;
using System.Windows.Forms;
using AutoScale.Forms;
using Xunit;

namespace AutoScale.Tests
{
    /// <summary>
    /// The formula lines of a work order (frm_WorkOrderFormula).
    /// </summary>
    [Collection("Database")]
    public class WorkOrderFormulaTests
    {
        [Fact]
        public void FormulaLinesOfASeededWorkOrderShow()
        {
            TestDatabase.Reset();
            using (MessageBoxWatcher boxes = new MessageBoxWatcher())
            using (frm_WorkOrderFormula form = new frm_WorkOrderFormula("WO20261201"))
            {
                form.Show();
                DataGridView grid = FormDriver.Get<DataGridView>(form, "dgvWoFormula");
                // Channels 1 and 3 carry MAT001 at 1000 and MAT003 at 500. Channel 2 has no line.
                Assert.Equal(new[] { "1 MAT001 1000.000 60 0.5 2.000", "3 MAT003 500.000 50 0.5 1.000" },
                    grid.Rows.Cast<DataGridViewRow>().Select(r => string.Join(" ", new[] { "ChannelNo", "MaterialNo", "MaterialWeight", "Speed2", "Inching", "DropDiff" }
                        .Select(c => r.Cells[c].FormattedValue))));
                Assert.True(grid.Columns["Speed2"].Visible);    // not smart mode: every parameter column shows
                Assert.Empty(boxes.Texts);
            }
        }
    }
}
