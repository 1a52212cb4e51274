// Stand-in for the host's report engine: the PDF export (the page texts in Helvetica, and the controls' borders).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace Autodesk.AdvanceSteel.ReportControls
{
    public class PdfExport : IExport
    {
        public object PropertyGridObject
        {
            get { return this; }
        }

        /// <summary>
        /// Writes a PDF 1.4 file: object 1 the catalog, 2 the page tree, 3 the font, then a page
        /// object and its content stream for each page.
        /// </summary>
        public void Export(SectionDocument document, string filePath)
        {
            Encoding latin1 = Encoding.GetEncoding(28591);
            List<string> objects = new List<string>();
            StringBuilder kids = new StringBuilder();
            objects.Add("<< /Type /Catalog /Pages 2 0 R >>");
            objects.Add(null); // the page tree, once the pages are known
            objects.Add("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>");
            foreach (Page page in document.Pages)
            {
                StringBuilder content = new StringBuilder();
                foreach (PrintedSection section in page.Sections)
                {
                    foreach (PrintedItem item in section.Items)
                    {
                        float x = item.Left * 72;
                        if (item.Border)
                            content.Append(Number(x) + " " + Number((page.Height - section.Top - item.Top - item.Height) * 72) + " "
                                + Number(item.Width * 72) + " " + Number(item.Height * 72) + " re S\n");
                        // In this stub, pictures are never drawn into the PDF, because items
                        // without text add at most their border; the report engine's PDF export
                        // renders images.
                        if (string.IsNullOrEmpty(item.Text))
                            continue;
                        float y = (page.Height - section.Top - item.Top) * 72 - 8;
                        // This stub writes every text in 8-point Helvetica, whereas the report
                        // engine's PDF export uses each control's own font.
                        content.Append("BT /F1 8 Tf " + Number(x) + " " + Number(y) + " Td (" + Escape(item.Text) + ") Tj ET\n");
                    }
                }
                int pageObject = objects.Count + 1;
                kids.Append(pageObject).Append(" 0 R ");
                objects.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 " + Number(page.Width * 72) + " " + Number(page.Height * 72)
                    + "] /Resources << /Font << /F1 3 0 R >> >> /Contents " + (pageObject + 1) + " 0 R >>");
                objects.Add("<< /Length " + latin1.GetByteCount(content.ToString()) + " >>\nstream\n" + content + "endstream");
            }
            objects[1] = "<< /Type /Pages /Kids [" + kids + "] /Count " + document.Pages.Count + " >>";

            using (FileStream stream = new FileStream(filePath, FileMode.Create))
            {
                List<long> offsets = new List<long>();
                Write(stream, latin1, "%PDF-1.4\n");
                for (int i = 0; i < objects.Count; i++)
                {
                    offsets.Add(stream.Position);
                    Write(stream, latin1, (i + 1) + " 0 obj\n" + objects[i] + "\nendobj\n");
                }
                long xref = stream.Position;
                StringBuilder tail = new StringBuilder();
                tail.Append("xref\n0 " + (objects.Count + 1) + "\n0000000000 65535 f \n");
                foreach (long offset in offsets)
                    tail.Append(offset.ToString("D10") + " 00000 n \n");
                tail.Append("trailer\n<< /Size " + (objects.Count + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
                Write(stream, latin1, tail.ToString());
            }
        }

        private static void Write(Stream stream, Encoding encoding, string text)
        {
            byte[] bytes = encoding.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }

        private static string Number(float value)
        {
            return value.ToString("0.##", CultureInfo.InvariantCulture);
        }

        // A PDF string: backslash, brackets escaped; characters outside Latin-1 become '?'.
        private static string Escape(string text)
        {
            StringBuilder escaped = new StringBuilder();
            foreach (char c in text)
            {
                if (c == '\\' || c == '(' || c == ')')
                    escaped.Append('\\').Append(c);
                else if (c < ' ')
                    escaped.Append(' ');
                else
                    escaped.Append(c > 255 ? '?' : c);
            }
            return escaped.ToString();
        }
    }
}
