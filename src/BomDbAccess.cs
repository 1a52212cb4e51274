using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DSCROOTSCOMLib;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using Autodesk.AdvanceSteel.AstBomReport.Properties;

namespace Autodesk.AdvanceSteel.AstBomReport
{
    public static class BomDbAccess
    {
        public static string[] SteelObjectNames = null;

        #region Static Create
        private static string m_strProjectDatabaseName = "";
        private static AdvanceProjectAccess m_advanceProject = null;
        private static UserProjectAccess m_userProject = null;
        private static Project m_project = null;

        // Setting for Tekla Default sum plate
        private static string m_strDefaultSumPlate = null;

        private static string m_DSCMode = null;

        /// <summary>
        /// should be called before using any function, to initialize the DB access.
        /// </summary>
        public static void Init(string projectFullPathName)
        {
            // Only an existing file counts as a project; a missing path clears m_project, so
            // IsProjectDbAvailable turns false and the project-location branches below are skipped
            // or fall back.
            if (File.Exists(projectFullPathName))
            {
                // when we work on more that one project
                if (projectFullPathName != m_strProjectDatabaseName)
                {
                    // A new project object is registered only when the path differs from the last
                    // one; calling Init again with the same path keeps the existing registration.
                    m_project = new ProjectClass();
                    m_project.registProject(projectFullPathName);
                    m_strProjectDatabaseName = projectFullPathName;
                }
            }
            else
            {
                m_project = null;
            }

            // not a project DB file name 
            if (m_advanceProject != null)
            {
                // The Advance and user database accessors and SteelObjectNames are built once;
                // later calls only switch the project database.
                return; // no nedd to initialize again
            }

            // work on Advance database as well as on User database
            m_advanceProject = new AdvanceProjectAccessClass();
            m_userProject = new UserProjectAccessClass();

            // prepare names of objects that may be called from the template
            // (they match from 1st object IDs to amount of objects list)
            SteelObjectNames = new string[28];
            foreach (DataRow template_object in Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess.AstorKernelEnvironment.Instance.getTemplateReportObjectsTable().Rows)
            {
                // Each row maps a 1-based object ID (column 0) to its name (column 1); the ID is
                // stored at index - 1, so ID 1 goes to slot 0 and ID 28 to slot 27.
                int index = (int)template_object[0];
                string value = "";
                if (!template_object.IsNull(1))
                {
                    value = (string)template_object[1];
                }
                // An ID above 28 ends the whole initialization, not just this row, so rows after
                // it are never read; an ID of 0 or below would throw on the array index.
                if (index > 28)
                {
                    return; // not supposed to be
                }
                SteelObjectNames[index - 1] = value;
            }
        }

        /// <summary>
        /// Get settings from Advance Steel Project access API
        /// </summary>
        public static bool IsProjectDbAvailable
        {
            get 
            {
                return (m_project != null);
            }
        }
        #endregion

        /// <summary>
        /// Get settings from Advance Steel Project access API
        /// </summary>
        public static string DefaultSumPlate
        {
            get 
            {
                // The result is cached after the first read; later changes to the TypeExtern
                // setting are not picked up.
                if (string.IsNullOrEmpty(m_strDefaultSumPlate))
                {
                    m_strDefaultSumPlate = "%IThick";
                    string lTypeExtern = C300_TypeExtern;
                    // Keeps only the prefix before the first '%' token of TypeExtern and appends
                    // the default thickness token, e.g. "PL %Thick" becomes "PL %IThick"; without
                    // a '%' the default "%IThick" alone is used.
                    if (lTypeExtern != null && lTypeExtern.IndexOf('%') > -1)
                    {
                        // load the string - take until 1st token
                        lTypeExtern = lTypeExtern.Substring(0, lTypeExtern.IndexOf('%'));
                        // make it a full string, combined with default token
                        m_strDefaultSumPlate = lTypeExtern + "%IThick";
                    }
                }
                return m_strDefaultSumPlate;
            }
        }

        /// <summary>
        /// Get settings from Advance Steel Project access API
        /// </summary>
        public static bool DSCMode
        {
            get 
            {
                // The owner key is read once; the comparison ignores case, so "dsc" and "DSC" both
                // switch DSC mode on.
                if (m_DSCMode == null)
                {
                    m_DSCMode = AstorSettings.Instance.GetDefaultString("ODBC_OwnerKey");
                }
                return string.Compare(m_DSCMode, "DSC", StringComparison.InvariantCultureIgnoreCase) == 0;  
            }
        }

        private static string m_strC40_MainpartMarkSeparator = null;

        /// <summary>
        /// Get settings from Advance Steel Project access API
        /// </summary>
        public static string C40_MainpartMarkSeparator
        {
            get 
            {
                // An empty setting is not cached, so an empty value is re-read from the settings
                // on every access.
                if (String.IsNullOrEmpty(m_strC40_MainpartMarkSeparator))
                {
                    m_strC40_MainpartMarkSeparator = AstorSettings.Instance.GetDefaultString(40,"MainpartMarkSeparator");
                }
                return m_strC40_MainpartMarkSeparator;
            }
        }

