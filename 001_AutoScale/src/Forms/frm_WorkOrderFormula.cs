/*
 * Shows the formula rows of one work order in a read-only grid. The constructor stores the order
 * number before InitializeComponent builds the columns and wires the Load handler. On load, the
 * handler sets column visibility and units from system settings, then binds the grid to the rows
 * returned for that order. Any exception shows its message and sets the dialog result to Cancel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using AutoScale.BLL.Forms;

namespace AutoScale.Forms
{
    public class frm_WorkOrderFormula :AutoScale.Forms.frmTemplates.FrmTemp1
    {
        private DataGridView dgvWoFormula;
        private DataGridViewTextBoxColumn ChannelNo;
        private DataGridViewTextBoxColumn MaterialNo;
        private DataGridViewTextBoxColumn MaterialWeight;
        private DataGridViewTextBoxColumn Speed2;
        private DataGridViewTextBoxColumn Speed3;
        private DataGridViewTextBoxColumn Inching;
        private DataGridViewTextBoxColumn DropDiff;
        private DataGridViewTextBoxColumn Tolerance;
        /// <summary>
        /// Set once by the constructor and read only when the grid is filled on load.
        /// </summary>
        private string WorkOrderNo = String.Empty;
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private IContainer components = null;

        public frm_WorkOrderFormula(string _WorkOrderNo)
        {
            WorkOrderNo = _WorkOrderNo;
            this.InitializeComponent();
        }

        private void frm_WorkOrderFormula_Load(object sender, EventArgs e)
        {
            try
            {
                // In smart mode only DropDiff follows the Drop setting, and Speed2, Speed3 and
                // Inching keep their designer default of hidden. Otherwise all four columns are
                // shown.
                if (global::AutoScale.Business.Common.SystemClass.SysteSetting.SmartMode)
                {
                    if (global::AutoScale.Business.Common.SystemClass.SysteSetting.Drop) DropDiff.Visible = true; else DropDiff.Visible = false;
                }
                else
                {
                    Speed2.Visible = true;
                    Speed3.Visible = true;
                    Inching.Visible = true;
                    DropDiff.Visible = true;
                }
                // The "(g)" header checks below run after SetLanguage, so they act on whatever
                // header text exists at that point; a header without "(g)" is left as it is.
                SetLanguage();

                // This case overrides the visibility chosen above. It keeps only MaterialNo,
                // MaterialWeight and Tolerance, and shows weights in kg with four decimals, so 1.5
                // displays as 1.5000 instead of 1.500.
                if (Common.Mtd.FunctionType == 3 && Common.Mtd.MachineType == 99)
                {
                    ChannelNo.Visible = false;
                    Speed2.Visible = false;
                    Speed3.Visible = false;
                    Inching.Visible = false;
                    DropDiff.Visible = false;

                    if (MaterialWeight.HeaderText.Contains("(g)")) MaterialWeight.HeaderText = MaterialWeight.HeaderText.Replace("(g)", "(kg)");
                    if (Tolerance.HeaderText.Contains("(g)")) Tolerance.HeaderText = Tolerance.HeaderText.Replace("(g)", "(kg)");

                    MaterialWeight.DefaultCellStyle.Format = "0.0000";
                    Tolerance.DefaultCellStyle.Format = "0.0000";

                }


                B_WorkOrder bllWoMain = new B_WorkOrder();
                // With auto-generation off, only the eight designer columns appear, and each is
                // filled through its DataPropertyName.
                dgvWoFormula.AutoGenerateColumns = false;
                dgvWoFormula.DataSource = bllWoMain.GetWorkOrderFormula(WorkOrderNo);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                // When the form is shown modally, setting Cancel closes it after a failed load.
                DialogResult = DialogResult.Cancel;
            }
        }

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            this.dgvWoFormula = new System.Windows.Forms.DataGridView();
            this.ChannelNo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MaterialNo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MaterialWeight = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Speed2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Speed3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Inching = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DropDiff = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Tolerance = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dtLang)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvWoFormula)).BeginInit();
            this.SuspendLayout();
            // 
            // dgvWoFormula
            // 
            this.dgvWoFormula.AllowUserToAddRows = false;
            this.dgvWoFormula.AllowUserToDeleteRows = false;
            this.dgvWoFormula.AllowUserToResizeRows = false;
            this.dgvWoFormula.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvWoFormula.BackgroundColor = System.Drawing.Color.White;
            this.dgvWoFormula.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvWoFormula.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ChannelNo,
            this.MaterialNo,
            this.MaterialWeight,
            this.Speed2,
            this.Speed3,
            this.Inching,
            this.DropDiff,
            this.Tolerance});
            this.dgvWoFormula.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvWoFormula.Location = new System.Drawing.Point(0, 0);
            this.dgvWoFormula.Name = "dgvWoFormula";
            this.dgvWoFormula.ReadOnly = true;
            this.dgvWoFormula.RowHeadersVisible = false;
            this.dgvWoFormula.RowTemplate.Height = 23;
            this.dgvWoFormula.Size = new System.Drawing.Size(676, 476);
            this.dgvWoFormula.TabIndex = 0;
            // 
            // ChannelNo
            // 
            this.ChannelNo.DataPropertyName = "ChannelNo";
            this.ChannelNo.HeaderText = "料桶编号";
            this.ChannelNo.Name = "ChannelNo";
            this.ChannelNo.ReadOnly = true;
            // 
            // MaterialNo
            // 
            this.MaterialNo.DataPropertyName = "MaterialNo";
            this.MaterialNo.HeaderText = "原料编号";
            this.MaterialNo.Name = "MaterialNo";
            this.MaterialNo.ReadOnly = true;
            // 
            // MaterialWeight
            // 
            this.MaterialWeight.DataPropertyName = "MaterialWeight";
            dataGridViewCellStyle1.Format = "0.000";
            dataGridViewCellStyle1.NullValue = null;
            this.MaterialWeight.DefaultCellStyle = dataGridViewCellStyle1;
            this.MaterialWeight.HeaderText = "原料重量";
            this.MaterialWeight.Name = "MaterialWeight";
            this.MaterialWeight.ReadOnly = true;
            // 
            // Speed2
            // 
            this.Speed2.DataPropertyName = "Speed2";
            dataGridViewCellStyle2.Format = "N0";
            dataGridViewCellStyle2.NullValue = null;
            this.Speed2.DefaultCellStyle = dataGridViewCellStyle2;
            this.Speed2.HeaderText = "二段速";
            this.Speed2.Name = "Speed2";
            this.Speed2.ReadOnly = true;
            this.Speed2.Visible = false;
            // 
            // Speed3
            // 
            this.Speed3.DataPropertyName = "Speed3";
            dataGridViewCellStyle3.Format = "N0";
            dataGridViewCellStyle3.NullValue = null;
            this.Speed3.DefaultCellStyle = dataGridViewCellStyle3;
            this.Speed3.HeaderText = "三段速";
            this.Speed3.Name = "Speed3";
            this.Speed3.ReadOnly = true;
            this.Speed3.Visible = false;
            // 
            // Inching
            // 
            this.Inching.DataPropertyName = "Inching";
            dataGridViewCellStyle4.Format = "N1";
            this.Inching.DefaultCellStyle = dataGridViewCellStyle4;
            this.Inching.HeaderText = "寸动";
            this.Inching.Name = "Inching";
            this.Inching.ReadOnly = true;
            this.Inching.Visible = false;
            // 
            // DropDiff
            // 
            this.DropDiff.DataPropertyName = "DropDiff";
            dataGridViewCellStyle5.Format = "0.000";
            dataGridViewCellStyle5.NullValue = null;
            this.DropDiff.DefaultCellStyle = dataGridViewCellStyle5;
            this.DropDiff.HeaderText = "落差";
            this.DropDiff.Name = "DropDiff";
            this.DropDiff.ReadOnly = true;
            // 
            // Tolerance
            // 
            this.Tolerance.DataPropertyName = "Tolerance";
            dataGridViewCellStyle6.Format = "0.000";
            dataGridViewCellStyle6.NullValue = null;
            this.Tolerance.DefaultCellStyle = dataGridViewCellStyle6;
            this.Tolerance.HeaderText = "超差";
            this.Tolerance.Name = "Tolerance";
            this.Tolerance.ReadOnly = true;
            // 
            // frm_WorkOrderFormula
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(676, 476);
            this.Controls.Add(this.dgvWoFormula);
            this.Name = "frm_WorkOrderFormula";
            this.Text = "工单配方及参数";
            this.Load += new System.EventHandler(this.frm_WorkOrderFormula_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dtLang)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvWoFormula)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
