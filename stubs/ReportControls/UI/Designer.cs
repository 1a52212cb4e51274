// Stand-in for the host's report engine: the layout designer control.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace Autodesk.AdvanceSteel.ReportControls
{
    public enum DesignerReportType
    {
        Section
    }

    public enum DesignerAction
    {
        InsertReportHeader,
        InsertPageHeader,
        InsertGroupHeader,
        InsertGroupOrder,
        BringToFront,
        SendToBack,
        FormatBorders,
        Copy,
        Paste,
        Cut,
        Delete,
        Settings
    }

    /// <summary>Cancel keeps the designer from showing its context menu.</summary>
    public class ContextMenuOpenArgs : CancelEventArgs
    {
    }

    public delegate void ContextMenuOpenEventHandler(object sender, ContextMenuOpenArgs e);

    /// <summary>
    /// Shows the report's sections as bands, each with a title strip, and their controls as
    /// rectangles with their text. A click selects a band or a control and puts it in the
    /// property grid; a double click edits a field's or label's text in place; a right click
    /// raises DesignerMouseDown and ContextMenuOpen. Page setup, border and group order are
    /// small dialogs (DesignerDialog). With the report tabs shown, the Preview tab
    /// (while EnablePreview is on) runs the layout on its data source and shows the pages.
    /// </summary>
    public class Designer : ScrollableControl
    {
        private const float PixelsPerInch = 96f;
        private const int TitleHeight = 18;
        private const int Gap = 10;
        private const int WM_CONTEXTMENU = 0x007B;

        private PropertyGrid propertyGrid;
        private bool loadRaised;
        private List<TextBox> clipboard = new List<TextBox>();
        // Where each section and control was laid out, in unscrolled coordinates; controls come
        // after their section, so a search from the end finds the topmost item.
        private readonly List<KeyValuePair<Rectangle, object>> items = new List<KeyValuePair<Rectangle, object>>();
        private System.Windows.Forms.TextBox editor;
        private readonly TabControl tabs = new TabControl { Dock = DockStyle.Bottom, Height = 22 };
        private readonly Viewer preview = new Viewer { Dock = DockStyle.Fill, Visible = false };
        private bool enablePreview;

        public Designer()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
            AutoScroll = true;
            BackColor = SystemColors.AppWorkspace;
            Report = new SectionReport();
            tabs.TabPages.Add("Designer");
            tabs.TabPages.Add("Preview");
            tabs.SelectedIndexChanged += (sender, e) => ShowPreview(tabs.SelectedIndex == 1);
            Controls.Add(preview);
            Controls.Add(tabs);
        }

        public event EventHandler DesignerLoad;
        public event EventHandler SelectionChanged;
        public event MouseEventHandler DesignerMouseDown;
        public event ContextMenuOpenEventHandler ContextMenuOpen;
        public event EventHandler LayoutChanged;
        public event EventHandler EditModeExit;

        public SectionReport Report { get; private set; }
        public bool IsDirty { get; set; }
        public Toolbox Toolbox { get; set; }
        /// <summary>Off returns to the layout; the Preview tab then runs the report again on the
        /// data source it has by then.</summary>
        public bool EnablePreview
        {
            get { return enablePreview; }
            set
            {
                enablePreview = value;
                ShowPreview(tabs.SelectedIndex == 1);
            }
        }

        public bool EnableScripting { get; set; }
        public bool DrawGrid { get; set; }
        public bool LockControls { get; set; }
        public bool ShowDataSourceIcon { get; set; }
        public bool ReportTabsVisible
        {
            get { return tabs.Visible; }
            set { tabs.Visible = value; }
        }

        /// <summary>The selected sections and controls.</summary>
        public List<object> Selection { get; } = new List<object>();

        /// <summary>The names of the selected items.</summary>
        public List<string> SelectionItems
        {
            get { return Selection.ConvertAll(item => item.ToString()); }
        }

        /// <summary>Shows the selected item; a value changed in it counts as a layout edit.</summary>
        public PropertyGrid PropertyGrid
        {
            get { return propertyGrid; }
            set
            {
                if (propertyGrid != null)
                    propertyGrid.PropertyValueChanged -= PropertyGrid_PropertyValueChanged;
                propertyGrid = value;
                if (propertyGrid != null)
                    propertyGrid.PropertyValueChanged += PropertyGrid_PropertyValueChanged;
            }
        }

        /// <summary>Starts a new report with a page header, a detail and a page footer.</summary>
        public void NewReport()
        {
            RaiseDesignerLoad();
            EndEdit();
            Report.Dispose();
            Report = new SectionReport();
            Report.Sections.Add(NewSection(SectionType.PageHeader, "PageHeader"));
            Report.Sections.Add(NewSection(SectionType.Detail, "Detail"));
            Report.Sections.Add(NewSection(SectionType.PageFooter, "PageFooter"));
            IsDirty = false;
            SetSelection(null);
        }

        public void LoadReport(XmlReader reader, DesignerReportType type)
        {
            RaiseDesignerLoad();
            EndEdit();
            // On an error the report keeps its sections (the caller clears them).
            try
            {
                Report.LoadLayout(reader);
            }
            finally
            {
                IsDirty = false;
                SetSelection(null);
            }
        }

        public void SaveReport(XmlWriter writer)
        {
            EndEdit();
            Report.SaveLayout(writer);
        }

        /// <summary>The stand-in keeps no undo history.</summary>
        public void UndoManagerClear()
        {
        }

        public bool QueryActionEnabled(DesignerAction action)
        {
            switch (action)
            {
                case DesignerAction.InsertReportHeader:
                    return IndexOf(SectionType.ReportHeader) < 0;
                case DesignerAction.InsertPageHeader:
                    return IndexOf(SectionType.PageHeader) < 0;
                case DesignerAction.InsertGroupHeader:
                    return IndexOf(SectionType.Detail) >= 0;
                case DesignerAction.BringToFront:
                case DesignerAction.SendToBack:
                case DesignerAction.FormatBorders:
                case DesignerAction.Copy:
                case DesignerAction.Cut:
                case DesignerAction.Delete:
                    return SelectedControls().Count > 0;
                case DesignerAction.Paste:
                    return clipboard.Count > 0 && TargetSection() != null;
                default:
                    return true;
            }
        }

        public void ExecuteAction(DesignerAction action)
        {
            EndEdit();
            SectionCollection sections = Report.Sections;
            List<ARControl> selected = SelectedControls();
            switch (action)
            {
                case DesignerAction.InsertReportHeader:
                    sections.Insert(0, NewSection(SectionType.ReportHeader, "ReportHeader"));
                    sections.Add(NewSection(SectionType.ReportFooter, "ReportFooter"));
                    break;
                case DesignerAction.InsertPageHeader:
                    sections.Insert(IndexOf(SectionType.ReportHeader) + 1, NewSection(SectionType.PageHeader, "PageHeader"));
                    int reportFooter = IndexOf(SectionType.ReportFooter);
                    sections.Insert(reportFooter < 0 ? sections.Count : reportFooter, NewSection(SectionType.PageFooter, "PageFooter"));
                    break;
                case DesignerAction.InsertGroupHeader:
                    // The new group is the innermost one: right around the detail.
                    int detail = IndexOf(SectionType.Detail);
                    sections.Insert(detail, NewSection(SectionType.GroupHeader, "GroupHeader"));
                    sections.Insert(detail + 2, NewSection(SectionType.GroupFooter, "GroupFooter"));
                    break;
                case DesignerAction.BringToFront:
                case DesignerAction.SendToBack:
                    // Later controls are drawn over earlier ones.
                    foreach (ARControl control in selected)
                    {
                        ARControlCollection controls = control.ParentSection.Controls;
                        controls.Remove(control);
                        controls.Insert(action == DesignerAction.BringToFront ? controls.Count : 0, control);
                    }
                    break;
                case DesignerAction.Copy:
                    clipboard = selected.ConvertAll(Copy);
                    return;
                case DesignerAction.Cut:
                case DesignerAction.Delete:
                    if (action == DesignerAction.Cut)
                        clipboard = selected.ConvertAll(Copy);
                    foreach (ARControl control in selected)
                        control.ParentSection.Controls.Remove(control);
                    SetSelection(null);
                    break;
                case DesignerAction.Paste:
                    Section target = TargetSection();
                    TextBox pasted = null;
                    foreach (TextBox control in clipboard)
                    {
                        pasted = Copy(control);
                        pasted.Name = UniqueControlName(control.Name);
                        target.Controls.Add(pasted);
                    }
                    SetSelection(pasted);
                    break;
                case DesignerAction.FormatBorders:
                    using (DesignerDialog dialog = new DesignerDialog("Border"))
                    {
                        CheckBox border = dialog.AddRow("", new CheckBox { Name = "Border", Text = "Border", AutoSize = true, Checked = selected.TrueForAll(control => control.Border) });
                        if (dialog.ShowDialog(FindForm()) != DialogResult.OK)
                            return;
                        foreach (ARControl control in selected)
                            control.Border = border.Checked;
                    }
                    break;
                case DesignerAction.Settings:
                    if (!EditPageSettings())
                        return;
                    break;
                case DesignerAction.InsertGroupOrder:
                    if (!ReorderGroups())
                        return;
                    break;
            }
            OnLayoutEdited();
        }

        /// <summary>Page setup: orientation, paper size and margins in inches; OK applies them.</summary>
        private bool EditPageSettings()
        {
            ReportPageSettings settings = Report.PageSettings;
            using (DesignerDialog dialog = new DesignerDialog("Page setup"))
            {
                ComboBox orientation = dialog.AddRow("Orientation", new ComboBox { Name = "Orientation", DropDownStyle = ComboBoxStyle.DropDownList });
                orientation.Items.AddRange(new object[] { PageOrientation.Portrait, PageOrientation.Landscape });
                orientation.SelectedItem = settings.Orientation;
                string[] names = { "PaperWidth", "PaperHeight", "LeftMargin", "RightMargin", "TopMargin", "BottomMargin" };
                float[] values = { settings.PaperWidth, settings.PaperHeight, settings.Margins.Left, settings.Margins.Right, settings.Margins.Top, settings.Margins.Bottom };
                NumericUpDown[] boxes = new NumericUpDown[names.Length];
                for (int i = 0; i < names.Length; i++)
                    boxes[i] = dialog.AddRow(names[i], new NumericUpDown { Name = names[i], DecimalPlaces = 2, Increment = 0.1m, Maximum = 100, Value = (decimal)values[i] });
                if (dialog.ShowDialog(FindForm()) != DialogResult.OK)
                    return false;

                settings.Orientation = (PageOrientation)orientation.SelectedItem;
                if ((float)boxes[0].Value != settings.PaperWidth || (float)boxes[1].Value != settings.PaperHeight)
                    settings.PaperKind = System.Drawing.Printing.PaperKind.Custom;
                settings.PaperWidth = (float)boxes[0].Value;
                settings.PaperHeight = (float)boxes[1].Value;
                settings.Margins.Left = (float)boxes[2].Value;
                settings.Margins.Right = (float)boxes[3].Value;
                settings.Margins.Top = (float)boxes[4].Value;
                settings.Margins.Bottom = (float)boxes[5].Value;
            }
            return true;
        }

        /// <summary>
        /// Reorder groups: the group headers in order, moved up or down; each footer stays paired
        /// with its header (the first footer with the innermost header), as a run pairs them.
        /// </summary>
        private bool ReorderGroups()
        {
            SectionCollection sections = Report.Sections;
            List<Section> headers = new List<Section>();
            List<Section> footers = new List<Section>();
            foreach (Section section in sections)
            {
                if (section.Type == SectionType.GroupHeader)
                    headers.Add(section);
                else if (section.Type == SectionType.GroupFooter)
                    footers.Add(section);
            }
            using (DesignerDialog dialog = new DesignerDialog("Reorder groups"))
            {
                ListBox order = dialog.AddOrderList(headers.ToArray());
                if (dialog.ShowDialog(FindForm()) != DialogResult.OK)
                    return false;

                int n = headers.Count;
                int header = 0;
                int footer = 0;
                for (int i = 0; i < sections.Count; i++)
                {
                    if (sections[i].Type == SectionType.GroupHeader)
                        sections[i] = (Section)order.Items[header++];
                    else if (sections[i].Type == SectionType.GroupFooter && footers.Count == n)
                        sections[i] = footers[n - 1 - headers.IndexOf((Section)order.Items[n - 1 - footer++])];
                }
            }
            return true;
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            RaiseDesignerLoad();
        }

        protected override void WndProc(ref Message m)
        {
            // A right click opens the menu through ContextMenuOpen; the control's own handling
            // would show ContextMenuStrip a second time.
            if (m.Msg == WM_CONTEXTMENU)
                return;
            base.WndProc(ref m);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            EndEdit();
            Focus();
            object hit = HitTest(e.Location);
            // A right click on a selected item keeps the selection for the menu.
            if (e.Button != MouseButtons.Right || hit == null || !Selection.Contains(hit))
                SetSelection(hit);
            base.OnMouseDown(e);
            DesignerMouseDown?.Invoke(this, e);
            if (e.Button == MouseButtons.Right)
            {
                ContextMenuOpenArgs args = new ContextMenuOpenArgs();
                ContextMenuOpen?.Invoke(this, args);
                if (!args.Cancel && ContextMenuStrip != null)
                    ContextMenuStrip.Show(this, e.Location);
            }
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            ARControl control = HitTest(e.Location) as ARControl;
            TextBox box = control as TextBox;
            if (box == null || Picture.TryCast(control) != null)
                return;

            Rectangle bounds = ShownBounds(control);
            bounds.Offset(AutoScrollPosition.X + Gap, AutoScrollPosition.Y + Gap);
            editor = new System.Windows.Forms.TextBox();
            editor.Bounds = bounds;
            editor.Text = box.Text;
            editor.Tag = box;
            editor.KeyDown += Editor_KeyDown;
            editor.LostFocus += (sender, args) => EndEdit();
            Controls.Add(editor);
            editor.Focus();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Arrange();
            Graphics g = e.Graphics;
            g.TranslateTransform(AutoScrollPosition.X + Gap, AutoScrollPosition.Y + Gap);
            using (StringFormat format = new StringFormat { Trimming = StringTrimming.EllipsisCharacter })
            {
                foreach (KeyValuePair<Rectangle, object> item in items)
                {
                    Rectangle r = item.Key;
                    bool selected = Selection.Contains(item.Value);
                    Section section = item.Value as Section;
                    if (section != null)
                    {
                        Rectangle title = new Rectangle(r.X, r.Y, r.Width, TitleHeight);
                        g.FillRectangle(selected ? SystemBrushes.Highlight : SystemBrushes.Control, title);
                        g.DrawString(section.Name, Font, selected ? SystemBrushes.HighlightText : SystemBrushes.ControlText, new RectangleF(title.X + 4, title.Y + 2, title.Width - 4, TitleHeight - 2), format);
                        g.FillRectangle(Brushes.White, r.X, r.Y + TitleHeight, r.Width, r.Height - TitleHeight);
                        g.DrawRectangle(Pens.DarkGray, r);
                        continue;
                    }

                    ARControl control = (ARControl)item.Value;
                    Picture picture = Picture.TryCast(control);
                    if (picture != null && picture.Image != null)
                        g.DrawImage(picture.Image, r);
                    else
                        g.DrawString(picture != null ? "[" + control.Name + "]" : ((TextBox)control).Text, Font, Brushes.Black, r, format);
                    g.DrawRectangle(selected ? Pens.Blue : control.Border ? Pens.Black : Pens.LightGray, r);
                    if (selected)
                        g.DrawRectangle(Pens.Blue, r.X - 1, r.Y - 1, r.Width + 2, r.Height + 2);
                }
            }
        }

        /// <summary>The preview shows the pages of a run on the data source; without one, or with
        /// the preview off, the layout shows.</summary>
        private void ShowPreview(bool show)
        {
            show = show && enablePreview && Report.DataSource != null;
            if (show)
            {
                EndEdit();
                Report.Run(false);
                preview.Document = Report.Document;
                preview.Invalidate();
            }
            preview.Visible = show;
            if (!show && tabs.SelectedIndex == 1)
                tabs.SelectedIndex = 0;
        }

        private void RaiseDesignerLoad()
        {
            if (loadRaised)
                return;
            loadRaised = true;
            DesignerLoad?.Invoke(this, EventArgs.Empty);
        }

        private void OnLayoutEdited()
        {
            IsDirty = true;
            Invalidate();
            if (propertyGrid != null)
                propertyGrid.Refresh();
            LayoutChanged?.Invoke(this, EventArgs.Empty);
        }

        private void PropertyGrid_PropertyValueChanged(object sender, PropertyValueChangedEventArgs e)
        {
            OnLayoutEdited();
        }

        private void Editor_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
                editor.Text = ((TextBox)editor.Tag).Text;
            if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Escape)
            {
                e.SuppressKeyPress = true;
                EndEdit();
            }
        }

        /// <summary>Ends in-place editing, taking the edited text.</summary>
        private void EndEdit()
        {
            if (editor == null)
                return;
            System.Windows.Forms.TextBox done = editor;
            editor = null;
            TextBox box = (TextBox)done.Tag;
            bool changed = done.Text != (box.Text ?? "");
            box.Text = changed ? done.Text : box.Text;
            Controls.Remove(done);
            // Disposed later: this may run inside one of the editor's own events.
            BeginInvoke(new Action(done.Dispose));
            if (changed)
                OnLayoutEdited();
            EditModeExit?.Invoke(this, EventArgs.Empty);
        }

        private void SetSelection(object item)
        {
            Selection.Clear();
            if (item != null)
                Selection.Add(item);
            if (propertyGrid != null)
                propertyGrid.SelectedObject = item;
            Invalidate();
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        private List<ARControl> SelectedControls()
        {
            List<ARControl> controls = new List<ARControl>();
            foreach (object item in Selection)
            {
                ARControl control = ARControl.TryCast(item);
                if (control != null)
                    controls.Add(control);
            }
            return controls;
        }

        /// <summary>The selected section, or the section of the first selected control.</summary>
        private Section TargetSection()
        {
            if (Selection.Count == 0)
                return null;
            ARControl control = ARControl.TryCast(Selection[0]);
            return control != null ? control.ParentSection : Section.TryCast(Selection[0]);
        }

        private int IndexOf(SectionType type)
        {
            for (int i = 0; i < Report.Sections.Count; i++)
            {
                if (Report.Sections[i].Type == type)
                    return i;
            }
            return -1;
        }

        /// <summary>A new band named prefix + the lowest number no section uses.</summary>
        private Section NewSection(SectionType type, string prefix)
        {
            Section section = type == SectionType.GroupHeader ? new GroupHeader() : new Section(type);
            section.Height = 0.25f;
            List<string> names = new List<string>();
            foreach (Section other in Report.Sections)
                names.Add(other.Name);
            section.Name = NextName(prefix, names);
            return section;
        }

        private string UniqueControlName(string name)
        {
            List<string> names = new List<string>();
            foreach (Section section in Report.Sections)
            {
                foreach (ARControl control in section.Controls)
                    names.Add(control.Name);
            }
            return NextName((name ?? "Field").TrimEnd("0123456789".ToCharArray()), names);
        }

        private static string NextName(string prefix, List<string> names)
        {
            int n = 1;
            while (names.Contains(prefix + n))
                n++;
            return prefix + n;
        }

        private static TextBox Copy(ARControl control)
        {
            TextBox from = (TextBox)control;
            TextBox copy = new TextBox();
            copy.ControlType = from.ControlType;
            copy.Name = from.Name;
            copy.DataField = from.DataField;
            copy.Tag = from.Tag;
            copy.Left = from.Left;
            copy.Top = from.Top;
            copy.Width = from.Width;
            copy.Height = from.Height;
            copy.Text = from.Text;
            copy.SummaryType = from.SummaryType;
            copy.SummaryRunning = from.SummaryRunning;
            copy.Border = from.Border;
            copy.Image = from.Image;
            // Saving copies the layout element, so both controls keep what is not modelled.
            copy.Source = from.Source;
            return copy;
        }

        private static Rectangle LayoutBounds(ARControl control, int sectionTop)
        {
            return new Rectangle((int)(control.Left * PixelsPerInch), sectionTop + TitleHeight + (int)(control.Top * PixelsPerInch),
                (int)(control.Width * PixelsPerInch), (int)(control.Height * PixelsPerInch));
        }

        private Rectangle ShownBounds(ARControl control)
        {
            Arrange();
            return items.Find(item => item.Value == control).Key;
        }

        /// <summary>Lays the sections out one under the other and sizes the scroll area.</summary>
        private void Arrange()
        {
            items.Clear();
            int width = (int)(Report.PrintWidth * PixelsPerInch);
            int y = 0;
            foreach (Section section in Report.Sections)
            {
                int height = TitleHeight + Math.Max(4, (int)(section.Height * PixelsPerInch));
                items.Add(new KeyValuePair<Rectangle, object>(new Rectangle(0, y, width, height), section));
                foreach (ARControl control in section.Controls)
                    items.Add(new KeyValuePair<Rectangle, object>(LayoutBounds(control, y), control));
                y += height;
            }
            Size size = new Size(width + 2 * Gap, y + 2 * Gap);
            if (AutoScrollMinSize != size)
                AutoScrollMinSize = size;
        }

        private object HitTest(Point location)
        {
            Arrange();
            location.Offset(-AutoScrollPosition.X - Gap, -AutoScrollPosition.Y - Gap);
            for (int i = items.Count - 1; i >= 0; i--)
            {
                if (items[i].Key.Contains(location))
                    return items[i].Value;
            }
            return null;
        }
    }
}
