/*
 * Builds a small sectioned report in memory and serialises it to XML, either as a string or as a
 * UTF-16 file. AstDcReportWriter owns an ordered list of DcReportSection objects, and each section
 * holds a name and its lines in insertion order. StartReport must run first because it creates the
 * section list. addSection appends a section, and addLine always targets the most recently added
 * one. writeXml(fileName) reuses the string produced by writeXml().
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.Xml;
using System.IO;

namespace AstDcReport
{
    /// <summary>
    /// Each section is written as a Section element with one name child, followed by one item child
    /// per line in the order the lines were added.
    /// </summary>
    internal class DcReportSection
    {
        string m_sectionName;
        List<string> m_sectionLines;

        public DcReportSection(string sectionName)
        {
            m_sectionName = sectionName;
            m_sectionLines = new List<string>();
        }

        /// <summary>
        /// Returns the section's line count after the append, so the value is the 1-based position
        /// of the new line; for example, the second call returns 2.
        /// </summary>
        public int addLine(string text)
        {
            m_sectionLines.Add(text);
            return m_sectionLines.Count;
        }

        public void writeXml(XmlTextWriter writer)
        {
            writer.WriteStartElement("Section");
            writer.WriteElementString("name", m_sectionName);
            foreach (string s in m_sectionLines)
            {
                writer.WriteElementString("item", s);
            }
            writer.WriteEndElement();
        }
    }

	[Guid("2F3AE117-4216-441F-9F7D-5E21F54F3724")]
	[ComVisible(true)]
	public class AstDcReportWriter : AstDcReportInterface
	{
        List<DcReportSection> m_sections;
        /// <summary>
        /// Replaces any previous list, so calling it again discards all sections and lines added
        /// before.
        /// </summary>
        public int StartReport(string reportName)
        {
            m_sections = new List<DcReportSection>();
            
            return 0;
        }


        public int addSection(string sectionName)
        {
            DcReportSection tmpSection = new DcReportSection(sectionName);
            m_sections.Add(tmpSection);
            return 0;
        }


        /// <summary>
        /// Lines always go to the last section added; with no section yet it returns -1, otherwise
        /// the new line count of that section.
        /// </summary>
        public int addLine(string text)
        {
            int nSectionsCount = m_sections.Count - 1;
            if (nSectionsCount == -1)
                return -1;

            return m_sections[nSectionsCount].addLine(text);
        }


        public string writeXml()
        {
            MemoryStream memStream = new MemoryStream();
            // The encoder is little-endian with no byte-order mark, which matches Encoding.Unicode
            // used below to decode the buffer back into a string.
            XmlTextWriter writer = new XmlTextWriter(memStream, new UnicodeEncoding(false, false));
            writer.WriteStartDocument();
            writer.WriteComment("Xml by Autodesk");
            writer.WriteStartElement("DcReport");
            foreach (DcReportSection sect in m_sections)
            {
                sect.writeXml(writer);
            }
            writer.WriteEndElement();
            writer.WriteEndDocument();

            // Flushing before ToArray is required; without it, buffered output would be missing
            // from the returned string.
            writer.Flush();
            string retXml = System.Text.Encoding.Unicode.GetString(memStream.ToArray());
            writer.Close();

            return retXml;
        }

        public int writeXml(string fileName)
        {
            string xmlToWrite = writeXml();
            if (xmlToWrite == null)
                return -1;

            // File.Create overwrites an existing file; the byte-order mark is written explicitly
            // first because the XML string itself carries none.
            FileStream fileStrem = File.Create(fileName);
            UnicodeEncoding unicoder = new UnicodeEncoding();
            fileStrem.Write(unicoder.GetPreamble(), 0, unicoder.GetPreamble().Length);
            byte[] dataToWrite = unicoder.GetBytes(xmlToWrite);
            fileStrem.Write(dataToWrite, 0, dataToWrite.Length);
            fileStrem.Close();
            // The return value is the XML length in characters, not the number of bytes written.
            return xmlToWrite.Length;
        }
    }
}
