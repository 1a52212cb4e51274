/*
 * Produces DSTV output from the seeded DSTV template, through AstBomStarter or CreateBomAs, and
 * edits copies of that template in the designer. DstvCopy clones the seeded definition into a new
 * user report type after passing it through an edit. Records runs a template with the RDF
 * operation and reads the list.stv written in the model directory. The designer tests queue a
 * handler that changes the separator, saves and closes, then open the copy with DesignBomAs and
 * check the next output or the stored definition.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.AdvanceSteel.AstBomReport;
using DSCROOTSCOMLib;
using Xunit;
using static TestModel;

/// <summary>DSTV output from a DSTV template (J4) and editing a DSTV template in the designer (D14).</summary>
public class DstvTests
{
    /// <summary>
    /// Seeded is the key of the DSTV template in the Advance store that these tests read and run.
    /// </summary>
    const int Seeded = 3, Rdf = (int)eOperation.kRdf, Txt = (int)eOperation.kTxt;

    /// <summary>
    /// Two assemblies with three parts; the expected H and W records follow this order.
    /// </summary>
    static readonly string Frames = Extract(
        Assembly("Frame A", MainPart("10", "C1", 2, Beam("11", "HEA200", 3000, 126.9), Plate("12", "PL20", 20, 14.1, 2))),
        Assembly("Frame B", MainPart("20", "B1", 3, Beam("21", "IPE200", 4000, 89.6))));

    /// <summary>A copy of the seeded DSTV template in the user store, its definition passed through edit.</summary>
    static int DstvCopy(string name, Func<string, string> edit)
    {
        BomDbAccess.loadTemplate(eReportLocation.kAdvance, Seeded, out _, out _, out string definition, out _, out _, out _, out _);
        // Each call creates its own report type, and the new template's key is returned.
        int typeKey = BomDbAccess.CreateReportType(eReportLocation.kUser, 0, "DStV lists", 2);
        return BomDbAccess.SaveTemplate(eReportLocation.kUser, edit(definition), typeKey, name, -1, 0, "", "");
    }

    /// <summary>Creates the DSTV file with operation RDF and returns its lines.</summary>
    static string[] Records(string dir, int key, eReportLocation location = eReportLocation.kUser)
    {
        int operation = Rdf;
        new AsAccess(false, true).CreateBomAs(-1, key, location, dir, "Model.dwg", ref operation, Path.Combine(dir, "list.rdf"), 0, 0);
        // The records are read from list.stv in dir, not from the rdf path that was passed.
        return File.ReadAllLines(Path.Combine(dir, "list.stv"));
    }

    [Fact]
    public void StarterWritesADstvRecordPerPartAndRecordsTheUsedObjects()
    {
        string dir = NewModel(Frames);
        var starter = new AstBomStarter { ModelPath = dir, ModelName = "Model.dwg", TemplateKey = Seeded, TemplateLocation = (int)eReportLocation.kAdvance,
            CommunicationCode = Rdf, ModelExtractKey = -1, DetailFullPathName = Path.Combine(dir, "list.rdf") };
        starter.Execute();
        // Only part records, the H and W lines, are compared, in extract order.
        string[] parts = File.ReadAllLines(Path.Combine(dir, "list.stv")).Where(l => l.StartsWith("H;") || l.StartsWith("W;")).ToArray();
        Assert.Equal(new[] { "H;P11;HEA200;S235JR;1;3000;126.9;", "W;P12;PL20;S355;2;200;14.1", "H;P21;IPE200;S235JR;1;4000;89.6;" }, parts);
        // Cast to the concrete class to read the selection and used objects the starter recorded.
        var record = (UpdReqDerivedObjectClass)starter.UpdDerivedObject;
        Assert.Equal(new[] { "1" }, record.SelectionObjs);
        Assert.Contains("kSPNum", record.UsedObjs.Single(o => o.ObjectId == "12").Tokens);
    }

    [Fact]
    public void OtherOperationsShowTheDstvTextInTheViewer()
    {
        string dir = NewModel(Frames);
        string shown = null;
        FormDriver.When<frmViewerForm>(viewer =>
        {
            shown = FormDriver.Field<RichTextBox>(viewer, "richTextBox1").Text;
            // Closing asks whether to save the generated text: No.
            FormDriver.When<Form>(question => question.DialogResult = DialogResult.No);
            viewer.Close();
        });
        int operation = Txt;
        // The text operation with an empty rdf path shows the DSTV text in the viewer; answering
        // No leaves Model\BOM without files.
        new AsAccess(false, true).CreateBomAs(-1, Seeded, eReportLocation.kAdvance, dir, "Model.dwg", ref operation, "", 0, 0);
        Assert.Contains("H;P21;IPE200", shown);
        Assert.Empty(Directory.GetFiles(Path.Combine(dir, "Model", "BOM")));
    }

    [Fact]
    public void SeparatorEditedInTheDesignerIsSavedAndUsedByTheNextOutput()
    {
        string dir = NewModel(Frames);
        int key = DstvCopy("Designer DStV", definition => definition);
        bool shown = false, changed = false;
        // Queued before DesignBomAs, which opens the designer on the DSTV copy.
        FormDriver.When<frmDesignerForm>(designer =>
        {
            var control = FormDriver.Field<frmDstvControl>(designer, "frmDstvControl");
            shown = control.Visible;
            // Typing into the separator box has to set the changed flag as well as the value.
            FormDriver.Field<TextBox>(control, "tbSeparator").Text = "|";
            changed = FormDriver.Field<bool>(designer, "m_bTemplateWasChanged");
            FormDriver.Field<ToolStripMenuItem>(designer, "saveToolStripMenuItem").PerformClick();
            designer.Close();
        });
        int commCode = 0;
        new AsAccess(false, true).DesignBomAs(key, eReportLocation.kUser, -1, dir, "Model.dwg", ref commCode);
        Assert.True(shown && changed);
        // Every ';' of the record becomes '|', e.g. H|P11|HEA200|….
        Assert.Contains("H|P11|HEA200|S235JR|1|3000|126.9|", Records(dir, key));
    }

    [Fact]
    public void ExplodedBoltSettingBringsInTheComponentsOfTheBoltSet()
    {
        // The example extract holds the bolt pattern whose records are checked below.
        string dir = NewModel(File.ReadAllText(BomDbAccess.saveExtractExample()));
        // Each call makes a new user copy with the Exploded value swapped into its definition and
        // keeps only the S lines, which carry the bolts.
        string[] BoltRecords(int exploded) => Records(dir, DstvCopy("Exploded " + exploded,
            definition => definition.Replace("<Exploded>0<", "<Exploded>" + exploded + "<"))).Where(l => l.StartsWith("S;")).ToArray();
        // The pattern's 8 bolts times its explicit quantity 1, in a main part of quantity 1.
        Assert.Equal(new[] { "S;M16x50;EN 14399-4;HV;16;50;10.9;8" }, BoltRecords(0));
        // As mapping items: a bolt set without mappings keeps its first component.
        Assert.Equal(new[] { "S;Bolt M16x50;EN 14399-4;;16;50;10.9;8" }, BoltRecords(1));
        // The set's two equal washers are one component of quantity 2.
        Assert.Equal(new[] { "S;Bolt M16x50;EN 14399-4;;16;50;10.9;8", "S;Nut M16;EN 14399-4;;16;;10;8", "S;Washer 17;EN 14399-6;;16;;HV;16" }, BoltRecords(2));
    }

    [Fact]
    public void DrawingNumberComesFromTheExtractOrElseFromTheHostSetting()
    {
        // With the host setting cleared, the first case depends on the extract alone.
        BomDbAccess.DSTVDrawingNo = null;
        Assert.Contains("1;1", Records(NewModel(Frames), Seeded, eReportLocation.kAdvance));
        // A DrawingNumber added to the extract header is expected to appear as D-17 in the output.
        string named = Frames.Replace("<header>", "<header><DrawingNumber>D-17</DrawingNumber>");
        Assert.Contains("1;D-17", Records(NewModel(named), Seeded, eReportLocation.kAdvance));
    }

    [Fact]
    public void ClearedSeparatorIsSavedEmpty()
    {
        string dir = NewModel(Frames);
        int key = DstvCopy("Designer no separator", definition => definition);
        FormDriver.When<frmDesignerForm>(designer =>
        {
            FormDriver.Field<TextBox>(FormDriver.Field<frmDstvControl>(designer, "frmDstvControl"), "tbSeparator").Text = "";
            FormDriver.Field<ToolStripMenuItem>(designer, "saveToolStripMenuItem").PerformClick();
            designer.Close();
        });
        int commCode = 0;
        new AsAccess(false, true).DesignBomAs(key, eReportLocation.kUser, -1, dir, "Model.dwg", ref commCode);
        BomDbAccess.loadTemplate(eReportLocation.kUser, key, out _, out _, out string saved, out _, out _, out _, out _);
        // An empty separator has to be stored as an empty element rather than dropped.
        Assert.Contains("<Separator></Separator>", saved);
    }
}
