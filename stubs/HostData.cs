// Stand-in for where the host keeps its databases and settings: one folder of DataSet XML files.
using System;
using System.IO;

namespace HostStandIn
{
    public static class HostData
    {
        /// <summary>
        /// BOM_HOST_DATA names the folder; by default the Data folder shipped beside the stand-in.
        /// </summary>
        public static string Folder
        {
            get
            {
                string folder = Environment.GetEnvironmentVariable("BOM_HOST_DATA");
                if (string.IsNullOrEmpty(folder))
                    folder = Path.Combine(Path.GetDirectoryName(typeof(HostData).Assembly.Location), "Data");
                return folder;
            }
        }
    }
}