        /// <summary>
        /// Get settings from Advance Steel Project access API
        /// </summary>
        private static string m_strC0_BoltAssemblyExpression = null;
        public static string C0_BoltAssemblyExpression
        {
            get 
            {
                // An empty setting stays empty, so it is looked up again on every access rather
                // than cached.
                if (string.IsNullOrEmpty(m_strC0_BoltAssemblyExpression))
                { // C55 – default empty (showing AssKey for SP)
                    m_strC0_BoltAssemblyExpression = AstorSettings.Instance.GetDefaultString("C0_BoltAssemblyExpression");
                }
                return m_strC0_BoltAssemblyExpression;
            }
        }

        public static string C300_TypeExtern
        {
            get 
            {
                // Unlike the other settings this one is not cached and is read fresh on every
                // access.
                return AstorSettings.Instance.GetDefaultString(300, "TypeExtern");
            }
        }

        private static string m_strDstvDrawingNo = null;
        /// <summary>
        /// Get settings from Advance Steel Astor API
        /// This function should be called before any Read/Write setting operation
        /// </summary>
        public static string DSTVDrawingNo
        {
            get
            {
                // A value set through the setter is kept until it is set to null or empty; then
                // the stored default is read again.
                if ((m_strDstvDrawingNo == null) || (m_strDstvDrawingNo.Length == 0))
                {
                    m_strDstvDrawingNo = AstorSettings.Instance.GetDefaultString(0, "DSTVDrawingNo");
                }
                return m_strDstvDrawingNo;
            }
            set
            {
                m_strDstvDrawingNo = value;
            }
        }

        public static int C0_BOMSuppressLastZeros
        {
            get
            {
                return AstorSettings.Instance.GetDefaultInt(0, "BOMSuppressLastZeros");
            }
        }

        /// <summary>
        /// Return all the rows in DStV upper table
        /// was: HEADER_SECTION_OBJECTS (ask table with same name)
        /// </summary>
        public static System.Data.DataRowCollection DstvObjects
        {
            get 
            {
                return AstorProject.Instance.getTemplateDStVObjectsTable().Rows;
            }
        }

        /// <summary>
        /// Read the database part that matches given ID and was set by the user to be used
        /// as a file name for this part.
        /// </summary>
        public static string getDstvPartName(eDstvPart _part)
        {
            int index = (int)_part;
            string runName = "";
            DataRowCollection rows = AstorProject.Instance.getTemplateDStVPartTable().Rows;
            // The enum value is used as a 0-based row index, so the part table rows must be
            // ordered to match eDstvPart; an index past the end gives an empty name.
            if (rows != null && rows.Count > index && rows[index]["RunName"] != null)
            {
                runName = rows[index]["RunName"].ToString();
            }
            return runName;
        }

        #region DstV Tags
        private static DstvTag[][] m_arrDstvTags = null;

        private static void readTemplateDStVTagTable()
        {
            DataTable table = AstorProject.Instance.getTemplateDStVTagTable();
            // Seven parts are read; the database numbers parts from 1, so array slot 0 holds rows
            // with Part = 1.
            m_arrDstvTags = new DstvTag[7][];
            for (int part = 0; part < 7; part++)
            {
                int iPart = part + 1;
                string selectTagsAt = "Part = " + iPart.ToString();
				DataRow[] tags = table.Select(selectTagsAt);
                DstvTag[] arrTags = new DstvTag[tags.Length];
                for (int iTag = 0; iTag < tags.Length; iTag++)
                {
                    arrTags[iTag] = new DstvTag(tags[iTag]);
                }
                m_arrDstvTags[part] = arrTags;
            }
        }
        /// <summary>
        /// Read DstV Tags for given part from the database
        /// </summary>
        public static DstvTag[] getDstvTagsAt(eDstvPart _part)
        {
            if (m_arrDstvTags == null)
            {
                readTemplateDStVTagTable();
            }
            // The enum value indexes the 0-based array, so it must be below 7.
            DstvTag[] tagsAt_part = m_arrDstvTags[(int)_part];
            // Callers get copies of each tag so edits to them never change the cached set read
            // from the database.
            DstvTag[] cloneTagsAt_part = new DstvTag[tagsAt_part.Length];
            for (int i = 0; i < tagsAt_part.Length; i++)
            {
                cloneTagsAt_part[i] = new DstvTag(tagsAt_part[i]);
            }
            return cloneTagsAt_part;
        }
        #endregion DstV Tags

        /// <summary>
        /// Save the extract example to temporary folder given by the system
        /// </summary>
        public static string saveExtractExample()
        {
            // The file name from settings is appended directly to the temp path, which already
            // ends with a separator.
            string strExtractFileFullName = Path.GetTempPath() +
                Settings.Default.XmlExtractExample;
            // if file with same name already exist - just don't overrite it
            if (!File.Exists(strExtractFileFullName))
            {
                try
                {
                    // read resource
                    using (StreamReader sr = new StreamReader(
                            Assembly.GetExecutingAssembly().
                            GetManifestResourceStream("Autodesk.AdvanceSteel.AstBomReport.Resources.ExtractExample.xml")))
                    {
                        // write to temp file
                        using(StreamWriter sw = new StreamWriter(strExtractFileFullName))
                        {
                            sw.Write(sr.ReadToEnd());
                        }
                    }
                }
                catch (Exception)
                {
                    // failed to oepn temp file or read the resource
                    // don't care - not so important
                }
            }
            return strExtractFileFullName;
        }

