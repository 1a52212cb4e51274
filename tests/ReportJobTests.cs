/*
 * Runs whole report jobs through AsAccess.CreateBomAs and AstBomStarter, then checks what they
 * leave behind. That is the text exports in the model's BOM folder, the dependency record from
 * UpdDerivedObject, the processed data file and an RDF document. Each test makes its own model
 * folder and saves its own template, so its export numbering starts at 1. TextLines reads
 * TextExport_<key>_<number>.txt, where each printed line holds its fields separated by tabs.
 * Create wraps CreateBomAs for the common case.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Autodesk.AdvanceSteel.AstBomReport;
using Autodesk.AdvanceSteel.ReportControls;
using DSCROOTSCOMLib;
using Xunit;
using static TestModel;

/// <summary>Creating BOM files (J1), the dependency record (J8) and deleting the data file (J9).</summary>
public class ReportJobTests
{
    const int Beams = 1 << (int)eSteelObjects.kBeam, Plates = 1 << (int)eSteelObjects.kPlate;
    /// <summary>
    /// Operation codes choose the output: a text export or an RDF document.
    /// </summary>
    const int Txt = (int)eOperation.kTxt, Rdf = (int)eOperation.kRdf;

    static readonly string Frames = Extract(
        Assembly("Frame A", MainPart("10", "C1", 2, Beam("11", "HEA200", 3000, 126.9), Plate("12", "PL20", 20, 14.1, 2))),
        Assembly("Frame B", MainPart("20", "B1", 3, Beam("21", "IPE200", 4000, 89.6))));

    /// <summary>
    /// Prints name, quantity and total weight per record, which gives the three tab-separated
    /// columns the tests compare.
    /// </summary>
    static int PartsList(string name)
    {
        return SaveTemplate(name, Layout((int)eTemplateType.kNormal, Beams | Plates, "DETAIL", "IName", "IQuantity", "ITotalWeight"));
    }

    static string[] TextLines(string dir, int key, int number = 1)
    {
        // Export files are named by template key and a running number.
        return File.ReadAllLines(Path.Combine(dir, "Model", "BOM", "TextExport_" + key + "_" + number + ".txt"));
    }

    static int Create(string dir, int key, int operation, string savePath = "")
    {
        // operation goes by ref to CreateBomAs, but the caller's value is passed by value to this
        // wrapper and does not change.
        return new AsAccess(false, true).CreateBomAs(-1, key, eReportLocation.kUser, dir, "Model.dwg", ref operation, savePath, 0, 0);
    }

    [Fact]
    public void StarterWritesTheTextExportOfTheExtract()
    {
        string dir = NewModel(Frames);
        int key = PartsList("Starter parts");
        // The same inputs as CreateBomAs, given as properties; Txt as CommunicationCode asks for a
        // text export.
        var starter = new AstBomStarter { ModelPath = dir, ModelName = "Model.dwg", TemplateKey = key, TemplateLocation = (int)eReportLocation.kUser, CommunicationCode = Txt, ModelExtractKey = -1 };
        starter.Execute();
        // 2 × 126.9 = 253.8 and 4 × 14.1 = 56.4 for the two C1 units; 3 × 89.6 = 268.8 for B1.
        Assert.Equal(new[] { "HEA200\t2\t253.8", "PL20\t4\t56.4", "IPE200\t3\t268.8" }, TextLines(dir, key));
    }

    [Fact]
    public void DependencyRecordHoldsTemplateSelectionAndUsedObjectsWithTokens()
    {
        string dir = NewModel(Frames);
        int key = PartsList("Dependency parts");
        var access = new AsAccess(false, true);
        int operation = Txt;
        access.CreateBomAs(-1, key, eReportLocation.kUser, dir, "Model.dwg", ref operation, "", 0, 0);
        // The record is read from the same AsAccess instance that ran the report.
        var record = (UpdReqDerivedObjectClass)access.UpdDerivedObject();
        Assert.Equal(key, record.TemplateKey);
        Assert.Equal((int)eReportLocation.kUser, record.TemplateLocation);
        // The selection is the extract's single Object, id 1.
        Assert.Equal(new[] { "1" }, record.SelectionObjs);
        // Single fails unless exactly one used object has id 21, the IPE200 beam.
        var beam = record.UsedObjs.Single(o => o.ObjectId == "21");
        Assert.Contains("kName", beam.Tokens);
    }

    [Fact]
    public void MainPartWeightFieldMarksTheGeometryOfAnObjectThatIsItsOwnMainPart()
    {
        string dir = NewModel(Frames);
        var access = new AsAccess(false, true);
        int operation = Txt;
        // Only beams are visible, and MTotalWeight, a main part field, is printed beside IName.
        access.CreateBomAs(-1, SaveTemplate("Dependency main weight", Layout((int)eTemplateType.kNormal, Beams, "DETAIL", "IName", "MTotalWeight")),
            eReportLocation.kUser, dir, "Model.dwg", ref operation, "", 0, 0);
        // Beam 21 is the base part of main part B1.
        Assert.Equal(1, ((UpdReqDerivedObjectClass)access.UpdDerivedObject()).UsedObjs.Single(o => o.ObjectId == "21").HasGeometryTokens);
    }

    [Fact]
    public void DeleteDataSourceFileRemovesTheProcessedData()
    {
        string dir = NewModel(Frames);
        var access = new AsAccess(false, true);
        int operation = Txt;
        access.CreateBomAs(-1, PartsList("Delete parts"), eReportLocation.kUser, dir, "Model.dwg", ref operation, "", 0, 0);
        // The run leaves a processed data file at the BomUtils path, and DeleteDataSourceFile then
        // removes it.
        Assert.True(File.Exists(BomUtils.GetProcessXMLFullPath()));
        access.DeleteDataSourceFile();
        Assert.False(File.Exists(BomUtils.GetProcessXMLFullPath()));
    }

    [Fact]
    public void InvalidTemplateReturnsMinusOne()
    {
        string dir = NewModel(Frames);
        int operation = Txt;
        // Key 9999 stands for a template that was not saved; the call returns -1.
        Assert.Equal(-1, new AsAccess(false, true).CreateBomAs(-1, 9999, eReportLocation.kUser, dir, "Model.dwg", ref operation, "", 0, 0));
        // On this failure the ref operation is set to -1 too.
        Assert.Equal(-1, operation);
    }

    [Fact]
    public void RdfIsSavedBesideTheGivenPathWithItsExtension()
    {
        string dir = NewModel(Frames);
        // The save path names report.txt, but the RDF is written as report.rdf in the same folder.
        Create(dir, PartsList("Rdf parts"), Rdf, Path.Combine(dir, "report.txt"));
        var document = new SectionDocument("saved");
        document.Load(Path.Combine(dir, "report.rdf"));
        // Three records fit on one page.
        Assert.Single(document.Pages);
    }

    [Fact]
    public void ExistingExportFilesAreNumberedOn()
    {
        string dir = NewModel(Frames);
        int key = PartsList("Numbered parts");
        Create(dir, key, Txt);
        // The second run finds TextExport_<key>_1.txt and writes number 2 instead of overwriting
        // it; both files hold the same lines.
        Create(dir, key, Txt);
        Assert.Equal(TextLines(dir, key, 1), TextLines(dir, key, 2));
    }

    [Fact]
    public void FailedExcelExportLeavesTheNumberFormatAsItWas()
    {
        string dir = NewModel(Frames);
        // With the BOM folder gone, the Excel export has no folder to write into.
        Directory.Delete(Path.Combine(dir, "Model", "BOM"));
        var culture = Thread.CurrentThread.CurrentCulture;
        // de-DE uses a comma as its decimal separator, so any change the run makes to the number
        // format shows up.
        Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
        string separator;
        try
        {
            // The message box the failure shows is answered OK from a timer, because it would
            // otherwise block the test.
            FormDriver.Answer(System.Windows.Forms.DialogResult.OK);
            Create(dir, PartsList("Excel failed"), (int)eOperation.kExcel);
            // The separator is read before the finally block restores the thread's culture.
            separator = Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator;
        }
        finally
        {
            Thread.CurrentThread.CurrentCulture = culture;
        }
        Assert.Equal(".", separator);
    }

    [Fact]
    public void GroupHeadersAndFootersFrameEachMainPartWithItsSum()
    {
        string dir = NewModel(Frames);
        // DETAIL becomes the detail section, placed between a group header on ../MGroup that
        // prints MNum and a footer that sums IQuantity.
        string sections = "<Section Type=\"GroupHeader\" Name=\"GroupHeader1\" Height=\"0.2\" DataField=\"../MGroup\">"
            + "<Control Type=\"AR.Field\" Name=\"txtMark\" DataField=\"../MNum\" Left=\"0\" Top=\"0\" Width=\"1\" Height=\"0.2\" /></Section>"
            + "DETAIL<Section Type=\"GroupFooter\" Name=\"GroupFooter1\" Height=\"0.2\">"
            + "<Control Type=\"AR.Field\" Name=\"txtSum\" DataField=\"IQuantity\" SummaryType=\"kSum\" Left=\"0\" Top=\"0\" Width=\"1\" Height=\"0.2\" /></Section>";
        int key = SaveTemplate("Grouped", Layout((int)eTemplateType.kStructuredList, Beams | Plates, sections, "IName", "IQuantity"));
        Create(dir, key, Txt);
        // C1's header, then its items with quantities 1 and 2 and a footer of 1 + 2 = 3; then B1,
        // IPE200 with 1, and a footer of 1.
        Assert.Equal(new[] { "C1", "HEA200\t1", "PL20\t2", "3", "B1", "IPE200\t1", "1" }, TextLines(dir, key));
    }

    [Fact]
    public void FormulaFieldIsComputedPerRecord()
    {
        string dir = NewModel(Frames);
        // A formula control is added to the detail section: Text holds the expression and
        // DataField names the IFormula1 slot.
        string layout = Layout((int)eTemplateType.kNormal, Beams, "DETAIL", "IName")
            .Replace("</Section>", "<Control Type=\"AR.Field\" Name=\"txtFormula\" DataField=\"IFormula1\" Text=\"IQuantity * 2 + 1\" Left=\"2\" Top=\"0\" Width=\"1\" Height=\"0.2\" /></Section>");
        int key = SaveTemplate("Formula", layout);
        Create(dir, key, Txt);
        // 2 × 2 + 1 = 5 for HEA200 and 3 × 2 + 1 = 7 for IPE200.
        Assert.Equal(new[] { "HEA200\t5", "IPE200\t7" }, TextLines(dir, key));
    }
}
