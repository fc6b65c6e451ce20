namespace AutoScale.Forms
{
    partial class frm_FormulaRecheckParamSet
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.DataGridView dgvFormulaRecheckParam;
        private System.Windows.Forms.ContextMenuStrip cms_Formula;
        private System.Windows.Forms.ToolStripMenuItem tsmiAdd;
        private System.Windows.Forms.ToolStripMenuItem tsmiDelete;
        private System.Windows.Forms.ToolStripMenuItem tsmiSave;
        private System.Windows.Forms.ToolStripMenuItem tsmiRecheck;
        private System.Windows.Forms.DataGridViewTextBoxColumn id;
        private System.Windows.Forms.DataGridViewTextBoxColumn FormulaGuid;
        private System.Windows.Forms.DataGridViewTextBoxColumn FormulaCode;
        private System.Windows.Forms.DataGridViewTextBoxColumn FormulaName;
        private System.Windows.Forms.DataGridViewTextBoxColumn FormulaWG;
        private System.Windows.Forms.DataGridViewTextBoxColumn Tolerance;
        private System.Windows.Forms.DataGridViewCheckBoxColumn IsRecheck;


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
            this.dgvFormulaRecheckParam = new System.Windows.Forms.DataGridView();
            this.cms_Formula = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiAdd = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiSave = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiRecheck = new System.Windows.Forms.ToolStripMenuItem();
            this.id = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FormulaGuid = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FormulaCode = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FormulaName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FormulaWG = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Tolerance = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IsRecheck = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dtLang)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvFormulaRecheckParam)).BeginInit();
            this.cms_Formula.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgvFormulaRecheckParam
            // 
            this.dgvFormulaRecheckParam.AllowUserToAddRows = false;
            this.dgvFormulaRecheckParam.AllowUserToDeleteRows = false;
            this.dgvFormulaRecheckParam.AllowUserToResizeRows = false;
            this.dgvFormulaRecheckParam.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvFormulaRecheckParam.BackgroundColor = System.Drawing.Color.White;
            this.dgvFormulaRecheckParam.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvFormulaRecheckParam.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.id,
            this.FormulaGuid,
            this.FormulaCode,
            this.FormulaName,
            this.FormulaWG,
            this.Tolerance,
            this.IsRecheck});
            this.dgvFormulaRecheckParam.ContextMenuStrip = this.cms_Formula;
            this.dgvFormulaRecheckParam.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvFormulaRecheckParam.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dgvFormulaRecheckParam.Location = new System.Drawing.Point(0, 0);
            this.dgvFormulaRecheckParam.MultiSelect = false;
            this.dgvFormulaRecheckParam.Name = "dgvFormulaRecheckParam";
            this.dgvFormulaRecheckParam.RowHeadersVisible = false;
            this.dgvFormulaRecheckParam.RowTemplate.Height = 23;
            this.dgvFormulaRecheckParam.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvFormulaRecheckParam.Size = new System.Drawing.Size(696, 659);
            this.dgvFormulaRecheckParam.TabIndex = 2;
            this.dgvFormulaRecheckParam.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgvFormulaRecheckParam_DataError);
            // 
            // cms_Formula
            // 
            this.cms_Formula.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiAdd,
            this.tsmiDelete,
            this.tsmiSave,
            this.tsmiRecheck});
            this.cms_Formula.Name = "cms_Formula";
            this.cms_Formula.Size = new System.Drawing.Size(118, 92);
            // 
            // tsmiAdd
            // 
            this.tsmiAdd.Name = "tsmiAdd";
            this.tsmiAdd.Size = new System.Drawing.Size(117, 22);
            this.tsmiAdd.Text = "新增(&A)";
            this.tsmiAdd.Click += new System.EventHandler(this.tsmiAdd_Click);
            // 
            // tsmiDelete
            // 
            this.tsmiDelete.Name = "tsmiDelete";
            this.tsmiDelete.Size = new System.Drawing.Size(117, 22);
            this.tsmiDelete.Text = "删除(&D)";
            this.tsmiDelete.Click += new System.EventHandler(this.tsmiDelete_Click);
            // 
            // tsmiSave
            // 
            this.tsmiSave.Name = "tsmiSave";
            this.tsmiSave.Size = new System.Drawing.Size(117, 22);
            this.tsmiSave.Text = "存档(&S)";
            this.tsmiSave.Click += new System.EventHandler(this.tsmiSave_Click);
            // 
            // tsmiRecheck
            // 
            this.tsmiRecheck.Name = "tsmiRecheck";
            this.tsmiRecheck.Size = new System.Drawing.Size(117, 22);
            this.tsmiRecheck.Text = "复称(&R)";
            this.tsmiRecheck.Click += new System.EventHandler(this.tsmiRecheck_Click);
            // 
            // id
            // 
            this.id.DataPropertyName = "id";
            this.id.HeaderText = "id";
            this.id.Name = "id";
            this.id.Visible = false;
            // 
            // FormulaGuid
            // 
            this.FormulaGuid.DataPropertyName = "FormulaGuid";
            this.FormulaGuid.HeaderText = "FormulaGuid";
            this.FormulaGuid.Name = "FormulaGuid";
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
            this.FormulaWG.Width = 150;
            // 
            // Tolerance
            // 
            this.Tolerance.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.Tolerance.DataPropertyName = "Tolerance";
            this.Tolerance.HeaderText = "超差(kg)";
            this.Tolerance.Name = "Tolerance";
            // 
            // IsRecheck
            // 
            this.IsRecheck.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.IsRecheck.DataPropertyName = "IsRecheck";
            this.IsRecheck.HeaderText = "复称";
            this.IsRecheck.Name = "IsRecheck";
            this.IsRecheck.ReadOnly = true;
            // 
            // frm_FormulaRecheckParamSet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(696, 659);
            this.Controls.Add(this.dgvFormulaRecheckParam);
            this.Name = "frm_FormulaRecheckParamSet";
            this.Text = "配方复称参数设定";
            this.Load += new System.EventHandler(this.frm_FormulaRecheckParamSet_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dtLang)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvFormulaRecheckParam)).EndInit();
            this.cms_Formula.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
