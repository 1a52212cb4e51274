// The dialog that picks the template's XSL file.
using System;
using System.IO;
using System.Windows.Forms;
using Autodesk.AdvanceSteel.ASSettings;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;

namespace Autodesk.AdvanceSteel.AstBomReport
{
    /// <summary>
    /// Lists the .xsl and .xslt files of the XSL folder (a host setting) after a "none" entry. The
    /// result is a file name relative to that folder, or "" for none.
    /// </summary>
    public partial class frmSelectXSLFile : Form
    {
        public frmSelectXSLFile(string strXSLFileName, bool bEditable)
        {
            InitializeComponent();
            Text = AstCrtlDb.Instance.readGUI_PRP(27138); // XSL
            btnOk.Text = AstCrtlDb.Instance.readGUI_PRP(27005);
            btnCancel.Text = AstCrtlDb.Instance.readGUI_PRP(27006);

            lstFiles.Items.Add(AstCrtlDb.Instance.readGUI_PRP(27139)); // none
            string strFolder = ASSettingsUtils.XSLTTransformationsPath;
            if (Directory.Exists(strFolder))
            {
                foreach (string strFile in Directory.GetFiles(strFolder))
                {
                    string strExt = Path.GetExtension(strFile).ToLowerInvariant();
                    if (strExt == ".xsl" || strExt == ".xslt")
                        lstFiles.Items.Add(Path.GetFileName(strFile));
                }
            }

            // A name whose file is gone stays listed, so OK without a new choice keeps it.
            if (strXSLFileName.Length > 0 && !lstFiles.Items.Contains(strXSLFileName))
                lstFiles.Items.Add(strXSLFileName);
            lstFiles.SelectedIndex = strXSLFileName.Length > 0 ? lstFiles.Items.IndexOf(strXSLFileName) : 0;

            lstFiles.Enabled = bEditable;
            btnOk.Enabled = bEditable;
        }

        public string XSLFileName
        {
            get { return lstFiles.SelectedIndex > 0 ? (string)lstFiles.SelectedItem : ""; }
        }
    }
}
