// The dialog that copies a template: name of the copy and target store.
using System;
using System.Windows.Forms;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;

namespace Autodesk.AdvanceSteel.AstBomReport
{
    /// <summary>
    /// Asks for the name of the copy and the store it goes to (user store by default). The Advance
    /// store can be picked only in DSC mode, the project store only with a project database.
    /// </summary>
    public partial class frmCloneTemplate : Form
    {
        public frmCloneTemplate(string strTemplateName, bool bDscMode)
        {
            InitializeComponent();
            LocalizeGui();
            txtName.Text = strTemplateName;
            radioAdvance.Enabled = bDscMode;
            radioProject.Enabled = BomDbAccess.IsProjectDbAvailable;
        }

        private void LocalizeGui()
        {
            Text = AstCrtlDb.Instance.readGUI_PRP(27061); // copy
            radioAdvance.Text = AstCrtlDb.Instance.readGUI_PRP(27017);
            radioUser.Text = AstCrtlDb.Instance.readGUI_PRP(27018);
            radioProject.Text = AstCrtlDb.Instance.readGUI_PRP(27019);
            btnOk.Text = AstCrtlDb.Instance.readGUI_PRP(27005);
            btnCancel.Text = AstCrtlDb.Instance.readGUI_PRP(27006);
        }

        public eReportLocation getDestinationDSN()
        {
            if (radioAdvance.Checked)
                return eReportLocation.kAdvance;
            if (radioProject.Checked)
                return eReportLocation.kProject;
            return eReportLocation.kUser;
        }

        public string getTemplateName()
        {
            return txtName.Text.Trim();
        }

        private void txtName_TextChanged(object sender, EventArgs e)
        {
            // A copy needs a name.
            btnOk.Enabled = txtName.Text.Trim().Length > 0;
        }
    }
}
