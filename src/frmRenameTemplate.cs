// The dialog that renames a template.
using System;
using System.Windows.Forms;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;

namespace Autodesk.AdvanceSteel.AstBomReport
{
    /// <summary>
    /// Asks for the new run name. OK is enabled only for a changed name that no other template of
    /// the same store uses.
    /// </summary>
    public partial class frmRenameTemplate : Form
    {
        private eReportLocation m_Location;
        private string m_strOldName;

        public frmRenameTemplate(eReportLocation location, string strRunName)
        {
            InitializeComponent();
            m_Location = location;
            m_strOldName = strRunName;
            Text = AstCrtlDb.Instance.readGUI_PRP(27135); // rename
            btnOk.Text = AstCrtlDb.Instance.readGUI_PRP(27005);
            btnCancel.Text = AstCrtlDb.Instance.readGUI_PRP(27006);
            txtName.Text = strRunName;
        }

        public string RunName
        {
            get { return txtName.Text.Trim(); }
        }

        private void txtName_TextChanged(object sender, EventArgs e)
        {
            btnOk.Enabled = RunName.Length > 0 && RunName != m_strOldName &&
                            -1 == BomDbAccess.templateNameExists(m_Location, RunName);
        }
    }
}