        #region Tokens
        /// <summary>
        /// returns all tokens
        /// </summary>
        /// <returns></returns>
        public static DataTable GetAllTokens()
        {
            return Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess.AstorKernelEnvironment.Instance.getBomExternTokensTable();
        }

        /// <summary>
        /// Get token information by key
        /// </summary>
        /// <param name="tokenName">key of token</param>
        /// <returns>token information</returns>
        public static DataRow[] GetTokenByKey(string tokenName)
        {
            // The name is placed inside quotes as is, so a name holding a quote character breaks
            // the filter expression.
            return Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess.AstorKernelEnvironment.Instance.getBomExternTokensTable().Select(
                string.Format("TokenName='{0}'", tokenName));
        }

        /// <summary>
        /// Get tokens depands a type(eTokenType) from database
        /// </summary>
        /// <param name="_type">token type</param>
        /// <returns>tokens</returns>
        public static DataRow[] GetTokens(eTokenType _type)
        {
            DataTable bomExternTokens = Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess.AstorKernelEnvironment.Instance.getBomExternTokensTable();
            DataRow[] rows = null;
            switch (_type)
            {
                case eTokenType.kTxtDetail:
                    // Detail tokens depend on the global template type: normal templates use only
                    // special tokens, others use plain detail tokens not meant for pictures or
                    // header/footer.
                    if (BomModelExtractRepr.m_BomTemplateType == eTemplateType.kNormal)
                    {
                       rows =  bomExternTokens.Select(string.Format("SpecialToken=1"));
                    }
                    else
                    {
                        rows = bomExternTokens.Select(string.Format("SpecialToken=0 AND UsedInPictureCtrl = 0 AND UsedInHF = 0"));
                    }
                    break;
                case eTokenType.kTxtHeader:
                    rows = bomExternTokens.Select("SpecialToken = 0 AND UsedInPictureCtrl = 0 AND UsedInHF = 1");
                    break;
                case eTokenType.kDstVHeader:
                    rows = bomExternTokens.Select(string.Format("SpecialToken = 0 AND UsedInPictureCtrl = 0 AND UsedInHF = 1 AND DstV=1"));
                    break;
                case eTokenType.kDstVDetail:
                    rows = bomExternTokens.Select("SpecialToken = 0 AND UsedInPictureCtrl = 0 AND UsedInHF = 0 AND DstV=1");
                    break;
                case eTokenType.kPicture:
                    rows = bomExternTokens.Select("UsedInPictureCtrl = 1");
                    break;
                // An unknown token type returns null, not an empty array.
                default:
                    break;
            }
            return rows;
        }

        public static void FillEmptyTokens(ref BomLogicAttributeSet attrSet, bool bForHeader)
        {
            // select from table all the relevant tokens
            DataRow[] rows = GetTokens(bForHeader ? eTokenType.kTxtHeader : eTokenType.kTxtDetail);
            {
                foreach (DataRow row in rows)
                {
                    // Only DStV tokens with a kernel value get an empty attribute; the '%' signs
                    // are stripped so "%Weight%" becomes the attribute name "Weight".
                    if (row["DStV"] != (object)DBNull.Value && row["Kernel"] != (object)DBNull.Value && (bool)row["DStV"])
                    {
                        string strKernel = (string)row["Kernel"];
                        strKernel = strKernel.Replace("%", "");
                        attrSet.AddAttr(strKernel, "");
                    }
                }
            }
        }
        #endregion

        #region Report Template 

        /// <summary>
        /// Create report type
        /// </summary>
        /// <param name="location">[in] the location of report template</param>
        /// <param name="templateType">[in] template type</param>
        /// <param name="templateTypeName">[in] template type name ("Product List", "PartsList", "Piece Mark List")</param>
        /// <param name="templateCategory">[in] template Category ( "BOM", "BOX", "Projects", "Report", "Standard Report")</param>
        /// <returns></returns>
        public static int CreateReportType(eReportLocation location, int templateType, string templateTypeName, int templateCategory)
        {
            ReportType newType = new ReportTypeClass();
            // procees only on project scope
            switch (location)
            {
                case eReportLocation.kAdvance:
                    // The lookup fills newType; when no type of that name exists, its Key stays
                    // -1, which triggers the creation below.
                    m_advanceProject.getReportTypeByName(ref templateTypeName, newType);
                    break;
                case eReportLocation.kUser:
                    m_userProject.getReportTypeByName(ref templateTypeName, newType);
                    break;
                case eReportLocation.kProject:
                    // The project lookup runs only when the key exists, so a missing name leaves
                    // newType.Key at its initial value.
                    if (-1 != AstorCurrentProject.Instance.getReportTypeKey(templateTypeName))
                    {
                        m_project.getReportTypeByName(templateTypeName, newType);
                    }
                    break;
                default:
                    break;
            }

            // key == -1 - we didn't find, need to create...
            if (newType.Key == -1)
            {
                newType.Category = templateCategory;
                newType.sRunName = templateTypeName;
                int Result = -1; // dummy variable using it now
                switch (location)
                {
                    case eReportLocation.kAdvance:
                        // Saving to the Advance database goes through the user project accessor,
                        // the same one used for the user location.
                        newType.SaveToAdvance(m_userProject, ref Result);
                        break;
                    case eReportLocation.kUser:
                        newType.SaveToUser(m_userProject, ref Result);
                        break;
                    case eReportLocation.kProject:
                        newType.Save(m_project, ref Result);
                        break;
                    default:
                        break;
                }
            }
            // Returns -1 when the lookup failed and the save did not assign a key.
            return newType.Key;
        }

