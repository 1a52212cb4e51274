// Stand-in for the host's report engine: the report, its layout XML and its fields.
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Globalization;
using System.Xml;

namespace Autodesk.AdvanceSteel.ReportControls
{
    /// <summary>
    /// A banded report. Its layout XML (sizes in inches, invariant numbers):
    /// <code>
    /// &lt;ActiveReportsLayout PrintWidth="7.27"&gt;
    ///   &lt;PageSettings Orientation="Portrait" PaperKind="A4" PaperWidth="8.27" PaperHeight="11.69"
    ///     LeftMargin="0.5" RightMargin="0.5" TopMargin="0.5" BottomMargin="0.5"/&gt;
    ///   &lt;Sections&gt;
    ///     &lt;Section Type="GroupHeader" Name="GroupHeader1" Height="0.25" DataField="../MGroup"&gt;
    ///       &lt;Control Type="AR.Field" Name="Field1" DataField="../MName" Text="_ MName _"
    ///         Tag="" SummaryType="kNone" SummaryRunning="kNone" Left="0" Top="0" Width="1" Height="0.2"/&gt;
    ///       &lt;Control Type="AR.Label" Name="Label1" Caption="Name" Left="1" Top="0" Width="1" Height="0.2"/&gt;
    ///     &lt;/Section&gt;
    ///   &lt;/Sections&gt;
    /// &lt;/ActiveReportsLayout&gt;
    /// </code>
    /// Section types are the SectionType names; control types AR.Field, AR.Label, AR.Picture.
    /// Whatever else the layout holds is kept and written back by SaveLayout.
    /// </summary>
    public partial class SectionReport : IDisposable
    {
        private static readonly string[] sectionTypeNames =
            { "ReportHeader", "PageHeader", "GroupHeader", "Detail", "GroupFooter", "PageFooter", "ReportFooter" };

        private readonly Dictionary<string, Field> fields = new Dictionary<string, Field>();
        private XmlDocument layout;

        public SectionCollection Sections { get; } = new SectionCollection();
        public XMLDataSource DataSource { get; set; }
        public SectionDocument Document { get; } = new SectionDocument("ARNet Document");
        public ReportPageSettings PageSettings { get; private set; } = new ReportPageSettings();
        public float PrintWidth { get; set; } = 7.27f;

        public event EventHandler ReportStart;
        public event EventHandler DataInitialize;
        public event FetchEventHandler FetchData;

        public static SectionReport TryCast(object o)
        {
            return o as SectionReport;
        }

        /// <summary>Adds a field whose value the code sets per record (see GetField).</summary>
        public void AddField(string name)
        {
            if (!fields.ContainsKey(name))
                fields.Add(name, new Field(name));
        }

        public Field GetField(string name)
        {
            Field field;
            fields.TryGetValue(name, out field);
            return field;
        }

        public void LoadLayout(XmlReader reader)
        {
            try
            {
                XmlDocument document = new XmlDocument();
                document.Load(reader);
                XmlElement root = document.DocumentElement;

                ReportPageSettings settings = new ReportPageSettings();
                XmlElement page = root["PageSettings"];
                if (page != null)
                {
                    settings.Orientation = ReadEnum(page, "Orientation", PageOrientation.Portrait);
                    settings.PaperKind = ReadEnum(page, "PaperKind", PaperKind.A4);
                    settings.PaperWidth = ReadFloat(page, "PaperWidth", settings.PaperWidth);
                    settings.PaperHeight = ReadFloat(page, "PaperHeight", settings.PaperHeight);
                    settings.Margins.Left = ReadFloat(page, "LeftMargin", settings.Margins.Left);
                    settings.Margins.Right = ReadFloat(page, "RightMargin", settings.Margins.Right);
                    settings.Margins.Top = ReadFloat(page, "TopMargin", settings.Margins.Top);
                    settings.Margins.Bottom = ReadFloat(page, "BottomMargin", settings.Margins.Bottom);
                }
                float printWidth = ReadFloat(root, "PrintWidth",
                    settings.PaperWidth - settings.Margins.Left - settings.Margins.Right);

                List<Section> sections = new List<Section>();
                foreach (XmlElement element in root.SelectNodes("Sections/Section"))
                    sections.Add(ReadSection(element));

                PageSettings = settings;
                PrintWidth = printWidth;
                Sections.Clear();
                foreach (Section section in sections)
                    Sections.Add(section);
                layout = document;
            }
            catch (Exception e) when (e is SystemException && !(e is ReportException))
            {
                throw new ReportException("The report layout could not be loaded: " + e.Message, e);
            }
        }

