namespace Autodesk.AdvanceSteel.AstBomReport
{
    partial class frmCloneTemplate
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
            this.lblName = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.groupStore = new System.Windows.Forms.GroupBox();
            this.radioAdvance = new System.Windows.Forms.RadioButton();
            this.radioUser = new System.Windows.Forms.RadioButton();
            this.radioProject = new System.Windows.Forms.RadioButton();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.groupStore.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Location = new System.Drawing.Point(12, 15);
            this.lblName.Name = "lblName";
            this.lblName.Text = "Name:";
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(70, 12);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(230, 20);
            this.txtName.TabIndex = 0;
            this.txtName.TextChanged += new System.EventHandler(this.txtName_TextChanged);
            // 
            // groupStore
            // 
            this.groupStore.Controls.Add(this.radioAdvance);
            this.groupStore.Controls.Add(this.radioUser);
            this.groupStore.Controls.Add(this.radioProject);
            this.groupStore.Location = new System.Drawing.Point(12, 42);
            this.groupStore.Name = "groupStore";
            this.groupStore.Size = new System.Drawing.Size(288, 94);
            this.groupStore.TabIndex = 1;
            this.groupStore.TabStop = false;
            // 
            // radioAdvance
            // 
            this.radioAdvance.Location = new System.Drawing.Point(12, 18);
            this.radioAdvance.Name = "radioAdvance";
            this.radioAdvance.Size = new System.Drawing.Size(260, 22);
            // 
            // radioUser
            // 
            this.radioUser.Checked = true;
            this.radioUser.Location = new System.Drawing.Point(12, 42);
            this.radioUser.Name = "radioUser";
            this.radioUser.Size = new System.Drawing.Size(260, 22);
            this.radioUser.TabStop = true;
            // 
            // radioProject
            // 
            this.radioProject.Location = new System.Drawing.Point(12, 66);
            this.radioProject.Name = "radioProject";
            this.radioProject.Size = new System.Drawing.Size(260, 22);
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(144, 146);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 2;
            this.btnOk.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(225, 146);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // frmCloneTemplate
            // 
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(312, 181);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.groupStore);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmCloneTemplate";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.groupStore.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.GroupBox groupStore;
        private System.Windows.Forms.RadioButton radioAdvance;
        private System.Windows.Forms.RadioButton radioUser;
        private System.Windows.Forms.RadioButton radioProject;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
    }
}
