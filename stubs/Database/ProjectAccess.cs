// Stand-in for the project access objects of the host's COM library (DSCROOTSCOMLib).
using System.Data;
using HostStandIn;

namespace DSCROOTSCOMLib
{
    /// <summary>
    /// The project store of one model file: "&lt;model file&gt;.bomproject.xml" beside it.
    /// </summary>
    public interface Project
    {
        void registProject(string modelFile);
        void getReportTypeByName(string name, ReportType reportType);
        void getReportTypeByKey(int key, ReportType reportType);
        void getTemplateByKey(int key, Template template);
        void getModelExtractByKey(int key, ModelExtract modelExtract);
        void getCategoriesList(StringArray categories);
        void getCategoryByName(string name, Category category);
    }

    public class ProjectClass : Project
    {
        internal DataStore Store { get; private set; }

        /// <summary>
        /// Opens the model's project store (a new one starts from the seed) and makes it the
        /// current project store.
        /// </summary>
        public void registProject(string modelFile)
        {
            Store = new DataStore(modelFile + ".bomproject.xml", "project.xml");
            Stores.Project = Store;
        }

        public void getReportTypeByName(string name, ReportType reportType)
        {
            Records.ReadReportType(Store, "RunName", name, reportType);
        }

        public void getReportTypeByKey(int key, ReportType reportType)
        {
            Records.ReadReportType(Store, "Key", key, reportType);
        }

        public void getTemplateByKey(int key, Template template)
        {
            Records.ReadTemplate(Store, key, template);
        }

        public void getModelExtractByKey(int key, ModelExtract modelExtract)
        {
            DataRow row = DataStore.Find(Store["ModelExtracts"], "Key", key);
            if (row != null)
                modelExtract.sFilenameOrURL = (string)row["FilenameOrURL"];
        }

        /// <summary>
        /// The category names, in table order.
        /// </summary>
        public void getCategoriesList(StringArray categories)
        {
            categories.setLength(0);
            foreach (DataRow row in Store["ReportCategories"].Rows)
            {
                categories.sAppend((string)row["RunName"]);
            }
        }

        public void getCategoryByName(string name, Category category)
        {
            Records.ReadCategory(Store, "RunName", name, category);
        }
    }

    /// <summary>
    /// Reads the kAdvance store.
    /// </summary>
    public interface AdvanceProjectAccess
    {
        void getReportTypeByName(ref string name, ReportType reportType);
        void getReportTypeByKey(ref int key, ReportType reportType);
        void getCategoryByKey(ref int key, Category category);
        void getTemplateByKey(ref int key, Template template);
    }

    public class AdvanceProjectAccessClass : AdvanceProjectAccess
    {
        public void getReportTypeByName(ref string name, ReportType reportType)
        {
            Records.ReadReportType(Stores.Advance, "RunName", name, reportType);
        }

        public void getReportTypeByKey(ref int key, ReportType reportType)
        {
            Records.ReadReportType(Stores.Advance, "Key", key, reportType);
        }

        public void getCategoryByKey(ref int key, Category category)
        {
            Records.ReadCategory(Stores.Advance, "Key", key, category);
        }

        public void getTemplateByKey(ref int key, Template template)
        {
            Records.ReadTemplate(Stores.Advance, key, template);
        }
    }

    /// <summary>
    /// Reads the user store (record saves take it to name the user or kAdvance store).
    /// </summary>
    public interface UserProjectAccess
    {
        void getReportTypeByName(ref string name, ReportType reportType);
        void getReportTypeByKey(ref int key, ReportType reportType);
        void getCategoryByKey(ref int key, Category category);
        void getTemplateByKey(ref int key, Template template);
    }

    public class UserProjectAccessClass : UserProjectAccess
    {
        public void getReportTypeByName(ref string name, ReportType reportType)
        {
            Records.ReadReportType(Stores.User, "RunName", name, reportType);
        }

        public void getReportTypeByKey(ref int key, ReportType reportType)
        {
            Records.ReadReportType(Stores.User, "Key", key, reportType);
        }

        public void getCategoryByKey(ref int key, Category category)
        {
            Records.ReadCategory(Stores.User, "Key", key, category);
        }

        public void getTemplateByKey(ref int key, Template template)
        {
            Records.ReadTemplate(Stores.User, key, template);
        }
    }
}
