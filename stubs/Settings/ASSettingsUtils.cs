// Stand-in for the host's user settings (ASSettings.ASSettingsUtils), kept in a file of the host data folder.
using System.IO;
using System.Xml;
using HostStandIn;

namespace Autodesk.AdvanceSteel.ASSettings
{
    public static class ASSettingsUtils
    {
        /// <summary>
        /// The last template the designer had open, as "location/key".
        /// </summary>
        public static string BOM_LastOpenTemplate
        {
            get { return Read("BOM_LastOpenTemplate"); }
            set { Write("BOM_LastOpenTemplate", value); }
        }

        public static string BOM_RdfViewerFileName
        {
            get { return Read("BOM_RdfViewerFileName"); }
            set { Write("BOM_RdfViewerFileName", value); }
        }

        /// <summary>
        /// The folder of the XSL files; by default XSL in the host data folder, created when
        /// missing.
        /// </summary>
        public static string XSLTTransformationsPath
        {
            get
            {
                string folder = Read("XSLTTransformationsPath");
                if (string.IsNullOrEmpty(folder))
                    folder = Path.Combine(HostData.Folder, "XSL");
                Directory.CreateDirectory(folder);
                return folder;
            }
            set { Write("XSLTTransformationsPath", value); }
        }

        private static string SettingsFile
        {
            get { return Path.Combine(HostData.Folder, "ASSettings.xml"); }
        }

        private static XmlDocument Load()
        {
            XmlDocument doc = new XmlDocument();
            if (File.Exists(SettingsFile))
                doc.Load(SettingsFile);
            else
                doc.AppendChild(doc.CreateElement("Settings"));
            return doc;
        }

        private static string Read(string name)
        {
            XmlNode node = Load().DocumentElement.SelectSingleNode(name);
            return node == null ? null : node.InnerText;
        }

        /// <summary>
        /// A null value removes the setting.
        /// </summary>
        private static void Write(string name, string value)
        {
            XmlDocument doc = Load();
            XmlNode node = doc.DocumentElement.SelectSingleNode(name);
            if (node != null)
                doc.DocumentElement.RemoveChild(node);
            if (value != null)
            {
                node = doc.CreateElement(name);
                node.InnerText = value;
                doc.DocumentElement.AppendChild(node);
            }
            Directory.CreateDirectory(HostData.Folder);
            doc.Save(SettingsFile);
        }
    }
}
