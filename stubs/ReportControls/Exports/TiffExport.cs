// Stand-in for the host's report engine: the TIFF export (the pages drawn one below the other in one image).
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;

namespace Autodesk.AdvanceSteel.ReportControls
{
    public class TiffExport : IExport
    {
        // Dots per inch of the image.
        private const int Dpi = 100;

        public object PropertyGridObject
        {
            get { return this; }
        }

        public void Export(SectionDocument document, string filePath)
        {
            int width = (int)(document.Pages.Select(page => page.Width).DefaultIfEmpty(1).Max() * Dpi);
            int height = (int)(document.Pages.Sum(page => page.Height) * Dpi);
            // This stub stacks every page into one single-frame image; the report engine's TIFF
            // export writes a frame per page.
            using (Bitmap bitmap = new Bitmap(width, Math.Max(height, 1), PixelFormat.Format24bppRgb))
            {
                bitmap.SetResolution(Dpi, Dpi);
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.Clear(Color.LightGray);
                    float top = 0;
                    foreach (Page page in document.Pages)
                    {
                        page.Draw(g, new RectangleF(0, top, page.Width * Dpi, page.Height * Dpi));
                        top += page.Height * Dpi;
                    }
                }
                bitmap.Save(filePath, ImageFormat.Tiff);
            }
        }
    }
}