        /// <summary>Writes the layout as loaded, with the current page settings, sections and controls.</summary>
        public void SaveLayout(XmlWriter writer)
        {
            XmlDocument document;
            if (layout != null)
            {
                document = (XmlDocument)layout.Clone();
            }
            else
            {
                document = new XmlDocument();
                document.AppendChild(document.CreateElement("ActiveReportsLayout"));
            }
            XmlElement root = document.DocumentElement;
            root.SetAttribute("PrintWidth", WriteFloat(PrintWidth));

            XmlElement page = root["PageSettings"];
            if (page == null)
                page = (XmlElement)root.PrependChild(document.CreateElement("PageSettings"));
            page.SetAttribute("Orientation", PageSettings.Orientation.ToString());
            page.SetAttribute("PaperKind", PageSettings.PaperKind.ToString());
            page.SetAttribute("PaperWidth", WriteFloat(PageSettings.PaperWidth));
            page.SetAttribute("PaperHeight", WriteFloat(PageSettings.PaperHeight));
            page.SetAttribute("LeftMargin", WriteFloat(PageSettings.Margins.Left));
            page.SetAttribute("RightMargin", WriteFloat(PageSettings.Margins.Right));
            page.SetAttribute("TopMargin", WriteFloat(PageSettings.Margins.Top));
            page.SetAttribute("BottomMargin", WriteFloat(PageSettings.Margins.Bottom));

            XmlElement sections = root["Sections"];
            if (sections == null)
                sections = (XmlElement)root.AppendChild(document.CreateElement("Sections"));
            sections.InnerXml = "";
            foreach (Section section in Sections)
                sections.AppendChild(WriteSection(document, section));

            document.Save(writer);
        }

        public void Dispose()
        {
            // Nothing to release: the document stays usable by whoever still shows it.
        }

        private static Section ReadSection(XmlElement element)
        {
            SectionType type = ReadEnum(element, "Type", SectionType.Detail);
            Section section;
            if (type == SectionType.GroupHeader)
                section = new GroupHeader { DataField = Read(element, "DataField") };
            else
                section = new Section(type);
            section.Name = Read(element, "Name");
            section.Height = ReadFloat(element, "Height", 0);
            section.Source = element;

            foreach (XmlElement child in element.SelectNodes("Control"))
            {
                // Each control, labels and pictures included, is built as a TextBox here, so
                // casting any control to TextBox works in this stub; in the real engine, labels
                // and pictures have their own classes that do not derive from TextBox, and that
                // cast fails.
                TextBox control = new TextBox();
                control.ControlType = Read(child, "Type") ?? ARControl.FieldType;
                control.Name = Read(child, "Name");
                control.DataField = Read(child, "DataField");
                control.Tag = Read(child, "Tag");
                control.Text = Read(child, control.IsLabel ? "Caption" : "Text");
                control.SummaryType = ReadEnum(child, "SummaryType", SummaryType.kNone);
                control.SummaryRunning = ReadEnum(child, "SummaryRunning", SummaryRunning.kNone);
                control.Left = ReadFloat(child, "Left", 0);
                control.Top = ReadFloat(child, "Top", 0);
                control.Width = ReadFloat(child, "Width", control.Width);
                control.Height = ReadFloat(child, "Height", control.Height);
                control.Border = Read(child, "Border") == bool.TrueString;
                control.Source = child;
                section.Controls.Add(control);
            }
            return section;
        }

        private static XmlElement WriteSection(XmlDocument document, Section section)
        {
            XmlElement element = section.Source != null
                ? (XmlElement)document.ImportNode(section.Source, true)
                : document.CreateElement("Section");
            foreach (XmlNode old in element.SelectNodes("Control"))
                element.RemoveChild(old);

            element.SetAttribute("Type", sectionTypeNames[(int)section.Type]);
            element.SetAttribute("Name", section.Name ?? "");
            element.SetAttribute("Height", WriteFloat(section.Height));
            GroupHeader header = section as GroupHeader;
            if (header != null)
                Write(element, "DataField", header.DataField);

            foreach (ARControl control in section.Controls)
            {
                TextBox textBox = (TextBox)control;
                XmlElement child = control.Source != null
                    ? (XmlElement)document.ImportNode(control.Source, false)
                    : document.CreateElement("Control");
                child.SetAttribute("Type", control.ControlType ?? ARControl.FieldType);
                child.SetAttribute("Name", control.Name ?? "");
                Write(child, "DataField", control.DataField);
                Write(child, control.IsLabel ? "Caption" : "Text", textBox.Text);
                Write(child, "Tag", control.Tag);
                if (textBox.SummaryType != SummaryType.kNone || child.HasAttribute("SummaryType"))
                    child.SetAttribute("SummaryType", textBox.SummaryType.ToString());
                if (textBox.SummaryRunning != SummaryRunning.kNone || child.HasAttribute("SummaryRunning"))
                    child.SetAttribute("SummaryRunning", textBox.SummaryRunning.ToString());
                child.SetAttribute("Left", WriteFloat(control.Left));
                child.SetAttribute("Top", WriteFloat(control.Top));
                child.SetAttribute("Width", WriteFloat(control.Width));
                child.SetAttribute("Height", WriteFloat(control.Height));
                if (control.Border || child.HasAttribute("Border"))
                    child.SetAttribute("Border", control.Border.ToString());
                element.AppendChild(child);
            }
            return element;
        }

        private static string Read(XmlElement element, string name)
        {
            return element.HasAttribute(name) ? element.GetAttribute(name) : null;
        }

        // An attribute is written when it has a value or the layout had it.
        private static void Write(XmlElement element, string name, string value)
        {
            if (!string.IsNullOrEmpty(value) || element.HasAttribute(name))
                element.SetAttribute(name, value ?? "");
        }

        private static float ReadFloat(XmlElement element, string name, float defaultValue)
        {
            string value = Read(element, name);
            return value == null ? defaultValue : float.Parse(value, CultureInfo.InvariantCulture);
        }

        private static string WriteFloat(float value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        private static T ReadEnum<T>(XmlElement element, string name, T defaultValue) where T : struct
        {
            string value = Read(element, name);
            return value == null ? defaultValue : (T)Enum.Parse(typeof(T), value, true);
        }
    }
}