        /// <summary>
        /// Save report type definition to Advance Steel project database.
        /// This function support only templates from Advance and U-Project databases.
        /// It insures that Report type would exist in new project.
        /// </summary>
        /// <param name="templateKey"></param>
        public static int saveReportTypeToProject(eReportLocation location, int templateKey)
        {
            int reportTypeKey = -1;
            // no need to save for in-project-saved templates
            if (location == eReportLocation.kProject)
            {
                // Project templates already have their type in the project, so -1 is returned and
                // nothing is copied.
                return reportTypeKey;
            }

            // no need to save if template is already saved in project
            ReportType templateReportType = new ReportTypeClass();

            // get the template report type from advance\user
            int TypeKey = getDatabase(location).getTemplateType(templateKey);

            if (-1 != TypeKey)
            {
                ReportType reportTypeAdvance = new ReportTypeClass();
                Category reportTypeAdvanceCategory = new CategoryClass();
                int reportTypeAdvanceCategoryKey;

                if (location == eReportLocation.kAdvance)
                {
                    // get its category too
                    m_advanceProject.getReportTypeByKey(ref TypeKey, reportTypeAdvance);
                    reportTypeAdvanceCategoryKey = reportTypeAdvance.Category;
                    m_advanceProject.getCategoryByKey(
                        ref reportTypeAdvanceCategoryKey, reportTypeAdvanceCategory);
                }
                else
                {
                    // get its category too
                    m_userProject.getReportTypeByKey(ref TypeKey, reportTypeAdvance);
                    reportTypeAdvanceCategoryKey = reportTypeAdvance.Category;
                    m_userProject.getCategoryByKey(
                        ref reportTypeAdvanceCategoryKey, reportTypeAdvanceCategory);
                }
                // get report type name
                string sTypeName = reportTypeAdvance.sRunName;

                // check existance
                reportTypeKey = AstorCurrentProject.Instance.getReportTypeKey(sTypeName);
                // A type with the same run name already in the project is reused and not copied
                // again.
                if (reportTypeKey == -1)
                {
                    // copy temlpate report type as is
                    // get category name

                    Category reportTypeProjectCategory = new CategoryClass();

                    // find existing tmeplateCategoryKey 
                    StringArray sCategories = new StringArrayClass();
                    m_project.getCategoriesList(sCategories);
                    int length = 0;
                    sCategories.length(ref length);
                    string sCategory = string.Empty;
                    bool bCategoryFound = false;
                    // Stops at the first project category with the same name; if none matches,
                    // the type keeps its own category key.
                    for (int i = 0; i < length; i++)
                    {
                        sCategories.sGetAt(i, out sCategory);
                        // try to get category by name
                        m_project.getCategoryByName(sCategory, reportTypeProjectCategory);

                        // check that this category is the same one
                        if (reportTypeAdvanceCategory.sCategory == reportTypeProjectCategory.sCategory)
                        {
                            // we found category with same name
                            bCategoryFound = true;
                            break;
                        }
                    }

                    int dummyRes = 0;
                    // Resetting the key makes Save insert a new row in the project rather than
                    // overwrite by the source key.
                    reportTypeAdvance.Key = -1;// for replacing
                    if (bCategoryFound)
                        reportTypeAdvance.Category = reportTypeProjectCategory.Key;
                    reportTypeAdvance.Save(m_project, ref dummyRes);
                    // get the new one key
                    reportTypeKey = reportTypeAdvance.Key;
                }
            }
            return reportTypeKey;
        }

        // get possible report types
        // [in] : location
        // [in] int - template category type - like BOM, projects, etc.
        // [out] - List<DatabaseKeyNamePair>
        public static List<BomDbKeyNamePair> GetReportCategories(eReportLocation location)
        {
            // first read Category table from appropriate database
            DataTable cat = getDatabase(location).getReportCategoriesTable(); // get full table
            List<BomDbKeyNamePair> pairs = new List<BomDbKeyNamePair>(cat.Rows.Count);
            foreach (DataRow row in cat.Rows)
            {
                int key = -1;
                string name = string.Empty;
                // Column 0 is taken as the key and column 1 as the name; null cells give -1 and an
                // empty name.
                if (!row.IsNull(0))
                {
                    key = (int)row[0];
                }
                if (!row.IsNull(1))
                {
                    name = (string)row[1];
                }
                pairs.Add(new BomDbKeyNamePair(key, name));
            }
            return pairs;
        }

        // collect report types
        // [in] : location
        // [in] int - key to the report type - like BOM, projects, etc.
        // [out] - List<DatabaseKeyNamePair>
        public static BomDbKeyNamePair[] GetReportTypesByCategory(eReportLocation location, int key)
        {
            // get top level table
            DataTable rType = getDatabase(location).getReportTypeTable(); // get full table
            // ask always for Key, don't use hard coded columns numbers
            string strQuery = "[Category]=" + key.ToString(); // colums[2] - category
            string strSort = "[RunName]"; // colums[2] - run name
            DataRow[] rows = rType.Select(strQuery, strSort);

            BomDbKeyNamePair[] bomPairs = new BomDbKeyNamePair[rows.Length];
            for (int i = 0; i < rows.Length; i++)
            {
                int id = -1;
                string name = "";
                // Results are sorted by RunName; null key or name cells give -1 and an empty
                // string.
                if (!rows[i].IsNull(0))
                {
                    id = (int)rows[i][0];
                }
                if (!rows[i].IsNull(1))
                {
                    name = (string)rows[i][1];
                }
                bomPairs[i] = new BomDbKeyNamePair(id, name);
            }
            return bomPairs;
        }

