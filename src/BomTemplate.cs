/*
 * Loads one bill-of-materials report template from the database, runs it against a model extract,
 * and exports or shows the result. It then records, on an update-request object, which model
 * object ids and tokens the output used. The constructor parses and localizes the template XML and
 * reads its ReportType settings into fields and into static sorting and naming state. ShowBom
 * drives a run: it loads the layout into a fresh SectionReport, collects mappings with
 * readTemplate, turns the extract into report data with ProcessModelExtract, adjusts sections,
 * attaches event handlers and runs the report. During the run, Section_Format formats unit values
 * and fills m_UpdReqObjData from the section token table built just before. Formula_FetchData and
 * the saw-list handlers add computed values and bitmaps to each record. After export,
 * findAllUsedTokens, or findAllDstvUsedTokens for DSTV templates that skip the report run, turns
 * that data into used-object entries on m_UpdDerivedObject.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;

using Autodesk.AdvanceSteel.DotNetRoots.Units;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using Autodesk.AdvanceSteel.ASSettings;

using DSCROOTSCOMLib;
using Autodesk.AdvanceSteel.ReportControls;
using System.Drawing.Printing;

using TextBox = Autodesk.AdvanceSteel.ReportControls.TextBox;

namespace Autodesk.AdvanceSteel.AstBomReport
{
    /// <summary>
    /// Holds the parsed template in m_ReportDefinitionXml and one SectionReport in rpt, which
    /// ShowBom disposes and recreates on each call and Dispose releases. Some settings go into
    /// static members of BomItem, BomMainPart, BomDbAccess and BomModelExtractRepr. Instances
    /// created or run one after another therefore overwrite each other's sorting, object-name and
    /// extract state.
    /// </summary>
    public class BomTemplate : IDisposable
    {
        public int TemplateKey
        {
            get { return m_nTemplateKey; }
        }

        public string TemplateRunName
        {
            get { return m_strTemplateRunName; }
        }

        public int AvailableInQuickDocMan
        {
            set { m_nAvailableInQDM = value; }
            get { return m_nAvailableInQDM; }
        }

        public string ExamplePicture
        {
            set { m_strExamplePicture = value; }
            get { return m_strExamplePicture; }
        }

        public string HelpText
        {
            set { m_strHelpText = value; }
            get { return m_strHelpText; }
        }

        /// <summary>
        /// A template loaded from the database counts as read-only unless BomDbAccess reports DSC
        /// mode, and templates from other locations are never read-only here. EditUnits checks this
        /// before writing unit changes back into the ReportType node.
        /// </summary>
        public bool IsReadOnly
        {
            get { return (Location == eReportLocation.kDatabase && !BomDbAccess.DSCMode); }
        }

        public string SavedFilePath
        {
            set { m_SavedFilePath = value; }
            get { return m_SavedFilePath; }
        }

        public string ModelName
        {
            get { return m_strModelName; }
        }

        public string ModelDirectory
        {
            get { return m_strModelDirectory; }
        }

        /// <summary>
        /// Report category 2 is what this class treats as a DSTV template. The value comes from
        /// loadTemplate in the constructor, and it switches readReportTypeInfo, localizeTemplate,
        /// ProcessModelExtract and ShowBom onto their DSTV paths.
        /// </summary>
        public bool IsDstvTemplate
        {
            get { return m_nReportCategory == 2; }
        }

        /// <summary>
        /// Reads through the current rpt, which ShowBom replaces with a new SectionReport before
        /// each run, so this gives the latest run's document only when read after ShowBom.
        /// </summary>
        public SectionDocument ARDocument
        {
            get { return rpt.Document; }
        }

        public eReportLocation Location
        {
            get { return m_Location; }
            set { m_Location = value; }
        }

        public string RecordsetPattern
        {
            // Structured and main-parts lists use SItem record nodes and the other types use item
            // nodes. ShowBom does not read this property: it picks between the same two patterns
            // from BomModelExtractRepr.isTemplateStructured after the extract is processed.
            get {
                if (m_nTemplateType == eTemplateType.kStructuredList ||
                    m_nTemplateType == eTemplateType.kMainPartsList)
                    return "//SItem";

                return "//item";
            }
        }

        public bool isValid
        {
            // False when the database returned an empty definition, so the document was never
            // created, or when LoadXml threw and the constructor reset the field to null.
            // readReportTypeInfo, localizeTemplate and readTemplate return early in that case.
            get { return m_ReportDefinitionXml != null && m_ReportDefinitionXml.DocumentElement != null; }
        }

        public XmlNode ReportTypeNode
        {
            // The path is absolute from the document root, so the result does not depend on any
            // current node, and it is null when the template has no ReportType element. The
            // document must be loaded: with m_ReportDefinitionXml null this call throws.
            get { return m_ReportDefinitionXml.SelectSingleNode("//ActiveReportsLayout/ReportType"); }
        }

        public XmlDocument ReportDefinitionXml
        {
            get { return m_ReportDefinitionXml; }
        }

        public MemoryStream ReportStream
        {
            get
            {
                // The clone keeps m_ReportDefinitionXml intact while the ReportType settings
                // element is removed from the copy, so LoadLayout in ShowBom receives the layout
                // without it. Each get builds a new UTF-16 stream from the copy, and the caller
                // owns and closes that stream.
                XmlDocument xmlTemplate = (XmlDocument)m_ReportDefinitionXml.Clone();
                XmlNode reportType = xmlTemplate.SelectSingleNode("//ActiveReportsLayout/ReportType");
                if (reportType != null)
                    reportType.ParentNode.RemoveChild(reportType);
                return new MemoryStream(Encoding.Unicode.GetBytes(xmlTemplate.InnerXml));
            }
        }

        public int PresentItemMask
        {
            // Stores the mask and mirrors it into the XML as decimal text. The XPath
            // "//VisibleItems" searches the whole document even though it runs from
            // ReportTypeNode, so an existing element anywhere is reused, and a new one is appended
            // under ReportType only when none exists. Needs a loaded document with a ReportType
            // node.
            set
            {
                m_nPresentItemMask = value;
                XmlNode node = ReportTypeNode.SelectSingleNode("//VisibleItems");
                if (node == null)
                {
                    // CreateNode with the "element" type string and an empty namespace URI gives a
                    // plain VisibleItems element owned by the template document, which AppendChild
                    // requires.
                    node = ReportDefinitionXml.CreateNode("element", "VisibleItems", "");
                    ReportTypeNode.AppendChild(node);
                }

                node.InnerXml = m_nPresentItemMask.ToString();
            }
            get { return m_nPresentItemMask; }
        }

        public int ModelExtractKey 
        {
            get { return m_nModelExtractKey; }
        }

        public int ReportTypeKey
        {
            get { return m_nReportTypeKey; }
        }

        public int ReportCategory
        {
            get { return m_nReportCategory; }
        }

        /// <summary>
        /// Report object for the current run; ShowBom disposes it and assigns a new one before
        /// loading each layout. ReportStartFnc, Section_Format and the saw-list handlers read this
        /// field rather than their sender, so they always act on the report of the latest run.
        /// </summary>
        private SectionReport rpt = new SectionReport();

        /// <summary>
        /// Unit settings read from the ReportType node at load time. They are passed by reference
        /// into the extract writers, used by Section_Format and Formula_FetchData to convert and
        /// display values, and changed in place by EditUnits.
        /// </summary>
        private BomUnits m_BomUnits = new BomUnits();

        /// <summary>
        /// Default start level, overridden by a StartLevel element; a value of 2 on a structured or
        /// main-parts list clears m_bAssemblyLevelPresent.
        /// </summary>
        private int m_nStartLevel = 1;

        private eTemplateType m_nTemplateType = eTemplateType.kNormal;

        /// <summary>
        /// These four defaults apply when the ReportType node lacks the matching element, and all
        /// of them go unchanged into FillModelExtractRepr.
        /// </summary>
        private bool m_bAssemblyLevelPresent = true;
        private string m_strSumBeam = "%IName";
        private string m_strSumPlate = BomDbAccess.DefaultSumPlate;
        private string m_strSumGrating = "%IName";

        /// <summary>
        /// XSL file name, relative to ASSettingsUtils.XSLTTransformationsPath, and tag text, both
        /// read from ReportType. With the empty default, Path.Combine returns the folder itself and
        /// File.Exists is false for a folder, so TransformXSL does not run a transform.
        /// </summary>
        private string m_strXSL = "";
        private string m_strTag = "";

        /// <summary>
        /// Template mappings keyed by a running index as text ("0", "1", ...) with the mapping
        /// string as value. readTemplate fills it and FillModelExtractRepr receives it by
        /// reference; nothing in this class clears it between runs.
        /// </summary>
        private Dictionary<string, object> m_TemplateMappings = new Dictionary<string, object>();

        private int m_nTemplateKey;
        private string m_strTemplateRunName;
        private int m_nAvailableInQDM;
        private string m_strExamplePicture;
        private string m_strHelpText;
        private string m_SavedFilePath;
        private string m_strModelName;
        private string m_strModelDirectory;
        private int m_nReportTypeKey;
        private int m_nReportCategory;

        /// <summary>
        /// DSTV text produced by writeDstv; ShowBom writes it to a file for the rdf operation.
        /// </summary>
        public string m_strDstvResult = "";
        public BomDstvTemplate m_DstvTemplate;
        private eReportLocation m_Location;
        private int m_nModelExtractKey;
        private bool m_bUseIPNumFromMp;
        private int m_nPresentItemMask;

        /// <summary>
        /// Update-request object that gathers selection ids in ProcessModelExtract and used objects
        /// with their tokens in findAllUsedTokens or findAllDstvUsedTokens. ShowBom replaces it at
        /// the start of every run, and UpdDerivedObject returns it.
        /// </summary>
        UpdReqDerivedObject m_UpdDerivedObject = new UpdReqDerivedObjectClass();
        /// <summary>
        /// Root of the logical group tree returned by WriteXml or writeDstv; ShowBom passes it to
        /// findAllUsedTokens, which walks it with getObjectsInfo.
        /// </summary>
        public BomLogicGroupTop m_LogicGroupTop;

        /// <summary>
        /// Formula controls found by AddEvents, at most one per DataField. Section_Format looks up
        /// their expressions to choose units, and Formula_FetchData evaluates them for each record.
        /// </summary>
        List<BomFormula> m_Formulas = new List<BomFormula>();

        private XmlDocument m_ReportDefinitionXml = null;
        private bool disposed = false;

        /// <summary>
        /// One list per report section, built by getTokens4EachSection just before the run. Element
        /// 0 is the section name and the rest are DataFields of controls whose text is framed as "_
        /// ... _"; Section_Format finds the list for a section by that first element.
        /// </summary>
        private ArrayList[] m_SectionTokens;
        /// <summary>
        /// Object ids seen during formatting, each with the DataFields shown for it. It is created
        /// once in the constructor and filled by Section_Format, processTokensFromUpdReqObjData and
        /// addTokensForItemsInAssembly. findAllUsedTokens reads and rewrites it, and this class
        /// does not clear it.
        /// </summary>
        private List<UpdReqUsedObjData> m_UpdReqObjData;

        /// <summary>
        /// Needs strName non-null, since EndsWith is called on it. A trailing ".dwg" in any letter
        /// case is cut, so "Tower.DWG" becomes "Tower", the name ShowBom later uses for the
        /// Extracts and BOM folders. loadTemplate then supplies run name, report type, category and
        /// help data. The category must be known before localizeTemplate and readReportTypeInfo,
        /// which both branch on IsDstvTemplate.
        /// </summary>
        public BomTemplate(int nTemplateKey, eReportLocation _Location, int nExtractKey, string strDirectory, string strName)
        {
            m_UpdReqObjData = new List<UpdReqUsedObjData>();
            if (strName.EndsWith(".dwg", StringComparison.InvariantCultureIgnoreCase))
                strName = strName.Remove(strName.Length - 4);

            m_strModelName = strName;
            m_strModelDirectory = strDirectory;
            m_Location = _Location;
            m_nTemplateKey = nTemplateKey;
            m_nModelExtractKey = nExtractKey;

            string strXml;
            BomDbAccess.loadTemplate(_Location, m_nTemplateKey, out m_strTemplateRunName, out m_nReportTypeKey, out strXml, out m_nReportCategory, out m_nAvailableInQDM, out m_strExamplePicture, out m_strHelpText);

            // An empty definition leaves m_ReportDefinitionXml null, so isValid is false and the
            // steps that check it do nothing.
            if (strXml.Length > 0)
            {
                m_ReportDefinitionXml = new XmlDocument();
                try
                {
                    m_ReportDefinitionXml.LoadXml(strXml);
                    // A malformed definition throws XmlException from LoadXml, and the document is
                    // dropped. localizeTemplate catches its own errors, so a failure there leaves
                    // the document loaded with only part of its text replaced.
                    localizeTemplate();
                }
                catch (System.Xml.XmlException)
                {
                    m_ReportDefinitionXml = null;
                }
            }

            // Runs even for a missing or broken definition. It then returns at once, and the field
            // defaults, including type kNormal and mask 0, stay in force.
            readReportTypeInfo();
        }

        /// <summary>
        /// Returns false only when the extract file does not exist, and nothing else happens then.
        /// Otherwise it fills the static BomModelExtractRepr from the extract, copies its selection
        /// ids into m_UpdDerivedObject, writes either DSTV text or the report XML, and returns
        /// true.
        /// </summary>
        public bool ProcessModelExtract(string _extractFilePath)
        {
            bool bSucces = false;

            if (File.Exists(_extractFilePath))
            {
                XmlDocument xmlDoc4XSL = new XmlDocument();
                // TransformXSL returns the extract path itself when no XSL is configured or the
                // transform fails, so xmlDoc4XSL then holds the untransformed extract. A load
                // failure is ignored, and an empty document goes on to FillModelExtractRepr.
                string XSLextractPath = TransformXSL(_extractFilePath);
                try
                {
                    xmlDoc4XSL.Load(XSLextractPath);
                }
                catch (Exception)
                {
                }

                // Both the original extract path and the transformed document go in. With them go
                // the mask, type and summary names from readReportTypeInfo and the mappings from
                // readTemplate, which is why ShowBom calls readTemplate first.
                BomModelExtractRepr.FillModelExtractRepr(_extractFilePath, xmlDoc4XSL, m_nPresentItemMask, m_nTemplateType, m_bAssemblyLevelPresent, m_bUseIPNumFromMp,
                                                        m_strSumBeam, m_strSumPlate, m_strSumGrating, ref m_TemplateMappings, m_strTag);

                // Every id that FillModelExtractRepr left in the static selection list is
                // registered on the current update-request object.
                foreach(string objId in BomModelExtractRepr.m_SelectionObjs)
                {
                    m_UpdDerivedObject.AddSelectionObj(objId);
                }

                BomModelExtractRepr.SetTemplateName(m_strTemplateRunName);
                // The two static trackers are reset before writeDstv, so findAllDstvUsedTokens,
                // called later by ShowBom, sees only objects and header tokens from this extract.
                if (IsDstvTemplate)
                {
                    BomDstvGlobalItemTracker.resetAll();
                    BomUpdReqUsedObjDataTracker.resetAll();
                    m_LogicGroupTop = BomModelExtractRepr.writeDstv(ref m_BomUnits, ref m_DstvTemplate, out m_strDstvResult);
                }
                else
                {
                    // Summary names are filled before WriteXml, which returns the group tree that
                    // findAllUsedTokens later scans for used ids.
                    BomModelExtractRepr.FillSummaryNameForGlobalObjects(ref m_BomUnits);
                    m_LogicGroupTop = BomModelExtractRepr.WriteXml(ref m_BomUnits);
                }

                // The temporary transform output is deleted only when TransformXSL produced a
                // separate file. When it fell back to the extract path the two paths are equal,
                // and the extract itself is kept.
                bSucces = true;

                // release the objects need for extractFilePath retransormation
                if (XSLextractPath != _extractFilePath)
                    File.Delete(XSLextractPath);
            }
            return bSucces;
        }

        // Read from XML document what Report Type Info is avilable
        private void readReportTypeInfo()
        {
            // Reads ReportType settings into fields, then units and sorting. XPaths starting with
            // "//" (StartLevel, SumBeam, SumPlate, SumGrating, ObjectNames, NodesD) search the
            // whole document, while Type, XSL, Tag and VisibleItems must be direct children of
            // ReportType. Numeric elements go through int.Parse, so non-numeric text throws
            // FormatException out of the constructor.
            if (!isValid)
                return;

            XmlNode reportType = null;
            if (IsDstvTemplate)
            {
                m_DstvTemplate = new BomDstvTemplate(m_ReportDefinitionXml);

                // For DSTV templates the mask is a fixed sum of flag values rather than
                // VisibleItems from the XML, and the type is forced to kDstv.
                m_nTemplateType = eTemplateType.kDstv;
                m_nPresentItemMask = 1;
                m_nPresentItemMask += 4;
                m_nPresentItemMask += 2097152;
                m_nPresentItemMask += 512;
                m_nPresentItemMask += 16777216;
                m_nPresentItemMask += 8;
                m_nPresentItemMask += 16;
                m_nPresentItemMask += 128;
                m_nPresentItemMask += 2;
                m_nPresentItemMask += 64;

                // UseExplodedBoltAssemblies 1 or 2 each adds one more flag to the mask; any other
                // value adds none.
                switch (m_DstvTemplate.UseExplodedBoltAssemblies)
                {
                    case 1:
                        m_nPresentItemMask += 32;
                        break;
                    case 2:
                        m_nPresentItemMask += 8192;
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // In the DSTV branch reportType stays null, and that null reaches ReadUnits and
                // the BomSorting constructors below.
                reportType = ReportTypeNode;
                if (reportType != null)
                {
                    XmlNode node = reportType.SelectSingleNode("//StartLevel");
                    if (node != null)
                        m_nStartLevel = int.Parse(node.InnerXml);
                    node = reportType.SelectSingleNode("Type");
                    if (node != null)
                        m_nTemplateType = (eTemplateType)int.Parse(node.InnerXml);

                    // Only structured and main-parts lists react to StartLevel. A start level of 2
                    // makes FillModelExtractRepr receive false for the assembly level.
                    if (m_nTemplateType == eTemplateType.kStructuredList ||
                        m_nTemplateType == eTemplateType.kMainPartsList)
                    {
                        if (m_nStartLevel == 2)
                            m_bAssemblyLevelPresent = false;
                    }

                    node = reportType.SelectSingleNode("//SumBeam");
                    if (node != null)
                        m_strSumBeam = node.InnerXml;

                    node = reportType.SelectSingleNode("//SumPlate");
                    if (node != null)
                        m_strSumPlate = node.InnerXml;

                    node = reportType.SelectSingleNode("//SumGrating");
                    if (node != null)
                        m_strSumGrating = node.InnerXml;

                    // The object name table is static and filled only while it is empty, so the
                    // first non-DSTV template loaded in the process supplies it. An Object element
                    // without a name attribute leaves a null entry at its index, which keeps the
                    // array aligned with the element order.
                    if (BomDbAccess.SteelObjectNames.Length == 0)
                    {
                        XmlNodeList lstNodes = reportType.SelectNodes("//ObjectNames/Object");
                        BomDbAccess.SteelObjectNames = new string[lstNodes.Count];
                        for (int ii = 0; ii < lstNodes.Count; ii++)
                        {
                            XmlAttribute attName = BomUtils.FindAttributeByName(lstNodes[ii].Attributes, "name");
                            if (attName != null)
                                BomDbAccess.SteelObjectNames[ii] = attName.InnerXml;
                        }
                    }

                    // m_bUseIPNumFromMp becomes true when any Key child of any NodesD element
                    // reads IPNUM in any letter case, for example "IPNum". Both loops stop at the
                    // first match.
                    XmlNodeList lstDNodes = reportType.SelectNodes("//NodesD");
                    foreach (XmlNode nodeD in lstDNodes)
                    {
                        XmlNodeList nodeListKeys = nodeD.SelectNodes("Key");
                        foreach (XmlNode childNodeKey in nodeListKeys)
                        {
                            if (childNodeKey.InnerXml.Length > 0 && childNodeKey.InnerXml.ToUpper() == "IPNUM")
                            {
                                m_bUseIPNumFromMp = true;
                                break;
                            }
                        }
                        if (m_bUseIPNumFromMp)
                            break;
                    }

                    node = reportType.SelectSingleNode("XSL");
                    if (node != null)
                        m_strXSL = node.InnerXml;
                    node = reportType.SelectSingleNode("Tag");
                    if (node != null)
                        m_strTag = node.InnerXml;

                    // Without a VisibleItems child the mask stays 0, its default.
                    node = reportType.SelectSingleNode("VisibleItems");
                    if (node != null)
                    {
                        m_nPresentItemMask = int.Parse(node.InnerXml);
                    }
                }
            }

            // Units and the three sortings are read from the same node for both template kinds.
            // The sortings are static members of BomItem and BomMainPart, so constructing another
            // template replaces them for every instance.
            m_BomUnits.ReadUnits(reportType);

            BomItem.SPSorting = new BomSorting(reportType, false);
            BomItem.DSorting = new BomSorting(reportType, true);
            BomMainPart.MPSorting = new BomSorting(reportType, true);
        }

        /// <summary>
        /// Runs the configured XSL over the extract and returns the path of the result, or the
        /// extract path itself when the XSL file is absent or the transform throws. The output sits
        /// next to the extract and is named after the process id: extract "Extracts\e.xml" in
        /// process 4120 gives "Extracts\TemporaryXML4120.xml". Runs in the same process reuse that
        /// name, and ProcessModelExtract deletes the file after use.
        /// </summary>
        private string TransformXSL(string modelExtractPath)
        {
            string XSLextractPath = modelExtractPath;

            if (File.Exists(System.IO.Path.Combine(ASSettingsUtils.XSLTTransformationsPath, m_strXSL)))
            {
                // Create the XSL utils object
                XsltUtils xslUtils = new XsltUtilsClass();
                // searchPath is set to the same folder whose File.Exists check gated this branch,
                // and transform is then given only the bare XSL name.
                xslUtils.searchPath = ASSettingsUtils.XSLTTransformationsPath;

                // Transform new ModelExtr to path:
                XSLextractPath = Path.GetDirectoryName(modelExtractPath) + "\\TemporaryXML" + Process.GetCurrentProcess().Id.ToString() + ".xml";
                // Any exception from transform is swallowed, and the caller falls back to the
                // untransformed extract.
                try
                {
                    xslUtils.transform(modelExtractPath, m_strXSL, XSLextractPath);
                }
                catch (Exception)
                {
                    XSLextractPath = modelExtractPath;
                }

                // Released whether or not the transform succeeded; only a COM object has a count.
                if (System.Runtime.InteropServices.Marshal.IsComObject(xslUtils))
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(xslUtils);
            }

            return XSLextractPath;
        }

        /// <summary>
        /// Reshapes the loaded layout to fit the processed extract. ShowBom calls it after the data
        /// source is set and before section tokens are collected, so the token table holds the
        /// rewritten DataFields. Sections without controls are collapsed to height 0 for every
        /// template type; the group header changes below apply only to types other than kNormal.
        /// </summary>
        private void makeNecessaryTemplateAdjustmens()
        {
            for (int ii = 0; ii < rpt.Sections.Count; ii++)
            {
                if (0 == rpt.Sections[ii].Controls.Count)
                    rpt.Sections[ii].Height = 0;
            }

            if (m_nTemplateType == eTemplateType.kNormal)
                return;

            // With no assembly level in the data and more than one GroupHeader, the second
            // GroupHeader is removed, then the first GroupHeader2 found from that index on. After
            // RemoveAt, indexToremove already points at the section that followed the removed
            // header, which is where that search starts.
            if (!BomModelExtractRepr.isAssemblyLevelPresent())
            {
                int assembliesSectionCounter = 0;
                for (int ii = 0; ii < rpt.Sections.Count; ii++)
                {
                    if (rpt.Sections[ii].Type == SectionType.GroupHeader)
                        ++(assembliesSectionCounter);
                }

                if (assembliesSectionCounter > 1)
                {
                    bool bFirstAssemblyFound = false;
                    int indexToremove = 0;
                    for (indexToremove = 0; indexToremove < rpt.Sections.Count; indexToremove++)
                    {
                        if (rpt.Sections[indexToremove].Type == SectionType.GroupHeader)
                        {
                            if (bFirstAssemblyFound)
                            {
                                rpt.Sections.RemoveAt(indexToremove);
                                break;
                            }
                            else
                                bFirstAssemblyFound = true;
                        }
                    }

                    // remove main part header
                    for (int ii = indexToremove; ii < rpt.Sections.Count; ii++)
                    {
                        if (rpt.Sections[ii].Type == SectionType.GroupHeader2)
                        {
                            rpt.Sections.RemoveAt(ii);
                            break;
                        }
                    }
                }
            }

            // if there's only one assembly in list there's no reason to show two field
            int iIndexOfAssembly = -1;
            // Group headers are counted again after any removal, and iIndexOfAssembly keeps the
            // first one.
            int iSectionCount = 0;
            for (int ii = 0; ii < rpt.Sections.Count; ii++)
            {
                if (rpt.Sections[ii].Type == SectionType.GroupHeader)
                {
                    iSectionCount++;
                    if (iIndexOfAssembly == -1)
                        iIndexOfAssembly = ii;
                }
            }

            // With several group headers and an assembly level present, the first header is bound
            // three levels up to MAssembly. Each relative control field not yet two levels up
            // gains "../../", so "../IName" becomes "../../../IName"; fields without ".." stay as
            // they are.
            if (iSectionCount > 1 && iIndexOfAssembly >= 0)
            {
                GroupHeader header = (GroupHeader)rpt.Sections[iIndexOfAssembly];
                if (header.DataField != null && BomModelExtractRepr.isAssemblyLevelPresent() == true)
                {
                    header.DataField = "../../../MAssembly";
                    foreach (ARControl control in rpt.Sections[iIndexOfAssembly].Controls)
                    {
                        string strDataField = control.DataField;
                        if (strDataField != null && -1 == strDataField.IndexOf("../../") && -1 != strDataField.IndexOf(".."))
                            control.DataField = "../../" + control.DataField;
                    }
                }
            }

            // With a single group header, the header is rebound to "../MGroup". Any field
            // containing "../../../" in it or in a GroupHeader2 section loses its first six
            // characters, so "../../../MName" becomes "../MName"; this cut assumes the field
            // starts with that prefix.
            if (iSectionCount == 1 && iIndexOfAssembly >= 0)
            {
                GroupHeader header = (GroupHeader)rpt.Sections[iIndexOfAssembly];
                if (header.DataField != null)
                {
                    header.DataField = "../MGroup";

                    foreach (ARControl control in rpt.Sections[iIndexOfAssembly].Controls)
                    {
                        string strDataField = control.DataField;
                        if (strDataField != null && -1 != strDataField.IndexOf("../../../"))
                            control.DataField = control.DataField.Substring(6);
                    }
                }

                for (int ii = 0; ii < rpt.Sections.Count; ii++)
                {
                    if (rpt.Sections[ii].Type == SectionType.GroupHeader2)
                    {
                        foreach (ARControl control in rpt.Sections[ii].Controls)
                        {
                            string strDataField = control.DataField;
                            if (strDataField != null && -1 != strDataField.IndexOf("../../../"))
                                control.DataField = control.DataField.Substring(6);
                        }
                    }
                }
            }

            // For derived-document object lists only the first Detail section is checked, and
            // there "../DDrawingNumber" is rebound to read from the record itself instead of its
            // parent.
            if (eTemplateType.kDerivedDocumentsObjectsList == m_nTemplateType)
            {
                for (int ii = 0; ii < rpt.Sections.Count; ++ii)
                {
                    if (rpt.Sections[ii].Type == SectionType.Detail)
                    {
                        for (int jj = 0; jj < rpt.Sections[ii].Controls.Count; ++jj)
                        {
                            var control = rpt.Sections[ii].Controls[jj];
                            if (control.DataField == "../DDrawingNumber")
                            {
                                control.DataField = "DDrawingNumber";
                            }
                        }

                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Runs one full cycle: resolve the extract path, reload the layout, read mappings, process
        /// the extract, then either handle DSTV output or run and export the section report, and
        /// finally collect used tokens. Extracts are looked up under
        /// ModelDirectory\ModelName\Extracts. An option that matches no case leaves the path null;
        /// File.Exists is false for null, so ProcessModelExtract then does nothing.
        /// </summary>
        public void ShowBom(eModelExtractOptions _option, eOperation _operation)
        {
            string strUsedModelExtractPath = null;
            switch (_option)
            {
                case eModelExtractOptions.kUseFromDb:
                    string strExtractFileName = BomDbAccess.getModelExtractFileName(m_nModelExtractKey);
                    strUsedModelExtractPath = ModelDirectory + "\\" + ModelName + "\\Extracts\\" + strExtractFileName;
                    break;
                case eModelExtractOptions.kUseDetailDwg:
                    strUsedModelExtractPath = ModelDirectory + "\\" + ModelName + "\\Extracts\\DetailDwgExtract.xml";
                    break;
                case eModelExtractOptions.kUseExtractExample:
                    strUsedModelExtractPath = BomDbAccess.saveExtractExample();
                    break;
            }

            // A fresh update-request object per run, so selection and used-object entries from a
            // previous run are not carried over.
            m_UpdDerivedObject = new UpdReqDerivedObjectClass();
            // The stream is taken from the definition before the old report is disposed. It needs
            // a loaded definition, since cloning a null document throws.
            MemoryStream reportStream = ReportStream;
            rpt.Dispose();
            rpt = new SectionReport();

            try
            {
                using (var reader = XmlReader.Create(reportStream))
                {
                    // LoadLayout must succeed before readTemplate, which walks rpt.Sections. A
                    // SystemException here closes the stream and ends ShowBom without processing
                    // the extract or collecting tokens. readTemplate in turn must come before
                    // ProcessModelExtract, which takes the mappings it collects.
                    rpt.LoadLayout(reader);
                }
            }
            catch (SystemException)
            {
                reportStream.Close();
                return;
            }

            // first read template to set all the neccesary elements
            readTemplate();

            // read model extract 
            ProcessModelExtract(strUsedModelExtractPath);

            // DSTV templates never run the section report. kRdf writes the DSTV text next to
            // SavedFilePath, any other operation opens the viewer, and token collection uses
            // findAllDstvUsedTokens instead of findAllUsedTokens.
            if (IsDstvTemplate)
            {
                if (_operation == eOperation.kRdf)
                {
                    if (!String.IsNullOrEmpty(SavedFilePath))
                    {
                        // Every ".rdf" in the path is replaced by the template's extension, so
                        // "Out.rdf" with extension "abc" gives "Out.abc". A write error is shown
                        // in a message box, and processing continues.
                        string saveFile = SavedFilePath.Replace(".rdf", "." + m_DstvTemplate.Extension);
                        try
                        {
                            using (StreamWriter sw = new StreamWriter(saveFile))
                                sw.Write(m_strDstvResult);
                        }
                        catch (Exception e) { MessageBox.Show(e.Message); }
                    }
                }
                else
                {
                    // The viewer is modal; the path it reports as saved replaces SavedFilePath.
                    frmViewerForm viewerForm = new frmViewerForm(this);
                    viewerForm.ShowDialog();
                    m_SavedFilePath = viewerForm.SavedFileFullPath;
                }

                findAllDstvUsedTokens();
                return;
            }

            // Instantiate report viewer and display report
            double dScale = 10.00;
            // dScale starts at 10 and is recomputed only for kWmf; the WMF export writes its
            // integer part into each metafile comment.
            try
            {
                // The record pattern is decided from the processed extract, not from the
                // RecordsetPattern property.
                string strRecordSetPattern = "//item";
                if (BomModelExtractRepr.isTemplateStructured())
                    strRecordSetPattern = "//SItem";

                XMLDataSource ds = new XMLDataSource();
                // Records are read from the file at BomUtils.GetProcessXMLFullPath. Section_Format
                // and Formula_FetchData later reach the same data through rpt.DataSource and the
                // fetch sender.
                ds.FileURL = BomUtils.GetProcessXMLFullPath();
                ds.RecordsetPattern = strRecordSetPattern;
                rpt.DataSource = ds;
                // Adjustments come after the data source is set and before getTokens4EachSection,
                // so the token table records the rewritten DataFields. m_SectionTokens must exist
                // before Run, since Section_Format indexes it.
                makeNecessaryTemplateAdjustmens();
                getTokens4EachSection(ref rpt, out m_SectionTokens);
                rpt.Document.Printer.PrinterName = ""; // use default printer

                if (_operation == eOperation.kWmf)
                {
                    // The scale is 10 times 2.54 times the paper side that serves as page width:
                    // PaperHeight in landscape, PaperWidth otherwise. A width of 8.5 gives 215.9,
                    // which the export later truncates to 215.
                    if (rpt.PageSettings.Orientation == PageOrientation.Landscape)
                        dScale = 10.0 * 2.54 * ((double)rpt.PageSettings.PaperHeight);
                    else
                        dScale = 10.0 * 2.54 * ((double)rpt.PageSettings.PaperWidth);

                    // The page is then enlarged to a custom 100 by 100 size with a 10000 by 10000
                    // printer paper size, and the print width is set to 100 minus both side
                    // margins.
                    rpt.PageSettings.PaperKind = PaperKind.Custom;
                    rpt.Document.Printer.PaperSize = new PaperSize("VeryBigPageSize", 10000, 10000);
                    rpt.PageSettings.PaperHeight = 100;
                    rpt.PageSettings.PaperWidth = 100;
                    rpt.PrintWidth = 100 - rpt.PageSettings.Margins.Left - rpt.PageSettings.Margins.Right;
                }

                // Handlers are attached to the new rpt on every call, after all layout changes,
                // because AddEvents scans the final sections and controls for formulas and saw-cut
                // pictures.
                AddEvents();
                rpt.Run(false);
            }
            catch (Exception rt) 
            { 
                // Report-engine exceptions are shown to the user and end ShowBom without export or
                // token collection; any other exception propagates to the caller.
                if (Autodesk.AdvanceSteel.ReportControls.ExceptionChecker.IsReportException(rt))
                {
                    MessageBox.Show(rt.Message);
                    reportStream.Close();
                    return;
                }
                else
                    throw;
            }

            // Save the report to file system
            switch (_operation)
            {
                // Writes one metafile per report page. Old temporary files are deleted from index
                // 0 upward until the first index with no file, and new files take the page index
                // as their number. The hidden form only supplies a screen device context, used as
                // the reference for each Metafile, and it is released and disposed after the loop.
                case eOperation.kWmf:
                    {
                        Form frm = new Form();
                        Graphics g = frm.CreateGraphics();
                        IntPtr hdc = g.GetHdc();

                        for (int iWmf = 0; iWmf < 100; iWmf++)
                        {
                            string strTempWmfName = BomUtils.GetGrWmfTempFullPath(iWmf);
                            if (!File.Exists(strTempWmfName))
                                break;

                            File.Delete(strTempWmfName);
                        }

                        for (int iPage = 0; iPage < rpt.Document.Pages.Count; iPage++)
                        {
                            Metafile grWmf = new Metafile(BomUtils.GetGrWmfTempFullPath(iPage), hdc);
                            
                            Graphics gr = Graphics.FromImage(grWmf);
                            // Pages are drawn into a rectangle 1000 times the page size.
                            RectangleF p = new RectangleF(0, 0, rpt.Document.Pages[iPage].Width * 1000, rpt.Document.Pages[iPage].Height * 1000);

                            int iScale = (int)dScale;
                            string strScale = iScale.ToString();
                            // The integer scale is left-padded with zeros to four digits and
                            // prefixed with "GRTC", so 215 gives "GRTC0215"; a scale of five or
                            // more digits is used unpadded.
                            while (strScale.Length < 4)
                                strScale = strScale.Insert(0, "0");

                            strScale = strScale.Insert(0, "GRTC");
                            var cArray = strScale.ToCharArray();

                            // The comment is stored in the metafile as ASCII bytes. Each Graphics
                            // and Metafile is disposed before the next page.
                            byte[] data = new ASCIIEncoding().GetBytes(cArray);
                            gr.AddMetafileComment(data);

                            rpt.Document.Pages[iPage].Draw(gr, p);

                            gr.Dispose();
                            grWmf.Dispose();
                        }

                        g.ReleaseHdc(hdc);
                        g.Dispose();
                        frm.Dispose();
                    }
                    
                    break;

                case eOperation.kRdf:
                    // Nothing is saved when SavedFilePath is empty.
                    if(! String.IsNullOrEmpty(SavedFilePath))
                        rpt.Document.Save(SavedFilePath, RdfFormat.Binary);
                    break;

                case eOperation.kExcel:
                    // The export folder is ModelDirectory\<model name up to its first dot>\BOM\,
                    // so "Tower.v2" uses the folder "Tower".
                    string fileDir = m_strModelDirectory + "\\";
                    if (m_strModelName.IndexOf(".") > -1)
                        fileDir += m_strModelName.Substring(0, m_strModelName.IndexOf('.'));
                    else
                        fileDir += m_strModelName;
                    fileDir += "\\BOM\\";

                    string fileName ="XlsExport";
                    // Silent runs name the file after the template run name when that name is not
                    // blank; interactive runs use "XlsExport".
                    if (BomUtils.RunSilent && !String.IsNullOrWhiteSpace(m_strTemplateRunName))
                        fileName = m_strTemplateRunName;

                    string fullFilePath = fileDir + fileName + ".xls";

                    // In silent mode an existing file is deleted first so the same name can be
                    // reused. When the file is locked or open and deletion fails, the numbering
                    // below picks another name.
                    if (BomUtils.RunSilent && File.Exists(fullFilePath))
                    {
                        try
                        {
                            File.Delete(fullFilePath);
                        }
                        catch (UnauthorizedAccessException)
                        {
                            // This happens when the file is in use
                        }
                        catch (IOException)
                        {
                            // This happens when the file is open in another program
                        }
                    }

                    int iXlsKind = 0;
                    // Numbering starts after the plain name: with XlsExport.xls and XlsExport0.xls
                    // present, the file becomes XlsExport1.xls. After 1000 tries ShowBom returns
                    // without exporting, closing the stream or collecting tokens.
                    while (File.Exists(fullFilePath) && iXlsKind < 1000)
                        fullFilePath = fileDir + fileName + iXlsKind++.ToString() + ".xls";

                    if (iXlsKind == 1000)
                        return; // too many files already

                    try
                    {
                        using (XlsExport xlsExport = new XlsExport())
                        {
                            // The export runs with the number format held in
                            // BomUtils.m_OriginalNumberFormat. The copy taken here is set back as
                            // the thread culture afterwards, however the export ends.
                            CultureInfo currCulture = (CultureInfo)Thread.CurrentThread.CurrentCulture.Clone();

                            Thread.CurrentThread.CurrentCulture.NumberFormat = BomUtils.m_OriginalNumberFormat;
                            try
                            {
                                xlsExport.Export(rpt.Document, fullFilePath);
                            }
                            finally
                            {
                                Thread.CurrentThread.CurrentCulture = currCulture;
                            }
                        }

                        // Interactive runs report the full path using two localized GUI strings.
                        if (!BomUtils.RunSilent)
                        {
                            string success_tx = AstCrtlDb.Instance.readGUI_PRP(27111);

                            //File dir
                            string dir_tx = AstCrtlDb.Instance.readGUI_PRP(27099);
                            MessageBox.Show(success_tx + " " + fullFilePath, dir_tx, MessageBoxButtons.OK);
                        }
                    }
                    catch
                    {
                        // Any exception from the export or from the success message lands here and
                        // gives the same message naming the file.
                        MessageBox.Show(fullFilePath + " is already open !", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    break;

                case eOperation.kHtml:
                    string htmlDir = m_strModelDirectory + "\\";

                    if (m_strModelName.IndexOf(".") > -1)
                        htmlDir += m_strModelName.Substring(0, m_strModelName.IndexOf('.'));
                    else
                        htmlDir += m_strModelName;

                    htmlDir += "\\BOM\\";

                    // HTML numbering starts at 1 and takes the first free name: HtmlExport1.html,
                    // HtmlExport2.html and so on. With names 1 to 999 all taken, ShowBom returns
                    // without exporting.
                    string htmlFile = htmlDir + "HtmlExport";
                    int iHtmlNumber = 0;
                    for (iHtmlNumber = 1; iHtmlNumber < 1000; iHtmlNumber++)
                    {
                        htmlFile = htmlDir + "HtmlExport" + iHtmlNumber.ToString() + ".html";
                        if (!File.Exists(htmlFile))
                            break;
                    }

                    if (iHtmlNumber == 1000)
                        return; // too many files already

                    HtmlExport htmlExport = new HtmlExport();
                    htmlExport.Export(rpt.Document, htmlFile);

                    break;
                case eOperation.kTxt:
                    string txtDir = m_strModelDirectory + "\\";

                    if (m_strModelName.IndexOf(".") > -1)
                        txtDir += m_strModelName.Substring(0, m_strModelName.IndexOf('.'));
                    else
                        txtDir += m_strModelName;

                    txtDir += "\\BOM\\";

                    // Text exports are named by template key and a counter from 1, so key 12 with
                    // TextExport_12_1.txt present gives TextExport_12_2.txt. As for HTML, 999
                    // taken names end ShowBom.
                    string txtFile = txtDir + "TextExport_" + TemplateKey;
                    int number;
                    for (number = 1; number < 1000; number++)
                    {
                        txtFile = txtDir + "TextExport_" + TemplateKey + "_" + number + ".txt";
                        if (!File.Exists(txtFile))
                            break;
                    }

                    if (number == 1000)
                        return;

                    TextExport txtExport = new TextExport();
                    txtExport.Export(rpt.Document, txtFile);
                    break;

                default:
                    {
                        // Operations without their own export case open the modal viewer and
                        // record the path it saved to.
                        frmViewerForm viewerForm = new frmViewerForm(this);
                        viewerForm.ShowDialog();
                        m_SavedFilePath = viewerForm.SavedFileFullPath;
                    }
                    break;
            }

            // Tokens are collected after the run because Section_Format fills m_UpdReqObjData
            // while the report formats its sections.
            reportStream.Close();

            findAllUsedTokens(ref m_LogicGroupTop);
        }
        // Performes all the required translations in the report definition file
        private void localizeTemplate()
        {
            // Replaces display text in the stored definition, for Control elements directly under
            // ActiveReportsLayout/Sections/Section. A field's Text or a label's Caption is
            // replaced with the result of BomUtils.ReplacePrompts on the control's Tag when that
            // call returns more than zero. Drawing-issue-date fields then go to
            // BomUtils.RenameDrawingIssueDate. Any exception silently ends the remaining passes
            // and keeps changes already made; DSTV and invalid definitions are left untouched.
            if (IsDstvTemplate || !isValid)
                return;

            try
            {
                // 1. localize textboxes
                XmlNodeList nodeList = m_ReportDefinitionXml.SelectNodes("ActiveReportsLayout/Sections/Section/Control[@Type=\"AR.Field\" and @Tag and @Text]");
                string strOut;
                foreach (XmlNode childNode in nodeList)
                {
                    XmlAttribute attrTag = BomUtils.FindAttributeByName(childNode.Attributes, "Tag");
                    XmlAttribute attrText = BomUtils.FindAttributeByName(childNode.Attributes, "Text");

                    if (BomUtils.ReplacePrompts(attrTag.Value, out strOut) > 0)
                        attrText.Value = strOut;
                }

                // 2. localize labels
                nodeList = m_ReportDefinitionXml.SelectNodes("ActiveReportsLayout/Sections/Section/Control[@Type=\"AR.Label\" and @Tag and @Caption]");
                foreach (XmlNode childNode in nodeList)
                {
                    XmlAttribute attrTag = BomUtils.FindAttributeByName(childNode.Attributes, "Tag");
                    XmlAttribute attrText = BomUtils.FindAttributeByName(childNode.Attributes, "Caption");

                    if (BomUtils.ReplacePrompts(attrTag.Value, out strOut) > 0)
                        attrText.Value = strOut;
                }

                // 3. drawingIssue Date
                nodeList = m_ReportDefinitionXml.SelectNodes("ActiveReportsLayout/Sections/Section/Control[@Type=\"AR.Field\" and @Text and contains(@DataField,\"DrawingIssueDate\")]");
                foreach (XmlNode childNode in nodeList)
                {
                    XmlAttribute attrText = BomUtils.FindAttributeByName(childNode.Attributes, "Text");

                    BomUtils.RenameDrawingIssueDate(ref attrText);
                }
            }
            catch (Exception) {
            }
        }

        // Scale report use in wmf export
        private void ReportStartFnc(object sender, EventArgs eArgs)
        {
            // AddEvents attaches this for every run, not only for WMF export. In landscape it
            // swaps PaperWidth and PaperHeight; in portrait it sets PrintWidth to the paper width
            // minus both side margins.
            if (rpt.PageSettings.Orientation == PageOrientation.Landscape)
            {
                float temp = rpt.PageSettings.PaperWidth;
                rpt.PageSettings.PaperWidth = rpt.PageSettings.PaperHeight;
                rpt.PageSettings.PaperHeight = temp;
            }
            else
                rpt.PrintWidth = rpt.PageSettings.PaperWidth - (rpt.PageSettings.Margins.Left + rpt.PageSettings.Margins.Right);
        }

        public void EditUnits()
        {
            // The dialog edits the UnitsManager in place, so changes apply to this instance even
            // for a read-only template. They are written into the ReportType node of the in-memory
            // document only when the template is editable.
            UnitsDialog unitsDialog = new UnitsDialog(m_BomUnits.UnitsManager);
            unitsDialog.ShowDialog();
            if (!IsReadOnly)
            {
                XmlNode Node = ReportTypeNode;
                m_BomUnits.writeUnits(Node);
            }
        }

        public void readTemplate()
        {
            // Collects template mappings from control DataFields into m_TemplateMappings. It does
            // nothing for invalid or DSTV templates and needs the layout already loaded in rpt. A
            // field is found by "XXX" in any letter case; the text from that point on is taken and
            // upper-case "XXX" is replaced by "#", so "../IXXXColor" yields "#Color". The entry is
            // kept only if TemplateMapping.FindMappingValue returns text for it and that value is
            // not already stored.
            if (!isValid)
                return;

            if (IsDstvTemplate)
                return;

            // extract all the mappings
            int iNoSections = rpt.Sections.Count;
            int iNoMappings = 0;

            iNoSections = rpt.Sections.Count;
            for (int iSect = 0; iSect < iNoSections; iSect++)
            {
                for (int iCtrl = 0; iCtrl < rpt.Sections[iSect].Controls.Count; iCtrl++)
                {
                    ARControl ctrl = rpt.Sections[iSect].Controls[iCtrl];
                    if (ctrl.DataField != null)
                    {
                        int iPosMapping = ctrl.DataField.IndexOf("XXX", StringComparison.InvariantCultureIgnoreCase);
                        if (iPosMapping != -1)
                        {
                            string mapping = ctrl.DataField.Substring(iPosMapping);
                            mapping = mapping.Replace("XXX", "#");

                            if (TemplateMapping.FindMappingValue(mapping, 0).Length > 0)
                            {
                                if (false == m_TemplateMappings.ContainsValue(mapping))
                                {
                                    m_TemplateMappings.Add(iNoMappings.ToString(), mapping);
                                    iNoMappings++;
                                }
                            }
                        }
                    }
                }
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Disposes the report once and tells the garbage collector not to run the finalizer.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The finalizer passes false, so rpt is disposed only from an explicit Dispose call, and
        /// calls after the first do nothing.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                    rpt.Dispose();
            }

            disposed = true;
        }

        ~BomTemplate()
        {
            Dispose(false);
        }
        #endregion

        /// <summary>
        /// Returns the update-request object of the latest ShowBom, with its selection ids and used
        /// objects.
        /// </summary>
        public UpdReqDerivedObject UpdDerivedObject()
        {
            return m_UpdDerivedObject;
        }

        /// <summary>
        /// Turns the ids and DataFields recorded during formatting into used-object entries on
        /// m_UpdDerivedObject. getObjectsInfo first maps each id in the group tree to its main part
        /// and quantity flag. For most assembly lists, parts are then folded into their main part;
        /// token strings are normalized; and each recorded id is translated through getUpdReqToken
        /// into tokens for itself and its main part. Returns false only when the group tree is
        /// null, and then no recorded id matches and no entries are added.
        /// </summary>
        public bool findAllUsedTokens(ref BomLogicGroupTop LogicGroupTop)
        {
            bool bRetVal = true;
            Dictionary<string, UpdReqUsedObjData> dictDetailData = new Dictionary<string, UpdReqUsedObjData>();
            // find objects used on this document

            Dictionary<string, UpdReqUsedObjData> objsInfo = new Dictionary<string, UpdReqUsedObjData>();
            BomLogicGroup LogicGroup = LogicGroupTop;

            bRetVal = bRetVal && getObjectsInfo(ref LogicGroup, ref objsInfo);
            // Folding applies to assembly lists other than compound-beam and general-parts lists.
            // A recorded part whose main part differs from it takes the main part's id, unless the
            // main part had its own entry before folding. lstAttMPsIds marks main parts already
            // reached by folding, so later parts of the same main part are folded too. Without a
            // main-part level, the part keeps its id and its info entry becomes its own main part.
            if (isAssemblyList && m_nTemplateType != eTemplateType.kCompoundBeamsList && m_nTemplateType != eTemplateType.kGeneralPartsList)
            {
                ArrayList lstAttMPsIds = new ArrayList();
                foreach (UpdReqUsedObjData objData in m_UpdReqObjData)
                {
                    UpdReqUsedObjData objInfoData;
                    if (objsInfo.TryGetValue(objData.id, out objInfoData))
                    {
                        bool bMatchingMPId = (false == String.IsNullOrEmpty(objInfoData.MainPartId));
                        if (!BomModelExtractRepr.isMainPartLevelPresent())
                            bMatchingMPId = true;
                        if (objData.id != objInfoData.MainPartId && bMatchingMPId)
                        {
                            bool bSymbolExists = false;
                            bool bSymbolIsContained = (lstAttMPsIds.Contains(objInfoData.MainPartId));

                            if (!bSymbolIsContained)
                            {
                                // look if main part firstly included
                                for (int ii = 0; ii < m_UpdReqObjData.Count; ii++)
                                {
                                    if (objInfoData.MainPartId == m_UpdReqObjData[ii].id)
                                    {
                                        bSymbolExists = true;
                                        break;
                                    }
                                }
                            }

                            if (!bSymbolExists)
                            {
                                if (!BomModelExtractRepr.isMainPartLevelPresent())
                                    objInfoData.MainPartId = objData.id;
                                lstAttMPsIds.Add(objInfoData.MainPartId);

                                objData.id = objInfoData.MainPartId;
                            }
                        }
                    }
                }
            }


            // Normalizes tokens and spreads header tokens to every recorded id, adding the
            // attached parts of assembly lists, before they are translated below.
            processTokensFromUpdReqObjData();

            // The template key and location identify the source template on the update-request
            // object.
            m_UpdDerivedObject.TemplateKey = TemplateKey;
            m_UpdDerivedObject.TemplateLocation = (int)Location;

            bool bMainObjEqual = false;

            // Each recorded id found in objsInfo adds tokens to its own entry and, through
            // lstTokensForMainPart, to its main part's entry. Entries are looked up in
            // dictDetailData first, so a second record for an id merges into the stored object. A
            // new entry is stored only when it ends up with tokens or a geometry flag.
            foreach (var objData in m_UpdReqObjData)
            {
                UpdReqUsedObjData objInfoData;
                if (objsInfo.TryGetValue(objData.id, out objInfoData))
                {
                    bool bSymbolExists = true;

                    bool bMainPartExists = true;
                    UpdReqUsedObjData detailObjData;
                    if (!dictDetailData.TryGetValue(objData.id, out detailObjData))
                    {
                        detailObjData = new UpdReqUsedObjData();
                        bSymbolExists = false;
                    }
                    // check for main part data
                    UpdReqUsedObjData detailObjMPData;
                    if (!dictDetailData.TryGetValue(objInfoData.MainPartId, out detailObjMPData))
                    {
                        detailObjMPData = new UpdReqUsedObjData();
                        bMainPartExists = false;
                    }
                    // When the record is its own main part, getUpdReqToken puts main-element
                    // tokens into its own list, and the separate main-part entry is not stored.
                    bMainObjEqual = (objData.id == objInfoData.MainPartId);

                    bool bHasGeometryTokens = false;
                    bool bMainPartHasGeometryTokens = false;
                    for (int ii = 0; ii < objData.tokens.Count; ii++)
                    {
                        ArrayList lstTokensForMainPart = new ArrayList();

                        ArrayList tokens = getUpdReqToken((string)objData.tokens[ii], bMainObjEqual, objInfoData.m_bQuantityIsUsedAsSPQuantInModel, lstTokensForMainPart,
                                                            ref bHasGeometryTokens, ref bMainPartHasGeometryTokens);

                        //adding the tokens
                        for (int kk = 0; kk < tokens.Count; kk++)
                        {
                            if (!detailObjData.tokens.Contains((string)tokens[kk]))
                                detailObjData.tokens.Add((string)tokens[kk]);
                        }
                        for (int kk = 0; kk < lstTokensForMainPart.Count; kk++)
                        {
                            if (!detailObjMPData.tokens.Contains((string)lstTokensForMainPart[kk]))
                                detailObjMPData.tokens.Add((string)lstTokensForMainPart[kk]);
                        }

                        if (bHasGeometryTokens)
                            detailObjData.m_bHasGeometryTokens = bHasGeometryTokens;
                        if (bMainPartHasGeometryTokens)
                            detailObjMPData.m_bHasGeometryTokens = bMainPartHasGeometryTokens;
                    }

                    // Lot quantity tokens are completed on both entries before they are stored.
                    addNeccessaryLotTokens(detailObjData);
                    addNeccessaryLotTokens(detailObjMPData);

                    if (!bSymbolExists && !String.IsNullOrEmpty(objData.id)) // main items of the assembly (SPs)
                    {
                        if (detailObjData.tokens.Count != 0 || detailObjData.m_bHasGeometryTokens)
                            dictDetailData.Add(objData.id, detailObjData);
                    }
                    if (!bMainPartExists && !bMainObjEqual && !String.IsNullOrEmpty(objInfoData.MainPartId))    // main piece (MP)
                    {
                        if (detailObjMPData.tokens.Count != 0 || detailObjMPData.m_bHasGeometryTokens)
                            dictDetailData.Add(objInfoData.MainPartId, detailObjMPData);
                    }
                }
            }

            // Each stored entry becomes one COM used-object carrying its id, its geometry flag as
            // 1 or 0, and its tokens in insertion order.
            foreach (KeyValuePair<string, UpdReqUsedObjData> keyValuePair in dictDetailData)
            {
                UpdReqUsedObjData detailObjData = keyValuePair.Value;

                UpdReqUsedObj objUsed = new UpdReqUsedObjClass();
                objUsed.ObjectId = keyValuePair.Key;
                if (detailObjData.m_bHasGeometryTokens)
                    objUsed.HasGeometryTokens = 1;
                else
                    objUsed.HasGeometryTokens = 0;

                foreach (string strMatch in detailObjData.tokens)
                {
                    objUsed.addToken(strMatch);
                }
                m_UpdDerivedObject.AddUsedObj(objUsed);
            }

            return bRetVal;
        }

        /// <summary>
        /// Does for DSTV runs what the second half of findAllUsedTokens does, but reads objects
        /// from BomUpdReqUsedObjDataTracker instead of m_UpdReqObjData, with no folding or token
        /// normalization. The header tokens are appended to each tracked object's own list, which
        /// changes the tracker's data. ProcessModelExtract resets the trackers before each DSTV
        /// write, and duplicates are dropped when tokens are copied into the detail entries.
        /// </summary>
        public void findAllDstvUsedTokens()
        {
            Dictionary<string, UpdReqUsedObjData> dictDetailData = new Dictionary<string, UpdReqUsedObjData>();

            bool bMainObjEqual = false;
            foreach (var objInfo in BomUpdReqUsedObjDataTracker.m_ObjsInfo.Values)
            {
                objInfo.tokens.AddRange(BomUpdReqUsedObjDataTracker.m_UsedHeaderTokens);

                bool bSymbolExists = true;

                bool bMainPartExists = true;
                UpdReqUsedObjData detailObjData;
                if (!dictDetailData.TryGetValue(objInfo.id, out detailObjData))
                {
                    detailObjData = new UpdReqUsedObjData();
                    bSymbolExists = false;
                }
                // check for main part data
                UpdReqUsedObjData detailObjMPData;
                if (!dictDetailData.TryGetValue(objInfo.MainPartId, out detailObjMPData))
                {
                    detailObjMPData = new UpdReqUsedObjData();
                    bMainPartExists = false;
                }
                // Same merge rules as in findAllUsedTokens: tokens for the object itself, tokens
                // for its main part, and storage only for entries that have tokens or a geometry
                // flag.
                bMainObjEqual = (objInfo.id == objInfo.MainPartId);

                bool bHasGeometryTokens = false;
                bool bMainPartHasGeometryTokens = false;
                for (int ii = 0; ii < objInfo.tokens.Count; ii++)
                {
                    ArrayList lstTokensForMainPart = new ArrayList();

                    //tokens for either SP or MP
                    ArrayList tokens = getUpdReqToken((string)objInfo.tokens[ii], bMainObjEqual, objInfo.m_bQuantityIsUsedAsSPQuantInModel, lstTokensForMainPart,
                                                        ref bHasGeometryTokens, ref bMainPartHasGeometryTokens);

                    //adding the tokens
                    for (int kk = 0; kk < tokens.Count; kk++)
                    {
                        if (!detailObjData.tokens.Contains((string)tokens[kk]))
                            detailObjData.tokens.Add((string)tokens[kk]);
                    }
                    for (int kk = 0; kk < lstTokensForMainPart.Count; kk++)
                    {
                        if (!detailObjMPData.tokens.Contains((string)lstTokensForMainPart[kk]))
                            detailObjMPData.tokens.Add((string)lstTokensForMainPart[kk]);
                    }

                    if (bHasGeometryTokens)
                        detailObjData.m_bHasGeometryTokens = bHasGeometryTokens;
                    if (bMainPartHasGeometryTokens)
                        detailObjMPData.m_bHasGeometryTokens = bMainPartHasGeometryTokens;
                }

                addNeccessaryLotTokens(detailObjData);
                addNeccessaryLotTokens(detailObjMPData);

                if (!bSymbolExists && !String.IsNullOrEmpty(objInfo.id)) // main items of the assembly (SPs)
                {
                    if (detailObjData.tokens.Count != 0 || detailObjData.m_bHasGeometryTokens)
                        dictDetailData.Add(objInfo.id, detailObjData);
                }
                if (!bMainPartExists && !bMainObjEqual && !String.IsNullOrEmpty(objInfo.MainPartId))    // main piece (MP)
                {
                    if (detailObjMPData.tokens.Count != 0 || detailObjMPData.m_bHasGeometryTokens)
                        dictDetailData.Add(objInfo.MainPartId, detailObjMPData);
                }
            }

            foreach (KeyValuePair<string, UpdReqUsedObjData> keyValuePair in dictDetailData)
            {
                UpdReqUsedObjData detailObjData = keyValuePair.Value;

                UpdReqUsedObj objUsed = new UpdReqUsedObjClass();
                objUsed.ObjectId = keyValuePair.Key;
                if (detailObjData.m_bHasGeometryTokens)
                    objUsed.HasGeometryTokens = 1;
                else
                    objUsed.HasGeometryTokens = 0;

                foreach (string strMatch in detailObjData.tokens)
                {
                    objUsed.addToken(strMatch);
                }
                m_UpdDerivedObject.AddUsedObj(objUsed);
            }
        }

        /// <summary>
        /// When a token list holds kLot, each model quantity token present gets its lot
        /// counterpart, so [kLot, kSPQuantInModel] becomes [kLot, kSPQuantInModel, kSPQuantInLot].
        /// Lists without kLot are left as they are, and no token is added twice.
        /// </summary>
        private static void addNeccessaryLotTokens(UpdReqUsedObjData objInfo)
        {
            if (objInfo.tokens.Contains("kLot"))
            {
                if (objInfo.tokens.Contains("kSPQuantInModel"))
                {
                    if (!objInfo.tokens.Contains("kSPQuantInLot"))
                        objInfo.tokens.Add("kSPQuantInLot");
                }
                if (objInfo.tokens.Contains("kMPQuantInModel"))
                {
                    if (!objInfo.tokens.Contains("kMPQuantInLot"))
                        objInfo.tokens.Add("kMPQuantInLot");
                }
            }
        }

        /// <summary>
        /// For assembly lists, gives every attached part of every main part in BomModelExtractRepr
        /// an entry in m_UpdReqObjData, creating one if needed. It sets the entry's main part to
        /// the main part's BasePart and adds each header token the entry lacks. Existing entries
        /// have their MainPartId overwritten, and main parts with a null attached-parts list are
        /// skipped.
        /// </summary>
        private void addTokensForItemsInAssembly(ArrayList generalTokens)
        {
            // Get the list of tokens for each SP, add it if not already there

            int iIndex = -1;
            if (isAssemblyList)
            {
                foreach (BomMainPart mp in BomModelExtractRepr.MainParts)
                {
                    if (mp.m_strAttachedPartsIDs != null)
                    {
                        foreach (string spId in mp.m_strAttachedPartsIDs)
                        {
                            iIndex = -1;
                            for (int ii = 0; ii < m_UpdReqObjData.Count; ii++)
                            {
                                if (m_UpdReqObjData[ii].id == spId)
                                {
                                    iIndex = ii;
                                    break;
                                }
                            }
                            if (iIndex == -1)
                            {
                                m_UpdReqObjData.Add(new UpdReqUsedObjData());
                                iIndex = m_UpdReqObjData.Count - 1;
                            }
                            m_UpdReqObjData[iIndex].id = spId;
                            m_UpdReqObjData[iIndex].MainPartId = mp.BasePart;

                            for (int ii = 0; ii < generalTokens.Count; ii++)
                            {
                                if (!m_UpdReqObjData[iIndex].tokens.Contains(generalTokens[ii]))
                                    m_UpdReqObjData[iIndex].tokens.Add(generalTokens[ii]);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds one list per section: the section name first, then the DataField of every control
        /// whose text starts with "_ " and ends with " _". A box showing "_ IName _" and bound to
        /// "../IName" adds "../IName". Returns true when at least one such control exists. Controls
        /// for which the TextBox conversion yields null are skipped.
        /// </summary>
        public static bool getTokens4EachSection(ref SectionReport report, out ArrayList[] sectionTokens)
        {
            bool bRetVal = false;

            int iNumSections = report.Sections.Count;
            sectionTokens = new ArrayList[iNumSections];

            for (int ctrlIdx = 0; ctrlIdx < iNumSections; ctrlIdx++) // AR original
            {
                sectionTokens[ctrlIdx] = new ArrayList();
                sectionTokens[ctrlIdx].Add(report.Sections[ctrlIdx].Name);
                for (int ii = 0; ii < report.Sections[ctrlIdx].Controls.Count; ii++)
                {
                    ARControl rptControl = report.Sections[ctrlIdx].Controls[ii];
                    TextBox txtCtrl = (TextBox)rptControl;
                    if (txtCtrl != null) // AR original
                    {
                        string strText = txtCtrl.Text;
                        string strTemplTokMark = "_ ";
                        if (!String.IsNullOrEmpty(strText) && strText.StartsWith(strTemplTokMark) && strText.EndsWith(" _"))
                        {
                            sectionTokens[ctrlIdx].Add(rptControl.DataField);
                            bRetVal = true;
                        }
                    }
                }
            }

            return bRetVal;
        }

        /// <summary>
        /// Returns the non-blank DataFields of a section's text controls in control order, without
        /// the section-name entry or the "_ ... _" text test that getTokens4EachSection applies.
        /// </summary>
        public static List<string> getTokensFromSection(Section section)
        {
            List<string> tokenForSection = new List<string>(section.Controls.Count);

            foreach (ARControl control in section.Controls)
            {
                var txtCtrl = (TextBox)control;
                if (txtCtrl != null && !String.IsNullOrWhiteSpace(txtCtrl.DataField))
                {
                    tokenForSection.Add(txtCtrl.DataField);
                }
            }

            return tokenForSection;
        }

        /// <summary>
        /// Walks the logical group tree depth first, items before subgroups, splitting each item's
        /// comma-separated UpdReqUsedIds. "12,15" gives two entries that share the item's
        /// MainPartId and quantity flag. When an id recurs, the first item that lists it wins.
        /// Returns false only for a null root; results of nested calls are not checked.
        /// </summary>
        public static bool getObjectsInfo(ref BomLogicGroup LogicGroupTop, ref Dictionary<string, UpdReqUsedObjData> objsInfo)
        {
            int i = 0;

            if (LogicGroupTop == null)
                return false;

            //Find all the objects used in the report

            ArrayList Items = LogicGroupTop.getItems();
            for (i = 0; i < Items.Count; i++)
            {
                BomItem item = ((BomLogicItem)Items[i]).getItem();
                string[] ids = item.UpdReqUsedIds.Split(',');

                foreach (string id in ids)
                {
                    UpdReqUsedObjData objData = new UpdReqUsedObjData();
                    objData.id = id;
                    objData.MainPartId = item.MainPartId;
                    objData.m_bQuantityIsUsedAsSPQuantInModel = item.m_bQuantityIsUsedAsSPQuantInModel;

                    if (!objsInfo.ContainsKey(id))
                    {
                        objsInfo.Add(id, objData);
                    }
                }
            }

            ArrayList Groups = LogicGroupTop.getGroups();
            for (i = 0; i < Groups.Count; i++)
            {
                BomLogicGroup group = (BomLogicGroup)Groups[i];
                getObjectsInfo(ref group, ref objsInfo);
            }

            return true;
        }

        // Section Format
        private void Section_Format(object sender, EventArgs eArgs)
        {
            // Runs as each section formats. It first redisplays numeric text boxes in the
            // template's units. Then, for the current record, it records which object ids appear
            // in this section and which token DataFields they show. Header and footer boxes whose
            // value differs from their initial text are skipped.
            Autodesk.AdvanceSteel.ReportControls.Section section = Section.TryCast(sender);

            foreach (ARControl rptControl in section.Controls)
            {
                ARControlWrapper ctrlW = new ARControlWrapper(rptControl);
                if (ctrlW.IsTextBoxControl
                    && !String.IsNullOrEmpty(ctrlW.DataField))
                {
                    if ((section.Type == SectionType.Header || section.Type == SectionType.Footer) && ctrlW.Value != ctrlW.InitialText)
                        continue;

                    Unit.eUnitType dataType = Unit.eUnitType.kNone;
                    
                    string strExpression = "";
                    // The unit is judged from a formula's expression when a formula matches the
                    // DataField, and otherwise from the DataField's last path segment, so
                    // "../../IWeight" is judged as "IWeight".
                    if (ctrlW.Role == eARControlRole.kFormula || ctrlW.Role == eARControlRole.kSummary)
                    {
                        var formula = m_Formulas.Find(item => item.DataField == ctrlW.DataField);
                        if (formula != null)
                            strExpression = formula.Expression;
                        else
                            strExpression = ctrlW.DataField;
                    }
                    else
                    {
                        strExpression = ctrlW.DataField;
                        int iIndex = strExpression.LastIndexOf('/');
                        if (iIndex > -1)
                            strExpression = strExpression.Remove(0, iIndex + 1);
                    }

                    dataType = BomUnits.evaluateExpressionUnit(strExpression);

                    // Only text that parses as a number in the current culture is reformatted.
                    if (dataType != Unit.eUnitType.kNone 
                        && !String.IsNullOrWhiteSpace(ctrlW.Text))
                    {
                        double dResult;
                        if (Double.TryParse(ctrlW.Text, out dResult))
                        {
                            var unit = m_BomUnits.getUnitOfType(dataType);
                            // ILength as a distance, and MX, ISysLength, IObjectTopLevel and
                            // IObjectBottomLevel of any unit type, are shown with cosmetic
                            // defaults switched on for this one call. The unit's previous setting
                            // is restored right after, so the change does not outlast this field.
                            bool bForceCosmeticDefaults = (dataType == Unit.eUnitType.kDistance && strExpression == "ILength")
                                || strExpression == "MX" || strExpression == "ISysLength" || strExpression == "IObjectTopLevel"
                                || strExpression == "IObjectBottomLevel";
                            bool bUseCosmeticDefaults = unit.UseCosmeticDefaults;
                            if (bForceCosmeticDefaults)
                                unit.UseCosmeticDefaults = bForceCosmeticDefaults;

                            ctrlW.setText(unit.GetDisplayString(dResult, m_BomUnits.TrimLastZeros, false, false));

                            if (bForceCosmeticDefaults)
                                unit.UseCosmeticDefaults = bUseCosmeticDefaults;
                        }
                    }
                }
            }

            // get used ids in detail
            XMLDataSource ds = rpt.DataSource;
            // Without a data source, or without a UpdReqUsedIds value in the current record, there
            // is nothing to record.
            if (ds == null)
                return;

            XmlNodeList ndUsedIds = ds.Field("UpdReqUsedIds", true) as XmlNodeList;
            if (ndUsedIds == null || ndUsedIds.Count == 0)
                return;

            // Only the token list whose first element names this section is used. In assembly
            // lists only the record's first id counts; in other lists every listed id gets the
            // section's tokens. Tokens are copied from index 1 on, skipping the section name, and
            // duplicates are ignored.
            for (int ii = 0; ii < m_SectionTokens.Length; ii++)
            {
                if ((string)m_SectionTokens[ii][0] ==
                    section.Name)
                {
                    char[] cToSplit = new char[1];
                    cToSplit[0] = ',';
                    string[] strIds = ndUsedIds.Item(0).InnerXml.Split(cToSplit);

                    int iCount = 1;
                    if (!isAssemblyList)
                        iCount = strIds.Length;

                    for (int jj = 0; jj < iCount; jj++)
                    {
                        int iIndex = -1;
                        for (int kk = 0; kk < m_UpdReqObjData.Count; kk++)
                        {
                            if (m_UpdReqObjData[kk].id == strIds[jj])
                            {
                                iIndex = kk;
                                break;
                            }
                        }
                        if (iIndex == -1)
                        {
                            m_UpdReqObjData.Add(new UpdReqUsedObjData());
                            iIndex = m_UpdReqObjData.Count - 1;
                        }
                        m_UpdReqObjData[iIndex].id = strIds[jj];

                        for (int kk = 1; kk < m_SectionTokens[ii].Count; kk++)
                        {
                            if (!m_UpdReqObjData[iIndex].tokens.Contains(m_SectionTokens[ii][kk]))
                                m_UpdReqObjData[iIndex].tokens.Add(m_SectionTokens[ii][kk]);
                        }
                    }
                }
            }
        }

        private void processTokensFromUpdReqObjData()
        {
            // Empty tokens are removed in place, with ii stepped back so the next token is not
            // skipped. A "//report/header/" prefix is cut, so "//report/header/Project" is stored
            // as "Project". Tokens that had that prefix or start with "../" count as header
            // tokens. They are then added to every recorded id and, through
            // addTokensForItemsInAssembly, to the attached parts of assembly lists.
            ArrayList headerTokens = new ArrayList();
            foreach (UpdReqUsedObjData objData in m_UpdReqObjData)
            {
                for (int ii = 0; ii < objData.tokens.Count; ii++)
                {
                    string strIndex = (string)objData.tokens[ii];
                    if (!String.IsNullOrEmpty(strIndex))
                    {
                        string strHeader = strIndex;
                        string strRemove = "//report/header/";
                        if (strIndex.StartsWith(strRemove))
                            strHeader = strIndex.Substring(strRemove.Length);  // for the header tokens
                        objData.tokens[ii] = strHeader;

                        if (IsNotTokenDetail(strIndex))
                            headerTokens.Add(strHeader);  // for the header tokens
                    }
                    else
                    {
                        objData.tokens.RemoveAt(ii);
                        ii--;
                    }
                }
            }

            // fill header tokens for every element
            foreach (string token in headerTokens)
            {
                foreach (UpdReqUsedObjData objData in m_UpdReqObjData)
                {
                    if (!objData.tokens.Contains(token))
                        objData.tokens.Add(token);
                }
            }

            addTokensForItemsInAssembly(headerTokens);
        }

        private static bool IsNotTokenDetail(string token)
        {
            // True for tokens that point above the record, starting with "../", or at the report
            // header. processTokensFromUpdReqObjData uses it to pick the tokens shared by every
            // object.
            bool bRetVal = false;
            // templates tokens
            if (token.StartsWith("../") || token.StartsWith("//report/header/"))
                bRetVal = true;

            return bRetVal;
        }

        /// <summary>
        /// Maps one DataField to update tokens. Path prefixes and percent signs are stripped first:
        /// "../../../MName" loses "../../" in the loop, leaving "../MName", then "../", giving
        /// "MName". Tokens for the current object go into the returned list; tokens for its main
        /// part go into tokensForMainElement unless bIsMainElement says the object is that main
        /// part. Geometry fields add no token and set one of the two ref flags. Unknown fields
        /// yield nothing.
        /// </summary>
        private ArrayList getUpdReqToken(string strDataField, bool bIsMainElement, bool bQuantityIsUsedAsSPQuantInModel,
                                            ArrayList tokensForMainElement, ref bool bHasGeometryTokens, ref bool bMainElementHasGeometryTokens)
        {
            ArrayList tokens = new ArrayList();

            while (strDataField.Contains("../../"))
                strDataField = strDataField.Replace("../../", "");
            strDataField = strDataField.Replace("../", "");
            strDataField = strDataField.Replace("%", "");

            switch (strDataField)
            {
                
                case "IJointName":
                    tokens.Add("kJointName");
                    break;
                case "IExternal1":
                case "IExternal2":
                case "IExternal3":
                case "IExternal4":
                case "IDStV":
                case "IName":
                    tokens.Add("kName");
                    break;
                // IQuantity maps to the quantity within the main part only when the item is not
                // flagged as a model quantity and a main-part level exists; otherwise it maps to
                // the model quantity.
                case "IQuantity":
                    if (!bQuantityIsUsedAsSPQuantInModel && BomModelExtractRepr.isMainPartLevelPresent())
                        tokens.Add("kSPQuantInMP");
                    else
                        tokens.Add("kSPQuantInModel");
                    break;
                case "INum":
                    tokens.Add("kSPNum");
                    break;
                case "IPreliminaryNum":
                    tokens.Add("kPreliminaryPNum");
                    break;
                case "IPNum":
                    tokens.Add("kPosNum");
                    break;
                case "IMaterial":
                    tokens.Add("kMaterial");
                    break;
                case "ICoatingOutside":  
                case "ICoatingInside":
                    tokens.Add("kItemNumber");
                    break;
                case "ICoating":
                    tokens.Add("kCoating");
                    break;
                // In assembly lists, unflagged items use the quantity within the main part.
                // Flagged items use a per-main-part count, kSPQuantInAllCurrMPs for general-parts
                // lists and kMP_SPPartsNr otherwise, which goes to the main part unless the object
                // is the main part. Other lists choose between main-part and model quantity by the
                // flag alone.
                case "IGlobalQuantity":
                    if (isAssemblyList)
                    {
                        if (!bQuantityIsUsedAsSPQuantInModel)
                            tokens.Add("kSPQuantInMP");
                        else if (m_nTemplateType == eTemplateType.kGeneralPartsList)
                        {
                            if (bIsMainElement)
                                tokens.Add("kSPQuantInAllCurrMPs");
                            else
                                tokensForMainElement.Add("kSPQuantInAllCurrMPs");
                        }
                        else
                        {
                            if (bIsMainElement)
                                tokens.Add("kMP_SPPartsNr");
                            else
                                tokensForMainElement.Add("kMP_SPPartsNr");
                        }

                    }
                    else
                    {
                        if (!bQuantityIsUsedAsSPQuantInModel)
                            tokens.Add("kSPQuantInMP");
                        else
                            tokens.Add("kSPQuantInModel");
                    }
                    break;
                case "ISet":
                    tokens.Add("kSet");
                    break;
                case "IStandard":
                    tokens.Add("kNorm");
                    break;
                case "ICommodity":
                    tokens.Add("kItemNumber");
                    break;
                case "IDenotation":
                    tokens.Add("kDenotation");
                    break;
                case "IAnnotation":
                    tokens.Add("kAnnot");
                    break;
                case "IRole":
                    tokens.Add("kRole");
                    break;
                // Main-part names go to the object itself for the main element and for the four
                // derived-document list types, and to the main part otherwise.
                case "MName":
                case "IMName":
                    if (bIsMainElement || m_nTemplateType == eTemplateType.kDerivedDocumentsList
                        || m_nTemplateType == eTemplateType.kDerivedDocumentsSectionsList
                        || m_nTemplateType == eTemplateType.kDerivedDocumentsStructuredList
                        || m_nTemplateType == eTemplateType.kDerivedDocumentsObjectsList)
                        tokens.Add("kName");
                    else
                        tokensForMainElement.Add("kName");
                    break;
                // Compound-beam lists number main parts with the single-part number token; other
                // types use kMPNum.
                case "IMNum":
                case "MNum":
                    if (m_nTemplateType == eTemplateType.kCompoundBeamsList)
                    {
                        if (bIsMainElement)
                            tokens.Add("kSPNum");
                        else
                            tokensForMainElement.Add("kSPNum");
                    }
                    else
                    {
                        if (bIsMainElement)
                            tokens.Add("kMPNum");
                        else
                            tokensForMainElement.Add("kMPNum");
                    }
                    break;
                case "IMQuantity":
                case "MQuantity":
                    if (bIsMainElement)
                        tokens.Add("kMPQuantInModel");
                    else
                        tokensForMainElement.Add("kMPQuantInModel");
                    break;
                case "MUnitAmount":
                case "IMUnitAmount":
                    if (isAssemblyList)
                        tokens.Add("kSPQuantInMP");
                    else
                    {
                        if (!bQuantityIsUsedAsSPQuantInModel)
                        {
                            if (bIsMainElement)
                                tokens.Add("kSPQuantInMP");
                            else
                                tokensForMainElement.Add("kSPQuantInMP");
                        }
                        else
                            tokens.Add("kSPQuantInModel");
                    }
                    break;
                case "MTotalAmount":
                case "IMTotalAmount":
                    if (!bQuantityIsUsedAsSPQuantInModel)
                    {
                        if (bIsMainElement)
                        {
                            tokens.Add("kSPQuantInMP");
                            tokens.Add("kMPQuantInModel");
                        }
                        else
                        {
                            tokensForMainElement.Add("kSPQuantInMP");
                            tokensForMainElement.Add("kMPQuantInModel");
                        }
                    }
                    else
                        tokens.Add("kSPQuantInModel");
                    break;
                case "IMAssembly":
                case "MAssembly":
                    if (bIsMainElement)
                        tokens.Add("kLot");
                    else
                        tokensForMainElement.Add("kLot");
                    break;
                
                case "IMAAmount":
                case "MAAmount":
                    if (!bQuantityIsUsedAsSPQuantInModel)
                    {
                        if (bIsMainElement)
                        {
                            tokens.Add("kSPQuantInMP");
                            tokens.Add("kMPQuantInModel");
                        }
                        else
                        {
                            tokensForMainElement.Add("kSPQuantInMP");
                            tokensForMainElement.Add("kMPQuantInModel");
                        }
                    }
                    else
                        tokens.Add("kSPQuantInModel");
                    break;
                case "MAMainAmount":
                case "IMAMainAmount":
                    if (!bQuantityIsUsedAsSPQuantInModel)
                    {
                        if (bIsMainElement)
                        {
                            tokens.Add("kMPQuantInModel");
                        }
                        else
                        {
                            tokensForMainElement.Add("kMPQuantInModel");
                        }
                    }
                    else
                        tokens.Add("kSPQuantInModel");
                    break;                
                case "MNote":
                case "IMNote":
                    if (bIsMainElement)
                        tokens.Add("kNote");
                    else
                        tokensForMainElement.Add("kNote");
                    break;
                case "IMAttachedParts":
                case "MAttachedParts":
                    if (bIsMainElement)
                        tokens.Add("kMPGroupSPs");
                    else
                        tokensForMainElement.Add("kMPGroupSPs");
                    break;
                case "IMainPartNum":
                    if (bIsMainElement)
                        tokens.Add("kMPNum");
                    else
                        tokensForMainElement.Add("kMPNum");
                    break;
                case "IElementID":
                    tokens.Add("kElemId");
                    break;
                case "IUserAttr1":
                case "IUserAttr2":
                case "IUserAttr3":
                case "IUserAttr4":
                case "IUserAttr5":
                case "IUserAttr6":
                case "IUserAttr7":
                case "IUserAttr8":
                case "IUserAttr9":
                case "IUserAttr10":
                    tokens.Add("kUserAttr");
                    break;
                // CUT LIST THINGS
                case "Amount":
                    if (isAssemblyList)
                        tokens.Add("kSPQuantInMP");
                    else
                        tokens.Add("kSPQuantInModel");
                    break;
                case "MainAmount":
                    if (bIsMainElement)
                        tokens.Add("kMPQuantInModel");
                    else
                        tokensForMainElement.Add("kMPQuantInModel");
                    break;
                // This field adds kMPNum to both lists whatever bIsMainElement is.
                case "IMNumConnOnSite":
                    tokens.Add("kMPNum");
                    tokensForMainElement.Add("kMPNum");
                    break;

                // geometrical Bools
                case "ISawLength":
                case "ISysLength":
                case "SSawLength":
                case "SArea":
                case "IDiameter":
                case "IExactPaintArea":
                case "IContourLength":
                case "IContour":
                case "IAngleX1":
                case "IAngleX2":
                case "IAngleY1":
                case "IAngleY2":
                case "ITotalPaint":
                case "IPaintMetre":
                case "IWidth":
                case "IThick":
                case "IPaint":
                case "IArea1":
                case "IExactWeight":
                case "ITotalWeight":
                case "IWeightMetre":
                case "IGlobalPaint":
                case "IGlobalWeight":
                case "IBevelledNote":
                case "ILength":
                case "SLength":
                case "IWeight":
                case "IRadius":
                case "IB":
                case "IC":
                case "ID":
                case "IE":
                case "IGlobalExactWeight":
                    // These geometry fields mark the object as depending on geometry without
                    // adding any token.
                    bHasGeometryTokens = true;
                    break;
                // geometrical Bools Main Element:
                case "MUnitPaint":
                case "MAWeight":
                case "MTotalPaint":
                case "MUnitWeight":
                case "MTotalWeight":
                case "MAExactWeight":
                case "MAPaint":
                case "MX":
                case "MY":
                case "MZ":
                case "MUnitExactWeight":
                case "MTotalExactWeight":
                    // Main-element geometry fields set the object's flag when it is the main
                    // element, and the main part's flag otherwise.
                    if (bIsMainElement)
                        bHasGeometryTokens = true;
                    else
                        bMainElementHasGeometryTokens = true;
                    break;
                // derived documents
                case "DDrawingDate":
                    tokens.Add("kDDrawingDate");
                    break;
                case "DDrawingIssueDate":
                    tokens.Add("kDDrawingApprovalDate");
                    break;
                case "DDrawingMPs":
                    tokens.Add("kDDrawingMPs");
                    break;
                case "DDrawingName":
                    tokens.Add("kDDrawingName");
                    break;
                case "DDrawingNumber":
                    tokens.Add("kDDrawingNumber");
                    break;
                case "DDrawingPath":
                    tokens.Add("kDDrawingPath");
                    break;
                case "DDrawingApprovalStatus":
                    tokens.Add("kDDrawingApprovalStatus");
                    break;
                case "DDrawingApprovalComment":
                    tokens.Add("kDDrawingApprovalComment");
                    break;
                case "DDrawingSPs":
                    tokens.Add("kDDrawingSPs");
                    break;
                case "DDrawingType":
                    tokens.Add("kDDrawingType");
                    break;
                case "DDrawingUpdateStatus":
                    tokens.Add("kDDrawingUpdateStatus");
                    break;
                case "DPrototypeName":
                    tokens.Add("kDPrototypeName");
                    break;
                case "DRevisionAuthor":
                    tokens.Add("kDRevisionAuthor");
                    break;
                case "DRevisionDate":
                    tokens.Add("kDRevisionDate");
                    break;
                case "DRevisionDescription":
                    tokens.Add("kDRevisionDescription");
                    break;
                case "DRevisionMark":
                    tokens.Add("kDRevisionMark");
                    break;
                case "DDetailChangedOn":
                    tokens.Add("kDDetailChangedOn");
                    break;
                case "DDetailedObject":
                    tokens.Add("kDDetailedObject");
                    break;
                case "DDetailedObjectType":
                    tokens.Add("kDDetailedObjectType");
                    break;
                case "DDetailMP":
                    tokens.Add("kDDetailMP");
                    break;
                case "DDetailScale":
                    tokens.Add("kDDetailScale");
                    break;
                case "DDetailSP":
                    tokens.Add("kDDetailSP");
                    break;
                case "DDetailStatus":
                    tokens.Add("kDDetailStatus");
                    break;
                case "DDetailStyle":
                    tokens.Add("kDDetailStyle");
                    break;
                case "DDetailTitle":
                    tokens.Add("kDDetailTitle");
                    break;
                case "DDetailType":
                    tokens.Add("kDDetailType");
                    break;
                case "DDwgList":
                    tokens.Add("kDDwgList");
                    break;
                case "DProcessName":
                    tokens.Add("kDProcessName");
                    break;
                // fabrication
                case "MApprovalStatus":
                    if (bIsMainElement)
                        tokens.Add("kApprovalStatus");
                    else
                        tokensForMainElement.Add("kApprovalStatus");
                    break;
                case "MApprovalStatusCode":
                    if (bIsMainElement)
                        tokens.Add("kApprovalCode");
                    else
                        tokensForMainElement.Add("kApprovalCode");
                    break;
                case "MApprovalComment":
                    if (bIsMainElement)
                        tokens.Add("kApprovalComment");
                    else
                        tokensForMainElement.Add("kApprovalComment");
                    break;
                case "MLoadNumber":
                    if (bIsMainElement)
                        tokens.Add("kLoadNumber");
                    else
                        tokensForMainElement.Add("kLoadNumber");
                    break;
                case "MCarrier":
                    if (bIsMainElement)
                        tokens.Add("kCarrier");
                    else
                        tokensForMainElement.Add("kCarrier");
                    break;
                case "MDeliveryDate":
                    if (bIsMainElement)
                        tokens.Add("kDeliveryDate");
                    else
                        tokensForMainElement.Add("kDeliveryDate");
                    break;
                case "MShippedDate":
                    if (bIsMainElement)
                        tokens.Add("kShippedDate");
                    else
                        tokensForMainElement.Add("kShippedDate");
                    break;
                case "MGalvanizingConstructionClass":
                    if (bIsMainElement)
                        tokens.Add("kGalvanizingConstructionClass");
                    else
                        tokensForMainElement.Add("kGalvanizingConstructionClass");
                    break;
                case "MGalvanizingDetailClass":
                    if (bIsMainElement)
                        tokens.Add("kGalvanizingDetailClass");
                    else
                        tokensForMainElement.Add("kGalvanizingDetailClass");
                    break;
                case "MGalvanizingConfidence":
                    if (bIsMainElement)
                        tokens.Add("kGalvanizingConfidence");
                    else
                        tokensForMainElement.Add("kGalvanizingConfidence");
                    break;
                case "IObjectTopLevel":
                    tokens.Add("kObjectTopLevel");
                    break;
                case "IObjectBottomLevel":
                    tokens.Add("kObjectBottomLevel");
                    break;
                case "IPONumber":
                    tokens.Add("kPONumber");
                    break;
                case "IFabricationStation":
                    tokens.Add("kFabricationStation");
                    break;
                case "ISupplier":
                    tokens.Add("kSupplier");
                    break;
                case "IRequisitionNumber":
                    tokens.Add("kRequisitionNumber");
                    break;
                case "IHeatNumber":
                    tokens.Add("kHeatNumber");
                    break;


            }

            // In assembly lists with a main-part level, other than general-parts lists, number
            // fields also add the main part's group of attached parts, to the object or to its
            // main part by the same rule.
            if (strDataField == "IMainPartNum" || strDataField == "MNum" || strDataField == "IMNum" || strDataField == "INum" || strDataField == "IPNum")
            {
                if (isAssemblyList && 
                    BomModelExtractRepr.isMainPartLevelPresent() && 
                    m_nTemplateType != eTemplateType.kGeneralPartsList) 
                {
                    if (bIsMainElement)
                        tokens.Add("kMPGroupSPs");
                    else
                        tokensForMainElement.Add("kMPGroupSPs");
                }
            }

            return tokens;
        }

        /// <summary>
        /// Changes the XSL used by later ProcessModelExtract calls. The XML is updated only when an
        /// XSL element exists, found by "//XSL" anywhere in the document; none is created.
        /// </summary>
        public void setNewXSLFile(string strXSLFileName)
        {
            m_strXSL = strXSLFileName;
            XmlNode node = ReportTypeNode.SelectSingleNode("//XSL");
            if (node != null)
                node.InnerXml = m_strXSL;
        }

        public string XSLFileName
        {
            get { return m_strXSL; }
        }

        public bool isAssemblyList
        {
            // True for six template types; getUpdReqToken, findAllUsedTokens,
            // addTokensForItemsInAssembly and Section_Format branch on it.
            get {
                return m_nTemplateType == eTemplateType.kGeneralList
                    || m_nTemplateType == eTemplateType.kStructuredList
                    || m_nTemplateType == eTemplateType.kMainPartsList
                    || m_nTemplateType == eTemplateType.kCompoundBeamsList
                    || m_nTemplateType == eTemplateType.kGeneralPartsList
                    || m_nTemplateType == eTemplateType.kDerivedDocumentsStructuredList;
            }
        }

        /// <summary>
        /// Binds to evaluateFormula in DSCBomEngine.dll. The formula goes as a wide-character
        /// string, and the variable names go as an array of such strings next to a parallel array
        /// of values.
        /// </summary>
        public static class FormulaEvaluator
        {
            [System.Runtime.InteropServices.DllImport("DSCBomEngine.dll", EntryPoint = "evaluateFormula")]
            static extern int evaluateFormula(
                [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string formula,
                [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray, 
                                                            ArraySubType=System.Runtime.InteropServices.UnmanagedType.LPWStr)] string[] variables, 
                double[] values, 
                int variableValues,
                out double dResult);
            
            /// <summary>
            /// Wraps the formula in parentheses, so "IWeight*2" is sent as "( IWeight*2 )". Names
            /// and values come from the same dictionary in matching order, and a null dictionary
            /// sends null arrays with a count of 0. Formula_FetchData treats a nonzero return as
            /// success.
            /// </summary>
            public static int Evaluate(string formula, Dictionary<string, double> variables, out double dResult)
            {
                string[] lstVariables = (variables == null) ? null : variables.Keys.ToArray();
                double[] lstValues = (variables == null) ? null : variables.Values.ToArray();
                int iVariableValues = (variables == null) ? 0 : variables.Count;

                return evaluateFormula("( " + formula + " )", lstVariables, lstValues, iVariableValues, out dResult);
            }
        }
        /// <summary>
        /// Fires for each record and adds one element per formula to the current record node,
        /// holding the computed value or a localized error text. Numeric values are collected by
        /// name from the record's children, then its parent's children, then the header element
        /// among the children of the node four levels up. The first value found for a name wins.
        /// Any exception sets EOF and stops the report.
        /// </summary>
        private void Formula_FetchData(object sender, FetchEventArgs eArgs)
        {
            try
            {
                var report = SectionReport.TryCast(sender);
                XMLDataSource dataSource = report.DataSource;


                // A position past the end of the node list leaves the record unchanged.
                if (dataSource.CurrentPosition > dataSource.NodeList.Count)
                {
                    return;
                }

                // valsToUnit keeps raw values. valsToUnitFactor divides values of unit-bearing
                // names by their unit's Factor, so a formula with a unit works on plain numbers
                // and is scaled back below.
                Dictionary<string, double> valsToUnit = new Dictionary<string, double>();
                Dictionary<string, double> valsToUnitFactor = new Dictionary<string, double>();

                foreach (XmlNode node in dataSource.NodeList[dataSource.CurrentPosition])
                {
                    double d = 0;
                    if (Double.TryParse(node.InnerText, out d))
                    {
                        string strNodeName = node.Name;
                        var type = BomUnits.evaluateExpressionUnit(strNodeName);
                        double notUnit = d;
                        if (type != Unit.eUnitType.kNone)
                            notUnit = d / m_BomUnits.getUnitOfType(type).Factor;

                        if (!valsToUnit.ContainsKey(strNodeName))
                            valsToUnit.Add(strNodeName, d);
                        if (!valsToUnitFactor.ContainsKey(strNodeName))
                            valsToUnitFactor.Add(strNodeName, notUnit);
                    }
                }
                // next match - part node
                if (dataSource.NodeList[dataSource.CurrentPosition].ParentNode != null)
                {
                    foreach (XmlNode node in dataSource.NodeList[dataSource.CurrentPosition].ParentNode.ChildNodes)
                    {
                        double d = 0;
                        if (Double.TryParse(node.InnerText, out d))
                        {
                            string strNodeName = node.Name;
                            var type = BomUnits.evaluateExpressionUnit(strNodeName);
                            double notUnit = d;
                            if (type != Unit.eUnitType.kNone)
                                notUnit = d / m_BomUnits.getUnitOfType(type).Factor;

                            if (!valsToUnit.ContainsKey(strNodeName))
                                valsToUnit.Add(strNodeName, d);
                            if (!valsToUnitFactor.ContainsKey(strNodeName))
                                valsToUnitFactor.Add(strNodeName, notUnit);
                        }
                    }
                }

                // now get the header
                if (
                     dataSource.NodeList[dataSource.CurrentPosition].ParentNode.ParentNode != null && 
                    dataSource.NodeList[dataSource.CurrentPosition].ParentNode.ParentNode.ParentNode != null &&
                    dataSource.NodeList[dataSource.CurrentPosition].ParentNode.ParentNode.ParentNode.ParentNode != null)
                {
                    foreach (XmlNode node in dataSource.NodeList[dataSource.CurrentPosition].ParentNode.ParentNode.ParentNode.ParentNode.ChildNodes)
                    {
                        if (node.Name == "header")
                        {
                            foreach (XmlNode childNode in node.ChildNodes)
                            {
                                double d = 0;
                                if (Double.TryParse(childNode.InnerText, out d))
                                {
                                    string strNodeName = childNode.Name;
                                    var type = BomUnits.evaluateExpressionUnit(strNodeName);
                                    double notUnit = d;
                                    if (type != Unit.eUnitType.kNone)
                                        notUnit = d / m_BomUnits.getUnitOfType(type).Factor;

                                    if (!valsToUnit.ContainsKey(strNodeName))
                                        valsToUnit.Add(strNodeName, d);
                                    if (!valsToUnitFactor.ContainsKey(strNodeName))
                                        valsToUnitFactor.Add(strNodeName, notUnit);
                                }
                            }
                            break;
                        }
                    }
                }

                foreach (var formula in m_Formulas)
                {
                    string strName = formula.DataField;
                    string strFormula = formula.Expression;
                    double dRes = 0;
                    // "../" is removed so the names in the formula match the bare node names
                    // collected above.
                    if (strFormula.Contains("../"))
                    {
                        strFormula = strFormula.Replace("../", "");
                    }

                    // The element is appended before evaluation, so it exists even when evaluation
                    // fails and then receives the error text.
                    XmlNode newNode = dataSource.Document.CreateNode("element", strName, "");
                    dataSource.NodeList[dataSource.CurrentPosition].AppendChild(newNode);

                    // The unit is judged from the whole formula text. For a formula with a unit
                    // and Factor 1000, a stored 5000 enters as 5, "IWeight*2" gives 10, and 10000
                    // is stored. Results are written in the current culture, which Section_Format
                    // also uses to parse them.
                    var type = BomUnits.evaluateExpressionUnit(strFormula);
                    bool bErrorFormula = false;
                    if (type == Unit.eUnitType.kNone)
                    {
                        if (FormulaEvaluator.Evaluate((strFormula), valsToUnit, out dRes) != 0)
                            newNode.InnerText = dRes.ToString();
                        else
                            bErrorFormula = true;
                    }
                    else
                    {
                        if (FormulaEvaluator.Evaluate((strFormula), valsToUnitFactor, out dRes) != 0)
                        {
                            dRes = m_BomUnits.getUnitOfType(type).Factor * dRes;
                            newNode.InnerText = dRes.ToString();
                        }
                        else
                            bErrorFormula = true;
                    }

                    if (bErrorFormula)
                    {
                        // display ERROR as formula !!
                        newNode.InnerText = AstCrtlDb.Instance.readGUI_PRP(197035); // Error formula...
                    }
                }

            }
            catch
            {
                eArgs.EOF = true; // force the report to stop
            }
        }
        /// <summary>
        /// Sets the SawCutWeb and SawCutFlange fields to bitmaps looked up by the record's saw-cut
        /// file names. Records without IClass or either file name, or whose class is neither Beam
        /// nor PolyBeam, return without touching the fields. Any exception sets EOF and stops the
        /// report.
        /// </summary>
        private void SawList_FetchData(object sender, FetchEventArgs eArgs)
        {
            try
            {
                // firstly get Beam class, for further processing
                XMLDataSource data = rpt.DataSource;

                object oClass = data.Field("IClass", false);
                object oWebSawCut = data.Field("IWebSawCutBitmapFilename", false);
                object oFlangeSawCut = data.Field("IFlangeSawCutBitmapFilename", false);

                if (oClass == null || oWebSawCut == null || oFlangeSawCut == null)
                    return;

                if (oClass.ToString() != "Beam" && oClass.ToString() != "PolyBeam")
                    return;
                
                Bitmap webSawCutBitmap = BeamSawBitmaps.getBitmap(oWebSawCut.ToString());
                Bitmap flangeSawCutBitmap = BeamSawBitmaps.getBitmap(oFlangeSawCut.ToString());

                Field fieldWebSawCut = rpt.GetField("SawCutWeb");
                Field fieldFlangeSawCut = rpt.GetField("SawCutFlange");
                fieldWebSawCut.Value = webSawCutBitmap;
                fieldFlangeSawCut.Value = flangeSawCutBitmap;
            }
            catch
            {
                eArgs.EOF = true; // force the report to stop
            }
        }

        private void SawList_DataInitialize(object sender, EventArgs eArgs)
        {
            //Add bitmap fields so that the report knows they are available
            rpt.AddField("SawCutWeb");
            // Both bitmap fields are registered before data is read, so SawList_FetchData can get
            // them by name.
            rpt.AddField("SawCutFlange");

        }

        /// <summary>
        /// Attaches ReportStartFnc and a Format handler to every section, then scans every control.
        /// m_Formulas is cleared first, so formulas come from the current layout only. Text boxes
        /// with the formula role become BomFormula entries whose expression is the box text. A
        /// second formula with the same DataField triggers a warning and is ignored. The formula
        /// fetch handler is attached only when formulas exist, and the saw-cut handlers only when a
        /// picture is bound to SawCutWeb or SawCutFlange.
        /// </summary>
        private void AddEvents()
        {
            rpt.ReportStart += new EventHandler(this.ReportStartFnc);
            for (int sctIndex = 0; sctIndex < rpt.Sections.Count; sctIndex++)
            {
                rpt.Sections[sctIndex].Format += new EventHandler(Section_Format);
            }

            bool bImagesAvailable = false;
            m_Formulas.Clear();
            int iCount = rpt.Sections.Count;
            for (int ii = 0; ii < iCount; ii++)
            {
                for (int ctrlIndex = 0; ctrlIndex < rpt.Sections[ii].Controls.Count; ctrlIndex++)
                {
                    ARControl rptControl = rpt.Sections[ii].Controls[ctrlIndex];
                    Picture objPicture = (Picture)rptControl;
                    TextBox objTextBox = (TextBox)rptControl;

                    if (!bImagesAvailable
                        && objPicture != null)
                    {
                            if ((objPicture.DataField == "SawCutWeb") ||
                                (objPicture.DataField == "SawCutFlange"))
                            {
                                bImagesAvailable = true;
                            }
                    }

                    if (objTextBox != null 
                        && !String.IsNullOrEmpty(objTextBox.DataField))
                    {
                        ARControlWrapper ctrlW = new ARControlWrapper(rptControl);
                        if (ctrlW.Role == eARControlRole.kFormula)
                        {
                            BomFormula formula = new BomFormula { DataField = objTextBox.DataField, Expression = objTextBox.Text };
                            var existingFormula = m_Formulas.Find(x => x.DataField == formula.DataField);
                            if (existingFormula == null)
                                m_Formulas.Add(formula);
                            else
                            {
                                string msg = AstCrtlDb.Instance.readGUI_PRP(197036) + " \"" + existingFormula.DataField + "\"";
                                System.Windows.Forms.MessageBox.Show(msg, "",
                                    System.Windows.Forms.MessageBoxButtons.OK,
                                    System.Windows.Forms.MessageBoxIcon.Warning);
                            }
                        }
                    }
                }
            }

            if (m_Formulas.Count > 0)
            {
                rpt.FetchData += new FetchEventHandler(Formula_FetchData);
            }

            if (bImagesAvailable == true)
            {
                rpt.DataInitialize += new EventHandler(SawList_DataInitialize);
                rpt.FetchData += new FetchEventHandler(SawList_FetchData);
            }
        }

    }
}
