// The dialog that edits a template's properties.
using System;
using System.Windows.Forms;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;

namespace Autodesk.AdvanceSteel.AstBomReport
{
    /// <summary>
    /// Edits the QuickDoc flag, the example picture (a file path) and the help text of a template.
    /// The caller sets the properties before ShowDialog and reads them back after OK.
    /// </summary>
    public partial class frmTemplateProperties : Form
    {
        public frmTemplateProperties()
        {
            InitializeComponent();
            Text = AstCrtlDb.Instance.readGUI_PRP(35105); // properties
            btnOk.Text = AstCrtlDb.Instance.readGUI_PRP(27005);
            btnCancel.Text = AstCrtlDb.Instance.readGUI_PRP(27006);
        }

        public bool AvailableInQuickDocMan
        {
            get { return ckQuickDoc.Checked; }
            set { ckQuickDoc.Checked = value; }
        }

        public string ReportExample
        {
            get { return txtExample.Text; }
            set { txtExample.Text = value; }
        }

        public string HelpText
        {
            get { return txtHelp.Text; }
            set { txtHelp.Text = value; }
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.FileName = txtExample.Text;
            dlg.Filter = "Pictures|*.bmp;*.gif;*.jpg;*.jpeg;*.png|All files|*.*";
            if (dlg.ShowDialog(this) == DialogResult.OK)
                txtExample.Text = dlg.FileName;
        }
    }
}
