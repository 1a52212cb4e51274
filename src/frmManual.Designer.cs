// The designer part of frmManual, which nothing opens.
namespace Autodesk.AdvanceSteel.AstBomReport
{
    partial class frmManual
    {
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.ClientSize = new System.Drawing.Size(400, 300);
            this.Name = "frmManual";
            this.Text = "Manual";
            this.ResumeLayout(false);
        }
    }
}
