// The dialog that asks what to do with an imported template whose name is taken.
using System;
using System.Windows.Forms;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using BomStrings_NS;

namespace Autodesk.AdvanceSteel.AstBomReport
{
    /// <summary>
    /// The answer is ExitResult: Yes overwrites the existing template, No skips it, OK creates it
    /// under SuggestedName, Cancel (also closing the window) stops the import.
    /// </summary>
    public partial class frmQuestion1 : Form
    {
        public frmQuestion1(string strTemplate, string strSuggestedName)
        {
            InitializeComponent();
            Text = AstCrtlDb.Instance.readGUI_PRP((int)BomStrings.kImportTemplatesTitle);
            lblQuestion.Text = "The template '" + strTemplate + "' already exists.";
            btnOverwrite.Text = AstCrtlDb.Instance.readGUI_PRP((int)BomStrings.kImportTemplatesRadOver);
            btnSkip.Text = AstCrtlDb.Instance.readGUI_PRP((int)BomStrings.kCurSkip);
            btnCreateNew.Text = AstCrtlDb.Instance.readGUI_PRP((int)BomStrings.kCurCreateNew);
            btnStop.Text = AstCrtlDb.Instance.readGUI_PRP((int)BomStrings.kButtonCancel);
            txtName.Text = strSuggestedName;
        }

        public DialogResult ExitResult
        {
            get { return DialogResult; }
        }

        public string SuggestedName
        {
            get { return txtName.Text.Trim(); }
        }

        private void txtName_TextChanged(object sender, EventArgs e)
        {
            btnCreateNew.Enabled = SuggestedName.Length > 0;
        }
    }
}
