namespace Autodesk.AdvanceSteel.AstBomReport
{
    partial class frmTemplateProperties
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
            this.ckQuickDoc = new System.Windows.Forms.CheckBox();
            this.lblExample = new System.Windows.Forms.Label();
            this.txtExample = new System.Windows.Forms.TextBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.lblHelp = new System.Windows.Forms.Label();
            this.txtHelp = new System.Windows.Forms.TextBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // ckQuickDoc
            // 
            this.ckQuickDoc.AutoSize = true;
            this.ckQuickDoc.Location = new System.Drawing.Point(12, 12);
            this.ckQuickDoc.Name = "ckQuickDoc";
            this.ckQuickDoc.TabIndex = 0;
            this.ckQuickDoc.Text = "Available in QuickDoc";
            this.ckQuickDoc.UseVisualStyleBackColor = true;
            // 
            // lblExample
            // 
            this.lblExample.AutoSize = true;
            this.lblExample.Location = new System.Drawing.Point(12, 42);
            this.lblExample.Name = "lblExample";
            this.lblExample.Text = "Example picture:";
            // 
            // txtExample
            // 
            this.txtExample.Location = new System.Drawing.Point(12, 60);
            this.txtExample.Name = "txtExample";
            this.txtExample.Size = new System.Drawing.Size(320, 20);
            this.txtExample.TabIndex = 1;
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new System.Drawing.Point(338, 58);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(30, 23);
            this.btnBrowse.TabIndex = 2;
            this.btnBrowse.Text = "...";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // lblHelp
            // 
            this.lblHelp.AutoSize = true;
            this.lblHelp.Location = new System.Drawing.Point(12, 90);
            this.lblHelp.Name = "lblHelp";
            this.lblHelp.Text = "Help text:";
            // 
            // txtHelp
            // 
            this.txtHelp.AcceptsReturn = true;
            this.txtHelp.Location = new System.Drawing.Point(12, 108);
            this.txtHelp.Multiline = true;
            this.txtHelp.Name = "txtHelp";
            this.txtHelp.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtHelp.Size = new System.Drawing.Size(356, 120);
            this.txtHelp.TabIndex = 3;
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(212, 238);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 4;
            this.btnOk.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(293, 238);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // frmTemplateProperties
            // 
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(380, 273);
            this.Controls.Add(this.ckQuickDoc);
            this.Controls.Add(this.lblExample);
            this.Controls.Add(this.txtExample);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.lblHelp);
            this.Controls.Add(this.txtHelp);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmTemplateProperties";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.CheckBox ckQuickDoc;
        private System.Windows.Forms.Label lblExample;
        private System.Windows.Forms.TextBox txtExample;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.Label lblHelp;
        private System.Windows.Forms.TextBox txtHelp;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
    }
}
