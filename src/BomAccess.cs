/*
 * Bridges report templates and the host application through COM-visible entry points.
 * ARControlWrapper buffers the text and data field of one report control and infers its role from
 * the control's summary settings; UpdateControl writes the buffered state back. AsAccess sets
 * thread cultures in its constructor, then either opens the template designer (DesignBomAs) or
 * produces a BOM directly (CreateBomAs), keeping the resulting derived object and saved path.
 * AstBomStarter gathers the same parameters as properties, and its Execute forwards them to
 * CreateBomAs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Globalization;

using Autodesk.AdvanceSteel.DotNetRoots.General;
using Autodesk.AdvanceSteel.DotNetRoots.Units;
using Autodesk.AdvanceSteel.ReportControls;


using TextBox = Autodesk.AdvanceSteel.ReportControls.TextBox;

namespace Autodesk.AdvanceSteel.AstBomReport
{
    /// <summary>
    /// Text and DataField are buffered copies; edits to them reach the underlying control only when
    /// UpdateControl runs.
    /// </summary>
    public class ARControlWrapper
    {
        public eARControlRole Role { get; set; }
        public eARControlRole InitialRole { get; set; }

        public string Text { get { return text; } set { text = value; } }
        /// <summary>
        /// Reads the live control rather than the buffered Text, and yields an empty string for
        /// non-text-box controls or whitespace-only text.
        /// </summary>
        public string InitialText
        {
            get
            {
                if (IsTextBoxControl)
                {
                    TextBox _ctrlTextBox = (TextBox)_ctrl;
                    if (!String.IsNullOrWhiteSpace(_ctrlTextBox.Text))
                        return _ctrlTextBox.Text;
                    
                }
                return string.Empty;
            }
        }
        /// <summary>
        /// Because of the as-cast, this returns null when the text box's Value is not a string.
        /// </summary>
        public string Value
        {
            get
            {
                if (IsTextBoxControl)
                {
                    TextBox _ctrlTextBox = (TextBox)_ctrl;
                    return _ctrlTextBox.Value as string;
                }
                return string.Empty;
            }
        }
        public string DataField { get { return dataField; } set { dataField = value; } }
        public bool IsTextBoxControl
        {
            get
            {
                TextBox _ctrlTextBox = _ctrl as TextBox;
                if (_ctrlTextBox != null) return true;
                return false;
            }
        }

        public bool IsBitmapControl
        {
            get
            {
                Picture _ctrlPicture = _ctrl as Picture;
                if (_ctrlPicture != null) return true;
                return false;
            }
        }

        /// <summary>
        /// Covers report and page headers and footers only; group headers and footers return false.
        /// </summary>
        public bool IsFromHeader
        {
            get
            {
                return (   _ctrl.ParentSection.Type == SectionType.kReportHeader 
                        || _ctrl.ParentSection.Type == SectionType.kReportFooter
                        || _ctrl.ParentSection.Type == SectionType.kPageHeader
                        || _ctrl.ParentSection.Type == SectionType.kPageFooter );
            }
        }
        /// <summary>
        /// Role is inferred in a fixed order: kMax summary gives page number when running per page,
        /// otherwise number of pages; sum or count gives summary; a data field starting with
        /// IFormula gives formula; any other text box is user text and a picture is picture. A text
        /// box with kMax and running kNone therefore becomes kNumberOfPages, and a summed IFormula
        /// field becomes kSummary because the summary test comes first.
        /// </summary>
        public ARControlWrapper(ARControl ctrl)
        {
            dataField = string.Empty;
            text = string.Empty;
            _ctrl = ctrl;
            if(!String.IsNullOrEmpty(_ctrl.DataField))
            {
                dataField = _ctrl.DataField;
            }
            Role = eARControlRole.kUnknown;
            // are we a text control?
            if (IsTextBoxControl)
            {
                TextBox _ctrlTextBox = (TextBox) _ctrl;
                if(!String.IsNullOrEmpty(_ctrlTextBox.Text))
				{
                    text = _ctrlTextBox.Text;
				}
                Role = eARControlRole.kUserText;
                // is it maybe PageNo or PageCount?
                if (_ctrlTextBox.SummaryType == SummaryType.kMax)
                {
                    if (_ctrlTextBox.SummaryRunning == SummaryRunning.kPage)
                    {
                        Role = eARControlRole.kCurrentPageNumber;
                    }
                    else 
                    {
                        Role = eARControlRole.kNumberOfPages;
                    }
                }
                else if (_ctrlTextBox.SummaryType == SummaryType.kSum || _ctrlTextBox.SummaryType == SummaryType.kCount)
                {
                    Role = eARControlRole.kSummary;
                }
                else if (dataField.StartsWith("IFormula"))
                {
                    Role = eARControlRole.kFormula;
                }
            }
            else if (IsBitmapControl)
            {
                Role = eARControlRole.kPicture;
            }
            InitialRole = Role;
        }

        public List<string> getUnsedTokensInCurrentSection()
        {
            return BomTemplate.getTokensFromSection(_ctrl.ParentSection);
        }

        /// <summary>
        /// Writes straight to the control and bypasses the buffered text, so a later UpdateControl
        /// replaces it with the buffered value.
        /// </summary>
        public void setText(string newText)
        {
            if (IsTextBoxControl)
                ((TextBox)_ctrl).Text = newText;
        }

        public void UpdateControl()
        {
            // The prefix is stored back into the buffered dataField, so DataField returns the
            // prefixed path after this call.
            if(Role == eARControlRole.kMapping)
            {
                Section parentSec = _ctrl.ParentSection;
                if(parentSec.Type == SectionType.kGroupHeader || 
                    parentSec.Type == SectionType.kGroupFooter)
                {
		            dataField = "../" + dataField;
                }
            }
            _ctrl.DataField = dataField;
            if (IsTextBoxControl)
            {
                TextBox _ctrlTextBox = (TextBox)_ctrl;
                _ctrlTextBox.Text = text;
                // Running is cleared first and only the page-number role sets it again. The
                // settings below mirror the constructor's classification, so re-wrapping an
                // updated control yields the same role. Summary keeps its existing sum or count
                // type.
                _ctrlTextBox.SummaryRunning = SummaryRunning.kNone;
                switch (Role)
                {
                    case eARControlRole.kSummary:
                        break;
                    case eARControlRole.kCurrentPageNumber:
                        _ctrlTextBox.SummaryType = SummaryType.kMax;
                        _ctrlTextBox.SummaryRunning = SummaryRunning.kPage;
                        break;
                    case eARControlRole.kNumberOfPages:
                        _ctrlTextBox.SummaryType = SummaryType.kMax;
                        break;
                    default:
                        _ctrlTextBox.SummaryType = SummaryType.kNone;
                        break;
                }
            }
        }
    

        string text = string.Empty;
        string dataField = string.Empty;
        ReportControls.ARControl _ctrl;
    }

	[Guid("A7CF7A9F-B7D7-422C-A8BE-3D81583796F3")]
	[ComVisible(true)]
	public class AsAccess : AstAccessInterface
	{
        /// <summary>
        /// Holds the derived object from the last successful BOM run; it stays null if creating it
        /// in the constructor throws.
        /// </summary>
        DSCROOTSCOMLib.UpdReqDerivedObject m_UpdDerivedObject;
        string m_SavedFilePath;
        string m_templateRunName;

        public string SavedFilePath
        {
            get { return m_SavedFilePath; }
            set { m_SavedFilePath = value; }
        }

        public string TemplateRunName
        {
            get { return m_templateRunName; }
            set { m_templateRunName = value; }
        }

        /// <summary>
        /// Both cultures are changed for the whole calling thread. If the installation language
        /// lookup throws, the UI culture is left as it was.
        /// </summary>
        public AsAccess(bool bAutomaticTests, bool bRunSilent)
		{
			BomUtils.AutomaticTests = bAutomaticTests;
			BomUtils.RunSilent = bRunSilent;

			int languageID = 127;
			try
			{
				m_UpdDerivedObject = new DSCROOTSCOMLib.UpdReqDerivedObjectClass();
				languageID = new DSCROOTSCOMLib.AdvanceInfoClass().InstallationLangId;
				Thread.CurrentThread.CurrentUICulture = new CultureInfo(languageID);
			}
			catch (COMException) { }
			catch (Exception){}

			// The thread culture is cloned before editing. The original number format is stored so
			// it can be used elsewhere, and parsing and formatting on this thread then use "." as
			// the decimal separator and "," as the group separator, so "1.5" parses as one and a
			// half whatever the installed culture.
			CultureInfo tempCulture = (CultureInfo)Thread.CurrentThread.CurrentCulture.Clone();
			BomUtils.m_OriginalNumberFormat = (NumberFormatInfo) tempCulture.NumberFormat.Clone();
			tempCulture.NumberFormat.NumberDecimalSeparator = ".";
			tempCulture.NumberFormat.CurrencyDecimalSeparator = ".";
			tempCulture.NumberFormat.NumberGroupSeparator = ",";
			tempCulture.NumberFormat.CurrencyGroupSeparator = ",";
			Thread.CurrentThread.CurrentCulture = tempCulture;
			
		}

        /// <summary>
        /// Any failure while resolving or deleting the file is ignored.
        /// </summary>
        public void DeleteDataSourceFile()
        {
            try
            {
                string inputXMLname = BomUtils.GetProcessXMLFullPath();
                if (File.Exists(inputXMLname))
                {
                    File.Delete(inputXMLname);
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Application.Run blocks until the viewer form closes. Errors, including a failed engine
        /// check, are shown in a message box, and the method returns 1 in every case.
        /// </summary>
        public int PreviewRdf(string strFilename)
        {
            try
            {
                if (!DatabaseFactory.CreateDatabase().CheckDbEngine(true))
                {
                    throw new Exception("Database engine is not working.");
                }

                BomDbAccess.Init("");
                Application.Run(new frmViewerForm(strFilename));

            }
            catch (System.Exception e)
            {

                MessageBox.Show(e.ToString(), e.Source);
            }

            return 1;

        }

        /// <summary>
        /// commCode is in/out. An input of 1001 enables the model-extract step; on exit it holds
        /// the designer's chosen key, or -1 when the dialog was not confirmed.
        /// </summary>
        public int DesignBomAs(int nTemplateKey, eReportLocation _Location, int nExtractKey, string strDirectory, string strName, ref int commCode)
		{
			bool checkModelExtracts = false;
            if (commCode == 1001)
			{
                checkModelExtracts = true;
			}

			try
			{
				BomDbAccess.Init(strDirectory + "\\" + strName);
                // A template key of -1 takes the last opened template from settings, stored as
                // "location/key": "2/35" gives location 2 and key 35. Without a slash, both values
                // stay unchanged, and a part that fails to parse becomes 0.
                if (nTemplateKey == -1)
                {
                    string sTemplate = ASSettings.ASSettingsUtils.BOM_LastOpenTemplate;
                    if (sTemplate != null && sTemplate != "-1")
                    {
                        int commCodeCurrent = -1;
                        int _locationCurrent = 0;
                        int isLocationSeparator = sTemplate.IndexOf("/");
                        if (isLocationSeparator != -1)
                        {
                            string strLocation = sTemplate.Substring(0, isLocationSeparator);
                            string strCommCode = sTemplate.Substring(isLocationSeparator + 1);
                            Int32.TryParse(strLocation, out _locationCurrent);
                            Int32.TryParse(strCommCode, out commCodeCurrent);
                            _Location = (eReportLocation)_locationCurrent;
                            nTemplateKey = (int)(commCodeCurrent);
                        }
                    }
                }
				var bomTemplate = new BomTemplate(nTemplateKey, _Location, nExtractKey, strDirectory, strName);
				var frmdesignerForm = new frmDesignerForm(bomTemplate);

				try
				{
					// Reset before showing the dialog so that any outcome other than Yes reports
					// -1.
					commCode = -1;
					if (DialogResult.Yes == frmdesignerForm.ShowDialog())
					{
						commCode = frmdesignerForm.KeyToUse;
					}
				}
				catch (System.Exception exc)
				{
					// Report exceptions are shown and processing continues; others are rethrown,
					// and the outer handler catches only SystemException.
					if (ExceptionChecker.IsReportException(exc))
                    {
                        MessageBox.Show(exc.Message);
                    }
					else
					{
						throw;
					}
					
				}
				bomTemplate.Dispose();

                // ako je osljetljivo na to da li postoje barem jedan extractu modelu...
                // pojaviti se dijalog za odabir Model Extract-a.
				if (checkModelExtracts && commCode!=-1 )
				{
                    if (Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess.AstorCurrentProject.Instance.getModelExtractsTable().Rows.Count == 0)
                    {
                        MessageBox.Show(Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readGUI_PRP(27021));
                    }
				    else
					{ 
                        int templateKeyToUse = 0; 
                        int templateKeyLocationToUse = -1;
                        // The key packs the template key and location in base 16: 35 gives
                        // template key 2 and location 3.
                        templateKeyToUse = commCode / 16;
                        templateKeyLocationToUse = commCode - 16*templateKeyToUse;


					    var frmmodelextractselection = new frmModelExtractSelection(strDirectory + "\\" + strName);
                        if (DialogResult.OK == frmmodelextractselection.ShowDialog())
						{
                            var _bomTemplate = new BomTemplate(templateKeyToUse, (eReportLocation)templateKeyLocationToUse, frmmodelextractselection.getModelExtractKey(), strDirectory, strName);
                            _bomTemplate.ShowBom(eModelExtractOptions.kUseFromDb, (eOperation)commCode);

                            nTemplateKey = templateKeyToUse;
                            _Location = (eReportLocation)templateKeyLocationToUse;

                            m_UpdDerivedObject = _bomTemplate.UpdDerivedObject();
                            m_SavedFilePath = _bomTemplate.SavedFilePath;
                            m_templateRunName= _bomTemplate.TemplateRunName;
                            _bomTemplate.Dispose();
                            // This is the only path that returns 1. Every other outcome, including
                            // a confirmed designer without the extract check, clears the saved
                            // path and returns 0.
                            return 1;//OK 
						}
					}
				}
			}
			catch (System.SystemException e)
			{
				MessageBox.Show(e.ToString(), e.Source);
			}
            m_SavedFilePath = null;
            return 0;			

		}

		/// <summary>
		/// lOper is in/out and selects the operation. It is set to -1 and returned when the
		/// template is invalid; after any other run, including one where an exception was shown,
		/// the method returns 1.
		/// </summary>
		public int CreateBomAs(
            int nExtractKey, 
            int lTemplate, 
            eReportLocation SourceDSN, 
            string strDirectory, 
            string strName, 
            ref int lOper, 
            string strSavedFileFullPath, 
            long lReserved1, 
            long lReserved2
        )
		{
			BomTemplate bomTemplate = null;
			try
			{

				BomDbAccess.Init(strDirectory + "\\" + strName);
				
				// The process XML left by an earlier run is removed before the template is built.
				string inputXMLname = BomUtils.GetProcessXMLFullPath();
				if (File.Exists(inputXMLname))
				{
					File.Delete(inputXMLname);
				}

				bomTemplate = new BomTemplate(lTemplate, SourceDSN, nExtractKey, strDirectory, strName);
				if (!bomTemplate.isValid)
				{
					lOper = -1;
					return lOper;
				}
				if (lOper == 2)
				{
					// For operation 2 the output goes next to the given path with an .rdf
					// extension, so "bom.xls" becomes "bom.rdf".
					bomTemplate.SavedFilePath = Path.ChangeExtension(strSavedFileFullPath, ".rdf");
				}
				var extractionType = eModelExtractOptions.kUseDetailDwg;  // export from Detailing Drawing by default
                if (nExtractKey != -1)             // model Extract is defined  => export from DB
                    extractionType = eModelExtractOptions.kUseFromDb;

				bomTemplate.ShowBom(extractionType, (eOperation) lOper);
                m_UpdDerivedObject = bomTemplate.UpdDerivedObject();
                m_SavedFilePath = bomTemplate.SavedFilePath;
			}
			catch (System.SystemException e)
			{
				MessageBox.Show(e.ToString(), e.Source);
			}
			finally
			{
				// The finally block also runs for the early invalid-template return, so the
				// template is disposed on every path.
				bomTemplate?.Dispose();
			}

			return 1;//OK 
        }


        public DSCROOTSCOMLib.UpdReqDerivedObject UpdDerivedObject()
        {
            return m_UpdDerivedObject;
        }
    }


	/// <summary>
	/// Parameters are set as properties before Execute runs. CommunicationCode is passed by
	/// reference, so it holds -1 afterwards if the template was invalid.
	/// </summary>
	[Guid("7F9B2688-FB8E-4E80-8DD1-84F507B1E47D")]
	[ComVisible(true)]
	public class AstBomStarter: AstBomStarterInterface
	{
	    int m_nModelExtractKey;
	    int m_nTemplateKey;
	    int m_nTemplateLocation;
	    string m_strModelPath;
	    string m_strModelName;
	    int m_nCommunicationCode;
	    string m_strDetailFullPathName;
	    DSCROOTSCOMLib.UpdReqDerivedObject m_UpdDerivedObject;

	    public AstBomStarter()
	    {
	        m_UpdDerivedObject = new DSCROOTSCOMLib.UpdReqDerivedObjectClass();
	    }
	    public int ModelExtractKey
	    {
	        get { return m_nModelExtractKey; }
	        set { m_nModelExtractKey = value; }
	    }

	    public int TemplateKey
	    {
	        get { return m_nTemplateKey; }
	        set { m_nTemplateKey = value; }
	    }

	    public int TemplateLocation
	    {
	        get { return m_nTemplateLocation; }
	        set { m_nTemplateLocation = value; }
	    }

	    public string ModelPath
	    {
	        get { return m_strModelPath; }
	        set { m_strModelPath = value; }
	    }

	    public string ModelName
	    {
	        get { return m_strModelName; }
	        set { m_strModelName = value; }
	    }

	    public int CommunicationCode
	    {
	        get { return m_nCommunicationCode; }
	        set { m_nCommunicationCode = value; }
	    }

	    public string DetailFullPathName
	    {
	        get { return m_strDetailFullPathName; }
	        set { m_strDetailFullPathName = value; }
	    }

	    public DSCROOTSCOMLib.UpdReqDerivedObject UpdDerivedObject
	    {
	        get { return m_UpdDerivedObject; }
	    }

	    public void Execute()
	    {
	        bool AutomaticTests = false;
	        bool RunSilent = false;
	        // Creating AsAccess here also changes the calling thread's cultures as a side effect.
	        AsAccess dataIO = new AsAccess(AutomaticTests, RunSilent);
	        dataIO.CreateBomAs(m_nModelExtractKey, m_nTemplateKey, (eReportLocation)m_nTemplateLocation, m_strModelPath, m_strModelName, ref m_nCommunicationCode, m_strDetailFullPathName, 0, 0);
	        // Replaces the object created in the constructor with the one from this run.
	        m_UpdDerivedObject = dataIO.UpdDerivedObject();
	    }
	}

}
