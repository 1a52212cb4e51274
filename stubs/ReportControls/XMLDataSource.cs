// Stand-in for the host's report engine: the XML data source (one record per RecordsetPattern match).
using System;
using System.Xml;

namespace Autodesk.AdvanceSteel.ReportControls
{
    public class XMLDataSource
    {
        public string FileURL { get; set; }
        /// <summary>XPath selecting the records, e.g. //item.</summary>
        public string RecordsetPattern { get; set; }
        /// <summary>0-based index of the current record in NodeList.</summary>
        public int CurrentPosition { get; set; }
        public XmlNodeList NodeList { get; private set; }
        public XmlDocument Document { get; private set; }

        /// <summary>
        /// Evaluates xpath relative to the current record: the matching nodes when asNodeList,
        /// otherwise the first match's text, or null when nothing matches.
        /// </summary>
        public object Field(string xpath, bool asNodeList)
        {
            XmlNode record = CurrentRecord;
            if (record == null)
                return null;
            if (asNodeList)
                return record.SelectNodes(xpath);
            XmlNode node = record.SelectSingleNode(xpath);
            return node == null ? null : node.InnerText;
        }

        internal XmlNode CurrentRecord
        {
            get
            {
                if (NodeList == null || CurrentPosition < 0 || CurrentPosition >= NodeList.Count)
                    return null;
                return NodeList[CurrentPosition];
            }
        }

        /// <summary>Reads the file and selects the records; errors become ReportException.</summary>
        internal void Load()
        {
            try
            {
                XmlDocument document = new XmlDocument();
                document.Load(FileURL);
                Document = document;
                NodeList = document.SelectNodes(RecordsetPattern);
                CurrentPosition = 0;
            }
            catch (Exception e) when (e is SystemException && !(e is ReportException))
            {
                throw new ReportException("The data source could not be read: " + e.Message, e);
            }
        }
    }
}
