namespace IndicatorEditor
{
    partial class IocTermsEditor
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IocTermsEditor));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.deleteFileBtn = new System.Windows.Forms.Button();
            this.addFileBtn = new System.Windows.Forms.Button();
            this.createFileBtn = new System.Windows.Forms.Button();
            this.fileDataGridView = new System.Windows.Forms.DataGridView();
            this.NameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DescriptionColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.termDataGridView = new System.Windows.Forms.DataGridView();
            this.TitleColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PathColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataTypeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.xmlDataTypeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sourceColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.termListCtxMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.deleteTermToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.addExistingFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fileDataGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.termDataGridView)).BeginInit();
            this.termListCtxMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.deleteFileBtn);
            this.splitContainer1.Panel1.Controls.Add(this.addFileBtn);
            this.splitContainer1.Panel1.Controls.Add(this.createFileBtn);
            this.splitContainer1.Panel1.Controls.Add(this.fileDataGridView);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.termDataGridView);
            this.splitContainer1.Size = new System.Drawing.Size(784, 262);
            this.splitContainer1.SplitterDistance = 322;
            this.splitContainer1.TabIndex = 0;
            // 
            // deleteFileBtn
            // 
            this.deleteFileBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.deleteFileBtn.Location = new System.Drawing.Point(203, 232);
            this.deleteFileBtn.Name = "deleteFileBtn";
            this.deleteFileBtn.Size = new System.Drawing.Size(75, 23);
            this.deleteFileBtn.TabIndex = 3;
            this.deleteFileBtn.Text = "Delete File";
            this.deleteFileBtn.UseVisualStyleBackColor = true;
            this.deleteFileBtn.Click += new System.EventHandler(this.deleteFileBtn_Click);
            // 
            // addFileBtn
            // 
            this.addFileBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.addFileBtn.Location = new System.Drawing.Point(102, 232);
            this.addFileBtn.Name = "addFileBtn";
            this.addFileBtn.Size = new System.Drawing.Size(95, 23);
            this.addFileBtn.TabIndex = 2;
            this.addFileBtn.Text = "Add Existing File";
            this.addFileBtn.UseVisualStyleBackColor = true;
            this.addFileBtn.Click += new System.EventHandler(this.addFileBtn_Click);
            // 
            // createFileBtn
            // 
            this.createFileBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.createFileBtn.Location = new System.Drawing.Point(3, 232);
            this.createFileBtn.Name = "createFileBtn";
            this.createFileBtn.Size = new System.Drawing.Size(93, 23);
            this.createFileBtn.TabIndex = 1;
            this.createFileBtn.Text = "Create New File";
            this.createFileBtn.UseVisualStyleBackColor = true;
            this.createFileBtn.Click += new System.EventHandler(this.createFileBtn_Click);
            // 
            // fileDataGridView
            // 
            this.fileDataGridView.AllowUserToAddRows = false;
            this.fileDataGridView.AllowUserToDeleteRows = false;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.fileDataGridView.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.fileDataGridView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fileDataGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.fileDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.fileDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.NameColumn,
            this.DescriptionColumn});
            this.fileDataGridView.Location = new System.Drawing.Point(0, 0);
            this.fileDataGridView.Name = "fileDataGridView";
            this.fileDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.fileDataGridView.Size = new System.Drawing.Size(319, 230);
            this.fileDataGridView.TabIndex = 0;
            this.fileDataGridView.VirtualMode = true;
            this.fileDataGridView.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.fileDataGridView_CellValueNeeded);
            this.fileDataGridView.CellValuePushed += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.fileDataGridView_CellValuePushed);
            this.fileDataGridView.SelectionChanged += new System.EventHandler(this.fileDataGridView_SelectionChanged);
            // 
            // NameColumn
            // 
            this.NameColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.NameColumn.HeaderText = "Name";
            this.NameColumn.Name = "NameColumn";
            this.NameColumn.Width = 61;
            // 
            // DescriptionColumn
            // 
            this.DescriptionColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DescriptionColumn.HeaderText = "Description";
            this.DescriptionColumn.Name = "DescriptionColumn";
            this.DescriptionColumn.Width = 86;
            // 
            // termDataGridView
            // 
            this.termDataGridView.AllowUserToAddRows = false;
            this.termDataGridView.AllowUserToDeleteRows = false;
            this.termDataGridView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.termDataGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.termDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.termDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.TitleColumn,
            this.PathColumn,
            this.dataTypeColumn,
            this.xmlDataTypeColumn,
            this.sourceColumn});
            this.termDataGridView.ContextMenuStrip = this.termListCtxMenu;
            this.termDataGridView.Location = new System.Drawing.Point(-1, 0);
            this.termDataGridView.Name = "termDataGridView";
            this.termDataGridView.Size = new System.Drawing.Size(457, 260);
            this.termDataGridView.TabIndex = 0;
            this.termDataGridView.VirtualMode = true;
            this.termDataGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.termDataGridView_CellValueChanged);
            this.termDataGridView.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.termDataGridView_CellValueNeeded);
            this.termDataGridView.CellValuePushed += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.termDataGridView_CellValuePushed);
            this.termDataGridView.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.termDataGridView_ColumnHeaderMouseClick);
            this.termDataGridView.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.termDataGridView_RowsAdded);
            this.termDataGridView.RowsRemoved += new System.Windows.Forms.DataGridViewRowsRemovedEventHandler(this.termDataGridView_RowsRemoved);
            this.termDataGridView.SelectionChanged += new System.EventHandler(this.termDataGridView_SelectionChanged);
            // 
            // TitleColumn
            // 
            this.TitleColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.TitleColumn.FillWeight = 30F;
            this.TitleColumn.HeaderText = "Title";
            this.TitleColumn.Name = "TitleColumn";
            this.TitleColumn.Width = 53;
            // 
            // PathColumn
            // 
            this.PathColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.PathColumn.FillWeight = 40F;
            this.PathColumn.HeaderText = "Path";
            this.PathColumn.Name = "PathColumn";
            this.PathColumn.Width = 55;
            // 
            // dataTypeColumn
            // 
            this.dataTypeColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.dataTypeColumn.FillWeight = 10F;
            this.dataTypeColumn.HeaderText = "Data Type";
            this.dataTypeColumn.Name = "dataTypeColumn";
            this.dataTypeColumn.Width = 77;
            // 
            // xmlDataTypeColumn
            // 
            this.xmlDataTypeColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.xmlDataTypeColumn.FillWeight = 10F;
            this.xmlDataTypeColumn.HeaderText = "XML Data Type";
            this.xmlDataTypeColumn.Name = "xmlDataTypeColumn";
            this.xmlDataTypeColumn.Width = 99;
            // 
            // sourceColumn
            // 
            this.sourceColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.sourceColumn.FillWeight = 10F;
            this.sourceColumn.HeaderText = "Source";
            this.sourceColumn.Name = "sourceColumn";
            this.sourceColumn.Width = 67;
            // 
            // termListCtxMenu
            // 
            this.termListCtxMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteTermToolStripMenuItem});
            this.termListCtxMenu.Name = "termListCtxMenu";
            this.termListCtxMenu.Size = new System.Drawing.Size(144, 26);
            // 
            // deleteTermToolStripMenuItem
            // 
            this.deleteTermToolStripMenuItem.Name = "deleteTermToolStripMenuItem";
            this.deleteTermToolStripMenuItem.Size = new System.Drawing.Size(143, 22);
            this.deleteTermToolStripMenuItem.Text = "Delete Term";
            this.deleteTermToolStripMenuItem.Click += new System.EventHandler(this.deleteTermToolStripMenuItem_Click);
            // 
            // newFileDialog
            // 
            this.newFileDialog.Filter = "IOC Terms Files (*.iocterms)|*.iocterms";
            this.newFileDialog.Title = "New IOC Terms File";
            // 
            // addExistingFileDialog
            // 
            this.addExistingFileDialog.Filter = "IOC Terms Files (*.iocterms)|*.iocterms";
            // 
            // IocTermsEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 262);
            this.Controls.Add(this.splitContainer1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "IocTermsEditor";
            this.Text = "IOC Terms Editor";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.IocTermsEditor_FormClosing);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.fileDataGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.termDataGridView)).EndInit();
            this.termListCtxMenu.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.DataGridView fileDataGridView;
        private System.Windows.Forms.DataGridView termDataGridView;
        private System.Windows.Forms.Button createFileBtn;
        private System.Windows.Forms.Button addFileBtn;
        private System.Windows.Forms.Button deleteFileBtn;
        private System.Windows.Forms.ContextMenuStrip termListCtxMenu;
        private System.Windows.Forms.ToolStripMenuItem deleteTermToolStripMenuItem;
        private System.Windows.Forms.DataGridViewTextBoxColumn TitleColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn PathColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataTypeColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn xmlDataTypeColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn sourceColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn NameColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn DescriptionColumn;
        private System.Windows.Forms.SaveFileDialog newFileDialog;
        private System.Windows.Forms.OpenFileDialog addExistingFileDialog;
    }
}
