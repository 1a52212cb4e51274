// Stand-in for the host's report engine: the viewer control that shows a document's pages.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.AdvanceSteel.ReportControls
{
    public enum ViewType
    {
        Normal,
        Single
    }

    /// <summary>The viewer's page pane: which page is shown and how.</summary>
    public class ReportView
    {
        private readonly Viewer owner;
        private int currentPage;
        private Color backColor = SystemColors.Control;

        internal ReportView(Viewer owner)
        {
            this.owner = owner;
        }

        public Color BackColor
        {
            get { return backColor; }
            set { backColor = value; owner.Invalidate(); }
        }

        /// <summary>0-based index of the page shown.</summary>
        public int CurrentPage
        {
            get { return currentPage; }
            set { currentPage = value; owner.Invalidate(); }
        }

        public int MultiplePageCols { get; set; }
        public int MultiplePageRows { get; set; }
        public ViewType ViewType { get; set; }
    }

    public class TableOfContents
    {
        public string Text { get; set; }
        public int Width { get; set; }
    }

    /// <summary>
    /// Shows one page of the document at a time, fitted into the control; the mouse wheel and
    /// Page Up, Page Down, Home and End change the page.
    /// </summary>
    public class Viewer : Control
    {
        private SectionDocument document;

        public Viewer()
        {
            ReportViewer = new ReportView(this);
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
        }

        public ReportView ReportViewer { get; }
        public TableOfContents TableOfContents { get; } = new TableOfContents();
        public Font ToolbarFont { get; set; } = SystemFonts.DefaultFont;

        public SectionDocument Document
        {
            get { return document; }
            set
            {
                if (document != null)
                    document.PagesChanged -= Document_PagesChanged;
                document = value;
                if (document != null)
                    document.PagesChanged += Document_PagesChanged;
                ReportViewer.CurrentPage = 0;
            }
        }

        private void Document_PagesChanged(object sender, EventArgs e)
        {
            ReportViewer.CurrentPage = 0;
        }

        private int PageCount
        {
            get { return document == null ? 0 : document.Pages.Count; }
        }

        private void ShowPage(int page)
        {
            ReportViewer.CurrentPage = Math.Max(0, Math.Min(page, PageCount - 1));
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            Focus();
            base.OnMouseDown(e);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            ShowPage(ReportViewer.CurrentPage + (e.Delta < 0 ? 1 : -1));
            base.OnMouseWheel(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.PageDown: ShowPage(ReportViewer.CurrentPage + 1); break;
                case Keys.PageUp: ShowPage(ReportViewer.CurrentPage - 1); break;
                case Keys.Home: ShowPage(0); break;
                case Keys.End: ShowPage(PageCount - 1); break;
            }
            base.OnKeyDown(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(ReportViewer.BackColor);
            base.OnPaint(e);
            int count = PageCount;
            if (count == 0)
            {
                return;
            }
            int index = Math.Max(0, Math.Min(ReportViewer.CurrentPage, count - 1));
            Page page = document.Pages[index];

            string label = "Page " + (index + 1) + " / " + count;
            g.DrawString(label, ToolbarFont, SystemBrushes.ControlText, 8, 4);

            // The page keeps its proportions and fills the room below the label.
            float top = ToolbarFont.Height + 10;
            float roomW = ClientSize.Width - 20;
            float roomH = ClientSize.Height - top - 10;
            if (roomW <= 0 || roomH <= 0 || page.Width <= 0 || page.Height <= 0)
            {
                return;
            }
            float scale = Math.Min(roomW / page.Width, roomH / page.Height);
            RectangleF rect = new RectangleF((ClientSize.Width - page.Width * scale) / 2, top, page.Width * scale, page.Height * scale);
            page.Draw(g, rect);
            g.DrawRectangle(Pens.Gray, rect.X, rect.Y, rect.Width, rect.Height);
        }
    }
}
