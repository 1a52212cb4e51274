/*
 * Drives the report viewer forms end to end. Most tests build a model of two frames with a parts
 * list template through TestModel, generate or preview a report through AsAccess, and act on the
 * opened form in a callback registered with FormDriver before the blocking call that shows it.
 * Results are read back as tab-separated text lines and compared with Rows. Answers and file
 * choices for the viewer's dialogs are set up before the click or close that raises them.
 * Temporary paths get GUID names so runs do not collide.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Autodesk.AdvanceSteel.ASSettings;
using Autodesk.AdvanceSteel.AstBomReport;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using Autodesk.AdvanceSteel.ReportControls;
using ReportViewerAccessor;
using Xunit;
using static TestModel;

/// <summary>The viewer: create and show (J3), preview a saved report (J7), save, open, export (V1-V3), the viewer control (J11).</summary>
public class ViewerTests
{
    /// <summary>
    /// Object filter with the single bit at position kBeam set, so the template lists beams only.
    /// </summary>
    const int Beams = 1 << (int)eSteelObjects.kBeam;
    /// <summary>
    /// Two assemblies of one main part and one beam each; the expected rows pair each beam profile
    /// with the number given to its main part (HEA200 with 2, IPE200 with 3).
    /// </summary>
    static readonly string Frames = Extract(Assembly("Frame A", MainPart("10", "C1", 2, Beam("11", "HEA200", 3000, 126.9))),
        Assembly("Frame B", MainPart("20", "B1", 3, Beam("21", "IPE200", 4000, 89.6))));
    /// <summary>
    /// Expected text export of the parts list: one line per profile in this order, name and
    /// quantity separated by a tab.
    /// </summary>
    static readonly string[] Rows = { "HEA200\t2", "IPE200\t3" };

    static void Click(Form form, string item)
    {
        // Buttons are looked up by their field name on the form, not by their text.
        FormDriver.Field<ToolStripButton>(form, item).PerformClick();
    }

    /// <summary>A model of the two frames and a parts list template of that name.</summary>
    static int PartsList(string name, out string dir)
    {
        // The returned model folder is later passed to CreateBomAs as the report's working
        // directory.
        dir = NewModel(Frames);
        // The IName and IQuantity columns produce the two tab-separated fields of each line in
        // Rows; the returned template key selects this template when the report is created.
        return SaveTemplate(name, Layout((int)eTemplateType.kNormal, Beams, "DETAIL", "IName", "IQuantity"));
    }

    /// <summary>Generates the report in the viewer (an operation that is no export) and returns what CreateBomAs gives back.</summary>
    static AsAccess CreateInViewer(string name, Action<frmViewerForm> user)
    {
        int key = PartsList(name, out string dir);
        // Registered before CreateBomAs, because that call shows the viewer and only returns after
        // the callback has closed it.
        FormDriver.When(user);
        var access = new AsAccess(false, false);
        int operation = 0;
        // An empty output path is passed since nothing is exported; the viewer itself decides
        // where the report is saved.
        access.CreateBomAs(-1, key, eReportLocation.kUser, dir, "Model.dwg", ref operation, "", 0, 0);
        return access;
    }

    /// <summary>A report saved by an RDF run (operation kRdf).</summary>
    static string SavedReport(string name)
    {
        int key = PartsList(name, out string dir);
        // With kRdf and a target path, CreateBomAs writes saved.rdf without opening the viewer;
        // the same path is rebuilt for the caller.
        int operation = (int)eOperation.kRdf;
        new AsAccess(false, true).CreateBomAs(-1, key, eReportLocation.kUser, dir, "Model.dwg", ref operation, Path.Combine(dir, "saved.rdf"), 0, 0);
        return Path.Combine(dir, "saved.rdf");
    }

    static void Preview(string path, Action<frmViewerForm> user)
    {
        // The form is closed after the user's code so that PreviewRdf returns.
        FormDriver.When<frmViewerForm>(f => { user(f); f.Close(); });
        new AsAccess(false, false).PreviewRdf(path);
    }

    static string[] Lines(SectionDocument document)
    {
        // TextExport writes one line per report row, which is how both viewer contents and
        // reloaded files are compared with Rows.
        string file = Path.GetTempFileName();
        new TextExport().Export(document, file);
        return File.ReadAllLines(file);
    }

    [Fact]
    public void CreateShowsTheReportAndReturnsThePathSavedOnClosing()
    {
        // The viewer is expected to report this exact path back through SavedFilePath.
        string saved = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".rdf");
        string[] shown = null;
        string error = null;
        bool keptOpen = false;
        AsAccess access = CreateInViewer("Viewer J3", viewer =>
        {
            shown = Lines(viewer.GetReportDoc);
            // A first save fails (a folder holds the name): the error is shown and the report stays.
            Directory.CreateDirectory(saved + "-taken.rdf");
            // Yes answers the save-on-close question; the nested step picks a name whose .rdf
            // target is the folder just created, then confirms the error box and keeps its text.
            FormDriver.Answer(DialogResult.Yes, _ => { FormDriver.ChooseFile(saved + "-taken"); FormDriver.Answer(DialogResult.OK, text => error = text); });
            viewer.Close();
            // Read right after Close: the failed save must have cancelled closing.
            keptOpen = viewer.Visible;
            // Second attempt: Yes again, then the free path, so this Close really ends the viewer.
            FormDriver.Answer(DialogResult.Yes);
            FormDriver.ChooseFile(saved);
            viewer.Close();
        });
        Assert.NotNull(error);
        Assert.True(keptOpen);
        Assert.Equal(Rows, shown);
        Assert.Equal(saved, access.SavedFilePath);
        // Loading from disk checks the saved content, not only the returned path.
        var document = new SectionDocument("reopened");
        document.Load(saved);
        Assert.Equal(Rows, Lines(document));
    }

    [Fact]
    public void PreviewShowsASavedReport()
    {
        string[] shown = null;
        Preview(SavedReport("Viewer J7"), viewer => shown = Lines(viewer.GetReportDoc));
        Assert.Equal(Rows, shown);
    }

    [Fact]
    public void SaveWritesTheReportAndRecordsItInTheProjectStore()
    {
        string saved = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".rdf");
        string title = null;
        CreateInViewer("Viewer V1", viewer =>
        {
            FormDriver.ChooseFile(saved);
            Click(viewer, "toolStripButtonSave");
            title = viewer.Text;
            viewer.Close();
        });
        // After a save the window title ends with the saved path in brackets.
        Assert.EndsWith("[" + saved + "]", title);
        // The saved report must be registered against this template's key in the current project.
        int template = BomDbAccess.templateNameExists(eReportLocation.kProject, "Viewer V1");
        Assert.NotEqual(-1, AstorCurrentProject.Instance.getReportsKey(template));
        var document = new SectionDocument("reopened");
        document.Load(saved);
        Assert.Equal(Rows, Lines(document));
    }

    [Fact]
    public void OpenLoadsAReportFile()
    {
        string report = SavedReport("Viewer V2");
        string[] shown = null;
        bool canExport = false;
        // Starting from a missing file leaves export disabled, so its being enabled afterwards
        // shows that Open loaded the chosen report.
        Preview(Path.Combine(Path.GetTempPath(), "missing.rdf"), viewer =>
        {
            FormDriver.ChooseFile(report);
            Click(viewer, "toolStripButtonOpen");
            shown = Lines(viewer.GetReportDoc);
            canExport = FormDriver.Field<ToolStripButton>(viewer, "toolStripExport").Enabled;
        });
        Assert.Equal(Rows, shown);
        Assert.True(canExport);
    }

    /// <summary>Exports the viewer's report in the format chosen at the combo's index (no path: the save prompt is cancelled); the grid's object may be changed first.</summary>
    static void Export(frmViewerForm viewer, int format, string path, Action<object> options = null)
    {
        // Registered before the toolbar click, which opens frmExport and returns only once the
        // dialog is done.
        FormDriver.When<frmExport>(dialog =>
        {
            FormDriver.Field<ComboBox>(dialog, "cboExportFormat").SelectedIndex = format;
            // Lets a test change export options on the grid's selected object before OK is
            // pressed.
            options?.Invoke(FormDriver.Field<PropertyGrid>(dialog, "pgOptions").SelectedObject);
            if (path == null)
                FormDriver.When(f => f.GetType().Name == "DialogForm", f => f.Close());
            else
                FormDriver.ChooseFile(path);
            FormDriver.Field<Button>(dialog, "btnOK").PerformClick();
        });
        Click(viewer, "toolStripExport");
    }

    [Fact]
    public void ExportWritesTheReportAsText()
    {
        string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".txt");
        // Combo index 0 selects the text format.
        Preview(SavedReport("Viewer V3"), viewer => Export(viewer, 0, path));
        Assert.Equal(Rows, File.ReadAllLines(path));
    }

    [Fact]
    public void EachExportFormatWritesItsFile()
    {
        string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Preview(SavedReport("Viewer formats"), viewer =>
        {
            Export(viewer, 1, Path.Combine(dir, "r.pdf"));
            Export(viewer, 2, Path.Combine(dir, "r.rtf"));
            Export(viewer, 3, Path.Combine(dir, "r.xls"));
            // Same index as the .xls export, but its options object is switched to the Excel 2007
            // format to get an .xlsx file.
            Export(viewer, 3, Path.Combine(dir, "r.xlsx"), xls => ((XlsExport)xls).FileFormat = FileFormat.Excel2007Data);
            Export(viewer, 4, Path.Combine(dir, "r.html"));
            Export(viewer, 5, Path.Combine(dir, "r.tiff"));
        });
        // Maps each of the first n bytes straight to a char, so file signatures can be compared as
        // strings, with \x escapes for unprintable bytes.
        Func<string, int, string> start = (file, n) => new string(File.ReadAllBytes(Path.Combine(dir, file)).Take(n).Select(b => (char)b).ToArray());
        Assert.Equal("%PDF", start("r.pdf", 4));
        Assert.Equal("{\\rtf1", start("r.rtf", 6));
        Assert.Equal("\xD0\xCF\x11\xE0", start("r.xls", 4));
        Assert.Equal("PK", start("r.xlsx", 2));
        Assert.Contains("<td>IPE200</td><td>3</td>", File.ReadAllText(Path.Combine(dir, "r.html")));
        Assert.Equal("II*", start("r.tiff", 3));
        // The signature checks above are followed by content checks to show the report rows
        // themselves reached the file.
        Assert.Contains("(IPE200) Tj", File.ReadAllText(Path.Combine(dir, "r.pdf")));
        Assert.Contains("IPE200\\tab 3\\par", File.ReadAllText(Path.Combine(dir, "r.rtf")));
    }

    [Fact]
    public void CancelledExcelExportLeavesTheNumberFormatAsItWas()
    {
        string report = SavedReport("Viewer xls cancelled");
        CultureInfo culture = Thread.CurrentThread.CurrentCulture;
        // The culture is switched before the preview, so the whole export runs under it.
        Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
        string separator = null;
        Preview(report, viewer =>
        {
            Export(viewer, 3, null);
            separator = Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator;
        });
        // Restored before the assertion so a failure does not leave the changed culture on this
        // thread for other tests.
        Thread.CurrentThread.CurrentCulture = culture;
        Assert.Equal(".", separator);
    }

    [Fact]
    public void PreviewOfAMissingFileLeavesSaveAndExportDisabled()
    {
        bool canSave = true, canExport = true;
        Preview(Path.Combine(Path.GetTempPath(), "missing.rdf"), viewer =>
        {
            canSave = FormDriver.Field<ToolStripButton>(viewer, "toolStripButtonSave").Enabled;
            canExport = FormDriver.Field<ToolStripButton>(viewer, "toolStripExport").Enabled;
        });
        Assert.False(canSave);
        Assert.False(canExport);
    }

    [Fact]
    public void PreviewOfAnotherFileShowsItAsTextAndSavesTheText()
    {
        string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".nc1"), copy = path + ".txt";
        // A file that is not a report, used to exercise the viewer's plain-text mode.
        File.WriteAllText(path, "ST\n  C1\nEN");
        string text = null;
        bool report = true;
        Preview(path, viewer =>
        {
            text = FormDriver.Field<RichTextBox>(viewer, "richTextBox1").Text;
            // In text mode the report viewer control stays hidden and the text box shows the file.
            report = viewer.viewer1.Visible;
            FormDriver.ChooseFile(copy);
            Click(viewer, "toolStripButtonSave");
        });
        Assert.Equal("ST\n  C1\nEN", text);
        Assert.False(report);
        // Comparing lines rather than raw text ignores whether the copy ends its lines with \n or
        // \r\n.
        Assert.Equal(File.ReadAllLines(path), File.ReadAllLines(copy));
    }

    /// <summary>The host window's part: the key arrives as a character message.</summary>
    static void SendKey(Control control, int key)
    {
        // Reading Handle creates the window handle if it does not exist yet.
        var message = Message.Create(control.Handle, 0x0102, (IntPtr)key, IntPtr.Zero);
        // WndProc is protected, so it is invoked through reflection to deliver the message as the
        // host window would.
        typeof(Control).GetMethod("WndProc", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(control, new object[] { message });
    }

    [Fact]
    public void ViewerControlLoadsTheNamedFileOnKey255AndRepaintsOn256()
    {
        // Names the file that the control loads when it receives key 255.
        ASSettingsUtils.BOM_RdfViewerFileName = SavedReport("Viewer J11");
        var control = new ReportViewerAccessorControl { Dock = DockStyle.Fill };
        int paints = 0;
        control.reportViewer.Paint += (s, e) => paints++;
        using (var window = new Form())
        {
            window.Controls.Add(control);
            // Showing the window creates the control's handles before any messages are sent.
            window.Show();
            SendKey(control, 255);
            Assert.Equal(Rows, Lines(control.reportViewer.Document));
            // Pending paints from the load are pumped and then discarded, so the count starts from
            // zero.
            Application.DoEvents();
            paints = 0;
            SendKey(control, 256);
            // Checked without pumping messages, so the repaint from key 256 must happen during the
            // call itself.
            Assert.Equal(1, paints);
        }
    }
}
