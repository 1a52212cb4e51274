// Stand-in for the host's report engine: sections, controls, fields and the engine's enums and errors.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Xml;

namespace Autodesk.AdvanceSteel.ReportControls
{
    public enum SectionType
    {
        ReportHeader,
        PageHeader,
        GroupHeader,
        Detail,
        GroupFooter,
        PageFooter,
        ReportFooter,
        kReportHeader = ReportHeader,
        kPageHeader = PageHeader,
        kGroupHeader = GroupHeader,
        kDetail = Detail,
        kGroupFooter = GroupFooter,
        kPageFooter = PageFooter,
        kReportFooter = ReportFooter,
        // The footer paired with a group header.
        GroupHeader2 = GroupFooter,
        Header = PageHeader,
        Footer = PageFooter
    }

    public enum SummaryType
    {
        kNone,
        kSum,
        kCount,
        kMax
    }

    public enum SummaryRunning
    {
        kNone,
        kPage
    }

    public enum PageOrientation
    {
        Portrait,
        Landscape
    }

    public delegate void FetchEventHandler(object sender, FetchEventArgs eArgs);

    public class FetchEventArgs : EventArgs
    {
        /// <summary>A handler sets it to end the report.</summary>
        public bool EOF { get; set; }
    }

    /// <summary>
    /// A value the code supplies per record (SectionReport.AddField); a control bound to its name
    /// shows Value instead of data from the data source.
    /// </summary>
    public class Field
    {
        public Field(string name)
        {
            Name = name;
        }

        public string Name { get; }
        public object Value { get; set; }
    }

    /// <summary>An error of the report engine: a bad layout, data source or data field.</summary>
    public class ReportException : SystemException
    {
        public ReportException(string message, Exception inner) : base(message, inner)
        {
        }
    }

    public static class ExceptionChecker
    {
        public static bool IsReportException(Exception e)
        {
            return e is ReportException;
        }
    }

    public class PageMargins
    {
        public float Left { get; set; } = 0.5f;
        public float Right { get; set; } = 0.5f;
        public float Top { get; set; } = 0.5f;
        public float Bottom { get; set; } = 0.5f;
    }

    /// <summary>Paper of the report; sizes and margins in inches.</summary>
    public class ReportPageSettings
    {
        public PageOrientation Orientation { get; set; }
        public PaperKind PaperKind { get; set; } = PaperKind.A4;
        public float PaperWidth { get; set; } = 8.27f;
        public float PaperHeight { get; set; } = 11.69f;
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public PageMargins Margins { get; } = new PageMargins();
    }

    /// <summary>
    /// A report band. The layout gives its Type, Name and Height (inches); Format is raised each
    /// time the band is printed, after its controls hold the record's values.
    /// </summary>
    public class Section
    {
        public Section(SectionType type)
        {
            Type = type;
            Controls = new ARControlCollection(this);
        }

        public SectionType Type { get; }
        public string Name { get; set; }
        public float Height { get; set; }
        [Browsable(false)]
        public ARControlCollection Controls { get; }

        public event EventHandler Format;

        // The layout element the section was read from, so saving keeps what is not modelled.
        internal XmlElement Source;

        internal void OnFormat()
        {
            Format?.Invoke(this, EventArgs.Empty);
        }

        public static Section TryCast(object o)
        {
            return o as Section;
        }

        public override string ToString()
        {
            return Name;
        }
    }

    public class GroupHeader : Section
    {
        public GroupHeader() : base(SectionType.GroupHeader)
        {
        }

        /// <summary>A new group starts whenever this field's value changes.</summary>
        public string DataField { get; set; }
    }

    public class SectionCollection : Collection<Section>
    {
    }

    public class ARControlCollection : Collection<ARControl>
    {
        private readonly Section section;

        internal ARControlCollection(Section section)
        {
            this.section = section;
        }

        protected override void InsertItem(int index, ARControl item)
        {
            item.ParentSection = section;
            base.InsertItem(index, item);
        }

        protected override void SetItem(int index, ARControl item)
        {
            item.ParentSection = section;
            base.SetItem(index, item);
        }
    }

    /// <summary>
    /// A control of a section. Every control is created as a TextBox so that the callers' casts
    /// to Picture and TextBox all succeed; its kind (ControlType, the layout's Type attribute:
    /// AR.Field, AR.Label, AR.Picture) is what the TryCast members check. Position and size are
    /// in inches, relative to the section.
    /// </summary>
    public abstract class ARControl
    {
        public const string FieldType = "AR.Field";
        public const string LabelType = "AR.Label";
        public const string PictureType = "AR.Picture";

        protected ARControl()
        {
        }

        public string ControlType { get; set; } = FieldType;
        public string Name { get; set; }
        public string DataField { get; set; }
        public string Tag { get; set; }
        public float Left { get; set; }
        public float Top { get; set; }
        public float Width { get; set; } = 1f;
        public float Height { get; set; } = 0.2f;
        /// <summary>A line drawn around the control on the pages.</summary>
        public bool Border { get; set; }
        [Browsable(false)]
        public Section ParentSection { get; internal set; }

        internal XmlElement Source;

        internal bool IsPicture
        {
            get { return ControlType == PictureType; }
        }

        internal bool IsLabel
        {
            get { return ControlType == LabelType; }
        }

        public static ARControl TryCast(object o)
        {
            return o as ARControl;
        }

        public override string ToString()
        {
            return Name;
        }
    }

    public class Picture : ARControl
    {
        protected Picture()
        {
        }

        /// <summary>The picture shown; a bound Image value sets it while the report runs.</summary>
        [Browsable(false)]
        public Image Image { get; set; }

        public static new Picture TryCast(object o)
        {
            Picture picture = o as Picture;
            return picture != null && picture.IsPicture ? picture : null;
        }
    }

    public class TextBox : Picture
    {
        public TextBox()
        {
        }

        /// <summary>The text shown: the layout's Text of a field, Caption of a label.</summary>
        public string Text { get; set; }
        /// <summary>The bound value while the report runs.</summary>
        [Browsable(false)]
        public object Value { get; set; }
        public SummaryType SummaryType { get; set; }
        public SummaryRunning SummaryRunning { get; set; }

        public static new TextBox TryCast(object o)
        {
            TextBox textBox = o as TextBox;
            return textBox != null && textBox.ControlType == FieldType ? textBox : null;
        }
    }
}
