// Stand-in for the host's report engine: the RTF export (a paragraph per printed section, tab-separated).
using System.IO;
using System.Text;

namespace Autodesk.AdvanceSteel.ReportControls
{
    public class RtfExport : IExport
    {
        public object PropertyGridObject
        {
            get { return this; }
        }

        public void Export(SectionDocument document, string filePath)
        {
            StringBuilder rtf = new StringBuilder();
            rtf.Append("{\\rtf1\\ansi\\deff0{\\fonttbl{\\f0 Arial;}}\\f0\\fs16\n");
            for (int i = 0; i < document.Pages.Count; i++)
            {
                if (i > 0)
                    rtf.Append("\\page\n");
                foreach (PrintedSection section in document.Pages[i].Sections)
                    rtf.Append(Escape(string.Join("\t", section.Cells()))).Append("\\par\n");
            }
            rtf.Append("}");
            File.WriteAllText(filePath, rtf.ToString(), Encoding.ASCII);
        }

        private static string Escape(string text)
        {
            StringBuilder escaped = new StringBuilder();
            foreach (char c in text)
            {
                if (c == '\\' || c == '{' || c == '}')
                    escaped.Append('\\').Append(c);
                else if (c == '\t')
                    escaped.Append("\\tab ");
                else if (c == '\n')
                    escaped.Append("\\line ");
                else if (c > 127)
                    escaped.Append("\\u").Append((int)(short)c).Append('?');
                else if (c >= ' ')
                    escaped.Append(c);
            }
            return escaped.ToString();
        }
    }
}
