namespace Autodesk.AdvanceSteel.AstBomReport
{
    partial class frmDstvControl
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
            this.lblUseExplodedBoltAssemblies = new System.Windows.Forms.Label();
            this.cbUseExplodedBoltAssemblies = new System.Windows.Forms.ComboBox();
            this.gbDstvTemplateSettings = new System.Windows.Forms.GroupBox();
            this.gbMainSettings = new System.Windows.Forms.GroupBox();
            this.tbZPart = new System.Windows.Forms.TextBox();
            this.tbExtension = new System.Windows.Forms.TextBox();
            this.tbSeparator = new System.Windows.Forms.TextBox();
            this.chkAddSpaces = new System.Windows.Forms.CheckBox();
            this.lblZPart = new System.Windows.Forms.Label();
            this.lblExtension = new System.Windows.Forms.Label();
            this.lblSeparator = new System.Windows.Forms.Label();
            this.gbDstvTemplateChildList = new System.Windows.Forms.GroupBox();
            this.listTemplates = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.gbDstvTemplatePart = new System.Windows.Forms.GroupBox();
            this.dataGrid = new System.Windows.Forms.DataGridView();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column2 = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.Column3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.chkUseAllItems = new System.Windows.Forms.CheckBox();
            this.lblAssembliesRangeMin = new System.Windows.Forms.Label();
            this.lblAssembliesRangeMax = new System.Windows.Forms.Label();
            this.tbAssembliesRangeMin = new System.Windows.Forms.TextBox();
            this.tbAssembliesRangeMax = new System.Windows.Forms.TextBox();
            this.gbDstvTemplateSettings.SuspendLayout();
            this.gbMainSettings.SuspendLayout();
            this.gbDstvTemplateChildList.SuspendLayout();
            this.gbDstvTemplatePart.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // lblUseExplodedBoltAssemblies
            // 
            this.lblUseExplodedBoltAssemblies.AutoSize = true;
            this.lblUseExplodedBoltAssemblies.Location = new System.Drawing.Point(6, 93);
            this.lblUseExplodedBoltAssemblies.Name = "lblUseExplodedBoltAssemblies";
            this.lblUseExplodedBoltAssemblies.Size = new System.Drawing.Size(146, 13);
            this.lblUseExplodedBoltAssemblies.TabIndex = 0;
            this.lblUseExplodedBoltAssemblies.Text = "Use exploded bolt assemblies";
            // 
            // cbUseExplodedBoltAssemblies
            // 
            this.cbUseExplodedBoltAssemblies.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.cbUseExplodedBoltAssemblies.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbUseExplodedBoltAssemblies.FormattingEnabled = true;
            this.cbUseExplodedBoltAssemblies.Items.AddRange(new object[] {
            "No",
            "Mapping items",
            "Single items"});
            this.cbUseExplodedBoltAssemblies.Location = new System.Drawing.Point(214, 90);
            this.cbUseExplodedBoltAssemblies.Name = "cbUseExplodedBoltAssemblies";
            this.cbUseExplodedBoltAssemblies.Size = new System.Drawing.Size(146, 21);
            this.cbUseExplodedBoltAssemblies.TabIndex = 1;
            this.cbUseExplodedBoltAssemblies.SelectedIndexChanged += new System.EventHandler(this.cbUseExplodedBoltAssemblies_SelectedIndexChanged);
            // 
            // gbDstvTemplateSettings
            // 
            this.gbDstvTemplateSettings.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.gbDstvTemplateSettings.Controls.Add(this.tbAssembliesRangeMax);
            this.gbDstvTemplateSettings.Controls.Add(this.tbAssembliesRangeMin);
            this.gbDstvTemplateSettings.Controls.Add(this.lblAssembliesRangeMax);
            this.gbDstvTemplateSettings.Controls.Add(this.lblAssembliesRangeMin);
            this.gbDstvTemplateSettings.Controls.Add(this.chkUseAllItems);
            this.gbDstvTemplateSettings.Controls.Add(this.gbMainSettings);
            this.gbDstvTemplateSettings.Controls.Add(this.lblUseExplodedBoltAssemblies);
            this.gbDstvTemplateSettings.Controls.Add(this.cbUseExplodedBoltAssemblies);
            this.gbDstvTemplateSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbDstvTemplateSettings.Location = new System.Drawing.Point(0, 0);
            this.gbDstvTemplateSettings.Name = "gbDstvTemplateSettings";
            this.gbDstvTemplateSettings.Size = new System.Drawing.Size(500, 500);
            this.gbDstvTemplateSettings.TabIndex = 2;
            this.gbDstvTemplateSettings.TabStop = false;
            this.gbDstvTemplateSettings.Text = "Dstv Template";
            this.gbDstvTemplateSettings.Visible = false;
            // 
            // gbMainSettings
            // 
            this.gbMainSettings.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.gbMainSettings.Controls.Add(this.tbZPart);
            this.gbMainSettings.Controls.Add(this.tbExtension);
            this.gbMainSettings.Controls.Add(this.tbSeparator);
            this.gbMainSettings.Controls.Add(this.chkAddSpaces);
            this.gbMainSettings.Controls.Add(this.lblZPart);
            this.gbMainSettings.Controls.Add(this.lblExtension);
            this.gbMainSettings.Controls.Add(this.lblSeparator);
            this.gbMainSettings.Location = new System.Drawing.Point(6, 119);
            this.gbMainSettings.Name = "gbMainSettings";
            this.gbMainSettings.Size = new System.Drawing.Size(368, 119);
            this.gbMainSettings.TabIndex = 2;
            this.gbMainSettings.TabStop = false;
            this.gbMainSettings.Text = "Main settings";
            // 
            // tbZPart
            // 
            this.tbZPart.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.tbZPart.Location = new System.Drawing.Point(208, 68);
            this.tbZPart.Name = "tbZPart";
            this.tbZPart.Size = new System.Drawing.Size(146, 20);
            this.tbZPart.TabIndex = 6;
            this.tbZPart.TextChanged += new System.EventHandler(this.tbZPart_TextChanged);
            // 
            // tbExtension
            // 
            this.tbExtension.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.tbExtension.Location = new System.Drawing.Point(208, 42);
            this.tbExtension.Name = "tbExtension";
            this.tbExtension.Size = new System.Drawing.Size(146, 20);
            this.tbExtension.TabIndex = 5;
            this.tbExtension.TextChanged += new System.EventHandler(this.tbExtension_TextChanged);
            // 
            // tbSeparator
            // 
            this.tbSeparator.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.tbSeparator.Location = new System.Drawing.Point(208, 16);
            this.tbSeparator.Name = "tbSeparator";
            this.tbSeparator.Size = new System.Drawing.Size(146, 20);
            this.tbSeparator.TabIndex = 4;
            this.tbSeparator.TextChanged += new System.EventHandler(this.tbSeparator_TextChanged);
            // 
            // chkAddSpaces
            // 
            this.chkAddSpaces.AutoSize = true;
            this.chkAddSpaces.Location = new System.Drawing.Point(9, 96);
            this.chkAddSpaces.Name = "chkAddSpaces";
            this.chkAddSpaces.Size = new System.Drawing.Size(152, 17);
            this.chkAddSpaces.TabIndex = 3;
            this.chkAddSpaces.Text = "Give space at empty value";
            this.chkAddSpaces.UseVisualStyleBackColor = true;
            this.chkAddSpaces.CheckedChanged += new System.EventHandler(this.chkAddSpaces_CheckedChanged);
            // 
            // lblZPart
            // 
            this.lblZPart.AutoSize = true;
            this.lblZPart.Location = new System.Drawing.Point(6, 71);
            this.lblZPart.Name = "lblZPart";
            this.lblZPart.Size = new System.Drawing.Size(78, 13);
            this.lblZPart.TabIndex = 2;
            this.lblZPart.Text = "Name of Z-part";
            // 
            // lblExtension
            // 
            this.lblExtension.AutoSize = true;
            this.lblExtension.Location = new System.Drawing.Point(6, 45);
            this.lblExtension.Name = "lblExtension";
            this.lblExtension.Size = new System.Drawing.Size(53, 13);
            this.lblExtension.TabIndex = 1;
            this.lblExtension.Text = "Extension";
            // 
            // lblSeparator
            // 
            this.lblSeparator.AutoSize = true;
            this.lblSeparator.Location = new System.Drawing.Point(6, 19);
            this.lblSeparator.Name = "lblSeparator";
            this.lblSeparator.Size = new System.Drawing.Size(53, 13);
            this.lblSeparator.TabIndex = 0;
            this.lblSeparator.Text = "Separator";
            // 
            // gbDstvTemplateChildList
            // 
            this.gbDstvTemplateChildList.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.gbDstvTemplateChildList.Controls.Add(this.listTemplates);
            this.gbDstvTemplateChildList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbDstvTemplateChildList.Location = new System.Drawing.Point(0, 0);
            this.gbDstvTemplateChildList.Name = "gbDstvTemplateChildList";
            this.gbDstvTemplateChildList.Size = new System.Drawing.Size(500, 500);
            this.gbDstvTemplateChildList.TabIndex = 3;
            this.gbDstvTemplateChildList.TabStop = false;
            this.gbDstvTemplateChildList.Text = "Dstv Template list";
            this.gbDstvTemplateChildList.Visible = false;
            // 
            // listTemplates
            // 
            this.listTemplates.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.listTemplates.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listTemplates.FullRowSelect = true;
            this.listTemplates.Location = new System.Drawing.Point(3, 16);
            this.listTemplates.Name = "listTemplates";
            this.listTemplates.Size = new System.Drawing.Size(494, 481);
            this.listTemplates.TabIndex = 0;
            this.listTemplates.UseCompatibleStateImageBehavior = false;
            this.listTemplates.View = System.Windows.Forms.View.Details;
            this.listTemplates.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listTemplates_MouseDoubleClick);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Width = 465;
            // 
            // gbDstvTemplatePart
            // 
            this.gbDstvTemplatePart.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.gbDstvTemplatePart.Controls.Add(this.dataGrid);
            this.gbDstvTemplatePart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbDstvTemplatePart.Location = new System.Drawing.Point(0, 0);
            this.gbDstvTemplatePart.Name = "gbDstvTemplatePart";
            this.gbDstvTemplatePart.Size = new System.Drawing.Size(500, 500);
            this.gbDstvTemplatePart.TabIndex = 4;
            this.gbDstvTemplatePart.TabStop = false;
            this.gbDstvTemplatePart.Text = "Dstv Template part";
            this.gbDstvTemplatePart.Visible = false;
            // 
            // dataGrid
            // 
            this.dataGrid.AllowUserToAddRows = false;
            this.dataGrid.AllowUserToDeleteRows = false;
            this.dataGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1,
            this.Column2,
            this.Column3,
            this.Column4});
            this.dataGrid.Location = new System.Drawing.Point(3, 16);
            this.dataGrid.MultiSelect = false;
            this.dataGrid.Name = "dataGrid";
            this.dataGrid.Size = new System.Drawing.Size(494, 458);
            this.dataGrid.TabIndex = 0;
            this.dataGrid.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGrid_CellEndEdit);
            this.dataGrid.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.dataGrid_EditingControlShowing);
            // 
            // Column1
            // 
            this.Column1.HeaderText = "Name";
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            // 
            // Column2
            // 
            this.Column2.HeaderText = "Setting of value";
            this.Column2.Name = "Column2";
            // 
            // Column3
            // 
            this.Column3.HeaderText = "Value";
            this.Column3.Name = "Column3";
            // 
            // Column4
            // 
            this.Column4.HeaderText = "Example";
            this.Column4.Name = "Column4";
            this.Column4.ReadOnly = true;
            // 
            // chkUseAllItems
            // 
            this.chkUseAllItems.AutoSize = true;
            this.chkUseAllItems.Location = new System.Drawing.Point(9, 19);
            this.chkUseAllItems.Name = "chkUseAllItems";
            this.chkUseAllItems.Size = new System.Drawing.Size(85, 17);
            this.chkUseAllItems.TabIndex = 3;
            this.chkUseAllItems.Text = "Use all items";
            this.chkUseAllItems.UseVisualStyleBackColor = true;
            this.chkUseAllItems.CheckedChanged += new System.EventHandler(this.chkUseAllItems_CheckedChanged);
            // 
            // lblAssembliesRangeMin
            // 
            this.lblAssembliesRangeMin.AutoSize = true;
            this.lblAssembliesRangeMin.Location = new System.Drawing.Point(6, 41);
            this.lblAssembliesRangeMin.Name = "lblAssembliesRangeMin";
            this.lblAssembliesRangeMin.Size = new System.Drawing.Size(117, 13);
            this.lblAssembliesRangeMin.TabIndex = 4;
            this.lblAssembliesRangeMin.Text = "Assemblies range - min:";
            // 
            // lblAssembliesRangeMax
            // 
            this.lblAssembliesRangeMax.AutoSize = true;
            this.lblAssembliesRangeMax.Location = new System.Drawing.Point(6, 67);
            this.lblAssembliesRangeMax.Name = "lblAssembliesRangeMax";
            this.lblAssembliesRangeMax.Size = new System.Drawing.Size(120, 13);
            this.lblAssembliesRangeMax.TabIndex = 4;
            this.lblAssembliesRangeMax.Text = "Assemblies range - max:";
            // 
            // tbAssembliesRangeMin
            // 
            this.tbAssembliesRangeMin.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.tbAssembliesRangeMin.Location = new System.Drawing.Point(214, 38);
            this.tbAssembliesRangeMin.Name = "tbAssembliesRangeMin";
            this.tbAssembliesRangeMin.Size = new System.Drawing.Size(146, 20);
            this.tbAssembliesRangeMin.TabIndex = 5;
            this.tbAssembliesRangeMin.TextChanged += new System.EventHandler(this.tbAssembliesRangeMin_TextChanged);
            // 
            // tbAssembliesRangeMax
            // 
            this.tbAssembliesRangeMax.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.tbAssembliesRangeMax.Location = new System.Drawing.Point(214, 64);
            this.tbAssembliesRangeMax.Name = "tbAssembliesRangeMax";
            this.tbAssembliesRangeMax.Size = new System.Drawing.Size(146, 20);
            this.tbAssembliesRangeMax.TabIndex = 6;
            this.tbAssembliesRangeMax.TextChanged += new System.EventHandler(this.tbAssembliesRangeMax_TextChanged);
            // 
            // frmDstvControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.gbDstvTemplateSettings);
            this.Controls.Add(this.gbDstvTemplatePart);
            this.Controls.Add(this.gbDstvTemplateChildList);
            this.Name = "frmDstvControl";
            this.Size = new System.Drawing.Size(500, 500);
            this.Load += new System.EventHandler(this.frmDstvControl_Load);
            this.gbDstvTemplateSettings.ResumeLayout(false);
            this.gbDstvTemplateSettings.PerformLayout();
            this.gbMainSettings.ResumeLayout(false);
            this.gbMainSettings.PerformLayout();
            this.gbDstvTemplateChildList.ResumeLayout(false);
            this.gbDstvTemplatePart.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Label lblUseExplodedBoltAssemblies;
        private System.Windows.Forms.ComboBox cbUseExplodedBoltAssemblies;
        private System.Windows.Forms.GroupBox gbDstvTemplateSettings;
        private System.Windows.Forms.GroupBox gbMainSettings;
        private System.Windows.Forms.TextBox tbZPart;
        private System.Windows.Forms.TextBox tbExtension;
        private System.Windows.Forms.TextBox tbSeparator;
        private System.Windows.Forms.CheckBox chkAddSpaces;
        private System.Windows.Forms.Label lblZPart;
        private System.Windows.Forms.Label lblExtension;
        private System.Windows.Forms.Label lblSeparator;
        private System.Windows.Forms.GroupBox gbDstvTemplateChildList;
        private System.Windows.Forms.GroupBox gbDstvTemplatePart;
        private System.Windows.Forms.ListView listTemplates;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.DataGridView dataGrid;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
        private System.Windows.Forms.DataGridViewComboBoxColumn Column2;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column3;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column4;
        private System.Windows.Forms.TextBox tbAssembliesRangeMax;
        private System.Windows.Forms.TextBox tbAssembliesRangeMin;
        private System.Windows.Forms.Label lblAssembliesRangeMax;
        private System.Windows.Forms.Label lblAssembliesRangeMin;
        private System.Windows.Forms.CheckBox chkUseAllItems;
    }
}
