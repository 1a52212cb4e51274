namespace Autodesk.AdvanceSteel.AstBomReport
{
    partial class frmQuestion1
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
            this.lblQuestion = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.btnCreateNew = new System.Windows.Forms.Button();
            this.btnOverwrite = new System.Windows.Forms.Button();
            this.btnSkip = new System.Windows.Forms.Button();
            this.btnStop = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblQuestion
            // 
            this.lblQuestion.Location = new System.Drawing.Point(12, 12);
            this.lblQuestion.Name = "lblQuestion";
            this.lblQuestion.Size = new System.Drawing.Size(376, 34);
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(12, 52);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(250, 20);
            this.txtName.TabIndex = 0;
            this.txtName.TextChanged += new System.EventHandler(this.txtName_TextChanged);
            // 
            // btnCreateNew
            // 
            this.btnCreateNew.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnCreateNew.Location = new System.Drawing.Point(268, 50);
            this.btnCreateNew.Name = "btnCreateNew";
            this.btnCreateNew.Size = new System.Drawing.Size(120, 23);
            this.btnCreateNew.TabIndex = 1;
            this.btnCreateNew.UseVisualStyleBackColor = true;
            // 
            // btnOverwrite
            // 
            this.btnOverwrite.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.btnOverwrite.Location = new System.Drawing.Point(12, 86);
            this.btnOverwrite.Name = "btnOverwrite";
            this.btnOverwrite.Size = new System.Drawing.Size(120, 23);
            this.btnOverwrite.TabIndex = 2;
            this.btnOverwrite.UseVisualStyleBackColor = true;
            // 
            // btnSkip
            // 
            this.btnSkip.DialogResult = System.Windows.Forms.DialogResult.No;
            this.btnSkip.Location = new System.Drawing.Point(140, 86);
            this.btnSkip.Name = "btnSkip";
            this.btnSkip.Size = new System.Drawing.Size(120, 23);
            this.btnSkip.TabIndex = 3;
            this.btnSkip.UseVisualStyleBackColor = true;
            // 
            // btnStop
            // 
            this.btnStop.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnStop.Location = new System.Drawing.Point(268, 86);
            this.btnStop.Name = "btnStop";
            this.btnStop.Size = new System.Drawing.Size(120, 23);
            this.btnStop.TabIndex = 4;
            this.btnStop.UseVisualStyleBackColor = true;
            // 
            // frmQuestion1
            // 
            this.AcceptButton = this.btnCreateNew;
            this.CancelButton = this.btnStop;
            this.ClientSize = new System.Drawing.Size(400, 121);
            this.Controls.Add(this.lblQuestion);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.btnCreateNew);
            this.Controls.Add(this.btnOverwrite);
            this.Controls.Add(this.btnSkip);
            this.Controls.Add(this.btnStop);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmQuestion1";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblQuestion;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.Button btnCreateNew;
        private System.Windows.Forms.Button btnOverwrite;
        private System.Windows.Forms.Button btnSkip;
        private System.Windows.Forms.Button btnStop;
    }
}
