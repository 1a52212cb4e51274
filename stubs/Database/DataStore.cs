// Stand-in for the host's database files: each store is one DataSet XML file.
using System;
using System.Data;
using System.IO;

namespace HostStandIn
{
    /// <summary>
    /// One store: a DataSet read from its file (or from the seed of the same kind when the file
    /// does not exist yet) and written back whole on each save.
    /// </summary>
    internal class DataStore
    {
        private readonly string m_path;
        private readonly string m_seedName;

        /// <param name="path">the store file; null keeps the store in memory only</param>
        /// <param name="seedName">the seed file (in the Data folder) a new store starts from</param>
        public DataStore(string path, string seedName)
        {
            m_path = path;
            m_seedName = seedName;
            Reload();
        }

        public DataSet Data { get; private set; }

        public DataTable this[string table]
        {
            get { return Data.Tables[table]; }
        }

        public void Reload()
        {
            string file = (m_path != null && File.Exists(m_path)) ? m_path : SeedFile(m_seedName);
            DataSet data = new DataSet();
            data.ReadXml(file);
            Data = data;
        }

        public void Save()
        {
            if (m_path == null)
                return;
            Data.WriteXml(m_path, XmlWriteMode.WriteSchema);
        }

        /// <summary>
        /// The seed in the data folder; when that folder has none, the one shipped beside the
        /// stand-in.
        /// </summary>
        private static string SeedFile(string name)
        {
            string file = Path.Combine(HostData.Folder, name);
            if (!File.Exists(file))
                file = Path.Combine(Path.GetDirectoryName(typeof(DataStore).Assembly.Location), "Data", name);
            return file;
        }

        /// <summary>
        /// First row whose column holds the value, or null.
        /// </summary>
        public static DataRow Find(DataTable table, string column, object value)
        {
            foreach (DataRow row in table.Rows)
            {
                if (row[column].Equals(value))
                    return row;
            }
            return null;
        }

        /// <summary>
        /// max(Key) + 1, or 1 for an empty table.
        /// </summary>
        public static int NextKey(DataTable table)
        {
            int key = 0;
            foreach (DataRow row in table.Rows)
            {
                if (!row.IsNull("Key"))
                    key = Math.Max(key, (int)row["Key"]);
            }
            return key + 1;
        }
    }

    /// <summary>
    /// The stores the host keeps: kernel (prompts, settings, tokens, profiles, bitmaps),
    /// kAdvance, user, and the project store of the model registered last.
    /// </summary>
    internal static class Stores
    {
        private static DataStore s_kernel;
        private static DataStore s_advance;
        private static DataStore s_user;
        private static DataStore s_project;

        public static DataStore Kernel
        {
            get { return s_kernel ??= Open("kernel.xml"); }
        }

        public static DataStore Advance
        {
            get { return s_advance ??= Open("advance.xml"); }
        }

        public static DataStore User
        {
            get { return s_user ??= Open("user.xml"); }
        }

        /// <summary>
        /// Before any model is registered: an empty project store that is never written.
        /// </summary>
        public static DataStore Project
        {
            get { return s_project ??= new DataStore(null, "project.xml"); }
            set { s_project = value; }
        }

        private static DataStore Open(string name)
        {
            return new DataStore(Path.Combine(HostData.Folder, name), name);
        }
    }
}
