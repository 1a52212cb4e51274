/*
 * Drives the BOM template designer through DesignBomAs with scripted user actions, then checks
 * what was saved, read back with BomDbAccess.loadTemplate, or what the next run writes through
 * CreateBomAs. A test makes a model directory, saves a template, queues handlers for the dialogs
 * it expects, and calls Design. Design's action runs while the designer is open and has to end the
 * session itself. Helpers reach the form's private controls by field name through
 * FormDriver.Field, so renaming a designer field breaks them. Stored and Properties read the user
 * store directly, and Generate and Pages run a template and open the file it writes.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Autodesk.AdvanceSteel.AstBomReport;
using Autodesk.AdvanceSteel.ReportControls;
using Xunit;
using static TestModel;
using TextBox = System.Windows.Forms.TextBox;

/// <summary>Designing templates (J5, D1-D15 without D14): the designer as DesignBomAs opens it, played by the user.</summary>
public class DesignerTests
{
    /// <summary>
    /// Bit masks indexed by eSteelObjects, the form VisibleItems is stored in, so checking plates
    /// in the contents dialog is expected to store Beams | Plates.
    /// </summary>
    const int Beams = 1 << (int)eSteelObjects.kBeam, Plates = 1 << (int)eSteelObjects.kPlate;
    const eReportLocation User = eReportLocation.kUser;
    /// <summary>
    /// One assembly with main part C1 and a single HEA200 beam; the C1 and HEA200 values the output
    /// tests expect come from it.
    /// </summary>
    static readonly string Frames = Extract(Assembly("Frame A", MainPart("10", "C1", 2, Beam("11", "HEA200", 3000, 126.9))));

    /// <summary>A structured list (its field content offers the detail tokens) with an XSL entry.</summary>
    internal static int List(string name)
    {
        // An empty XSL element is spliced in as ReportType's first child so there is an entry to
        // change. Replace leaves the layout untouched if it has no literal <ReportType> tag.
        return SaveTemplate(name, Layout((int)eTemplateType.kStructuredList, Beams, "DETAIL", "IName", "IQuantity").Replace("<ReportType>", "<ReportType><XSL />"));
    }

    /// <summary>DesignBomAs on a template of the model in dir; act plays the user and closes the designer. Returns commCode.</summary>
    internal static int Design(string dir, int key, Action<frmDesignerForm> act, eReportLocation location = User)
    {
        // The handler is queued before DesignBomAs because that call opens the designer, and the
        // test gets no other hold on the form.
        FormDriver.When(act);
        int commCode = 0;
        // commCode comes back through ref after the designer closes and is what Design returns.
        // The Use tests read a packed key and store from it.
        new AsAccess(false, true).DesignBomAs(key, location, -1, dir, "Model.dwg", ref commCode);
        return commCode;
    }

    internal static void Click(object owner, string item)
    {
        // Looks up a private ToolStripItem of owner by field name and raises its Click, as
        // choosing the entry would.
        FormDriver.Field<ToolStripItem>(owner, item).PerformClick();
    }

    /// <summary>An item of the designer's right-click menu, by name or (the insert submenu) by index.</summary>
    static void Menu(frmDesignerForm form, string item, int insert = -1)
    {
        // With insert ≥ 0, the first menu entry is taken as the insert submenu and its child at
        // that index is clicked. Otherwise the entry is found by its Name key, and an unknown name
        // gives null, so the click throws.
        ToolStripItemCollection items = FormDriver.Field<ContextMenuStrip>(form, "cntxtMenu").Items;
        (insert < 0 ? items[item] : ((ToolStripMenuItem)items[0]).DropDownItems[insert]).PerformClick();
    }

    static Designer Designer(frmDesignerForm form)
    {
        // The private designer that the Pick, EditProperty and Menu helpers all act on.
        return FormDriver.Field<Designer>(form, "arDesigner");
    }

    /// <summary>Selects the named section or control in the designer as a click on it does.</summary>
    static void Pick(frmDesignerForm form, string name)
    {
        Designer designer = Designer(form);
        // Clearing first makes a pick replace the selection. Every section or control whose
        // ToString equals name is then added, so a shared name selects several items and an
        // unknown one selects nothing.
        designer.Selection.Clear();
        foreach (Section section in designer.Report.Sections)
            designer.Selection.AddRange(new object[] { section }.Concat(section.Controls.Cast<object>()).Where(o => o.ToString() == name));
    }

    /// <summary>Changes a property of the selected item in the property grid.</summary>
    static void EditProperty(frmDesignerForm form, string property, object value)
    {
        PropertyGrid grid = FormDriver.Field<PropertyGrid>(form, "arPropertyGrid");
        // Edits whatever is first in the selection, so a Pick must come before.
        grid.SelectedObject = Designer(form).Selection[0];
        // Setting the value through TypeDescriptor changes the object but raises no grid event.
        TypeDescriptor.GetProperties(grid.SelectedObject)[property].SetValue(grid.SelectedObject, value);
        // The protected OnPropertyValueChanged is therefore invoked by reflection so the form
        // reacts as to a grid edit. The layout test relies on this for its closing prompt to save
        // the new text.
        typeof(PropertyGrid).GetMethod("OnPropertyValueChanged", BindingFlags.Instance | BindingFlags.NonPublic)
            .Invoke(grid, new object[] { new PropertyValueChangedEventArgs(grid.SelectedGridItem, null) });
    }

    internal static TreeView Tree(frmDesignerForm form)
    {
        return FormDriver.Field<TreeView>(form, "arReportExplorer");
    }

    internal static TreeNode[] Level(TreeNode root, int level)
    {
        // Each pass replaces the array with all children of the current nodes, in tree order.
        // Level 0 is the root alone, level 3 holds every great-grandchild, and a level deeper than
        // the tree gives an empty array.
        TreeNode[] nodes = { root };
        for (int i = 0; i < level; i++)
            nodes = nodes.SelectMany(n => n.Nodes.Cast<TreeNode>()).ToArray();
        return nodes;
    }

    /// <summary>The stored QuickDoc flag and help text.</summary>
    static string Properties(int key)
    {
        // Only the QuickDoc flag and help text are kept; after the properties dialog this gives "1
        // Beams only".
        BomDbAccess.loadTemplate(User, key, out _, out _, out _, out _, out int quickDoc, out _, out string help);
        return quickDoc + " " + help;
    }

    internal static XmlDocument Stored(int key)
    {
        // The third out value is the saved layout XML; LoadXml throws if it is not well-formed.
        BomDbAccess.loadTemplate(User, key, out _, out _, out string xml, out _, out _, out _, out _);
        var doc = new XmlDocument();
        doc.LoadXml(xml);
        return doc;
    }

    /// <summary>Generates the template's output as the host asks for it; returns the file written.</summary>
    static string Generate(string dir, int key, eOperation operation)
    {
        string rdf = Path.Combine(dir, "next.rdf");
        // The operation travels in and out through ref; the value it comes back with is not
        // checked.
        int code = (int)operation;
        new AsAccess(false, true).CreateBomAs(-1, key, User, dir, "Model.dwg", ref code, rdf, 0, 0);
        // kRdf writes next.rdf in dir, and any other operation gets the text export path under
        // Model\BOM, e.g. key 7 → TextExport_7_1.txt.
        return operation == eOperation.kRdf ? rdf : Path.Combine(dir, "Model", "BOM", "TextExport_" + key + "_1.txt");
    }

    static XmlDocument Pages(string dir, int key)
    {
        var doc = new XmlDocument();
        // The RDF is read as XML so page size, item borders and section tops can be queried.
        doc.Load(Generate(dir, key, eOperation.kRdf));
        return doc;
    }

    [Fact]
    public void TreeListsTheStoresAndATemplatePreviewsOnTheExampleExtract()
    {
        string dir = NewModel(Frames);
        string[] roots = null, advanceTemplates = null, sections = null;
        XMLDataSource source = null;
        bool dstvShown = true;
        eDstvDisplayContent dstvDisplay = 0;
        // Values are captured into locals while the designer is open and asserted only after
        // Design returns.
        Design(dir, List("D1 list"), f =>
        {
            TreeView tree = Tree(f);
            roots = tree.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
            advanceTemplates = Level(tree.Nodes[0], 3).Select(n => n.Text).ToArray();
            // Selecting the Parts list template loads it into the designer, so the data source and
            // section names read next belong to it.
            tree.SelectedNode = Level(tree.Nodes[0], 3).First(n => n.Text == "Parts list");
            source = Designer(f).Report.DataSource;
            sections = Designer(f).Report.Sections.Cast<Section>().Select(x => x.Name).ToArray();
            // From a DSTV template up to its report type: the template list shows instead.
            tree.SelectedNode = Level(tree.Nodes[0], 3).First(n => n.Text == "DStV list");
            tree.SelectedNode = tree.SelectedNode.Parent;
            dstvShown = FormDriver.Field<frmDstvControl>(f, "frmDstvControl").Visible;
            dstvDisplay = FormDriver.Field<frmDstvControl>(f, "frmDstvControl").CurrentDisplay;
            f.Close();
        });
        Assert.False(dstvShown);
        Assert.Equal(eDstvDisplayContent.kDstvTemplateSettings, dstvDisplay);
        Assert.Equal(new[] { "Standard templates", "User templates", "Project templates" }, roots);
        Assert.Equal(new[] { "Structured list", "Parts list", "DStV list" }, advanceTemplates);
        Assert.Equal(new[] { "PageHeader", "Detail", "ReportFooter", "PageFooter" }, sections);
        // The preview is fed from the processed-XML file. Its header names the example drawing and
        // the selected template rather than the test model.
        Assert.Equal(BomUtils.GetProcessXMLFullPath(), source.FileURL);
        Assert.Equal("ExampleModel.dwg", ProcessedData().SelectSingleNode("//report/header/File").InnerText);
        Assert.Equal("Parts list", ProcessedData().SelectSingleNode("//report/header/TemplateName").InnerText);
    }

    [Fact]
    public void WithoutTheModelFileTheTreeHasNoProjectStore()
    {
        int roots = 0;
        // A directory without the model file is expected to leave out the project store, giving
        // two roots.
        Design(Path.Combine(Path.GetTempPath(), "no-model-here"), List("No project list"), f => { roots = Tree(f).Nodes.Count; f.Close(); });
        Assert.Equal(2, roots);
    }

    [Fact]
    public void LayoutEditsAreSavedAndClosingAsksToSaveTheRest()
    {
        string dir = NewModel(Frames);
        int key = List("D2 list");
        Design(dir, key, f =>
        {
            // Two inserts by submenu index; the stored section list asserted below includes
            // ReportHeader1, GroupHeader1, GroupFooter1 and ReportFooter1.
            Menu(f, null, 0);
            Menu(f, null, 2);
            // Pasting a copy of txt0 is expected to create txt2 in Detail. txt1 is then cut and
            // pasted into ReportHeader1, and txt0 is deleted, leaving txt2 in Detail and txt1 in
            // the report header.
            Pick(f, "txt0");
            Menu(f, "Copy");
            Menu(f, "Paste");
            Pick(f, "txt1");
            Menu(f, "Cut");
            Pick(f, "ReportHeader1");
            Menu(f, "Paste");
            Pick(f, "txt0");
            Menu(f, "Delete");
            // Save stores the layout edits made so far. The text edit after it is unsaved, so
            // closing prompts, and the queued Yes stores it too.
            Click(f, "mnusaveToolStripMenuItem");
            Pick(f, "txt2");
            EditProperty(f, "Text", "Count");
            FormDriver.Answer(DialogResult.Yes);
            f.Close();
        });
        XmlDocument stored = Stored(key);
        // Space-joined control names of every section of the given Type, in document order.
        string Names(string type) => string.Join(" ", stored.SelectNodes("//Section[@Type='" + type + "']/Control/@Name").Cast<XmlNode>().Select(n => n.Value));
        // Page sections are dropped so only the body order is compared.
        Assert.Equal("ReportHeader1 GroupHeader1 Detail GroupFooter1 ReportFooter1",
            string.Join(" ", stored.SelectNodes("//Section/@Name").Cast<XmlNode>().Select(n => n.Value).Where(n => !n.StartsWith("Page"))));
        Assert.Equal("txt2", Names("Detail"));
        Assert.Equal("txt1", Names("ReportHeader"));
        Assert.Equal("Count", stored.SelectSingleNode("//Control[@Name='txt2']/@Text").Value);
    }

    [Fact]
    public void RightClickMenuOpensAtTheCursorWhereverTheFormIs()
    {
        string dir = NewModel(Frames);
        System.Drawing.Point menuAt = default, cursor = new System.Drawing.Point(300, 200);
        Design(dir, List("Menu list"), f =>
        {
            // The form is moved off the origin so that a menu placed in form or designer
            // coordinates would miss the cursor.
            f.Location = new System.Drawing.Point(100, 80);
            Cursor.Position = cursor;
            // OnMouseDown is protected, so reflection raises a right press at designer point
            // (5,5). The menu is expected at the screen cursor (300,200), not at that point.
            typeof(Control).GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(Designer(f), new object[] { new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0) });
            menuAt = FormDriver.Field<ContextMenuStrip>(f, "cntxtMenu").Bounds.Location;
            // Closed before the form so no popup stays open.
            FormDriver.Field<ContextMenuStrip>(f, "cntxtMenu").Close();
            f.Close();
        });
        Assert.Equal(cursor, menuAt);
    }

    [Fact]
    public void FieldContentAndSortingEditTheSelectedFieldAndSection()
    {
        string dir = NewModel(Frames);
        int key = List("D3 list");
        // The sorting handler is queued only once the field content dialog has been handled, in
        // the order the two menu entries open them.
        FormDriver.When<frmFieldContent>(d =>
        {
            // The Material token is expected to give DataField IMaterial and Text "_ Material _".
            FormDriver.Field<ListBox>(d, "TokenList").SelectedItem = "Material";
            FormDriver.Field<Button>(d, "btnOK").PerformClick();
            FormDriver.When<frmSorting>(sorting =>
            {
                FormDriver.Field<ComboBox>(sorting, "cboKey").Text = "IQuantity";
                FormDriver.Field<Button>(sorting, "btnAdd").PerformClick();
                FormDriver.Field<Button>(sorting, "btnOk").PerformClick();
            });
        });
        Design(dir, key, f =>
        {
            Pick(f, "txt0");
            Menu(f, "FieldContent");
            // Sorting acts on the selected section, so Detail is picked after the field.
            Pick(f, "Detail");
            Menu(f, "Sorting");
            Click(f, "saveToolStripMenuItem");
            f.Close();
        });
        XmlDocument stored = Stored(key);
        XmlNode field = stored.SelectSingleNode("//Control[@Name='txt0']"), sort = stored.SelectSingleNode("//ReportType/Sorting/Sort");
        Assert.Equal("IMaterial", field.Attributes["DataField"].Value);
        Assert.Equal("_ Material _", field.Attributes["Text"].Value);
        Assert.Equal("IQuantity", sort.Attributes["key"].Value);
        Assert.Equal("up", sort.Attributes["dir"].Value);
    }

    [Fact]
    public void ReadOnlyFieldContentStaysLockedWhileTheUserFilters()
    {
        // The field sits in a page header section before the dialog opens. Passing true to the
        // dialog is what should keep its content locked.
        var field = new Autodesk.AdvanceSteel.ReportControls.TextBox();
        new Section(SectionType.PageHeader).Controls.Add(field);
        bool editable = true;
        FormDriver.When<frmFieldContent>(d =>
        {
            FormDriver.Field<TextBox>(d, "txtFilter").Text = "user text";
            // Either control being enabled counts as editable.
            editable = FormDriver.Field<Button>(d, "btnOK").Enabled || FormDriver.Field<Control>(d, "txtStringEdit1").Enabled;
            d.Close();
        });
        // ShowDialog blocks until the queued handler closes the dialog.
        new frmFieldContent(new ARControlWrapper(field), true).ShowDialog();
        Assert.False(editable);
    }

    [Fact]
    public void FieldContentOfAPartsListChoosesAnItemTokenThatTheOutputShows()
    {
        string dir = NewModel(Frames);
        int key = SaveTemplate("D3 parts list", Layout((int)eTemplateType.kNormal, Beams, "DETAIL", "IName"));
        FormDriver.When<frmFieldContent>(d =>
        {
            // The item's main part mark, C1 in Frames, is expected as the only line of the text
            // export.
            FormDriver.Field<ListBox>(d, "TokenList").SelectedItem = "Main part mark (item)";
            FormDriver.Field<Button>(d, "btnOK").PerformClick();
        });
        Design(dir, key, f =>
        {
            Pick(f, "txt0");
            Menu(f, "FieldContent");
            Click(f, "saveToolStripMenuItem");
            f.Close();
        });
        Assert.Equal(new[] { "C1" }, File.ReadAllLines(Generate(dir, key, eOperation.kTxt)));
    }

    [Fact]
    public void ContentsXslAndUnitsChangeTheReportType()
    {
        string dir = NewModel(Frames);
        int key = List("D5 list");
        // An empty but valid stylesheet is written into the XSLT transformations folder so that
        // the picker can list and choose parts.xsl.
        File.WriteAllText(Path.Combine(Autodesk.AdvanceSteel.ASSettings.ASSettingsUtils.XSLTTransformationsPath, "parts.xsl"), "<xsl:stylesheet version=\"1.0\" xmlns:xsl=\"http://www.w3.org/1999/XSL/Transform\"/>");
        // Three nested handlers, one per dialog, each queued after the previous one is handled, in
        // the order the three menu clicks open them.
        FormDriver.When<frmReportContent>(d =>
        {
            CheckedListBox objects = FormDriver.Field<CheckedListBox>(d, "lstObjects");
            // The plate entry is found by its display name; checking it adds the plate bit to
            // Beams in VisibleItems.
            objects.SetItemChecked(objects.Items.IndexOf(BomDbAccess.SteelObjectNames[(int)eSteelObjects.kPlate]), true);
            FormDriver.Field<Button>(d, "btnOk").PerformClick();
            FormDriver.When<frmSelectXSLFile>(x =>
            {
                FormDriver.Field<ListBox>(x, "lstFiles").SelectedItem = "parts.xsl";
                FormDriver.Field<Button>(x, "btnOk").PerformClick();
                FormDriver.When<Autodesk.AdvanceSteel.DotNetRoots.Units.UnitsDialog>(u =>
                {
                    // Precision 1 on the first decimal box; the stored prec attribute is only
                    // checked to end in 1.
                    FormDriver.Field<NumericUpDown[]>(u, "m_DecimalBoxes")[0].Value = 1;
                    ((Button)u.AcceptButton).PerformClick();
                });
            });
        });
        Design(dir, key, f =>
        {
            Click(f, "contentsToolStripMenuItem");
            Click(f, "XslToolStripMenuItem");
            Click(f, "unitsToolStripMenuItem");
            Click(f, "saveToolStripMenuItem");
            f.Close();
        });
        XmlNode reportType = Stored(key).SelectSingleNode("//ReportType");
        Assert.Equal((Beams | Plates).ToString(), reportType["VisibleItems"].InnerText);
        Assert.Equal("parts.xsl", reportType["XSL"].InnerText);
        Assert.EndsWith("1", reportType["UnitLength"].Attributes["prec"].Value);
    }

    [Fact]
    public void PageSetupIsSavedAndSizesTheNextRunsPagesAndCancelChangesNothing()
    {
        string dir = NewModel(Frames);
        int key = List("Page setup list");
        Design(dir, key, f =>
        {
            // The first opening is cancelled, so width 5 must not reach the stored PaperWidth.
            FormDriver.When(d => d.Text == "Page setup", d =>
            {
                FormDriver.Control<NumericUpDown>(d, "PaperWidth").Value = 5;
                ((Button)d.CancelButton).PerformClick();
            });
            Click(f, "pageSetupToolStripMenuItem");
            FormDriver.When(d => d.Text == "Page setup", d =>
            {
                // Landscape is expected to store PaperWidth 8.27 and to give generated pages 11.69
                // wide by 8.27 high. TopMargin 1 shows as the first section's Top.
                FormDriver.Control<ComboBox>(d, "Orientation").SelectedItem = PageOrientation.Landscape;
                FormDriver.Control<NumericUpDown>(d, "TopMargin").Value = 1;
                ((Button)d.AcceptButton).PerformClick();
            });
            Click(f, "pageSetupToolStripMenuItem");
            Click(f, "saveToolStripMenuItem");
            f.Close();
        });
        XmlNode stored = Stored(key).SelectSingleNode("//PageSettings");
        Assert.Equal(new[] { "Landscape", "8.27", "1" }, new[] { "Orientation", "PaperWidth", "TopMargin" }.Select(a => stored.Attributes[a].Value));
        XmlNode page = Pages(dir, key).SelectSingleNode("//Page");
        Assert.Equal(new[] { "11.69", "8.27", "1" }, new[] { "@Width", "@Height", "Section/@Top" }.Select(a => page.SelectSingleNode(a).Value));
    }

    [Fact]
    public void BorderOfTheSelectedFieldIsSavedAndFramesItOnTheNextRunsPages()
    {
        string dir = NewModel(Frames);
        int key = List("Border list");
        Design(dir, key, f =>
        {
            Pick(f, "txt0");
            FormDriver.When(d => d.Text == "Border", d =>
            {
                FormDriver.Control<CheckBox>(d, "Border").Checked = true;
                ((Button)d.AcceptButton).PerformClick();
            });
            Menu(f, "FormatBorder");
            Click(f, "saveToolStripMenuItem");
            f.Close();
        });
        Assert.Equal("True", Stored(key).SelectSingleNode("//Control[@Name='txt0']/@Border").Value);
        // Only the framed field, which shows HEA200 in the run, carries Border='True' in the
        // generated pages.
        Assert.Equal(new[] { "HEA200" }, Texts(Pages(dir, key).SelectNodes("//Item[@Border='True']/@Text")));
    }

    [Fact]
    public void ReorderedGroupsTakeTheirFootersAlongAndNestTheNextOutput()
    {
        string dir = NewModel(Frames);
        // Two nested groups, material outside name, with DETAIL where the detail section goes. The
        // footers close the inner name group first, then the outer material group.
        string sections = "<Section Type=\"GroupHeader\" Name=\"ByMaterial\" Height=\"0.2\" DataField=\"IMaterial\"><Control Type=\"AR.Field\" Name=\"txtMaterial\" DataField=\"IMaterial\" /></Section>"
            + "<Section Type=\"GroupHeader\" Name=\"ByName\" Height=\"0.2\" DataField=\"IName\"><Control Type=\"AR.Field\" Name=\"txtName\" DataField=\"IName\" /></Section>"
            + "DETAIL<Section Type=\"GroupFooter\" Name=\"NameEnd\" Height=\"0.2\"><Control Type=\"AR.Label\" Name=\"lblName\" Caption=\"name end\" /></Section>"
            + "<Section Type=\"GroupFooter\" Name=\"MaterialEnd\" Height=\"0.2\"><Control Type=\"AR.Label\" Name=\"lblMaterial\" Caption=\"material end\" /></Section>";
        int key = SaveTemplate("Grouped parts", Layout((int)eTemplateType.kNormal, Beams, sections, "IQuantity"));
        Design(dir, key, f =>
        {
            // The outer group (by material) moves down: the group by name is now the outer one.
            FormDriver.When(d => d.Text == "Reorder groups", d =>
            {
                FormDriver.Control<Button>(d, "Down").PerformClick();
                ((Button)d.AcceptButton).PerformClick();
            });
            Menu(f, "GroupReOrder");
            Click(f, "saveToolStripMenuItem");
            f.Close();
        });
        // After the swap the name group is outer, so its footer now comes last: the HEA200, S235JR
        // and 2 lines are followed by material end, then name end.
        Assert.Equal(new[] { "HEA200", "S235JR", "2", "material end", "name end" }, File.ReadAllLines(Generate(dir, key, eOperation.kTxt)));
    }

    [Fact]
    public void PropertiesAndTheQuickDocCheckBoxSetTheStoredFlag()
    {
        string dir = NewModel(Frames);
        int key = List("D8 list");
        string afterDialog = null, afterCheckBox = null;
        FormDriver.When<frmTemplateProperties>(d =>
        {
            FormDriver.Field<CheckBox>(d, "ckQuickDoc").Checked = true;
            FormDriver.Field<TextBox>(d, "txtHelp").Text = "Beams only";
            FormDriver.Field<Button>(d, "btnOk").PerformClick();
        });
        Design(dir, key, f =>
        {
            Click(f, "propertiesToolStripMenuItem");
            Click(f, "saveToolStripMenuItem");
            // Read from the store while the designer is still open, so it shows exactly what Save
            // wrote.
            afterDialog = Properties(key);
            TreeView tree = Tree(f);
            // Going up to the report type lists its templates. Unchecking the D8 row is expected
            // to clear the stored QuickDoc flag at once, without a save, while the help text
            // stays.
            tree.SelectedNode = tree.SelectedNode.Parent;
            FormDriver.Field<ListView>(f, "listTemplates").Items.Cast<ListViewItem>().Single(i => i.Text == "D8 list").Checked = false;
            afterCheckBox = Properties(key);
            f.Close();
        });
        Assert.Equal("1 Beams only", afterDialog);
        Assert.Equal("0 Beams only", afterCheckBox);
    }

    [Fact]
    public void UseReturnsKeyAndStoreAndKeyMinusOneReopensTheLastTemplate()
    {
        string dir = NewModel(Frames);
        int key = List("J5 list");
        // Pressing Use ends the session, so this action does not call Close.
        int commCode = Design(dir, key, f => FormDriver.Field<Button>(f, "btnUse").PerformClick());
        string title = null;
        // Key -1 is passed with the Advance store; the title shows that the last template, held in
        // the user store, was reopened.
        Design(dir, -1, f => { title = f.Text; f.Close(); }, eReportLocation.kAdvance);
        // Key and store are packed as key*16 + store, e.g. key 5 gives 80 plus the User value;
        // they stay apart only while the store number is below 16.
        Assert.Equal(key * 16 + (int)User, commCode);
        Assert.Equal("1/" + key, Autodesk.AdvanceSteel.ASSettings.ASSettingsUtils.BOM_LastOpenTemplate);
        Assert.EndsWith("J5 list - " + key, title);
    }

    [Fact]
    public void UseOnAReportTypeListPacksTheSelectedTemplateOfItsStore()
    {
        string dir = NewModel(Frames);
        bool usableWithoutRow = true;
        int commCode = Design(dir, List("Packed list"), f =>
        {
            TreeView tree = Tree(f);
            // A report type node two levels below the first root, whose templates fill
            // listTemplates.
            tree.SelectedNode = Level(tree.Nodes[0], 2).First(n => n.Text == "Assembly list");
            ListViewItem row = FormDriver.Field<ListView>(f, "listTemplates").Items[0];
            // Selecting and then deselecting the first row checks that Use is disabled when no row
            // is selected.
            row.Selected = true;
            row.Selected = false;
            usableWithoutRow = FormDriver.Field<Button>(f, "btnUse").Enabled;
            row.Selected = true;
            FormDriver.Field<Button>(f, "btnUse").PerformClick();
        });
        Assert.False(usableWithoutRow);
        // The first row is expected to be template 2 of the Advance store, packed as 2*16 plus
        // kAdvance.
        Assert.Equal(2 * 16 + (int)eReportLocation.kAdvance, commCode);
    }

    [Fact]
    public void TemplateOfTheReadOnlyStoreIsNeverMarkedChanged()
    {
        string dir = NewModel(Frames);
        bool changed = true;
        Design(dir, List("Read-only list"), f =>
        {
            // An insert that would mark any other template changed; in the database store the flag
            // has to stay false.
            Menu(f, null, 0);
            changed = FormDriver.Field<bool>(f, "m_bTemplateWasChanged");
            // No is queued only if the flag was set, so a failing run still closes without saving.
            if (changed)
                FormDriver.Answer(DialogResult.No);
            f.Close();
        }, eReportLocation.kDatabase);
        Assert.False(changed);
    }

    [Fact]
    public void TemplatePastTheSizeLimitIsNotSaved()
    {
        string dir = NewModel(Frames);
        int key = List("Big list");
        string message = null;
        Design(dir, key, f =>
        {
            ((Autodesk.AdvanceSteel.ReportControls.TextBox)Designer(f).Report.Sections[0].Controls[0]).Text = new string('x', 5 * 60 * 1024);
            // The message box on save is expected to carry only the template name; OK dismisses
            // it.
            FormDriver.Answer(DialogResult.OK, text => message = text);
            Click(f, "saveToolStripMenuItem");
            f.Close();
        });
        Assert.Equal("Big list", message);
        // The stored text is still the original, so the oversized layout was never written.
        Assert.Equal("_ IName _", Stored(key).SelectSingleNode("//Control[@Name='txt0']/@Text").Value);
    }
}