        /// <summary>
        /// Get a list of report names based on location and a report type
        /// </summary>
        /// <param name="location"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static List<BomDbKeyNamePair> GetTemplatesByType(eReportLocation location, int type)
        {
            // get top level table
            DataTable rTemplates = getDatabase(location).getReportTemplatesTable(); // get full table
            // ask always for Key, don't use hard coded columns numbers
            string strQuery = "[Type]=" + type.ToString(); // colums[3] - type (0 -> BOM, 1->Projects)
            string strSort = "[RunName]"; // colums[1] - run name
            DataRow[] templatesRows = rTemplates.Select(strQuery, strSort);

            List<BomDbKeyNamePair> bomPairs = new List<BomDbKeyNamePair>(templatesRows.Length);
            for (int i = 0; i < templatesRows.Length; i++)
            {
                int id = -1;
                string name = "";
                if (!templatesRows[i].IsNull(0))
                {
                    id = (int)templatesRows[i][0];
                }
                if (!templatesRows[i].IsNull(1))
                {
                    name = (string)templatesRows[i][1];
                }
                // get rid off the templates witch are related to Header/Footer
                // better do it by database query - needs less resources
                // but current database have no such property...
                // the key name is: 'Reports.ReportHeader = -1' 
                // meaning - the Report Header Footer Info is empty
                strQuery = "[Data]=" + id.ToString() + " AND [ReportHeader]=" + (-1).ToString();
                // Only templates that no such row points to are listed.
                if ( rTemplates.Select(strQuery).Length == 0 )
                {
                    bomPairs.Add(new BomDbKeyNamePair(id, name));
                }
            }
            return bomPairs;
        }

