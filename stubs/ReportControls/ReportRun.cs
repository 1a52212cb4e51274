// Stand-in for the host's report engine: running a report into the pages of its document.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using System.Xml.XPath;

namespace Autodesk.AdvanceSteel.ReportControls
{
    public partial class SectionReport
    {
        /// <summary>
        /// Runs the report synchronously: ReportStart, the data source is read, DataInitialize,
        /// then FetchData per record (a handler's EOF ends the data), and the sections are printed
        /// into Document.Pages. The layout's texts are put back afterwards.
        /// </summary>
        public void Run(bool syncDocument)
        {
            Document.Pages.Clear();
            ReportStart?.Invoke(this, EventArgs.Empty);
            fields.Clear();
            if (DataSource != null)
                DataSource.Load();
            DataInitialize?.Invoke(this, EventArgs.Empty);

            // Handlers may add nodes to the record or set field values, so each record is bound
            // right after its FetchData.
            List<Dictionary<object, object>> records = new List<Dictionary<object, object>>();
            int count = DataSource == null ? 0 : DataSource.NodeList.Count;
            for (int i = 0; i < count; i++)
            {
                DataSource.CurrentPosition = i;
                FetchEventArgs args = new FetchEventArgs();
                FetchData?.Invoke(this, args);
                if (args.EOF)
                    break;
                records.Add(Bind(DataSource.NodeList[i]));
            }

            Dictionary<TextBox, string> layoutTexts = new Dictionary<TextBox, string>();
            foreach (Section section in Sections)
            {
                foreach (ARControl control in section.Controls)
                    layoutTexts[(TextBox)control] = ((TextBox)control).Text;
            }
            try
            {
                XmlNode noRecord = DataSource == null ? null : DataSource.Document;
                new ReportPrinter(this, records, Bind(noRecord), layoutTexts).Print();
            }
            finally
            {
                foreach (KeyValuePair<TextBox, string> pair in layoutTexts)
                {
                    pair.Key.Text = pair.Value;
                    pair.Key.Value = null;
                    pair.Key.Image = null;
                }
            }
            // Only ReportStart, DataInitialize and FetchData are raised here; the real engine also
            // raises ReportEnd once a run has finished, and PageStart and PageEnd around each
            // page, but this stub has none of those events.
            Document.OnPagesChanged();
        }

        /// <summary>
        /// The values of one record: per bound control its DataField (a field added with AddField
        /// wins, else an XPath relative to the record), per group header its group key.
        /// </summary>
        private Dictionary<object, object> Bind(XmlNode record)
        {
            Dictionary<object, object> values = new Dictionary<object, object>();
            foreach (Section section in Sections)
            {
                GroupHeader header = section as GroupHeader;
                if (header != null)
                    values[header] = BindField(record, header.DataField);
                foreach (ARControl control in section.Controls)
                {
                    if (!control.IsLabel && !string.IsNullOrEmpty(control.DataField))
                        values[control] = BindField(record, control.DataField);
                }
            }
            return values;
        }

        private object BindField(XmlNode record, string dataField)
        {
            if (string.IsNullOrEmpty(dataField))
                return null;
            Field field;
            if (fields.TryGetValue(dataField, out field))
                return field.Value;
            if (record == null)
                return null;
            try
            {
                XmlNode node = record.SelectSingleNode(dataField);
                return node == null ? null : node.InnerText;
            }
            catch (XPathException e)
            {
                throw new ReportException("Invalid data field \"" + dataField + "\": " + e.Message, e);
            }
        }
    }

    /// <summary>Lays the bound records out into pages: groups, summaries, page breaks and numbers.</summary>
    internal class ReportPrinter
    {
        private readonly SectionReport report;
        private readonly List<Dictionary<object, object>> records;
        private readonly Dictionary<object, object> noRecord;
        private readonly Dictionary<TextBox, string> layoutTexts;
        private readonly List<GroupHeader> headers = new List<GroupHeader>();
        private readonly Dictionary<Section, int> footerLevels = new Dictionary<Section, int>();
        private int[][] groupStart;
        private int[][] groupEnd;

