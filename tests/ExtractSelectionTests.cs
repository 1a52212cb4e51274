/*
 * Builds a model whose project store lists model extracts, then runs DesignBomAs with commCode
 * 1001 through Use in the designer, the extract selection and, when a report is expected, the
 * viewer. ModelWithExtracts refills the project's extract and selection-application tables and
 * writes one single-beam file per name. DesignThenGenerate queues the handlers before the call and
 * checks the packed commCode before returning DesignBomAs's result.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.AdvanceSteel.AstBomReport;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using Autodesk.AdvanceSteel.ReportControls;
using Xunit;
using static TestModel;

/// <summary>Design, then generate from a chosen model extract (J6).</summary>
public class ExtractSelectionTests
{
    const int Beams = 1 << (int)eSteelObjects.kBeam;

    /// <summary>A model whose project store lists the given extracts, each file holding one beam of that name.</summary>
    static string ModelWithExtracts(params string[] beams)
    {
        string dir = NewModel(Extract());
        var extracts = AstorCurrentProject.Instance.getModelExtractsTable();
        var applications = AstorCurrentProject.Instance.getModelSelectionApplicationsTable();
        // Both tables are emptied so only the extracts written here are listed.
        extracts.Clear();
        applications.Clear();
        applications.Rows.Add(1, "Selection");
        for (int i = 0; i < beams.Length; i++)
        {
            string file = beams[i] + ".xml";
            // Each file's beam profile is its name, e.g. IPE300.xml holds one IPE300 beam, so the
            // report shows which extract was used.
            File.WriteAllText(Path.Combine(dir, "Model", "Extracts", file), Extract(Assembly("A", MainPart("1" + i, "M" + i, 1, Beam("2" + i, beams[i], 1000, 10)))));
            extracts.Rows.Add(i + 1, file, 1, DateTime.Now, file);
        }
        return dir;
    }

    /// <summary>
    /// DesignBomAs with commCode 1001: the user presses Use in the designer, then acts in the
    /// extract selection (when it shows); a generated report shows in the viewer (when expected).
    /// </summary>
    static int DesignThenGenerate(string dir, Action<frmModelExtractSelection> choose, Action<string[]> shown = null)
    {
        int key = SaveTemplate("Selection parts", Layout((int)eTemplateType.kNormal, Beams, "DETAIL", "IName"));
        FormDriver.When<frmDesignerForm>(designer => FormDriver.Field<Button>(designer, "btnUse").PerformClick());
        if (choose != null)
            FormDriver.When(choose);
        if (shown != null)
            FormDriver.When<frmViewerForm>(viewer =>
            {
                string file = Path.GetTempFileName();
                // The viewer's report is exported to text so its lines can be compared.
                new TextExport().Export(viewer.GetReportDoc, file);
                shown(File.ReadAllLines(file));
                // Queued No for the save prompt that closing the viewer raises.
                FormDriver.Answer(DialogResult.No);
                viewer.Close();
            });
        int commCode = 1001;
        int result = new AsAccess(false, false).DesignBomAs(key, eReportLocation.kUser, -1, dir, "Model.dwg", ref commCode);
        // Use packs key*16 plus the store even when the run goes on to an extract.
        Assert.Equal(key * 16 + (int)eReportLocation.kUser, commCode);
        return result;
    }

    static TreeNode Node(frmModelExtractSelection form, string name)
    {
        // Find searches every level by node Name; Single throws unless exactly one node has that
        // key.
        return FormDriver.Field<TreeView>(form, "treeView1").Nodes.Find(name, true).Single();
    }

    [Fact]
    public void TheChosenExtractsPartsReachTheReport()
    {
        string dir = ModelWithExtracts("HEA100", "IPE300");
        string[] shown = null;
        int result = DesignThenGenerate(dir, form =>
        {
            FormDriver.Field<TreeView>(form, "treeView1").SelectedNode = Node(form, "IPE300.xml");
            FormDriver.Field<Button>(form, "btnOk").PerformClick();
        }, lines => shown = lines);
        // 1 here and 0 without extracts are the results these tests expect from DesignBomAs.
        Assert.Equal(1, result);
        Assert.Equal(new[] { "IPE300" }, shown);
    }

    [Fact]
    public void DeleteRemovesTheExtractFileAndItsRow()
    {
        string dir = ModelWithExtracts("HEA100", "IPE300");
        DesignThenGenerate(dir, form =>
        {
            FormDriver.Field<TreeView>(form, "treeView1").SelectedNode = Node(form, "HEA100.xml");
            FormDriver.Field<Button>(form, "btnDelete").PerformClick();
            // Closing the selection without OK is expected to generate nothing, so no viewer
            // handler is queued.
            form.Close();
        });
        Assert.False(File.Exists(Path.Combine(dir, "Model", "Extracts", "HEA100.xml")));
        Assert.Equal(new[] { "IPE300.xml" }, AstorCurrentProject.Instance.getModelExtractsTable().Rows.Cast<System.Data.DataRow>().Select(r => (string)r["Name"]));
    }

    [Fact]
    public void WithoutExtractsTheUserIsToldSo()
    {
        string dir = ModelWithExtracts();
        string told = null;
        FormDriver.Answer(DialogResult.OK, text => told = text);
        Assert.Equal(0, DesignThenGenerate(dir, null));
        // The message is compared with the GUI text stored under that id rather than with a
        // literal.
        Assert.Equal(AstCrtlDb.Instance.readGUI_PRP(27021), told);
    }
}
