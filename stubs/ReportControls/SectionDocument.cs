// Stand-in for the host's report engine: the document of printed pages, its file and its drawing.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;

namespace Autodesk.AdvanceSteel.ReportControls
{
    public enum RdfFormat
    {
        Binary,
        Xml
    }

    public class DocumentPrinter
    {
        public string PrinterName { get; set; } = "";
        public PaperSize PaperSize { get; set; }
    }

    public class PageCollection : Collection<Page>
    {
    }

    /// <summary>The pages a report run printed; Save and Load keep them in a file.</summary>
    public class SectionDocument
    {
        public SectionDocument(string name)
        {
            Name = name;
        }

        public string Name { get; set; }
        public PageCollection Pages { get; } = new PageCollection();
        public DocumentPrinter Printer { get; } = new DocumentPrinter();

        /// <summary>Raised when a run or Load has replaced the pages.</summary>
        public event EventHandler PagesChanged;

        internal void OnPagesChanged()
        {
            PagesChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Writes the pages as XML; both formats share it.</summary>
        public void Save(string path, RdfFormat format)
        {
            XmlWriterSettings settings = new XmlWriterSettings { Indent = true };
            using (XmlWriter writer = XmlWriter.Create(path, settings))
            {
                writer.WriteStartElement("ReportDocument");
                writer.WriteAttributeString("Name", Name ?? "");
                foreach (Page page in Pages)
                {
                    writer.WriteStartElement("Page");
                    writer.WriteAttributeString("Width", Number(page.Width));
                    writer.WriteAttributeString("Height", Number(page.Height));
                    foreach (PrintedSection section in page.Sections)
                    {
                        writer.WriteStartElement("Section");
                        writer.WriteAttributeString("Name", section.Name ?? "");
                        writer.WriteAttributeString("Type", ((int)section.Type).ToString());
                        writer.WriteAttributeString("Top", Number(section.Top));
                        writer.WriteAttributeString("Height", Number(section.Height));
                        foreach (PrintedItem item in section.Items)
                        {
                            writer.WriteStartElement("Item");
                            writer.WriteAttributeString("Kind", item.Kind ?? "");
                            writer.WriteAttributeString("Left", Number(item.Left));
                            writer.WriteAttributeString("Top", Number(item.Top));
                            writer.WriteAttributeString("Width", Number(item.Width));
                            writer.WriteAttributeString("Height", Number(item.Height));
                            if (item.Text != null)
                                writer.WriteAttributeString("Text", item.Text);
                            if (item.Border)
                                writer.WriteAttributeString("Border", bool.TrueString);
                            if (item.Image != null)
                                writer.WriteString(Convert.ToBase64String(ImageBytes(item.Image)));
                            writer.WriteEndElement();
                        }
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
        }

        /// <summary>Replaces the pages with those of a file written by Save.</summary>
        public void Load(string path)
        {
            XmlDocument document = new XmlDocument();
            document.Load(path);
            if (document.DocumentElement == null || document.DocumentElement.Name != "ReportDocument")
                throw new ReportException("Not a report document: " + path, null);

            List<Page> pages = new List<Page>();
            foreach (XmlElement pageElement in document.DocumentElement.SelectNodes("Page"))
            {
                Page page = new Page(Number(pageElement, "Width"), Number(pageElement, "Height"));
                foreach (XmlElement sectionElement in pageElement.SelectNodes("Section"))
                {
                    PrintedSection section = new PrintedSection
                    {
                        Name = sectionElement.GetAttribute("Name"),
                        Type = (SectionType)int.Parse(sectionElement.GetAttribute("Type")),
                        Top = Number(sectionElement, "Top"),
                        Height = Number(sectionElement, "Height")
                    };
                    foreach (XmlElement itemElement in sectionElement.SelectNodes("Item"))
                    {
                        PrintedItem item = new PrintedItem
                        {
                            Kind = itemElement.GetAttribute("Kind"),
                            Left = Number(itemElement, "Left"),
                            Top = Number(itemElement, "Top"),
                            Width = Number(itemElement, "Width"),
                            Height = Number(itemElement, "Height"),
                            Text = itemElement.HasAttribute("Text") ? itemElement.GetAttribute("Text") : null,
                            Border = itemElement.GetAttribute("Border") == bool.TrueString
                        };
                        if (itemElement.InnerText.Length > 0)
                            item.Image = Image.FromStream(new MemoryStream(Convert.FromBase64String(itemElement.InnerText)));
                        section.Items.Add(item);
                    }
                    page.Sections.Add(section);
                }
                pages.Add(page);
            }

            Pages.Clear();
            foreach (Page page in pages)
                Pages.Add(page);
            OnPagesChanged();
        }

        internal static byte[] ImageBytes(Image image)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                image.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }

        private static string Number(float value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        private static float Number(XmlElement element, string name)
        {
            return float.Parse(element.GetAttribute(name), CultureInfo.InvariantCulture);
        }
    }

    /// <summary>One printed page: the section instances printed on it. Sizes in inches.</summary>
    public class Page
    {
        // Text is drawn 8 points high.
        internal const float FontSize = 8f / 72f;

        internal Page(float width, float height)
        {
            Width = width;
            Height = height;
        }

        public float Width { get; }
        public float Height { get; }
        internal List<PrintedSection> Sections { get; } = new List<PrintedSection>();

        /// <summary>Draws the page scaled into bounds.</summary>
        public void Draw(Graphics g, RectangleF bounds)
        {
            float sx = bounds.Width / Width;
            float sy = bounds.Height / Height;
            g.FillRectangle(Brushes.White, bounds);
            // Every text is drawn in one generic sans-serif font, 8 points high and scaled to the
            // page; the real engine draws each control in its own font and style, which this stub
            // does not use.
            using (Font font = new Font(FontFamily.GenericSansSerif, FontSize * sy, GraphicsUnit.World))
            {
                foreach (PrintedSection section in Sections)
                {
                    foreach (PrintedItem item in section.Items)
                    {
                        RectangleF r = new RectangleF(bounds.X + item.Left * sx, bounds.Y + (section.Top + item.Top) * sy,
                            item.Width * sx, item.Height * sy);
                        if (item.Border)
                            g.DrawRectangle(Pens.Black, r.X, r.Y, r.Width, r.Height);
                        if (item.Image != null)
                            g.DrawImage(item.Image, r);
                        else if (!string.IsNullOrEmpty(item.Text))
                            g.DrawString(item.Text, font, Brushes.Black, r);
                    }
                }
            }
        }
    }

    /// <summary>A section instance as printed: its place on the page and its controls' final texts.</summary>
    internal class PrintedSection
    {
        public string Name;
        public SectionType Type;
        public float Top;
        public float Height;
        public List<PrintedItem> Items = new List<PrintedItem>();

        /// <summary>The texts of the section's text items, left to right.</summary>
        public List<string> Cells()
        {
            return Items.Where(item => item.Image == null && item.Kind != ARControl.PictureType)
                .OrderBy(item => item.Left).ThenBy(item => item.Top)
                .Select(item => item.Text ?? "")
                .ToList();
        }
    }

    /// <summary>A printed control. Left is from the page's edge, Top from the section's.</summary>
    internal class PrintedItem
    {
        public string Kind;
        public float Left;
        public float Top;
        public float Width;
        public float Height;
        public string Text;
        public Image Image;
        public bool Border;
        public bool IsPageNumber;
        public bool IsPageCount;
    }
}