        private float pageWidth;
        private float pageHeight;
        private float bodyBottom;
        private Page page;
        private float y;
        private bool bodyOnPage;
        private int current = -1;

        public ReportPrinter(SectionReport report, List<Dictionary<object, object>> records,
            Dictionary<object, object> noRecord, Dictionary<TextBox, string> layoutTexts)
        {
            this.report = report;
            this.records = records;
            this.noRecord = noRecord;
            this.layoutTexts = layoutTexts;
        }

        public void Print()
        {
            ReportPageSettings settings = report.PageSettings;
            pageWidth = settings.PaperWidth;
            pageHeight = settings.PaperHeight;
            if (settings.Orientation == PageOrientation.Landscape && pageWidth < pageHeight)
            {
                pageWidth = settings.PaperHeight;
                pageHeight = settings.PaperWidth;
            }
            bodyBottom = pageHeight - settings.Margins.Bottom;
            foreach (Section footer in SectionsOf(SectionType.PageFooter))
            {
                if (footer.Controls.Count > 0)
                    bodyBottom -= footer.Height;
            }
            FindGroups();

            int count = records.Count;
            current = count > 0 ? 0 : -1;
            StartPage(true);
            for (int r = 0; r < count; r++)
            {
                current = r;
                for (int g = 0; g < headers.Count; g++)
                {
                    if (groupStart[g][r] == r)
                        PrintSection(headers[g], r, g, false);
                }
                foreach (Section detail in SectionsOf(SectionType.Detail))
                    PrintSection(detail, r, -1, false);
                // Group footers pair with the headers from the innermost outwards.
                foreach (Section footer in SectionsOf(SectionType.GroupFooter))
                {
                    int level = footerLevels[footer];
                    if (level < 0 ? r == count - 1 : groupEnd[level][r] == r)
                        PrintSection(footer, r, level, false);
                }
            }
            foreach (Section footer in SectionsOf(SectionType.ReportFooter))
                PrintSection(footer, current, -1, false);
            EndPage();

            string pageCount = report.Document.Pages.Count.ToString();
            foreach (Page done in report.Document.Pages)
            {
                foreach (PrintedSection section in done.Sections)
                {
                    foreach (PrintedItem item in section.Items)
                    {
                        if (item.IsPageCount)
                            item.Text = pageCount;
                    }
                }
            }
        }

        private IEnumerable<Section> SectionsOf(SectionType type)
        {
            foreach (Section section in report.Sections)
            {
                if (section.Type == type)
                    yield return section;
            }
        }

        // A group at level g starts at a record whose key differs from the previous record's at
        // level g or any outer level; it ends before the next start.
        private void FindGroups()
        {
            foreach (Section section in report.Sections)
            {
                if (section is GroupHeader)
                    headers.Add((GroupHeader)section);
            }
            int footerIndex = 0;
            foreach (Section footer in SectionsOf(SectionType.GroupFooter))
                footerLevels[footer] = headers.Count - 1 - footerIndex++;

            int count = records.Count;
            groupStart = new int[headers.Count][];
            groupEnd = new int[headers.Count][];
            for (int g = 0; g < headers.Count; g++)
            {
                groupStart[g] = new int[count];
                groupEnd[g] = new int[count];
                for (int r = 0; r < count; r++)
                {
                    bool changed = r == 0
                        || (g > 0 && groupStart[g - 1][r] == r)
                        || !Equals(records[r][headers[g]], records[r - 1][headers[g]]);
                    groupStart[g][r] = changed ? r : groupStart[g][r - 1];
                }
                for (int r = count - 1; r >= 0; r--)
                    groupEnd[g][r] = (r == count - 1 || groupStart[g][r + 1] == r + 1) ? r : groupEnd[g][r + 1];
            }
        }