        /// <summary>
        /// Read definition of single report template.
        /// </summary>
        /// <param name="nKey">[in] key to find by</param>
        /// <param name="template">[in/out] object that serves to get the definition</param>
        private static void getTemplateByKey(eReportLocation location, int nKey, ref Template template)
        {
            // A negative key leaves the template object as created, with no data read.
            if (nKey < 0)
            {
                return;
            }

            // read data item from Advance database
            switch (location)
            {
                case eReportLocation.kAdvance:
                    m_advanceProject.getTemplateByKey(ref nKey, template);
                    break;
                case eReportLocation.kUser:
                    m_userProject.getTemplateByKey(ref nKey, template);
                    break;
                case eReportLocation.kProject:
                    // During project close, there may be situation this function is
                    // called in spite of project being closed
                    // just ignore that call
                    if (null != m_project)
                    {
                        m_project.getTemplateByKey(nKey, template);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Template category can only be found by ReportType
        /// it stored in one database and referenced by another...
        /// Have to access U-database to get ReportType category
        /// </summary>
        /// <returns>Template category (one by one)</returns>
        public static int getTemplateCategory(eReportLocation location, int lReportTypeKey)
        {
            // Method is not supplied with lReportTypeKey key.
            // Solution: if method is not supplied with lReportTypeKey key, method returns -1. 
            if (lReportTypeKey < 0)
            {
                // A negative type key returns -1 without any database access.
                return -1;
            }

            ReportType rt = new ReportTypeClass();
            // Set first so a failed lookup, or an unhandled location, returns -1.
            rt.Category = -1;
            switch (location)
            {
                case eReportLocation.kAdvance:
                    m_advanceProject.getReportTypeByKey(ref lReportTypeKey, rt);
                    break;
                case eReportLocation.kUser:
                    m_userProject.getReportTypeByKey(ref lReportTypeKey, rt);
                    break;
                case eReportLocation.kProject:
                   // With no open project the type is read from the Advance database instead.
                   if(m_project != null)
                   {
                        m_project.getReportTypeByKey(lReportTypeKey, rt);
                   }
                   else
                   {
                       m_advanceProject.getReportTypeByKey(ref lReportTypeKey, rt);
                   }
                  break;
            }
            return rt.Category;
        }
        #endregion template

        /// <summary>
        /// Get model extract file name 
        /// </summary>
        /// <param name="nKey">key of model extract</param>
        /// <returns>full file name</returns>
        public static string getModelExtractFileName(int keyMExtract)
        {
            // read the full path from database
            string strFileName = "";
            // Key 0 or below, or no open project, gives an empty file name.
            if (m_project != null && keyMExtract > 0)
            {
                ModelExtract modelextract = new ModelExtractClass();
                m_project.getModelExtractByKey(keyMExtract, modelextract);
                strFileName = modelextract.sFilenameOrURL;
            }
            return strFileName;
        }

        /// <summary>
        /// saves template to the given database
        /// </summary>
        /// <returns>template key after saving or -1 if operation faild</returns>
        public static int SaveTemplate(
            eReportLocation location, // input
            string templateXml, // input
            int reportTypeKey, // input
            string templateRunName, // input
            int nKey, // input
            int nAvailableInQDM, // input
            string strExamplePicture, // input
            string strHelpText //input
            )
        {
            int resKey = -1;
             // if file is big, no need to save, templateXml is not relevant anymore - it was packed(the ret value)
            long lMaxDbColumnSize = 60 * 1024;
            // The XML must be shorter than five times 60 KB, that is 307,200 characters; longer
            // templates are not saved and a message is shown.
            if (templateXml.Length < 5 * lMaxDbColumnSize)
            {
                Template templateItem = new TemplateClass();
                templateItem.Key = nKey;
                // New templates start with no data, header or footer links, marked by -1.
                templateItem.Data = -1;
                templateItem.Category = reportTypeKey;
                templateItem.PageFooter = -1;
                templateItem.PageFooter = -1;
                templateItem.ReportFooter = -1;
                templateItem.ReportHeader = -1;
                templateItem.sRunName = templateRunName;
                // collect the result XML - it has latest data from all standard controls
                templateItem.Xml = templateXml;
                templateItem.AvailableInQDM = nAvailableInQDM;

                templateItem.sExamplePicture = strExamplePicture;
                templateItem.sHelpText = strHelpText;

                int Result = 0;
                switch (location)
                {
                    case eReportLocation.kAdvance:
                        templateItem.SaveToAdvance(m_userProject, out Result);
                        break;
                    case eReportLocation.kUser:
                        templateItem.SaveToUser(m_userProject, out Result);
                        break;
                    case eReportLocation.kProject:
                        // During project close, there may be situation this function is
                        // called in spite of project being closed
                        // just ignore that call
                        if (null != m_project)
                        {
                            templateItem.Save(m_project, ref Result);
                        }
                        break;
                    default:
                        break;
                }

                // Only a result of 1 counts as success; on a closed project Result stays 0 and -1
                // is returned.
                if (Result == 1)
                {
                    resKey = templateItem.Key;
                    // in order to be notified about the change
                    getDatabase(location).ResetCache();
                }
            }
            else
            {
                MessageBox.Show(String.Format(
                    AstCrtlDb.Instance.readGUI_PRP(27140), // "Unable to save BOM template '{0}' because of its big array"
                    templateRunName), 
                    AstCrtlDb.Instance.readGUI_PRP(27060), 
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return resKey;
        }

        /// <summary>
        /// Read the template of given key from database.
        /// </summary>
        /// <param name="_nTemplateKey"></param>
        public static void loadTemplate(eReportLocation _location, int _nTemplateKey,
            out string _strTemplateRunName,
            out int _nReportTypeKey,
            out string _strReportDefinitionXml,
            out int _nReportCategory,
            out int _nAvailableInQuickDocMan,
            out string _strExamplePicture,
            out string _strHelpText)
        {
            Template template = new TemplateClass();
            // For a negative key or a closed project the template stays as created, and its
            // default fields are returned.
            getTemplateByKey(_location, _nTemplateKey, ref template);

            _strTemplateRunName = (string) template.sRunName;
            _strReportDefinitionXml = (string)template.Xml;
            _nAvailableInQuickDocMan = (int)template.AvailableInQDM ;

            _strExamplePicture = (string)template.sExamplePicture;
            _strHelpText = (string)template.sHelpText;

            // find category by template TemplateType
            _nReportTypeKey = (int)template.Category; 
            // The template's Category field holds the report type key, so the real category comes
            // from the type.
            _nReportCategory = getTemplateCategory(_location, (int)template.Category);
        }

        /// <summary>
        /// Find the token's run name that it's data-field fits to given.
        /// </summary>
        /// <returns></returns>
        public static string GetTokenRunName(string tokenDataField)
        {
            String sRunName = string.Empty;
            if (String.IsNullOrEmpty(tokenDataField))
            {
                return sRunName;
            }
            foreach (DataRow row in GetTokens(eTokenType.kTxtDetail))
            {
                if (!(row["DataField"] is DBNull))
                {
                    string DataFieldInRow = row["DataField"] as string;
                    string DataField = tokenDataField;
                    // remove the starting part of the gather path
                    // we never know which gather it will be...
                    if (DataFieldInRow.IndexOf("..") >= 0)
                    {
                        // remove all but the attribute path
                        int index = DataFieldInRow.LastIndexOf("/");
                        if (index >= 0)
                        {
                            DataFieldInRow = DataFieldInRow.Substring(index + 1);
                        }
                    }
                    if (DataField.IndexOf("..") >= 0)
                    {
                        // remove all but the attribute path
                        int index = DataField.LastIndexOf("/");
                        if (index >= 0)
                        {
                            DataField = DataField.Substring(index + 1);
                        }
                    }
                    // (we never know which gather it will be...)
                    if (DataFieldInRow == DataField)
                    {
                        // token found
                        sRunName = row["RunName"].ToString();
                        break;
                    }
                }
            }
            return sRunName;
        }

        /// <summary>
        /// Find the token's data-field that it's runname fits to given.
        /// </summary>
        /// <returns></returns>
        public static string GetTokenDataField(string tokenRunName)
        {
            string strDataField = string.Empty;
            if (String.IsNullOrEmpty(tokenRunName))
            {
                return strDataField;
            }
            foreach (DataRow row in GetTokens(eTokenType.kTxtDetail))
            {
                // The first detail token with the same run name wins; a null DataField gives null,
                // not an empty string.
                if (!(row["RunName"] is DBNull) && row["RunName"].ToString() == tokenRunName)
                {
                    // token found
                    strDataField = row["DataField"] as string;
                    break;
                }
            }
            return strDataField;
        }

        /// <summary>
        /// Select one of the database table
        /// </summary>
        /// <param name="location">[in] template database</param>
        /// <returns>[out] database</returns>
        public static DatabaseAccessBasis getDatabase(eReportLocation location)
        {
            DatabaseAccessBasis dB = null;
            switch (location)
            {
                case eReportLocation.kAdvance:
                    dB = AstorProject.Instance;
                    break;
                case eReportLocation.kUser:
                    dB = AstorCurrentAddIn.Instance;
                    break;
                case eReportLocation.kProject:
                    dB = AstorCurrentProject.Instance;
                    break;
                // An unknown location returns null, and callers using it would throw.
                default:
                    break;
            }
            return dB;
        }

        // check if template name exist in database
        public static int templateNameExists(eReportLocation location, string reportName)
        {
            int ret = -1;
            DatabaseAccessBasis dB = getDatabase(location);
            DataTable rTemplates = dB.getReportTemplatesTable();
            // Quotes in the name are doubled so the filter stays valid; the first match's key in
            // column 0 is returned, else -1.
            String query = "[Runname] = '" + reportName.Replace("'", "''") + "'";
            DataRow[] found = rTemplates.Select(query);
            if (found.Length != 0)
            {
                ret = (int)found[0][0];
            }
            return ret;
        }

        // remove report template from database
        // delete row reference in Report table
        // [in] : templateKey
        // return : 0 - problem or no table, 1 - done
        public static bool RemoveTemplateFromDatabase(eReportLocation location, int templateNewKey)
        {
            bool booRes = false;
            String projectRestrictMsg = AstCrtlDb.Instance.readGUI_PRP(27108);
            // delete from all reference tables
            DatabaseAccessBasis dB = getDatabase(location);
            DataTable rTemplates = dB.getReportTemplatesTable();
            String query = "[Key] = " + templateNewKey.ToString();
            DataRow[] found = rTemplates.Select(query);
            // if found - delete from database
            if (found.Length != 0)
            {
                // get names for deleting reference tables
                String runName = (String)found[0]["RunName"];
                int dataKey = (int)found[0]["Data"];
                int xmlKey = (int)found[0]["Xml"];
                // remove data items
                if (dataKey > 0)
                {
                    // no need to send the check if delete dB from a file
                    if (location == eReportLocation.kProject)
                    {
                        // check if there is a reference to given template
                        if (-1 != AstorCurrentProject.Instance.getReportsKey(dataKey))
                        {
                            // we do not do the delete, cause there is a refence and user may miss the important data
                            MessageBox.Show(projectRestrictMsg, runName);
                            return false;
                        }
                    }
                }
                // no need to send the check if delete dB from a file
                if (location == eReportLocation.kProject)
                {
                    // The template itself is also kept when a report still refers to its key.
                    if (-1 != AstorCurrentProject.Instance.getReportsKey(templateNewKey))
                    {
                        // we do not do the delete, cause there is a refence and user may miss the important data
                        MessageBox.Show(projectRestrictMsg, runName);
                        return false;
                    }
                }
                // then remove; the data template goes only once both reference checks have passed
                if (dataKey > 0)
                    dB.deleteReportTemplate(dataKey);
                dB.deleteReportTemplateDefinition(xmlKey);
                booRes = dB.deleteReportTemplate(templateNewKey);
            }
            return booRes;
        }

        /// <summary>
        /// Get template's type
        /// </summary>
        /// <param name="location">location of the template</param>
        /// <param name="templateKey">key of template</param>
        /// <returns>name of reporttpye</returns>
        public static BomDbKeyNamePair getTypeOfTemplate(eReportLocation location, int templateKey)
        {
            int reportTypeKey = -1;
            string reportTypeName = "";
            // Returns the database interface for current active database   //
            DatabaseAccessBasis dB = getDatabase(location);
            DataTable rTemplates = dB.getReportTemplatesTable();
            String query = "[Key] = " + templateKey.ToString();
            DataRow[] found = rTemplates.Select(query);
            // if found - return report type GUID
            if (found.Length != 0)
            {
                // The Type column holds a numeric report type key; a missing type row returns the
                // key with an empty name.
                reportTypeKey = (int)found[0]["Type"]; // it is actually key, not GUID
                DataTable rTypes = dB.getReportTypeTable();
                query = "[Key] = " + reportTypeKey.ToString(); // colums[0] - key
                DataRow[] found2 = rTypes.Select(query);
                if (found2.Length != 0)
                {
                    reportTypeName = (String)found2[0]["RunName"];
                }
            }
            return new BomDbKeyNamePair(reportTypeKey, reportTypeName);
        }

        /// <summary>
        /// Get key of template category
        /// </summary>
        /// <param name="location">location of the template</param>
        /// <param name="templateKey">key of template</param>
        /// <returns>key of category or -1 if not found</returns>
        public static int getCategoryKeyOfTemplate(eReportLocation location, int templateKey)
        {
            int reportTypeCatKey = -1;
            // Returns the database interface for current active database   //
            DatabaseAccessBasis dB = getDatabase(location);
            DataTable rTemplates = dB.getReportTemplatesTable();
            String query = "[Key] = " + templateKey.ToString();
            DataRow[] found = rTemplates.Select(query);
            // if found - return report type GUID
            if (found.Length != 0)
            {
                // The category is read through the report type; -1 if either the template or its
                // type is missing.
                int reportTypeKey = (int)found[0]["Type"]; // it is actually key, not GUID
                DataTable rTypes = dB.getReportTypeTable();
                query = "[Key] = " + reportTypeKey.ToString(); // colums[0] - key
                DataRow[] found2 = rTypes.Select(query);
                if (0 != found2.Length)
                {
                    reportTypeCatKey = (int)found2[0]["Category"];
                }
            }
            return reportTypeCatKey;
        }

        /// <summary>
        /// Get Type class name from measurement "section name" (means downloaded external profile)
        /// is calculated by splitting chars of section name to get the letters and then performing the search in the table of substitutions
        /// </summary>
        /// <param name="_sectionName">name of a seciton(external profile)</param>
        public static string getProfileTypeClass(string _sectionName)
        {
            // 1st try to find it in resource file
            string profTypeClass = ProfileTypeClass.getClass(_sectionName);

            // well - works only when there is no translation file
            if (profTypeClass.Length == 0)
            {
                // get the profile type, that can be power of 2 declaration (it is direct acccess to user's database)
                string strProfileType = "";
                // Collects leading non-digit characters, so "IDIRDO 10x22" gives "IDIRDO "; a name
                // starting with a digit gives nothing.
                for (int i = 0; i < _sectionName.Length; i++)
                {
                    if (!Char.IsDigit(_sectionName[i]))
                    {
                        strProfileType += _sectionName[i];
                    }
                    else
                    {
                        break;
                    }
                }
                // find the type class
                if (strProfileType.Length != 0)
                {
                    // usually names are like that: 'IDIRDO 10x22' and name in table is 'IDIR'
                    strProfileType = strProfileType.Trim();
                    DataTable profSubstitutions = AstorProfiles.Instance.getProfileTypeClassDefinitionTable();
                    // The trimmed prefix must match TypeName exactly; it is put between quotes as
                    // is.
                    string query = "[TypeName] ='" + strProfileType + "'";
                    DataRow[] rowProfSubstitutions = profSubstitutions.Select(query);
                    if (rowProfSubstitutions.Length != 0)
                    {
                        // all as is - don't do any extra conversion
                        // HQ is capital - as it is stored
                        // if not exist - char will be empty
                        if (!rowProfSubstitutions[0].IsNull(1))
                        {
                            // Column 1 holds the class, used as stored; a null cell leaves the
                            // empty result.
                            profTypeClass = (string)rowProfSubstitutions[0][1];
                        }
                    }
                }
            }
            return profTypeClass;
        }

        /// <summary>
        /// Get bitmap file name from the list of predefined file names
        /// </summary>
        /// <param name="bWeb">[in] if profile web</param>
        /// <param name="dAngle1">[in] sign of angle 1</param>
        /// <param name="dAngle2">[in] sign of angle 2</param>
        /// <param name="strProfTypeClass">[in] type of profile</param>
        /// <returns>file name</returns>
        public static string getBeamSawBitmapFileName(bool bWeb, double dAngle1, double dAngle2, string strProfTypeClass)
        {
            string bitmapFileName = "";

            DataTable cutBitmaps = AstorBitmaps.Instance.getSawCutBitmapsTable();
            string Key = bWeb ? "WebFileName" : "FlangeFileName";
            
            {
                // Only the sign of each angle matters: -1, 0 or 1, so 12.5 and 45 pick the same
                // picture.
                string query = "[AngleSign1] = " + Math.Sign(dAngle1).ToString() + " AND [AngleSign2] = " + Math.Sign(dAngle2).ToString() + " AND [ProfileTypeClass]='" + strProfTypeClass + "'";
                DataRow[] found = cutBitmaps.Select(query);
                if (found.Length != 0)
                {
                    if (!found[0].IsNull(Key))
                    {
                        bitmapFileName = (string)found[0][Key];
                    }
                }
                else
                {
                    // if no dedicated picture set there - use default one (key is '#')
                    query = "[AngleSign1] = " + Math.Sign(dAngle1).ToString() + " AND [AngleSign2] = " + Math.Sign(dAngle2).ToString() + " AND [ProfileTypeClass]='#'";
                    found = cutBitmaps.Select(query);
                    if (found.Length != 0)
                    {
                        if (!found[0].IsNull(Key))
                        {
                            bitmapFileName = (string)found[0][Key];
                        }
                    }
                }
            }

            return bitmapFileName;
        }


        /// <summary>
        /// Save reports execution to database
        /// </summary>
        public static void SaveReport(int _Key,
            int _ModelExtractKey,
            int _TemplateKey,
            string _FileName)
        { 
            ReportClass report = new ReportClass();
            report.Key = _Key;
            report.ModelExtract = _ModelExtractKey;
            report.Template = _TemplateKey;
            report.sFilenameOrURL = _FileName; // file name with 
            report.sRunName = _FileName; // cause attached to report name
            // Status 1 marks the run as done; 0 would mean waiting.
            report.Status = 1; // done (0/1 -> waiting/done)
            DateTime dateNow = DateTime.Now;
            report.Date = dateNow;
            int Result = 0;
            // Saved to the project database with no null check, so a project must be open; the
            // result is not checked.
            report.Save(m_project, ref Result);
        }
    }
}
