// Stand-in for the record objects of the host's COM library (DSCROOTSCOMLib): templates,
// report types, categories, model extracts and reports.
using System;
using System.Data;
using HostStandIn;

namespace DSCROOTSCOMLib
{
    public interface Template
    {
        int Key { get; set; }
        /// <summary>The report type key (column Type).</summary>
        int Category { get; set; }
        int Data { get; set; }
        int ReportHeader { get; set; }
        int ReportFooter { get; set; }
        int PageFooter { get; set; }
        string sRunName { get; set; }
        /// <summary>The layout XML (kept in ReportTemplateDefinitions).</summary>
        string Xml { get; set; }
        int AvailableInQDM { get; set; }
        string sExamplePicture { get; set; }
        string sHelpText { get; set; }
        void SaveToAdvance(UserProjectAccess access, out int result);
        void SaveToUser(UserProjectAccess access, out int result);
        void Save(Project project, ref int result);
    }

    public class TemplateClass : Template
    {
        public int Key { get; set; } = -1;
        public int Category { get; set; } = -1;
        public int Data { get; set; }
        public int ReportHeader { get; set; }
        public int ReportFooter { get; set; }
        public int PageFooter { get; set; }
        public string sRunName { get; set; } = "";
        public string Xml { get; set; } = "";
        public int AvailableInQDM { get; set; }
        public string sExamplePicture { get; set; } = "";
        public string sHelpText { get; set; } = "";

        public void SaveToAdvance(UserProjectAccess access, out int result)
        {
            result = Records.WriteTemplate(Stores.Advance, this);
        }

        public void SaveToUser(UserProjectAccess access, out int result)
        {
            result = Records.WriteTemplate(Stores.User, this);
        }

        public void Save(Project project, ref int result)
        {
            result = Records.WriteTemplate(((ProjectClass)project).Store, this);
        }
    }

    public interface ReportType
    {
        int Key { get; set; }
        int Category { get; set; }
        string sRunName { get; set; }
        void SaveToAdvance(UserProjectAccess access, ref int result);
        void SaveToUser(UserProjectAccess access, ref int result);
        void Save(Project project, ref int result);
    }

    public class ReportTypeClass : ReportType
    {
        public int Key { get; set; } = -1;
        public int Category { get; set; }
        public string sRunName { get; set; } = "";

        public void SaveToAdvance(UserProjectAccess access, ref int result)
        {
            result = Records.WriteReportType(Stores.Advance, this);
        }

        public void SaveToUser(UserProjectAccess access, ref int result)
        {
            result = Records.WriteReportType(Stores.User, this);
        }

        public void Save(Project project, ref int result)
        {
            result = Records.WriteReportType(((ProjectClass)project).Store, this);
        }
    }

    public interface Category
    {
        int Key { get; set; }
        string sCategory { get; set; }
    }

    public class CategoryClass : Category
    {
        public int Key { get; set; } = -1;
        public string sCategory { get; set; } = "";
    }

    public interface ModelExtract
    {
        string sFilenameOrURL { get; set; }
    }

    public class ModelExtractClass : ModelExtract
    {
        public string sFilenameOrURL { get; set; } = "";
    }

    public interface Report
    {
        int Key { get; set; }
        int ModelExtract { get; set; }
        int Template { get; set; }
        int Status { get; set; }
        string sFilenameOrURL { get; set; }
        string sRunName { get; set; }
        DateTime Date { get; set; }
        void Save(Project project, ref int result);
    }

    public class ReportClass : Report
    {
        public int Key { get; set; } = -1;
        public int ModelExtract { get; set; }
        public int Template { get; set; }
        public int Status { get; set; }
        public string sFilenameOrURL { get; set; } = "";
        public string sRunName { get; set; } = "";
        public DateTime Date { get; set; }

        public void Save(Project project, ref int result)
        {
            DataStore store = ((ProjectClass)project).Store;
            DataRow row = Records.RowToWrite(store["Reports"], this.Key);
            this.Key = (int)row["Key"];
            row["ModelExtract"] = this.ModelExtract;
            row["Template"] = this.Template;
            row["Status"] = this.Status;
            row["FilenameOrURL"] = this.sFilenameOrURL;
            row["RunName"] = this.sRunName;
            row["Date"] = this.Date;
            store.Save();
            result = 1;
        }
    }