        private void StartPage(bool first)
        {
            page = new Page(pageWidth, pageHeight);
            report.Document.Pages.Add(page);
            y = report.PageSettings.Margins.Top;
            bodyOnPage = false;
            if (first)
            {
                foreach (Section header in SectionsOf(SectionType.ReportHeader))
                    PrintSection(header, current, -1, false);
            }
            foreach (Section header in SectionsOf(SectionType.PageHeader))
                PrintSection(header, current, -1, true);
        }

        private void EndPage()
        {
            y = bodyBottom;
            foreach (Section footer in SectionsOf(SectionType.PageFooter))
                PrintSection(footer, current, -1, true);
        }

        /// <summary>
        /// Sets the section's controls for record r (-1: none), raises Format and takes the texts
        /// as they stand into the page. Summaries total over the group at level (-1: the report).
        /// </summary>
        private void PrintSection(Section section, int r, int level, bool pageBand)
        {
            Dictionary<object, object> values = r < 0 ? noRecord : records[r];
            if (r >= 0)
                report.DataSource.CurrentPosition = r;

            foreach (ARControl control in section.Controls)
            {
                TextBox textBox = (TextBox)control;
                string layoutText = layoutTexts[textBox];
                textBox.Value = null;
                textBox.Image = null;
                textBox.Text = layoutText;
                if (control.IsLabel)
                    continue;
                if (textBox.SummaryType == SummaryType.kSum || textBox.SummaryType == SummaryType.kCount)
                {
                    textBox.Text = Summary(textBox, r, level);
                    textBox.Value = textBox.Text;
                }
                else if (textBox.SummaryType == SummaryType.kNone && !string.IsNullOrEmpty(control.DataField))
                {
                    object value;
                    values.TryGetValue(control, out value);
                    textBox.Value = value;
                    if (control.IsPicture)
                        textBox.Image = value as Image;
                    else
                        textBox.Text = value == null ? "" : value.ToString();
                }
            }

            section.OnFormat();
            if (section.Controls.Count == 0)
                return;

            PrintedSection printed = new PrintedSection
            {
                Name = section.Name,
                Type = section.Type,
                Height = section.Height
            };
            foreach (ARControl control in section.Controls)
            {
                TextBox textBox = (TextBox)control;
                printed.Items.Add(new PrintedItem
                {
                    Kind = control.ControlType,
                    Left = report.PageSettings.Margins.Left + control.Left,
                    Top = control.Top,
                    Width = control.Width,
                    Height = control.Height,
                    Text = control.IsPicture ? null : textBox.Text,
                    Image = textBox.Image,
                    Border = control.Border,
                    IsPageNumber = textBox.SummaryType == SummaryType.kMax && textBox.SummaryRunning == SummaryRunning.kPage,
                    IsPageCount = textBox.SummaryType == SummaryType.kMax && textBox.SummaryRunning != SummaryRunning.kPage
                });
            }

            if (!pageBand && bodyOnPage && y + printed.Height > bodyBottom)
            {
                EndPage();
                StartPage(false);
            }
            printed.Top = y;
            y += printed.Height;
            page.Sections.Add(printed);
            if (!pageBand)
                bodyOnPage = true;
            foreach (PrintedItem item in printed.Items)
            {
                if (item.IsPageNumber)
                    item.Text = report.Document.Pages.Count.ToString();
            }
        }

        private string Summary(TextBox textBox, int r, int level)
        {
            int from = 0;
            int to = records.Count - 1;
            if (level >= 0 && r >= 0)
            {
                from = groupStart[level][r];
                to = groupEnd[level][r];
            }
            double sum = 0;
            int count = 0;
            for (int i = from; i <= to; i++)
            {
                object value;
                records[i].TryGetValue(textBox, out value);
                if (string.IsNullOrEmpty(textBox.DataField))
                    count++;
                else if (value != null)
                    count++;
                double d;
                if (value != null && double.TryParse(value.ToString(), out d))
                    sum += d;
            }
            return textBox.SummaryType == SummaryType.kCount ? count.ToString() : sum.ToString();
        }
    }
}
