/*
 * Shows a report either as a section document in the viewer control (for ".rdf" files) or as plain
 * text in a read-only text box (for any other extension, treated as DSTV output). The content
 * comes from a file path or from a BomTemplate that has just been run. m_bIsDstv picks which
 * control is shown, and a non-null m_Template means the content comes from the template rather
 * than from disk. The constructors only set the path and the mode; the Load event calls
 * LoadDocument and then UpdateUI. Open replaces the path and drops the template. Save writes the
 * file, records it in the database when a template is attached, and then drops the template.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using Autodesk.AdvanceSteel.ReportControls;

namespace Autodesk.AdvanceSteel.AstBomReport
{
    public partial class frmViewerForm : Form
    {
        /// <summary>
        /// Full path of the most recent successful save; it stays null until SaveReport succeeds.
        /// </summary>
        private string m_strSavedFileFullPath;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string SavedFileFullPath
        {
            get { return m_strSavedFileFullPath; }
            set { m_strSavedFileFullPath = value; }
        }
        /// <summary>
        /// An empty string means no document; LoadDocument also resets it to empty when loading
        /// fails.
        /// </summary>
        private string m_strFilePath = "";
        /// <summary>
        /// Any extension other than ".rdf", including ".txt", ".nc1" or none, selects the text box.
        /// </summary>
        private bool m_bIsDstv = true;
        private string m_ViewerName;
        /// <summary>
        /// Non-null only while a freshly generated report is shown; a successful save or an Open
        /// clears it.
        /// </summary>
        private BomTemplate m_Template;

        /// <summary>
        /// If the file is missing, the path stays empty and the text mode stays on, so the form
        /// opens with an empty text box and Save and Export disabled.
        /// </summary>
        public frmViewerForm(string _filePath)
        {
            InitializeComponent();

            this.Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            LocalizeGui();

            if (!File.Exists(_filePath))
            {
                return;
            }
            m_strFilePath = _filePath;

            string strFileExtension = Path.GetExtension(m_strFilePath);
            // The comparison ignores case, so "a.RDF" gives false and the viewer is used.
            m_bIsDstv = (0 != String.Compare(strFileExtension, ".rdf", StringComparison.InvariantCultureIgnoreCase));
        }

        /// <summary>
        /// Builds the path where the report would sit on disk, e.g.
        /// ModelDirectory\ModelName\BOM\Run.rdf. The file need not exist, because LoadDocument
        /// takes the content from the template. This path still seeds the save dialog and
        /// getBomDirectory.
        /// </summary>
        public frmViewerForm(BomTemplate _template)
        {
            InitializeComponent();
            Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            LocalizeGui();

            m_Template = _template;
            m_bIsDstv = m_Template.IsDstvTemplate;
            m_strFilePath = m_Template.ModelDirectory + "\\" + m_Template.ModelName;
            if (m_bIsDstv)
            {
                m_strFilePath += "\\Dstv\\" + m_Template.TemplateRunName + "." + m_Template.m_DstvTemplate.Extension;
            }
            else
            {
                m_strFilePath += "\\BOM\\" + m_Template.TemplateRunName + ".rdf";
            }
        }

        /// <summary>
        /// Exactly one of the two controls is visible; Export is hidden in text mode because only
        /// the viewer document can be exported.
        /// </summary>
        private void UpdateUI()
        {
            viewer1.Visible = !m_bIsDstv;
            richTextBox1.Visible = m_bIsDstv;
            toolStripExport.Visible = !m_bIsDstv; 

            UpdateWindowName();
        }

        /// <summary>
        /// m_ViewerName is kept because it is reused as the title prefix and as the caption of
        /// error boxes.
        /// </summary>
        private void LocalizeGui()
        {
            m_ViewerName = AstCrtlDb.Instance.readGUI_PRP(27084); //"BOM Viewer";

            toolStripExport.Text = AstCrtlDb.Instance.readGUI_PRP(24120); //"Export";
            toolStripButtonSave.Text = AstCrtlDb.Instance.readGUI_PRP(27106); //"Save report";
            toolStripButtonOpen.Text = AstCrtlDb.Instance.readGUI_PRP(27105); //"Open report";
        }

        /// <summary>
        /// Save and Export are enabled whenever there is a template or a non-empty path. Example:
        /// path "C:\r.rdf" with no template gives the title "&lt;viewer name&gt; - [C:\r.rdf]".
        /// </summary>
        private void UpdateWindowName()
        {
            if (m_Template == null)
            {
                if (string.IsNullOrEmpty(m_strFilePath))
                {
                    Text = m_ViewerName;

                    toolStripButtonSave.Enabled = false;
                    toolStripExport.Enabled = false;
                }
                else
                {
                    Text = m_ViewerName + " - [" + m_strFilePath + "]";

                    toolStripButtonSave.Enabled = true;
                    toolStripExport.Enabled = true;
                }
            }
            else
            {
                Text = m_Template.TemplateRunName;

                toolStripButtonSave.Enabled = true;
                toolStripExport.Enabled = true;
            }
        }

        /// <summary>
        /// LoadDocument must run first, because a failed load clears the path and UpdateUI then
        /// disables Save and Export.
        /// </summary>
        private void ViewerForm_Load(object sender, EventArgs e)
        {
            LoadDocument();

            UpdateUI();
        }

        private void LoadDocument()
        {
            // With a template the file's existence is not checked, since the content is held in
            // memory.
            if ((null == m_Template) && !File.Exists(m_strFilePath))
            {
                return;
            }
            // Load errors are swallowed, which leaves the control with its previous or empty
            // content. The path is cleared, so the title, Save and Export name no file that was
            // not loaded.
            try
            {
                if (m_bIsDstv)
                {
                    if (null == m_Template)
                    {
                        richTextBox1.LoadFile(m_strFilePath, RichTextBoxStreamType.PlainText);
                    }
                    else
                    {
                        // The text comes from the template's stored DSTV result, not from the file
                        // at m_strFilePath.
                        richTextBox1.Text = m_Template.m_strDstvResult;
                    }
                    richTextBox1.Update();
                }
                else
                {
                    if (null == m_Template)
                    {
                        viewer1.Document.Load(m_strFilePath);
                    }
                    else
                    {
                        // Swaps in the template's document object instead of loading one from
                        // disk.
                        viewer1.Document = m_Template.ARDocument;
                    }
                    viewer1.Update();
                }
            }
            catch
            {
                m_strFilePath = "";
            }
        }

        /// <summary>
        /// Returns "" when there is no path or Path.GetDirectoryName throws. The Open dialog uses
        /// it as its starting folder.
        /// </summary>
        public string getBomDirectory()
        {
            string strDirectory = "";
            if (!string.IsNullOrEmpty(m_strFilePath))
            {
                try
                {
                    strDirectory = Path.GetDirectoryName(m_strFilePath);
                }
                catch
                { }
            }
            return strDirectory;
        }

        /// <summary>
        /// Follows the same rules as getBomDirectory, but returns only the file name without its
        /// extension.
        /// </summary>
        public string getFileNameWithoutExtension()
        {
            string strDirectory = "";
            if (!string.IsNullOrEmpty(m_strFilePath))
            {
                try
                {
                    strDirectory = Path.GetFileNameWithoutExtension(m_strFilePath);
                }
                catch
                { }
            }
            return strDirectory;
        }

        /// <summary>
        /// Only template-generated reports prompt on close; a file-backed document closes without
        /// asking.
        /// </summary>
        private void frmViewerForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (m_Template == null)
            {
                return;
            }
            string dlgTitle = AstCrtlDb.Instance.readGUI_PRP(27084);//"BOM Viewer";
            // Cancel keeps the form open. Yes runs the save dialog, but if that dialog is
            // dismissed the form still closes; a save that fails keeps it open.
            DialogResult result = MessageBox.Show(AstCrtlDb.Instance.readGUI_PRP(27110),//"Do you want to save the generated report?"
                                                  dlgTitle,
                                                  MessageBoxButtons.YesNoCancel,
                                                  MessageBoxIcon.Warning);
            switch (result)
            {
                case DialogResult.Cancel:
                    {
                        e.Cancel = true;
                        break;
                    }
                case DialogResult.Yes:
                    {
                        // SaveReport returns true when its dialog is dismissed, so the close then
                        // goes ahead.
                        e.Cancel = !SaveReport();
                        break;
                    }
                default:
                    break;
            }
        }

        /// <summary>
        /// Returns false when the save failed; its error has been shown.
        /// </summary>
        private bool SaveReport()
        {
            // The current path is the suggested name, so a template report proposes its ...\BOM or
            // ...\Dstv location.
            SaveFileDialog dlgSaveFileDlg = new SaveFileDialog();
            dlgSaveFileDlg.CheckPathExists = true;
            dlgSaveFileDlg.SupportMultiDottedExtensions = true;
            dlgSaveFileDlg.FileName = m_strFilePath;
            if (m_bIsDstv)
            {
                dlgSaveFileDlg.Filter = AstCrtlDb.Instance.readGUI_PRP(27143);   //"TXT-Dateien *.txt|*.txt|DSTV files *.nc1|*.nc1|All files *.*|*.*";
            }
            else
            {
                dlgSaveFileDlg.Filter = AstCrtlDb.Instance.readGUI_PRP(27144);   //"RDF-Dateien *.rdf|*.rdf|All files *.*|*.*";
            }

            if (dlgSaveFileDlg.ShowDialog(this) == DialogResult.OK)
            {
                try
                {
                    string strFilename = dlgSaveFileDlg.FileName;
                    string m_strReportname = Path.GetFileNameWithoutExtension(strFilename);
                    if (m_strReportname.Length > 45)
                    {
                        // Keeps the first 45 characters of the name and whatever extension follows
                        // it, such as ".rdf", ".txt", ".nc1" or none. For a 50-character name plus
                        // ".rdf", startIndex lands after the 45th character and 50 - 45 = 5
                        // characters are removed.
                        int startIndex = (strFilename.LastIndexOf(m_strReportname) + 45);
                        int lenght = m_strReportname.Length - 45;
                        strFilename = strFilename.Remove(startIndex, lenght);
                    }
                    // Text mode saves under whatever extension the user chose; the viewer mode
                    // appends ".rdf" when the name does not end with it.
                    if (m_bIsDstv)
                    {
                        this.richTextBox1.SaveFile(strFilename, RichTextBoxStreamType.PlainText);
                    }
                    else
                    {
                        if (!strFilename.EndsWith(".rdf"))
                        {
                            strFilename += ".rdf";
                        }
                        this.viewer1.Document.Save(strFilename, RdfFormat.Xml);
                    }

                    // Must come before m_Template is cleared, because SaveReportToDatabase returns
                    // early when there is no template.
                    SaveReportToDatabase(strFilename);

                    m_strSavedFileFullPath = strFilename;
                    // Dropping the template makes the form file-backed: the title shows the saved
                    // path, closing no longer prompts, and later saves skip the database.
                    m_Template = null;
                    m_strFilePath = strFilename;
                    UpdateWindowName();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, ex.Message, m_ViewerName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Records the saved file name, the text after the last backslash, against the template's
        /// model extract. If the run name is not yet a template in the project location, a report
        /// type and a template are first created from the template's definition XML and metadata.
        /// </summary>
        private void SaveReportToDatabase(string strFullPathFileName)
        {
            if (null == m_Template)
            {
                return;
            }
            //Save report to DB
            int ii_pos1 = strFullPathFileName.LastIndexOf('\\');
            string fileName = strFullPathFileName.Substring(ii_pos1 + 1);

            // -1 means no template with this run name exists in the project location.
            int templateKey = BomDbAccess.templateNameExists(eReportLocation.kProject, m_Template.TemplateRunName);
            if (-1 == templateKey)
            { 
                //Template Name not yet in use => save it
                string strTemplateType = BomDbAccess.getTypeOfTemplate(m_Template.Location, m_Template.TemplateKey).Name;
                int iReportTypeKey = BomDbAccess.CreateReportType(eReportLocation.kProject, 
                                                                    m_Template.ReportTypeKey, 
                                                                    strTemplateType,
                                                                    m_Template.ReportCategory);
                templateKey = BomDbAccess.SaveTemplate(eReportLocation.kProject,
                                                                   m_Template.ReportDefinitionXml.InnerXml,
                                                                   iReportTypeKey,
                                                                   m_Template.TemplateRunName,
                                                                   -1,
                                                                   m_Template.AvailableInQuickDocMan,
                                                                   m_Template.ExamplePicture,
                                                                   m_Template.HelpText);
            }
            // Runs in both branches, using either the existing template key or the newly saved
            // one.
            BomDbAccess.SaveReport(-1,
                                    m_Template.ModelExtractKey,
                                    templateKey,
                                    fileName);
        }

        /// <summary>
        /// Public so that code holding this form, such as the export dialog given ParentFrm, can
        /// reach the document shown.
        /// </summary>
        public Autodesk.AdvanceSteel.ReportControls.SectionDocument GetReportDoc
        {
            get { return viewer1.Document; }
        }

        /// <summary>
        /// The button is already hidden in text mode; this check also blocks a click that arrives
        /// anyway.
        /// </summary>
        private void toolStripExport_Click(object sender, EventArgs e)
        {
            if (m_bIsDstv)
            {
                return;
            }
            // The dialog is modal and receives this form as its parent; it is disposed once it
            // closes.
            frmExport dialog = new frmExport();
            dialog.ParentFrm = this;
            dialog.ShowDialog();
            dialog.Dispose();
        }

        private void toolStripButtonOpen_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            openFileDialog1.InitialDirectory = getBomDirectory();
            openFileDialog1.FileName = "";
            openFileDialog1.Filter = AstCrtlDb.Instance.readGUI_PRP(27142);//"Report-Dateien *.rdf;*.nc1;*.txt|*.rdf;*.nc1;*.txt|RDF-Dateien *.rdf|*.rdf|DSTV-Dateien *.nc1|*.nc1|TXT-Dateien *.txt|*.txt|All files *.*|*.*";

            if (openFileDialog1.ShowDialog(this) == DialogResult.OK)
            {
                // A chosen file resets the mode from its extension and drops any template, so an
                // unsaved generated report is replaced without a prompt.
                m_strFilePath = openFileDialog1.FileName;
                string strFileExtension = Path.GetExtension(m_strFilePath);
                m_bIsDstv = (0 != String.Compare(strFileExtension, ".rdf", StringComparison.InvariantCultureIgnoreCase));
                m_Template = null;

                LoadDocument();
                UpdateUI();
            }
        }

        /// <summary>
        /// The result is ignored here, because SaveReport has already shown any error.
        /// </summary>
        private void toolStripButtonSave_Click(object sender, EventArgs e)
        {
            SaveReport();
        }
    }
}
