using System;
using System.Collections.Generic;

namespace AutoScale.Forms
{
    partial class frm_FormulaRecheckRecord
    {
        private System.ComponentModel.IContainer components = null;
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.txtCompleteBarcode = new System.Windows.Forms.TextBox();
            this.lblCompleteBarcode = new System.Windows.Forms.Label();
            this.btnExport = new System.Windows.Forms.Button();
            this.cbDateRange = new System.Windows.Forms.ComboBox();
            this.btnQuery = new System.Windows.Forms.Button();
            this.dtpTo = new System.Windows.Forms.DateTimePicker();
            this.dtpFrom = new System.Windows.Forms.DateTimePicker();
            this.txtFormulaCode = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.lblTime = new System.Windows.Forms.Label();
            this.lblFormualCode = new System.Windows.Forms.Label();
            this.dgvFormulaRecheckRecord = new System.Windows.Forms.DataGridView();
            this.id = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FormulaGuid = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FormulaCode = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FormulaName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FormulaWG = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Tolerance = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CompleteBarcode = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CompleteBatch = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CompleteWeight = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.RecheckWeight = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.RecheckTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dtLang)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvFormulaRecheckRecord)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.txtCompleteBarcode);
            this.panel1.Controls.Add(this.lblCompleteBarcode);
            this.panel1.Controls.Add(this.btnExport);
            this.panel1.Controls.Add(this.cbDateRange);
            this.panel1.Controls.Add(this.btnQuery);
            this.panel1.Controls.Add(this.dtpTo);
            this.panel1.Controls.Add(this.dtpFrom);
            this.panel1.Controls.Add(this.txtFormulaCode);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.lblTime);
            this.panel1.Controls.Add(this.lblFormualCode);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1227, 77);
            this.panel1.TabIndex = 15;
            // 
            // txtCompleteBarcode
            // 
            this.txtCompleteBarcode.Location = new System.Drawing.Point(382, 12);
            this.txtCompleteBarcode.MaxLength = 50;
            this.txtCompleteBarcode.Name = "txtCompleteBarcode";
            this.txtCompleteBarcode.Size = new System.Drawing.Size(124, 21);
            this.txtCompleteBarcode.TabIndex = 7;
            // 
            // lblCompleteBarcode
            // 
            this.lblCompleteBarcode.Location = new System.Drawing.Point(281, 13);
            this.lblCompleteBarcode.Name = "lblCompleteBarcode";
            this.lblCompleteBarcode.Size = new System.Drawing.Size(95, 20);
            this.lblCompleteBarcode.TabIndex = 6;
            this.lblCompleteBarcode.Text = "批次条码";
            this.lblCompleteBarcode.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnExport
            // 
            this.btnExport.Location = new System.Drawing.Point(633, 41);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(75, 23);
            this.btnExport.TabIndex = 5;
            this.btnExport.Text = "导出(&E)";
            this.btnExport.UseVisualStyleBackColor = true;
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // cbDateRange
            // 
            this.cbDateRange.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDateRange.FormattingEnabled = true;
            this.cbDateRange.Location = new System.Drawing.Point(113, 43);
            this.cbDateRange.Name = "cbDateRange";
            this.cbDateRange.Size = new System.Drawing.Size(103, 20);
            this.cbDateRange.TabIndex = 3;
            this.cbDateRange.SelectedIndexChanged += new System.EventHandler(this.cbDateRange_SelectedIndexChanged);
            // 
            // btnQuery
            // 
            this.btnQuery.Location = new System.Drawing.Point(552, 41);
            this.btnQuery.Name = "btnQuery";
            this.btnQuery.Size = new System.Drawing.Size(75, 23);
            this.btnQuery.TabIndex = 4;
            this.btnQuery.Text = "查询(&Q)";
            this.btnQuery.UseVisualStyleBackColor = true;
            this.btnQuery.Click += new System.EventHandler(this.btnQuery_Click);
            // 
            // dtpTo
            // 
            this.dtpTo.CustomFormat = "yyyy-MM-dd HH:mm";
            this.dtpTo.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpTo.Location = new System.Drawing.Point(399, 43);
            this.dtpTo.Name = "dtpTo";
            this.dtpTo.Size = new System.Drawing.Size(147, 21);
            this.dtpTo.TabIndex = 2;
            this.dtpTo.TabStop = false;
            // 
            // dtpFrom
            // 
            this.dtpFrom.CustomFormat = "yyyy-MM-dd HH:mm";
            this.dtpFrom.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpFrom.Location = new System.Drawing.Point(229, 43);
            this.dtpFrom.Name = "dtpFrom";
            this.dtpFrom.Size = new System.Drawing.Size(147, 21);
            this.dtpFrom.TabIndex = 1;
            this.dtpFrom.TabStop = false;
            // 
            // txtFormulaCode
            // 
            this.txtFormulaCode.Location = new System.Drawing.Point(113, 12);
            this.txtFormulaCode.MaxLength = 50;
            this.txtFormulaCode.Name = "txtFormulaCode";
            this.txtFormulaCode.Size = new System.Drawing.Size(124, 21);
            this.txtFormulaCode.TabIndex = 1;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(382, 46);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(11, 12);
            this.label3.TabIndex = 0;
            this.label3.Text = "-";
            // 
            // lblTime
            // 
            this.lblTime.Location = new System.Drawing.Point(13, 43);
            this.lblTime.Name = "lblTime";
            this.lblTime.Size = new System.Drawing.Size(94, 21);
            this.lblTime.TabIndex = 0;
            this.lblTime.Text = "复称时间";
            this.lblTime.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblFormualCode
            // 
            this.lblFormualCode.Location = new System.Drawing.Point(13, 13);
            this.lblFormualCode.Name = "lblFormualCode";
            this.lblFormualCode.Size = new System.Drawing.Size(95, 20);
            this.lblFormualCode.TabIndex = 0;
            this.lblFormualCode.Text = "配方编号";
            this.lblFormualCode.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // dgvFormulaRecheckRecord
            // 
            this.dgvFormulaRecheckRecord.AllowUserToAddRows = false;
            this.dgvFormulaRecheckRecord.AllowUserToDeleteRows = false;
            this.dgvFormulaRecheckRecord.AllowUserToResizeRows = false;
            this.dgvFormulaRecheckRecord.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvFormulaRecheckRecord.BackgroundColor = System.Drawing.Color.White;
            this.dgvFormulaRecheckRecord.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvFormulaRecheckRecord.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.id,
            this.FormulaGuid,
            this.FormulaCode,
            this.FormulaName,
            this.FormulaWG,
            this.Tolerance,
            this.CompleteBarcode,
            this.CompleteBatch,
            this.CompleteWeight,
            this.RecheckWeight,
            this.RecheckTime});
            this.dgvFormulaRecheckRecord.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvFormulaRecheckRecord.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dgvFormulaRecheckRecord.Location = new System.Drawing.Point(0, 77);
            this.dgvFormulaRecheckRecord.MultiSelect = false;
            this.dgvFormulaRecheckRecord.Name = "dgvFormulaRecheckRecord";
            this.dgvFormulaRecheckRecord.ReadOnly = true;
            this.dgvFormulaRecheckRecord.RowHeadersVisible = false;
            this.dgvFormulaRecheckRecord.RowTemplate.Height = 23;
            this.dgvFormulaRecheckRecord.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvFormulaRecheckRecord.Size = new System.Drawing.Size(1227, 677);
            this.dgvFormulaRecheckRecord.TabIndex = 16;
            // 
            // id
            // 
            this.id.DataPropertyName = "id";
            this.id.HeaderText = "id";
            this.id.Name = "id";
            this.id.ReadOnly = true;
            this.id.Visible = false;
            // 
            // FormulaGuid
            // 
            this.FormulaGuid.DataPropertyName = "FormulaGuid";
            this.FormulaGuid.HeaderText = "FormulaGuid";
            this.FormulaGuid.Name = "FormulaGuid";
            this.FormulaGuid.ReadOnly = true;
            this.FormulaGuid.Visible = false;
            // 
            // FormulaCode
            // 
            this.FormulaCode.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.FormulaCode.DataPropertyName = "FormulaCode";
            this.FormulaCode.HeaderText = "配方编号";
            this.FormulaCode.Name = "FormulaCode";
            this.FormulaCode.ReadOnly = true;
            this.FormulaCode.Width = 150;
            // 
            // FormulaName
            // 
            this.FormulaName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.FormulaName.DataPropertyName = "FormulaName";
            this.FormulaName.HeaderText = "配方名称";
            this.FormulaName.Name = "FormulaName";
            this.FormulaName.ReadOnly = true;
            this.FormulaName.Width = 150;
            // 
            // FormulaWG
            // 
            this.FormulaWG.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.FormulaWG.DataPropertyName = "MaterialTotalWeight";
            this.FormulaWG.HeaderText = "配方重量(kg)";
            this.FormulaWG.Name = "FormulaWG";
            this.FormulaWG.ReadOnly = true;
            this.FormulaWG.Width = 120;
            // 
            // Tolerance
            // 
            this.Tolerance.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.Tolerance.DataPropertyName = "Tolerance";
            this.Tolerance.HeaderText = "超差(kg)";
            this.Tolerance.Name = "Tolerance";
            this.Tolerance.ReadOnly = true;
            // 
            // CompleteBarcode
            // 
            this.CompleteBarcode.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.CompleteBarcode.DataPropertyName = "BatchBarcode";
            this.CompleteBarcode.HeaderText = "批次条码";
            this.CompleteBarcode.Name = "CompleteBarcode";
            this.CompleteBarcode.ReadOnly = true;
            this.CompleteBarcode.Width = 150;
            // 
            // CompleteBatch
            // 
            this.CompleteBatch.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.CompleteBatch.DataPropertyName = "CompleteBatch";
            this.CompleteBatch.HeaderText = "完工批次";
            this.CompleteBatch.Name = "CompleteBatch";
            this.CompleteBatch.ReadOnly = true;
            this.CompleteBatch.Width = 80;
            // 
            // CompleteWeight
            // 
            this.CompleteWeight.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.CompleteWeight.DataPropertyName = "BatchWeight";
            this.CompleteWeight.HeaderText = "完工重量(kg)";
            this.CompleteWeight.Name = "CompleteWeight";
            this.CompleteWeight.ReadOnly = true;
            this.CompleteWeight.Width = 120;
            // 
            // RecheckWeight
            // 
            this.RecheckWeight.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.RecheckWeight.DataPropertyName = "WeighingValue";
            this.RecheckWeight.HeaderText = "复称重量(kg)";
            this.RecheckWeight.Name = "RecheckWeight";
            this.RecheckWeight.ReadOnly = true;
            this.RecheckWeight.Width = 120;
            // 
            // RecheckTime
            // 
            this.RecheckTime.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.RecheckTime.DataPropertyName = "CreateTime";
            this.RecheckTime.HeaderText = "复称时间";
            this.RecheckTime.Name = "RecheckTime";
            this.RecheckTime.ReadOnly = true;
            this.RecheckTime.Width = 140;
            // 
            // frm_FormulaRecheckRecord
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1227, 754);
            this.Controls.Add(this.dgvFormulaRecheckRecord);
            this.Controls.Add(this.panel1);
            this.Name = "frm_FormulaRecheckRecord";
            this.Text = "配方复称记录";
            this.Load += new System.EventHandler(this.frm_FormulaRecheckRecord_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dtLang)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvFormulaRecheckRecord)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnExport;
        private System.Windows.Forms.ComboBox cbDateRange;
        private System.Windows.Forms.Button btnQuery;
        private System.Windows.Forms.DateTimePicker dtpTo;
        private System.Windows.Forms.DateTimePicker dtpFrom;
        private System.Windows.Forms.TextBox txtFormulaCode;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label lblTime;
        private System.Windows.Forms.Label lblFormualCode;
        private System.Windows.Forms.DataGridView dgvFormulaRecheckRecord;
        private System.Windows.Forms.TextBox txtCompleteBarcode;
        private System.Windows.Forms.Label lblCompleteBarcode;
        private System.Windows.Forms.DataGridViewTextBoxColumn id;
        private System.Windows.Forms.DataGridViewTextBoxColumn FormulaGuid;
        private System.Windows.Forms.DataGridViewTextBoxColumn FormulaCode;
        private System.Windows.Forms.DataGridViewTextBoxColumn FormulaName;
        private System.Windows.Forms.DataGridViewTextBoxColumn FormulaWG;
        private System.Windows.Forms.DataGridViewTextBoxColumn Tolerance;
        private System.Windows.Forms.DataGridViewTextBoxColumn CompleteBarcode;
        private System.Windows.Forms.DataGridViewTextBoxColumn CompleteBatch;
        private System.Windows.Forms.DataGridViewTextBoxColumn CompleteWeight;
        private System.Windows.Forms.DataGridViewTextBoxColumn RecheckWeight;
        private System.Windows.Forms.DataGridViewTextBoxColumn RecheckTime;
    }
}
