namespace Autodesk.AdvanceSteel.AstBomReport
{
    partial class frmExportTemplates
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmExportTemplates));
            this.ReportList = new System.Windows.Forms.TreeView();
            this.ExportList = new System.Windows.Forms.ListBox();
            this.lblTemplates = new System.Windows.Forms.Label();
            this.lblSelected = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnRight = new System.Windows.Forms.Button();
            this.btnLeft = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // ReportList
            // 
            this.ReportList.HideSelection = false;
            resources.ApplyResources(this.ReportList, "ReportList");
            this.ReportList.Name = "ReportList";
            this.ReportList.DoubleClick += new System.EventHandler(this.btnLeft_Click);
            // 
            // ExportList
            // 
            this.ExportList.FormattingEnabled = true;
            resources.ApplyResources(this.ExportList, "ExportList");
            this.ExportList.Name = "ExportList";
            this.ExportList.Sorted = true;
            this.ExportList.DoubleClick += new System.EventHandler(this.btnRight_Click);

            // 
            // lblTemplates
            // 
            resources.ApplyResources(this.lblTemplates, "lblTemplates");
            this.lblTemplates.Name = "lblTemplates";
            // 
            // lblSelected
            // 
            resources.ApplyResources(this.lblSelected, "lblSelected");
            this.lblSelected.Name = "lblSelected";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnRight
            // 
            resources.ApplyResources(this.btnRight, "btnRight");
            this.btnRight.ForeColor = System.Drawing.SystemColors.Control;
            this.btnRight.Name = "btnRight";
            this.btnRight.UseVisualStyleBackColor = false;
            this.btnRight.Click += new System.EventHandler(this.btnRight_Click);
            // 
            // btnLeft
            // 
            this.btnLeft.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.btnLeft, "btnLeft");
            this.btnLeft.ForeColor = System.Drawing.SystemColors.Control;
            this.btnLeft.Name = "btnLeft";
            this.btnLeft.UseVisualStyleBackColor = false;
            this.btnLeft.Click += new System.EventHandler(this.btnLeft_Click);
            // 
            // frmExportTemplates
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.lblSelected);
            this.Controls.Add(this.lblTemplates);
            this.Controls.Add(this.btnRight);
            this.Controls.Add(this.btnLeft);
            this.Controls.Add(this.ExportList);
            this.Controls.Add(this.ReportList);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmExportTemplates";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.frmExportTemplates_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.TreeView ReportList;
        public System.Windows.Forms.ListBox ExportList;
        private System.Windows.Forms.Button btnRight;
        private System.Windows.Forms.Button btnLeft;
        private System.Windows.Forms.Label lblTemplates;
        private System.Windows.Forms.Label lblSelected;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOk;
    }
}
