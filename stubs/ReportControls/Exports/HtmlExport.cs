// Stand-in for the host's report engine: the HTML export (a table per page, a row per printed section).
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace Autodesk.AdvanceSteel.ReportControls
{
    public class HtmlExport : IExport
    {
        public object PropertyGridObject
        {
            get { return this; }
        }

        public void Export(SectionDocument document, string filePath)
        {
            using (StreamWriter writer = new StreamWriter(filePath, false, Encoding.UTF8))
            {
                writer.WriteLine("<!DOCTYPE html>");
                writer.WriteLine("<html><head><meta charset=\"utf-8\"><title>" + WebUtility.HtmlEncode(document.Name) + "</title></head><body>");
                foreach (Page page in document.Pages)
                {
                    writer.WriteLine("<table border=\"1\" cellspacing=\"0\" cellpadding=\"2\">");
                    foreach (PrintedSection section in page.Sections)
                    {
                        writer.Write("<tr>");
                        foreach (PrintedItem item in section.Items.OrderBy(i => i.Left).ThenBy(i => i.Top))
                        {
                            if (item.Image != null)
                                writer.Write("<td><img src=\"data:image/png;base64," + Convert.ToBase64String(SectionDocument.ImageBytes(item.Image)) + "\"></td>");
                            else if (item.Kind != ARControl.PictureType)
                                writer.Write("<td>" + WebUtility.HtmlEncode(item.Text ?? "") + "</td>");
                        }
                        writer.WriteLine("</tr>");
                    }
                    writer.WriteLine("</table><br>");
                }
                writer.WriteLine("</body></html>");
            }
        }
    }
}