    /// <summary>
    /// Reads records from and writes them to the tables of one store. Lookups that miss leave
    /// the record unchanged; writes return 1.
    /// </summary>
    internal static class Records
    {
        /// <summary>
        /// The row of that key; key -1 (or a key not in the table) adds a row, -1 taking
        /// max(Key) + 1.
        /// </summary>
        public static DataRow RowToWrite(DataTable table, int key)
        {
            DataRow row = DataStore.Find(table, "Key", key);
            if (row == null)
            {
                row = table.NewRow();
                row["Key"] = key == -1 ? DataStore.NextKey(table) : key;
                table.Rows.Add(row);
            }
            return row;
        }

        public static void ReadTemplate(DataStore store, int key, Template template)
        {
            DataRow row = DataStore.Find(store["ReportTemplates"], "Key", key);
            if (row == null)
                return;
            template.Key = key;
            template.sRunName = Text(row, "RunName");
            template.Category = Int(row, "Type");
            template.Data = Int(row, "Data");
            template.ReportHeader = Int(row, "ReportHeader");
            template.ReportFooter = Int(row, "ReportFooter");
            template.PageFooter = Int(row, "PageFooter");
            template.AvailableInQDM = row.IsNull("AvailableInQDM") ? 0 : (int)row["AvailableInQDM"];
            template.sExamplePicture = Text(row, "ExamplePicture");
            template.sHelpText = Text(row, "HelpText");
            DataRow definition = DataStore.Find(store["ReportTemplateDefinitions"], "Key", row["Xml"]);
            template.Xml = definition == null ? "" : Text(definition, "Xml");
        }

        public static int WriteTemplate(DataStore store, Template template)
        {
            DataRow row = RowToWrite(store["ReportTemplates"], template.Key);
            template.Key = (int)row["Key"];
            row["RunName"] = template.sRunName;
            row["Type"] = template.Category;
            row["Data"] = template.Data;
            row["ReportHeader"] = template.ReportHeader;
            row["ReportFooter"] = template.ReportFooter;
            row["PageFooter"] = template.PageFooter;
            row["AvailableInQDM"] = template.AvailableInQDM;
            row["ExamplePicture"] = template.sExamplePicture;
            row["HelpText"] = template.sHelpText;
            // the layout goes to the definition the template points to, a new one if none
            DataRow definition = RowToWrite(store["ReportTemplateDefinitions"], row.IsNull("Xml") ? -1 : (int)row["Xml"]);
            definition["Xml"] = template.Xml;
            row["Xml"] = definition["Key"];
            store.Save();
            return 1;
        }

        public static void ReadReportType(DataStore store, string column, object value, ReportType reportType)
        {
            DataRow row = DataStore.Find(store["ReportTypes"], column, value);
            if (row == null)
                return;
            reportType.Key = (int)row["Key"];
            reportType.sRunName = Text(row, "RunName");
            reportType.Category = Int(row, "Category");
        }

        public static int WriteReportType(DataStore store, ReportType reportType)
        {
            DataRow row = RowToWrite(store["ReportTypes"], reportType.Key);
            reportType.Key = (int)row["Key"];
            row["RunName"] = reportType.sRunName;
            row["Category"] = reportType.Category;
            store.Save();
            return 1;
        }

        public static void ReadCategory(DataStore store, string column, object value, Category category)
        {
            DataRow row = DataStore.Find(store["ReportCategories"], column, value);
            if (row == null)
                return;
            category.Key = (int)row["Key"];
            category.sCategory = Text(row, "RunName");
        }

        private static int Int(DataRow row, string column)
        {
            return row.IsNull(column) ? -1 : (int)row[column];
        }

        private static string Text(DataRow row, string column)
        {
            return row.IsNull(column) ? "" : (string)row[column];
        }
    }
}
