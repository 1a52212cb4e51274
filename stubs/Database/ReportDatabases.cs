// Stand-in for the host's template databases: the kAdvance, user and project stores.
using System.Data;
using HostStandIn;

namespace Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess
{
    /// <summary>
    /// The report tables every template store has: ReportCategories, ReportTypes,
    /// ReportTemplates and ReportTemplateDefinitions (the layouts ReportTemplates.Xml points to).
    /// </summary>
    public abstract class DatabaseAccessBasis
    {
        internal abstract DataStore Store { get; }

        public DataTable getReportCategoriesTable()
        {
            return Store["ReportCategories"];
        }

        public DataTable getReportTypeTable()
        {
            return Store["ReportTypes"];
        }

        public DataTable getReportTemplatesTable()
        {
            return Store["ReportTemplates"];
        }

        /// <summary>
        /// The report type key of the template, -1 when there is no such template.
        /// </summary>
        public int getTemplateType(int templateKey)
        {
            DataRow row = DataStore.Find(Store["ReportTemplates"], "Key", templateKey);
            return row == null ? -1 : (int)row["Type"];
        }

        /// <summary>
        /// Reads the store file again.
        /// </summary>
        public void ResetCache()
        {
            Store.Reload();
        }

        public bool deleteReportTemplate(int templateKey)
        {
            return DeleteRow("ReportTemplates", templateKey);
        }

        public void deleteReportTemplateDefinition(int definitionKey)
        {
            DeleteRow("ReportTemplateDefinitions", definitionKey);
        }

        internal bool DeleteRow(string table, int key)
        {
            DataRow row = DataStore.Find(Store[table], "Key", key);
            if (row == null)
                return false;
            Store[table].Rows.Remove(row);
            Store.Save();
            return true;
        }
    }

    /// <summary>
    /// The kAdvance store, with the DStV tables.
    /// </summary>
    public class AstorProject : DatabaseAccessBasis
    {
        public static AstorProject Instance { get; } = new AstorProject();

        internal override DataStore Store
        {
            get { return Stores.Advance; }
        }

        public DataTable getTemplateDStVObjectsTable()
        {
            return Store["DStVObjects"];
        }

        public DataTable getTemplateDStVPartTable()
        {
            return Store["DStVPart"];
        }

        public DataTable getTemplateDStVTagTable()
        {
            return Store["DStVTag"];
        }
    }

    /// <summary>
    /// The user store, with the template mappings.
    /// </summary>
    public class AstorCurrentAddIn : DatabaseAccessBasis
    {
        public static AstorCurrentAddIn Instance { get; } = new AstorCurrentAddIn();

        internal override DataStore Store
        {
            get { return Stores.User; }
        }

        public DataTable getTemplateMappingTable()
        {
            return Store["TemplateMapping"];
        }
    }

    /// <summary>
    /// The project store of the model registered last, with its model extracts and reports.
    /// </summary>
    public class AstorCurrentProject : DatabaseAccessBasis
    {
        public static AstorCurrentProject Instance { get; } = new AstorCurrentProject();

        internal override DataStore Store
        {
            get { return Stores.Project; }
        }

        public DataTable getModelExtractsTable()
        {
            return Store["ModelExtracts"];
        }

        public DataTable getModelSelectionApplicationsTable()
        {
            return Store["ModelSelectionApplications"];
        }

        public void deleteModelExtract(int extractKey)
        {
            DeleteRow("ModelExtracts", extractKey);
        }

        /// <summary>
        /// The key of the report type of that name, -1 when there is none.
        /// </summary>
        public int getReportTypeKey(string reportTypeName)
        {
            DataRow row = DataStore.Find(Store["ReportTypes"], "RunName", reportTypeName);
            return row == null ? -1 : (int)row["Key"];
        }

        /// <summary>
        /// The key of the first report made with that template, -1 when there is none.
        /// </summary>
        public int getReportsKey(int templateKey)
        {
            DataRow row = DataStore.Find(Store["Reports"], "Template", templateKey);
            return row == null ? -1 : (int)row["Key"];
        }
    }
}
