namespace AutoScale.Forms
{
    partial class frm_TransferDataTasks
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.cms_TransferData = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiTransfer = new System.Windows.Forms.ToolStripMenuItem();
            this.panel1 = new System.Windows.Forms.Panel();
            this.cbFinished = new System.Windows.Forms.CheckBox();
            this.cbDateRange = new System.Windows.Forms.ComboBox();
            this.btnQuery = new System.Windows.Forms.Button();
            this.dtpTo = new System.Windows.Forms.DateTimePicker();
            this.dtpFrom = new System.Windows.Forms.DateTimePicker();
            this.txtTaskCode = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.lblFinishedTime = new System.Windows.Forms.Label();
            this.lblTaskCode = new System.Windows.Forms.Label();
            this.dgvTransferData = new System.Windows.Forms.DataGridView();
            this.id = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TaskType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TaskCode = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Parameter1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Parameter2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Parameter3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Parameter4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Parameter5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Notes = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IsFinished = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.FinishTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CreateTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dtLang)).BeginInit();
            this.cms_TransferData.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvTransferData)).BeginInit();
            this.SuspendLayout();
            // 
            // cms_TransferData
            // 
            this.cms_TransferData.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiTransfer});
            this.cms_TransferData.Name = "cms_TransferData";
            this.cms_TransferData.Size = new System.Drawing.Size(125, 26);
            // 
            // tsmiTransfer
            // 
            this.tsmiTransfer.Name = "tsmiTransfer";
            this.tsmiTransfer.Size = new System.Drawing.Size(124, 22);
            this.tsmiTransfer.Text = "数据上报";
            this.tsmiTransfer.Click += new System.EventHandler(this.tsmiTransfer_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.cbFinished);
            this.panel1.Controls.Add(this.cbDateRange);
            this.panel1.Controls.Add(this.btnQuery);
            this.panel1.Controls.Add(this.dtpTo);
            this.panel1.Controls.Add(this.dtpFrom);
            this.panel1.Controls.Add(this.txtTaskCode);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.lblFinishedTime);
            this.panel1.Controls.Add(this.lblTaskCode);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1188, 45);
            this.panel1.TabIndex = 2;
            // 
            // cbFinished
            // 
            this.cbFinished.AutoSize = true;
            this.cbFinished.Location = new System.Drawing.Point(830, 16);
            this.cbFinished.Name = "cbFinished";
            this.cbFinished.Size = new System.Drawing.Size(60, 16);
            this.cbFinished.TabIndex = 14;
            this.cbFinished.Text = "已完成";
            this.cbFinished.UseVisualStyleBackColor = true;
            // 
            // cbDateRange
            // 
            this.cbDateRange.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDateRange.FormattingEnabled = true;
            this.cbDateRange.Location = new System.Drawing.Point(373, 14);
            this.cbDateRange.Name = "cbDateRange";
            this.cbDateRange.Size = new System.Drawing.Size(103, 20);
            this.cbDateRange.TabIndex = 2;
            this.cbDateRange.SelectedIndexChanged += new System.EventHandler(this.cbDateRange_SelectedIndexChanged);
            // 
            // btnQuery
            // 
            this.btnQuery.Location = new System.Drawing.Point(944, 10);
            this.btnQuery.Name = "btnQuery";
            this.btnQuery.Size = new System.Drawing.Size(75, 23);
            this.btnQuery.TabIndex = 3;
            this.btnQuery.Text = "查询(&Q)";
            this.btnQuery.UseVisualStyleBackColor = true;
            this.btnQuery.Click += new System.EventHandler(this.btnQuery_Click);
            // 
            // dtpTo
            // 
            this.dtpTo.CustomFormat = "yyyy-MM-dd HH:mm";
            this.dtpTo.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpTo.Location = new System.Drawing.Point(659, 12);
            this.dtpTo.Name = "dtpTo";
            this.dtpTo.Size = new System.Drawing.Size(147, 21);
            this.dtpTo.TabIndex = 13;
            this.dtpTo.TabStop = false;
            // 
            // dtpFrom
            // 
            this.dtpFrom.CustomFormat = "yyyy-MM-dd HH:mm";
            this.dtpFrom.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpFrom.Location = new System.Drawing.Point(489, 12);
            this.dtpFrom.Name = "dtpFrom";
            this.dtpFrom.Size = new System.Drawing.Size(147, 21);
            this.dtpFrom.TabIndex = 11;
            this.dtpFrom.TabStop = false;
            // 
            // txtTaskCode
            // 
            this.txtTaskCode.Location = new System.Drawing.Point(117, 13);
            this.txtTaskCode.MaxLength = 20;
            this.txtTaskCode.Name = "txtTaskCode";
            this.txtTaskCode.Size = new System.Drawing.Size(124, 21);
            this.txtTaskCode.TabIndex = 1;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(642, 15);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(11, 12);
            this.label3.TabIndex = 7;
            this.label3.Text = "-";
            // 
            // lblFinishedTime
            // 
            this.lblFinishedTime.Location = new System.Drawing.Point(273, 12);
            this.lblFinishedTime.Name = "lblFinishedTime";
            this.lblFinishedTime.Size = new System.Drawing.Size(94, 21);
            this.lblFinishedTime.TabIndex = 8;
            this.lblFinishedTime.Text = "完成时间";
            this.lblFinishedTime.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblTaskCode
            // 
            this.lblTaskCode.Location = new System.Drawing.Point(16, 11);
            this.lblTaskCode.Name = "lblTaskCode";
            this.lblTaskCode.Size = new System.Drawing.Size(95, 20);
            this.lblTaskCode.TabIndex = 10;
            this.lblTaskCode.Text = "队列编号";
            this.lblTaskCode.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // dgvTransferData
            // 
            this.dgvTransferData.AllowUserToAddRows = false;
            this.dgvTransferData.AllowUserToDeleteRows = false;
            this.dgvTransferData.AllowUserToResizeRows = false;
            this.dgvTransferData.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dgvTransferData.BackgroundColor = System.Drawing.Color.White;
            this.dgvTransferData.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvTransferData.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.id,
            this.TaskType,
            this.TaskCode,
            this.Parameter1,
            this.Parameter2,
            this.Parameter3,
            this.Parameter4,
            this.Parameter5,
            this.Notes,
            this.IsFinished,
            this.FinishTime,
            this.CreateTime});
            this.dgvTransferData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvTransferData.Location = new System.Drawing.Point(0, 45);
            this.dgvTransferData.MultiSelect = false;
            this.dgvTransferData.Name = "dgvTransferData";
            this.dgvTransferData.ReadOnly = true;
            this.dgvTransferData.RowHeadersWidth = 65;
            this.dgvTransferData.RowTemplate.Height = 23;
            // Whole rows: under Mono a right-click selects the clicked cell after CellMouseDown,
            // which would drop the row selection tsmiTransfer_Click reads.
            this.dgvTransferData.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvTransferData.Size = new System.Drawing.Size(1188, 604);
            this.dgvTransferData.TabIndex = 3;
            this.dgvTransferData.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgvTransferData_CellMouseDown);
            // 
            // id
            // 
            this.id.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.id.DataPropertyName = "id";
            this.id.HeaderText = "序号";
            this.id.Name = "id";
            this.id.ReadOnly = true;
            this.id.Width = 60;
            // 
            // TaskType
            // 
            this.TaskType.DataPropertyName = "TaskType";
            this.TaskType.HeaderText = "队列类型";
            this.TaskType.Name = "TaskType";
            this.TaskType.ReadOnly = true;
            this.TaskType.Visible = false;
            this.TaskType.Width = 78;
            // 
            // TaskCode
            // 
            this.TaskCode.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.TaskCode.DataPropertyName = "TaskCode";
            this.TaskCode.HeaderText = "队列编号";
            this.TaskCode.Name = "TaskCode";
            this.TaskCode.ReadOnly = true;
            this.TaskCode.Width = 160;
            // 
            // Parameter1
            // 
            this.Parameter1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.Parameter1.DataPropertyName = "Parameter1";
            dataGridViewCellStyle1.Format = "yyyy-MM-dd HH:mm";
            this.Parameter1.DefaultCellStyle = dataGridViewCellStyle1;
            this.Parameter1.HeaderText = "参数1";
            this.Parameter1.Name = "Parameter1";
            this.Parameter1.ReadOnly = true;
            this.Parameter1.Width = 220;
            // 
            // Parameter2
            // 
            this.Parameter2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.Parameter2.DataPropertyName = "Parameter2";
            this.Parameter2.HeaderText = "参数2";
            this.Parameter2.Name = "Parameter2";
            this.Parameter2.ReadOnly = true;
            this.Parameter2.Visible = false;
            this.Parameter2.Width = 160;
            // 
            // Parameter3
            // 
            this.Parameter3.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.Parameter3.DataPropertyName = "Parameter3";
            this.Parameter3.HeaderText = "参数3";
            this.Parameter3.Name = "Parameter3";
            this.Parameter3.ReadOnly = true;
            this.Parameter3.Visible = false;
            this.Parameter3.Width = 160;
            // 
            // Parameter4
            // 
            this.Parameter4.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.Parameter4.DataPropertyName = "Parameter4";
            this.Parameter4.HeaderText = "参数4";
            this.Parameter4.Name = "Parameter4";
            this.Parameter4.ReadOnly = true;
            this.Parameter4.Visible = false;
            // 
            // Parameter5
            // 
            this.Parameter5.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.Parameter5.DataPropertyName = "Parameter5";
            this.Parameter5.HeaderText = "参数5";
            this.Parameter5.Name = "Parameter5";
            this.Parameter5.ReadOnly = true;
            this.Parameter5.Visible = false;
            // 
            // Notes
            // 
            this.Notes.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.Notes.DataPropertyName = "Notes";
            this.Notes.HeaderText = "备注";
            this.Notes.Name = "Notes";
            this.Notes.ReadOnly = true;
            this.Notes.Width = 300;
            // 
            // IsFinished
            // 
            this.IsFinished.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.IsFinished.DataPropertyName = "IsFinished";
            this.IsFinished.HeaderText = "已完成";
            this.IsFinished.Name = "IsFinished";
            this.IsFinished.ReadOnly = true;
            this.IsFinished.Width = 65;
            // 
            // FinishTime
            // 
            this.FinishTime.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.FinishTime.DataPropertyName = "FinishTime";
            this.FinishTime.HeaderText = "完成时间";
            this.FinishTime.Name = "FinishTime";
            this.FinishTime.ReadOnly = true;
            this.FinishTime.Width = 130;
            // 
            // CreateTime
            // 
            this.CreateTime.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.CreateTime.DataPropertyName = "CreateTime";
            this.CreateTime.HeaderText = "创建时间";
            this.CreateTime.Name = "CreateTime";
            this.CreateTime.ReadOnly = true;
            this.CreateTime.Width = 130;
            // 
            // frm_TransferData
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1188, 649);
            this.Controls.Add(this.dgvTransferData);
            this.Controls.Add(this.panel1);
            this.Name = "frm_TransferDataTasks";
            this.Text = "数据上报队列管理";
            this.Load += new System.EventHandler(this.frm_TransferData_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dtLang)).EndInit();
            this.cms_TransferData.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvTransferData)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ContextMenuStrip cms_TransferData;
        private System.Windows.Forms.ToolStripMenuItem tsmiTransfer;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ComboBox cbDateRange;
        private System.Windows.Forms.Button btnQuery;
        private System.Windows.Forms.DateTimePicker dtpTo;
        private System.Windows.Forms.DateTimePicker dtpFrom;
        private System.Windows.Forms.TextBox txtTaskCode;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label lblFinishedTime;
        private System.Windows.Forms.Label lblTaskCode;
        private System.Windows.Forms.DataGridView dgvTransferData;
        private System.Windows.Forms.CheckBox cbFinished;
        private System.Windows.Forms.DataGridViewTextBoxColumn id;
        private System.Windows.Forms.DataGridViewTextBoxColumn TaskType;
        private System.Windows.Forms.DataGridViewTextBoxColumn TaskCode;
        private System.Windows.Forms.DataGridViewTextBoxColumn Parameter1;
        private System.Windows.Forms.DataGridViewTextBoxColumn Parameter2;
        private System.Windows.Forms.DataGridViewTextBoxColumn Parameter3;
        private System.Windows.Forms.DataGridViewTextBoxColumn Parameter4;
        private System.Windows.Forms.DataGridViewTextBoxColumn Parameter5;
        private System.Windows.Forms.DataGridViewTextBoxColumn Notes;
        private System.Windows.Forms.DataGridViewCheckBoxColumn IsFinished;
        private System.Windows.Forms.DataGridViewTextBoxColumn FinishTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn CreateTime;

    }
}
