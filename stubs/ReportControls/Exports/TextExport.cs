// Stand-in for the host's report engine: the text export (one line per printed section, tab-separated).
using System.IO;
using System.Text;

namespace Autodesk.AdvanceSteel.ReportControls
{
    public class TextExport : IExport
    {
        public Encoding Encoding { get; set; } = Encoding.UTF8;

        public object PropertyGridObject
        {
            get { return this; }
        }

        public void Export(SectionDocument document, string filePath)
        {
            using (StreamWriter writer = new StreamWriter(filePath, false, Encoding))
            {
                foreach (Page page in document.Pages)
                {
                    foreach (PrintedSection section in page.Sections)
                        writer.WriteLine(string.Join("\t", section.Cells()));
                }
            }
        }
    }
}
