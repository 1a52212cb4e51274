/*
 * Drives the designer through Design and clicks its menu items with Click, while FormDriver timers
 * answer the modal dialogs each command opens. A handler must be registered before the click that
 * shows its dialog. A handler for a dialog that follows another is registered inside the earlier
 * one's handler, so it is in place only once its predecessor is answered. Results are captured
 * inside the designer callback and checked against the stores through BomDbAccess after the
 * designer closes. ExportWhenShown is the shared export step.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.AdvanceSteel.AstBomReport;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using Xunit;
using static DesignerTests;
using static TestModel;
using TextBox = System.Windows.Forms.TextBox;

/// <summary>The designer's template library commands: copy, rename, delete (D9-D11), import and export (D12, D13).</summary>
public class TemplateLibraryTests
{
    static readonly string Frames = Extract(Assembly("Frame A", MainPart("10", "C1", 2, Beam("11", "HEA200", 3000, 126.9))));

    /// <summary>
    /// The location's enum value indexes the tree's top nodes; the names come from the nodes Level
    /// returns at depth 3 under that root.
    /// </summary>
    static string[] Names(TreeView tree, eReportLocation location)
    {
        return Level(tree.Nodes[(int)location], 3).Select(n => n.Text).ToArray();
    }

    /// <summary>In the export dialog, the user moves these user templates to the export list and writes the file.</summary>
    static void ExportWhenShown(string file, params string[] names)
    {
        FormDriver.When<frmExportTemplates>(d =>
        {
            TreeView list = FormDriver.Field<TreeView>(d, "ReportList");
            foreach (string name in names)
            {
                // Single fails unless exactly one user template node carries the name.
                list.SelectedNode = Level(list.Nodes[(int)eReportLocation.kUser], 3).Single(n => n.Text == name);
                // btnLeft moves the selected template into the export list, one name per pass.
                FormDriver.Field<Button>(d, "btnLeft").PerformClick();
            }
            // The file dialog handler is set before OK is clicked, because OK opens that dialog.
            FormDriver.ChooseFile(file);
            FormDriver.Field<Button>(d, "btnOk").PerformClick();
        });
    }

    [Fact]
    public void CopyRenameAndDeleteChangeTheStores()
    {
        string dir = NewModel(Frames);
        string[] afterCopy = null, afterRename = null, afterDelete = null;
        string copyType = null;
        // The rename handler is registered only from inside the clone handler, once the copy is
        // confirmed.
        FormDriver.When<frmCloneTemplate>(d =>
        {
            FormDriver.Field<TextBox>(d, "txtName").Text = "Hall parts";
            // radioProject sends the copy to the project store, which is the store Names reads
            // next.
            FormDriver.Field<RadioButton>(d, "radioProject").Checked = true;
            FormDriver.Field<Button>(d, "btnOk").PerformClick();
            FormDriver.When<frmRenameTemplate>(r =>
            {
                FormDriver.Field<TextBox>(r, "txtName").Text = "Hall parts 2";
                FormDriver.Field<Button>(r, "btnOk").PerformClick();
            });
        });
        Design(dir, 1, f =>
        {
            TreeView tree = Tree(f);
            Click(f, "copyToolStripMenuItem");
            afterCopy = Names(tree, eReportLocation.kProject);
            // The copy is the selected node after copying; its node name holds its key, which
            // gives the copy's report type.
            copyType = BomDbAccess.getTypeOfTemplate(eReportLocation.kProject, int.Parse(tree.SelectedNode.Name)).Name;
            Click(f, "renameToolStripMenuItem");
            afterRename = Names(tree, eReportLocation.kProject);
            // Delete asks for confirmation, so the Yes answer is set up just before the click.
            FormDriver.Answer(DialogResult.Yes);
            Click(f, "deleteToolStripMenuItem");
            afterDelete = Names(tree, eReportLocation.kProject);
            f.Close();
        }, eReportLocation.kAdvance);
        Assert.Equal(new[] { "Hall parts" }, afterCopy);
        Assert.Equal("Parts list", copyType);
        Assert.Equal(new[] { "Hall parts 2" }, afterRename);
        Assert.Empty(afterDelete);
        // -1 means the renamed copy is no longer in the project store.
        Assert.Equal(-1, BomDbAccess.templateNameExists(eReportLocation.kProject, "Hall parts 2"));
    }

    [Fact]
    public void ExportedTemplateIsImportedBackAfterItsDeletion()
    {
        string dir = NewModel(Frames);
        int key = List("Round trip list");
        SaveTemplate("Other root list", "<Layout />");
        string file = Path.Combine(dir, "templates.xml");
        string[] imported = null;
        // A template whose definition has no layout element is left out; the others are written.
        ExportWhenShown(file, "Round trip list", "Other root list");
        Design(dir, key, f =>
        {
            // Export runs the handler that ExportWhenShown set up.
            Click(f, "exportToolStripMenuItem");
            // Confirms the deletion of the selected template, so the import has to bring it back.
            FormDriver.Answer(DialogResult.Yes);
            Click(f, "deleteToolStripMenuItem");
            // Import first asks for the file and then shows its own dialog, so both handlers are
            // in place before the click.
            FormDriver.ChooseFile(file);
            FormDriver.When<frmImportTemplates>(d => FormDriver.Field<Button>(d, "btnOk").PerformClick());
            Click(f, "importToolStripMenuItem");
            imported = Names(Tree(f), eReportLocation.kUser);
            f.Close();
        });
        Assert.Contains("Round trip list", imported);
        int back = BomDbAccess.templateNameExists(eReportLocation.kUser, "Round trip list");
        // The template found again by name still binds txt1 to IQuantity, so its layout came back
        // with it.
        Assert.Equal("IQuantity", Stored(back).SelectSingleNode("//Control[@Name='txt1']/@DataField").Value);
    }

    [Fact]
    public void ImportOfAFileWithTwinNamesGivesEachListedTemplateItsOwnDefinition()
    {
        string dir = NewModel(Frames);
        string file = Path.Combine(dir, "twins.xml");
        // Wraps a normal-list layout bound to one field in a Template element of the export
        // format.
        string Entry(string name, string field) => "<Template name=\"" + name + "\" type=\"1\" typeName=\"Twin lists\" Category=\"1\">"
            + Layout((int)eTemplateType.kNormal, 1, "DETAIL", field) + "</Template>";
        // Two entries share the name Twin with different fields, and a third entry follows them.
        File.WriteAllText(file, "<Export Type=\"Autodesk\"><Templates>" + Entry("Twin", "IName") + Entry("Twin", "IWeight") + Entry("After twin", "IQuantity") + "</Templates></Export>");
        Design(dir, List("Twin host"), f =>
        {
            FormDriver.ChooseFile(file);
            FormDriver.When<frmImportTemplates>(d => FormDriver.Field<Button>(d, "btnOk").PerformClick());
            Click(f, "importToolStripMenuItem");
            f.Close();
        });
        string Field(string name) => Stored(BomDbAccess.templateNameExists(eReportLocation.kUser, name)).SelectSingleNode("//Control/@DataField").Value;
        // Twin keeps the first entry's IName, and After twin gets its own IQuantity, not a twin's
        // definition.
        Assert.Equal(new[] { "IName", "IQuantity" }, new[] { Field("Twin"), Field("After twin") });
    }

    [Fact]
    public void ImportNameClashesAreSkippedOverwrittenOrSavedUnderANewName()
    {
        string dir = NewModel(Frames);
        BomDbAccess.CreateReportType(eReportLocation.kUser, 0, "Clash others", 1);
        // The clash templates go to Clash lists, a type that is not the first one created.
        int type = BomDbAccess.CreateReportType(eReportLocation.kUser, 0, "Clash lists", 1);
        string Old(string field) => Layout((int)eTemplateType.kStructuredList, 1, "DETAIL", field);
        string[] names = { "Clash skip", "Clash over", "Clash new" };
        // With -1 each template is saved under a new key; all three bind IWeight.
        int[] keys = names.Select(name => BomDbAccess.SaveTemplate(eReportLocation.kUser, Old("IWeight"), type, name, -1, 0, "", "")).ToArray();
        string file = Path.Combine(dir, "clashes.xml");
        ExportWhenShown(file, names);
        // Writes the three IWeight versions to the file while the designer is open on the first
        // template.
        Design(dir, keys[0], f => { Click(f, "exportToolStripMenuItem"); f.Close(); });
        for (int i = 0; i < keys.Length; i++)
            BomDbAccess.SaveTemplate(eReportLocation.kUser, Old("IName"), type, names[i], keys[i], 0, "", "");
        // One clash question comes per template in file order; each answer's handler registers the
        // next: skip, overwrite, then save under a new name.
        FormDriver.When<frmQuestion1>(skip =>
        {
            FormDriver.Field<Button>(skip, "btnSkip").PerformClick();
            FormDriver.When<frmQuestion1>(over =>
            {
                FormDriver.Field<Button>(over, "btnOverwrite").PerformClick();
                FormDriver.When<frmQuestion1>(rename =>
                {
                    FormDriver.Field<TextBox>(rename, "txtName").Text = "Clash renamed";
                    FormDriver.Field<Button>(rename, "btnCreateNew").PerformClick();
                });
            });
        });
        Design(dir, keys[0], f =>
        {
            FormDriver.ChooseFile(file);
            FormDriver.When<frmImportTemplates>(d => FormDriver.Field<Button>(d, "btnOk").PerformClick());
            Click(f, "importToolStripMenuItem");
            f.Close();
        });
        string Field(int key) => Stored(key).SelectSingleNode("//Control/@DataField").Value;
        // Skip keeps IName, overwrite takes the file's IWeight, and Clash new keeps IName because
        // its file version went to Clash renamed.
        Assert.Equal(new[] { "IName", "IWeight", "IName" }, keys.Select(Field).ToArray());
        // The overwritten template stays under its own type.
        Assert.Equal("Clash lists", BomDbAccess.getTypeOfTemplate(eReportLocation.kUser, keys[1]).Name);
        Assert.Equal("IWeight", Field(BomDbAccess.templateNameExists(eReportLocation.kUser, "Clash renamed")));
    }

    [Fact]
    public void DeleteOfATemplateThatAReportUsesKeepsItsDataTemplate()
    {
        NewModel(Frames);
        string layout = Layout((int)eTemplateType.kNormal, 1, "DETAIL", "IName");
        int type = BomDbAccess.CreateReportType(eReportLocation.kProject, 0, "Reported lists", 1);
        int data = BomDbAccess.SaveTemplate(eReportLocation.kProject, layout, type, "Reported data", -1, 0, "", "");
        int template = BomDbAccess.SaveTemplate(eReportLocation.kProject, layout, type, "Reported list", -1, 0, "", "");
        // Points the template's Data column at the data template in the project's report templates
        // table.
        AstorCurrentProject.Instance.getReportTemplatesTable().Select("[Key] = " + template)[0]["Data"] = data;
        // Saves a report that uses the template, so removing the template should be refused.
        BomDbAccess.SaveReport(-1, 0, template, "reported.rdf");
        // The message box the refused removal shows is answered OK.
        FormDriver.Answer(DialogResult.OK);
        Assert.False(BomDbAccess.RemoveTemplateFromDatabase(eReportLocation.kProject, template));
        // The data template is still found by name under its original key.
        Assert.Equal(data, BomDbAccess.templateNameExists(eReportLocation.kProject, "Reported data"));
    }
}
