/*
 * Lets the user pick one of six report export formats, edit that format's settings in a property
 * grid, and write the parent viewer's report to a file. Each change of the format combo replaces
 * the current export object and binds its options object to the grid. On OK, the object's runtime
 * type picks the file filter and extension, a save dialog asks for the path, and Export receives
 * the parent's report document. The parent must be set through Show(parent) or ParentFrm before
 * OK, because the save prompt and the export both read from it.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Threading;
using System.Globalization;
using Autodesk.AdvanceSteel.ReportControls;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using TextBox = System.Windows.Forms.TextBox;
namespace Autodesk.AdvanceSteel.AstBomReport
{
    #region Public Class
    public class frmExport : Form
    {
        // Fields

        private Label lblExport;
        private Label lblDescription;
        private ComboBox cboExportFormat;
        private Label lblExportFormat;
        private Button btnOK;
        private Button btnCancel;
        private System.ComponentModel.Container components = null;
        private Label lblPDFFilename;
        private TextBox txtPDFFilename;

        /// <summary>
        /// Export object for the selected format; each combo selection replaces it, and its
        /// concrete type decides which branch of btnOK_Click runs.
        /// </summary>
        private IExport exportComponent;
        #region Parent
        /// <summary>
        /// Backing field for ParentFrm, also set by Show(frmViewerForm); it supplies the report
        /// document, default file name and start directory.
        /// </summary>
        private frmViewerForm _Parent;
        /// <summary>
        /// Hidden so the designer does not serialize the parent reference into InitializeComponent.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public frmViewerForm ParentFrm
        {
            get
            {
                return _Parent;
            }
            set
            {
                _Parent = value;
            }
        }
        #endregion
        private TextBox txtHTMLFolder;
        private Label lblHTMLFolder;
        private Button btnHTMLFolder;
        private TextBox txtHTMLTitle;
        private Label lblHTMLTitle;
        private Label lblHTMLCharset;
        private CheckBox chkCreateFrames;
        private Panel pBanner;
        private Label lblExportOptions;
        private Button btnPDFFileName;
        private ComboBox cboHTMLCharSet;
        private CheckBox chkMultiPageOutput;
        private ComboBox cboHTMLBookMark;
        private Label lblHTMLBookMArk;
        private CheckBox chkHTMLIncludeHtmlHeader;
        private CheckBox chkHTMLIncludePageMargins;
        private CheckBox chkHTMLRemoveVerticalSpace;
        private ComboBox cboPDFVersion;
        private Label lblPDFVersion;
        private CheckBox chkPDFShowBookmarks;
        private CheckBox chkExportBookmarks;
        private SaveFileDialog dlgSaveFile;
        private PropertyGrid pgOptions;
        private CheckedListBox lstFonts;


        // Constructors
        #region Constructors
        public frmExport()
        {
            InitializeComponent();
            // Uses the icon associated with the running executable.
            this.Icon = System.Drawing.Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            // Must run after InitializeComponent, because it overwrites texts the designer applied
            // from resources and needs the controls to exist.
            LocalizeGui();
            // Set initial selection in combo
            cboExportFormat.SelectedIndex = 1;
        }
        #endregion

        #region GUI support procedures
        private void LocalizeGui()
        {
            this.Text = AstCrtlDb.Instance.readGUI_PRP(27099); 
            this.btnOK.Text = AstCrtlDb.Instance.readGUI_PRP(27005); // OK
            this.btnCancel.Text = AstCrtlDb.Instance.readGUI_PRP(27006); // Cancel
            this.lblExport.Text =  AstCrtlDb.Instance.readGUI_PRP(27100); // "Export Report";
            this.lblDescription.Text = AstCrtlDb.Instance.readGUI_PRP(27101);

            this.lblExportFormat.Text = AstCrtlDb.Instance.readGUI_PRP(27109); //"Export Format";
            this.lblExportOptions.Text = AstCrtlDb.Instance.readGUI_PRP(27102); //"Export Options";
        }
		#endregion
		// Methods


        /// <summary>
		/// Cleans up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer components are released only on an explicit Dispose; the finalizer path
			// goes straight to the base class.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmExport));
            this.pBanner = new System.Windows.Forms.Panel();
            this.lblDescription = new System.Windows.Forms.Label();
            this.lblExport = new System.Windows.Forms.Label();
            this.cboExportFormat = new System.Windows.Forms.ComboBox();
            this.lblExportFormat = new System.Windows.Forms.Label();
            this.lblExportOptions = new System.Windows.Forms.Label();
            this.dlgSaveFile = new System.Windows.Forms.SaveFileDialog();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.chkExportBookmarks = new System.Windows.Forms.CheckBox();
            this.chkPDFShowBookmarks = new System.Windows.Forms.CheckBox();
            this.lstFonts = new System.Windows.Forms.CheckedListBox();
            this.cboPDFVersion = new System.Windows.Forms.ComboBox();
            this.lblPDFVersion = new System.Windows.Forms.Label();
            this.lblPDFFilename = new System.Windows.Forms.Label();
            this.btnPDFFileName = new System.Windows.Forms.Button();
            this.txtPDFFilename = new System.Windows.Forms.TextBox();
            this.chkHTMLRemoveVerticalSpace = new System.Windows.Forms.CheckBox();
            this.chkMultiPageOutput = new System.Windows.Forms.CheckBox();
            this.chkHTMLIncludePageMargins = new System.Windows.Forms.CheckBox();
            this.chkCreateFrames = new System.Windows.Forms.CheckBox();
            this.chkHTMLIncludeHtmlHeader = new System.Windows.Forms.CheckBox();
            this.cboHTMLBookMark = new System.Windows.Forms.ComboBox();
            this.lblHTMLBookMArk = new System.Windows.Forms.Label();
            this.cboHTMLCharSet = new System.Windows.Forms.ComboBox();
            this.lblHTMLCharset = new System.Windows.Forms.Label();
            this.txtHTMLTitle = new System.Windows.Forms.TextBox();
            this.lblHTMLTitle = new System.Windows.Forms.Label();
            this.btnHTMLFolder = new System.Windows.Forms.Button();
            this.lblHTMLFolder = new System.Windows.Forms.Label();
            this.txtHTMLFolder = new System.Windows.Forms.TextBox();
            this.pgOptions = new System.Windows.Forms.PropertyGrid();
            this.pBanner.SuspendLayout();
            this.SuspendLayout();
            // 
            // pBanner
            // 
            resources.ApplyResources(this.pBanner, "pBanner");
            this.pBanner.BackColor = System.Drawing.Color.White;
            this.pBanner.Controls.Add(this.lblDescription);
            this.pBanner.Controls.Add(this.lblExport);
            this.pBanner.Name = "pBanner";
            // 
            // lblDescription
            // 
            resources.ApplyResources(this.lblDescription, "lblDescription");
            this.lblDescription.Name = "lblDescription";
            // 
            // lblExport
            // 
            resources.ApplyResources(this.lblExport, "lblExport");
            this.lblExport.Name = "lblExport";
            // 
            // cboExportFormat
            // 
            resources.ApplyResources(this.cboExportFormat, "cboExportFormat");
            this.cboExportFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboExportFormat.Items.AddRange(new object[] {
            resources.GetString("cboExportFormat.Items"),
            resources.GetString("cboExportFormat.Items1"),
            resources.GetString("cboExportFormat.Items2"),
            resources.GetString("cboExportFormat.Items3"),
            resources.GetString("cboExportFormat.Items4"),
            resources.GetString("cboExportFormat.Items5")});
            this.cboExportFormat.Name = "cboExportFormat";
            this.cboExportFormat.SelectedIndexChanged += new System.EventHandler(this.cboExportFormat_SelectedIndexChanged);
            // 
            // lblExportFormat
            // 
            resources.ApplyResources(this.lblExportFormat, "lblExportFormat");
            this.lblExportFormat.Name = "lblExportFormat";
            // 
            // lblExportOptions
            // 
            resources.ApplyResources(this.lblExportOptions, "lblExportOptions");
            this.lblExportOptions.Name = "lblExportOptions";
            // 
            // dlgSaveFile
            // 
            this.dlgSaveFile.FileName = "ReportExport";
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Name = "btnOK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // chkExportBookmarks
            // 
            resources.ApplyResources(this.chkExportBookmarks, "chkExportBookmarks");
            this.chkExportBookmarks.Name = "chkExportBookmarks";
            // 
            // chkPDFShowBookmarks
            // 
            resources.ApplyResources(this.chkPDFShowBookmarks, "chkPDFShowBookmarks");
            this.chkPDFShowBookmarks.Name = "chkPDFShowBookmarks";
            // 
            // lstFonts
            // 
            resources.ApplyResources(this.lstFonts, "lstFonts");
            this.lstFonts.Name = "lstFonts";
            // 
            // cboPDFVersion
            // 
            resources.ApplyResources(this.cboPDFVersion, "cboPDFVersion");
            this.cboPDFVersion.Name = "cboPDFVersion";
            // 
            // lblPDFVersion
            // 
            resources.ApplyResources(this.lblPDFVersion, "lblPDFVersion");
            this.lblPDFVersion.Name = "lblPDFVersion";
            // 
            // lblPDFFilename
            // 
            resources.ApplyResources(this.lblPDFFilename, "lblPDFFilename");
            this.lblPDFFilename.Name = "lblPDFFilename";
            // 
            // btnPDFFileName
            // 
            resources.ApplyResources(this.btnPDFFileName, "btnPDFFileName");
            this.btnPDFFileName.Name = "btnPDFFileName";
            // 
            // txtPDFFilename
            // 
            resources.ApplyResources(this.txtPDFFilename, "txtPDFFilename");
            this.txtPDFFilename.Name = "txtPDFFilename";
            // 
            // chkHTMLRemoveVerticalSpace
            // 
            resources.ApplyResources(this.chkHTMLRemoveVerticalSpace, "chkHTMLRemoveVerticalSpace");
            this.chkHTMLRemoveVerticalSpace.Name = "chkHTMLRemoveVerticalSpace";
            // 
            // chkMultiPageOutput
            // 
            resources.ApplyResources(this.chkMultiPageOutput, "chkMultiPageOutput");
            this.chkMultiPageOutput.Name = "chkMultiPageOutput";
            // 
            // chkHTMLIncludePageMargins
            // 
            resources.ApplyResources(this.chkHTMLIncludePageMargins, "chkHTMLIncludePageMargins");
            this.chkHTMLIncludePageMargins.Name = "chkHTMLIncludePageMargins";
            // 
            // chkCreateFrames
            // 
            resources.ApplyResources(this.chkCreateFrames, "chkCreateFrames");
            this.chkCreateFrames.Name = "chkCreateFrames";
            // 
            // chkHTMLIncludeHtmlHeader
            // 
            resources.ApplyResources(this.chkHTMLIncludeHtmlHeader, "chkHTMLIncludeHtmlHeader");
            this.chkHTMLIncludeHtmlHeader.Name = "chkHTMLIncludeHtmlHeader";
            // 
            // cboHTMLBookMark
            // 
            resources.ApplyResources(this.cboHTMLBookMark, "cboHTMLBookMark");
            this.cboHTMLBookMark.Name = "cboHTMLBookMark";
            // 
            // lblHTMLBookMArk
            // 
            resources.ApplyResources(this.lblHTMLBookMArk, "lblHTMLBookMArk");
            this.lblHTMLBookMArk.Name = "lblHTMLBookMArk";
            // 
            // cboHTMLCharSet
            // 
            resources.ApplyResources(this.cboHTMLCharSet, "cboHTMLCharSet");
            this.cboHTMLCharSet.Name = "cboHTMLCharSet";
            // 
            // lblHTMLCharset
            // 
            resources.ApplyResources(this.lblHTMLCharset, "lblHTMLCharset");
            this.lblHTMLCharset.Name = "lblHTMLCharset";
            // 
            // txtHTMLTitle
            // 
            resources.ApplyResources(this.txtHTMLTitle, "txtHTMLTitle");
            this.txtHTMLTitle.Name = "txtHTMLTitle";
            // 
            // lblHTMLTitle
            // 
            resources.ApplyResources(this.lblHTMLTitle, "lblHTMLTitle");
            this.lblHTMLTitle.Name = "lblHTMLTitle";
            // 
            // btnHTMLFolder
            // 
            resources.ApplyResources(this.btnHTMLFolder, "btnHTMLFolder");
            this.btnHTMLFolder.Name = "btnHTMLFolder";
            // 
            // lblHTMLFolder
            // 
            resources.ApplyResources(this.lblHTMLFolder, "lblHTMLFolder");
            this.lblHTMLFolder.Name = "lblHTMLFolder";
            // 
            // txtHTMLFolder
            // 
            resources.ApplyResources(this.txtHTMLFolder, "txtHTMLFolder");
            this.txtHTMLFolder.Name = "txtHTMLFolder";
            // 
            // pgOptions
            // 
            resources.ApplyResources(this.pgOptions, "pgOptions");
            this.pgOptions.LineColor = System.Drawing.SystemColors.ScrollBar;
            this.pgOptions.Name = "pgOptions";
            // 
            // frmExport
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.pgOptions);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lblExportOptions);
            this.Controls.Add(this.lblExportFormat);
            this.Controls.Add(this.cboExportFormat);
            this.Controls.Add(this.pBanner);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmExport";
            this.ShowInTaskbar = false;
            this.pBanner.ResumeLayout(false);
            this.pBanner.PerformLayout();
            this.ResumeLayout(false);
        }
		#endregion

        #region public method - Show
        /// <summary>
        /// Stores the parent before showing so the OK handler can reach the report; the dialog is
        /// shown modeless.
        /// </summary>
        public void Show(frmViewerForm parent)
        {
            // Set parent field
            _Parent = parent;
            // Show form
            this.Show();
        }
        #endregion

        #region btnOK_Click
        /// <summary>
        /// Runs the export for the current format, then always restores the cursor and closes the
        /// form, whether the export succeeds, the save dialog is cancelled or an IOException
        /// occurs.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                //-----------------------------------
                // Set Wait Cursor
                this.Cursor = Cursors.WaitCursor;

                // Only one branch runs, chosen by the runtime type of exportComponent; the six
                // types here match the six cases in the combo handler.
                if (exportComponent is HtmlExport)
                {
                    string fileDownloadName;

                    //----------
                    // Prompt for save file
                    fileDownloadName = 
                        PromptSaveFile("HTML Files", ".html");

                    //Export with parameters
                    (exportComponent as HtmlExport).Export(ParentFrm.GetReportDoc, fileDownloadName);
                }

                else if (exportComponent is PdfExport)
                {
                    string FileName;

                    //--------------------
                    // Prompt for Save File
                    FileName = 
                        PromptSaveFile("Portable Document Format", ".pdf");

                    // Export with parameters
                    (exportComponent as PdfExport).Export(ParentFrm.GetReportDoc, FileName);
                }
                else if (exportComponent is RtfExport)
                {
                    string FileName;

                    // Prompt for Save File
                    FileName = 
                        PromptSaveFile("Rich Text Format", ".rtf");

                    // Export with parameters
                    (exportComponent as RtfExport).Export(ParentFrm.GetReportDoc, FileName);
                }
                else if (exportComponent is TextExport)
                {
                    string FileName;

                    // Prompt for Save File
                    FileName =
                        PromptSaveFile("Plain Text Format", ".txt");

                    TextExport txtExport = (exportComponent as TextExport);

                    // Text export writes with the platform's default encoding instead of the
                    // export's own setting.
                    txtExport.Encoding = Encoding.Default;

                    // Export with parameters
                    txtExport.Export(ParentFrm.GetReportDoc, FileName);
                }
                else if (exportComponent is TiffExport)
                {
                    string FileName;

                    // Prompt for Save File
                    FileName =
                        PromptSaveFile("TIFF Format", ".tiff");

                    //TIFF Export
                    TiffExport tiffExport = (exportComponent as TiffExport);

                    // Export with parameters
                    tiffExport.Export(ParentFrm.GetReportDoc, FileName);
                    
                }
                else if (exportComponent is XlsExport)
                {
                    // The clone is taken before the number format changes, so it still holds the
                    // user's settings to put back.
                    CultureInfo newCulture = (CultureInfo)Thread.CurrentThread.CurrentCulture.Clone();
                    // The Excel export runs with BomUtils.m_OriginalNumberFormat as the thread's
                    // number format. The previous culture is restored however the export ends.
                    Thread.CurrentThread.CurrentCulture.NumberFormat = BomUtils.m_OriginalNumberFormat;

                    //------
                    XlsExport xlsExport = (exportComponent as XlsExport);

                    // Extension follows the export's FileFormat: Excel2007Data gives ".xlsx", any
                    // other format ".xls".
                    string Extension = xlsExport.FileFormat == FileFormat.Excel2007Data ? ".xlsx" : ".xls";
                    string FileName;

                    try
                    {
                        // Prompt for Save File
                        FileName =
                            PromptSaveFile("Excel File Format", Extension);

                        // Runs inside the try so the culture is restored even if the export or the
                        // save prompt throws, including on cancel.
                        xlsExport.Export(ParentFrm.GetReportDoc, FileName);
                    }
                    finally
                    {
                        Thread.CurrentThread.CurrentCulture = newCulture;
                    }
                }


            }
            catch (UserCanceledDialogException)
            {
                // Return to report view
                return;
            }
            catch (System.IO.IOException Ex)
            {
                // Writes the details to the console; the user sees only the localized message.
                Console.WriteLine(Ex.ToString());
                string MsgText = AstCrtlDb.Instance.readGUI_PRP(27103);
                string MsgCaption = AstCrtlDb.Instance.readGUI_PRP(27104);

                MessageBox.Show(this, MsgText, MsgCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Closes right after the error message; the finally block below closes again and
                // resets the cursor.
                this.Close();

            }
            finally
            {
                // Runs on every exit, including the return from the cancel catch, so a cancelled
                // save prompt also closes the dialog.
                this.Cursor = Cursors.Default;
                // Close the dialog
                this.Close();
            }
        }
        #endregion

        #region private method - PromptSaveFile
        /// <summary>
        /// Shows the save dialog for one file type and returns the chosen path; on cancel it throws
        /// instead of returning.
        /// </summary>
        private string PromptSaveFile
            (string caption, string fileExtension)
        {
            // Prompt for save file
            string FilenameFormat =
                "{0} (*{1})|*{1}";
            // Builds a one-entry filter, e.g. caption "Rich Text Format" and ".rtf" give "Rich
            // Text Format (*.rtf)|*.rtf".
            dlgSaveFile.Filter =
                string.Format(CultureInfo.CurrentCulture,
                    FilenameFormat, caption, fileExtension);
            // Init filename to the report's file name with {fileExtension}
            dlgSaveFile.FileName = ParentFrm.getFileNameWithoutExtension() + fileExtension;
            dlgSaveFile.FilterIndex = 0;
            // Restores the process current directory after the dialog closes, so browsing does not
            // change it.
            dlgSaveFile.RestoreDirectory = true;
            // Appended when the user types a name without an extension.
            dlgSaveFile.DefaultExt = fileExtension;

            //Set the initial directory where the bom file resides
            dlgSaveFile.InitialDirectory = ParentFrm.getBomDirectory();

            // Anything other than OK counts as a cancel.
            if (dlgSaveFile.ShowDialog() == DialogResult.OK)
            {
                return dlgSaveFile.FileName;
            }
            else
            {
                // Unwinds out of btnOK_Click's format branch to its matching catch, skipping the
                // Export call.
                throw new UserCanceledDialogException();
            }
        }
        #endregion
        #region private class - UserCanceledDialogException
        /// <summary>
        /// Used only as a signal between PromptSaveFile and btnOK_Click; it is private, so no
        /// outside code can catch it by type.
        /// </summary>
        private class UserCanceledDialogException :
            ApplicationException{}
        #endregion
        #region private method - cboExportFormat_SelectedIndexChanged
        /// <summary>
        /// Also runs when the constructor sets the initial selection, so an export object exists
        /// before the dialog is shown.
        /// </summary>
        private void cboExportFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Depending on the selection determine the correct Export type
            // and set the selectedobject to its PropertyGridObject (export argument)
            string test = cboExportFormat.SelectedItem.ToString();

            // Matching is on the exact display text loaded from resources; text that matches no
            // case falls to default and leaves the previous export object in place.
            switch (test)
            {
                case "Text":
                    exportComponent = new TextExport();
                    break;
                case "Portable Document Format (PDF)":
                    exportComponent = new PdfExport();
                    break;
                case "Rich Text Format (RTF)":
                    exportComponent = new RtfExport();
                    break;
                case "Microsoft Excel WorkSheet (XLS, XLSX)" :
                    XlsExport xls = new XlsExport();
                    // Excel export is preset to remove vertical space and size rows automatically;
                    // the grid shows these values and the user can still change them.
                    xls.RemoveVerticalSpace = true;
                    xls.AutoRowHeight = true;
                    exportComponent = xls;
                    break;
                case "HTML":
                    exportComponent = new HtmlExport();
                    break;
                case "Tagged Image Format (TIF)":
                    exportComponent = new TiffExport();
                    break;
                default:
                    break;
            }
            // The grid edits the same options object the export uses later, so changes made here
            // reach Export without copying.
            pgOptions.SelectedObject = exportComponent.PropertyGridObject;
        }
        #endregion

        #region btnCancel_Click
        /// <summary>
        /// Closes without exporting; the button's DialogResult is Cancel.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        #endregion
    }
    #endregion

}
