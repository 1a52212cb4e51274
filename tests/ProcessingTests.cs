/*
 * Each test builds a fresh model folder around an extract and saves a template whose ReportType
 * holds a template type and a bit mask of visible object kinds. It then runs ProcessModelExtract
 * and queries the processed data file with XPath. Process is the shared path: NewModel writes the
 * extract and opens the store, SaveTemplate stores the layout, and ProcessedData reads the file
 * the last run left. A test must therefore read the data before calling Process again. The
 * TwoAssemblies extract gives known quantities and weights for the grouping and counting checks.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.AdvanceSteel.AstBomReport;
using Xunit;
using static TestModel;

/// <summary>The processing rules the reports rest on, through BomTemplate.ProcessModelExtract.</summary>
public class ProcessingTests
{
    /// <summary>
    /// Each object kind sets the bit at its enum value, so Beams | Plates makes both kinds visible
    /// and Beams alone leaves plates out.
    /// </summary>
    const int Beams = 1 << (int)eSteelObjects.kBeam, Plates = 1 << (int)eSteelObjects.kPlate;

    /// <summary>
    /// Frame A holds main part C1 twice, each made of one HEA200 beam and two PL20 plates; Frame B
    /// holds B1 three times, each made of one IPE200 beam.
    /// </summary>
    static readonly string TwoAssemblies = Extract(
        Assembly("Frame A",
            MainPart("10", "C1", 2, Beam("11", "HEA200", 3000, 126.9), Plate("12", "PL20", 20, 14.1, 2))),
        Assembly("Frame B",
            MainPart("20", "B1", 3, Beam("21", "IPE200", 4000, 89.6))));

    /// <summary>Processes the extract (the two assemblies by default) for a template; reportType is added to its ReportType.</summary>
    static BomTemplate Process(int templateType, int visibleItems, string extract = null, string reportType = "")
    {
        // A new folder per call, so no two runs share an extract.
        string dir = NewModel(extract ?? TwoAssemblies);
        // The Guid suffix keeps names unique in the one user store; reportType text goes just
        // before the closing ReportType tag, beside Type and VisibleItems.
        int key = SaveTemplate("Processing " + Guid.NewGuid().ToString("N"), Layout(templateType, visibleItems, "DETAIL", "IName").Replace("</ReportType>", reportType + "</ReportType>"));
        var template = new BomTemplate(key, eReportLocation.kUser, -1, dir, "Model.dwg");
        // A false result fails the test here, before any query reads a stale data file.
        Assert.True(template.ProcessModelExtract(Path.Combine(dir, "Model", "Extracts", "DetailDwgExtract.xml")));
        return template;
    }

    [Fact]
    public void StructuredListGroupsItemsByAssemblyAndMainPart()
    {
        Process((int)eTemplateType.kStructuredList, Beams | Plates);
        var data = ProcessedData();
        // Nodes that hold SItem children are the main parts, in extract order: C1 from Frame A,
        // then B1 from Frame B.
        Assert.Equal(new[] { "C1", "B1" }, Texts(data.SelectNodes("//*[SItem]/MNum")));
        Assert.Equal(new[] { "Frame A", "Frame B" }, Texts(data.SelectNodes("//*[SItem]/MAssembly")));
        // Items sit under their own main part: C1 holds its beam and plate, and B1 holds only its
        // beam.
        Assert.Equal(new[] { "HEA200", "PL20" }, Texts(data.SelectNodes("//*[MNum='C1']/SItem/IName")));
        Assert.Equal(new[] { "IPE200" }, Texts(data.SelectNodes("//*[MNum='B1']/SItem/IName")));
    }

    [Fact]
    public void PartsListCountsQuantitiesAndWeightsOverMainParts()
    {
        Process((int)eTemplateType.kNormal, Beams | Plates);
        var data = ProcessedData();
        // 2 columns with 2 plates each; 3 beams.
        Assert.Equal("4", data.SelectSingleNode("//item[IName='PL20']/IQuantity").InnerText);
        // One IPE200 per B1, times B1's quantity of 3.
        Assert.Equal("3", data.SelectSingleNode("//item[IName='IPE200']/IQuantity").InnerText);
        // 3 × 89.6 = 268.8, compared to 3 decimal places.
        Assert.Equal(268.8, double.Parse(data.SelectSingleNode("//item[IName='IPE200']/ITotalWeight").InnerText), 3);
        // Every unit counts: 253.8 + 56.4 + 268.8 = 579.
        Assert.Equal(2 * 126.9 + 4 * 14.1 + 3 * 89.6, double.Parse(data.SelectSingleNode("//header/Weight").InnerText), 3);
    }

    [Fact]
    public void VisibleItemsLeaveAnObjectKindOut()
    {
        Process((int)eTemplateType.kNormal, Beams);
        // With only the beam bit set, both PL20 plates drop out and only the two beams are left.
        Assert.Equal(new[] { "HEA200", "IPE200" }, Texts(ProcessedData().SelectNodes("//item/IName")));
    }

    [Fact]
    public void NamesThatTieOnEveryRunSortTheShorterFirst()
    {
        // "Frame 1" and "Frame 1-AB" tie on the runs "Frame " and 1; the longer name comes second.
        Process((int)eTemplateType.kStructuredList, Beams, Extract(Assembly("Frame 1", MainPart("10", "C1", 1, Beam("11", "HEA200", 3000, 126.9))),
            Assembly("Frame 1-AB", MainPart("20", "B1", 1, Beam("21", "IPE200", 4000, 89.6)))));
        // The assembly order is read from MAssembly on the main part nodes.
        Assert.Equal(new[] { "Frame 1", "Frame 1-AB" }, Texts(ProcessedData().SelectNodes("//*[SItem]/MAssembly")));
    }

    [Fact]
    public void AnInsideCoatingLeavesThePartsBoltCountAsItIs()
    {
        // Processes a one-plate model with a bolt count of 4 and the given coating markup, and
        // returns the header's AmountBolts.
        string AmountBolts(string coating)
        {
            // The bolt count and the coating are inserted straight after the plate's thickness; an
            // empty coating adds only the count.
            string plate = Plate("12", "PL20", 20, 14.1, 3).Replace("</thickness>", "</thickness><numberOfBolts>4</numberOfBolts>" + coating);
            Process((int)eTemplateType.kNormal, Plates, Extract(Assembly("Frame", MainPart("10", "C1", 1, Beam("11", "HEA200", 3000, 126.9), plate))));
            return ProcessedData().SelectSingleNode("//header/AmountBolts").InnerText;
        }
        // The coated run is compared with the uncoated one, so no fixed count is asserted; the
        // first call's result is read before the second call replaces the data file.
        Assert.Equal(AmountBolts(""), AmountBolts("<coatingInside>Zinc</coatingInside>"));
    }

    [Fact]
    public void ExplodedAnchorComponentsCarryTheirOwnExactWeights()
    {
        // The anchor set in tables is marked explodeAble and holds an anchor and a nut; the
        // pattern in parts refers to it by setkey A20.
        string extract = Extract(Assembly("Frame", MainPart("10", "C1", 1, Beam("11", "HEA200", 3000, 126.9))))
            .Replace("<selection>", "<tables><anchorSet key=\"A20\"><explodeAble>1</explodeAble><item class=\"Anchor\"><weight>2.5</weight><denotation>Anchor M20</denotation></item>"
                + "<item class=\"Nut\"><weight>0.1</weight><denotation>Nut M20</denotation></item></anchorSet></tables><selection>")
            .Replace("</parts>", "<anchorPattern id=\"30\" name=\"M20\" setkey=\"A20\"><numBolts>4</numBolts><explicitQuantity>1</explicitQuantity></anchorPattern></parts>");
        // Both the anchor pattern and its exploded components are made visible.
        Process((int)eTemplateType.kNormal, 1 << (int)eSteelObjects.kAnchorPattern | 1 << (int)eSteelObjects.kExplodedAnchor, extract);
        // Only nodes that carry ITotalExactWeight are collected.
        var items = ProcessedData().SelectNodes("//item[ITotalExactWeight]").Cast<System.Xml.XmlNode>().ToArray();
        // The names are sorted first, so the order of the components in the data does not matter.
        Assert.Equal(new[] { "Anchor M20", "Nut M20" }, items.Select(i => i["IName"].InnerText).OrderBy(n => n));
        Assert.All(items, i => Assert.Equal(i["ITotalWeight"].InnerText, i["ITotalExactWeight"].InnerText));
    }

    [Fact]
    public void DrawingWithoutATypeIsLoadedAndLeftOutOfTheTypedLists()
    {
        // C1.dwg carries a drawingType attribute and Notes.dwg has none.
        string drawings = "<DerivedDocuments><Details><DetailFile id=\"d1\" fileName=\"C1.dwg\" drawingType=\"1\" IssueDate=\"2024-05-01\"/>"
            + "<DetailFile id=\"d2\" fileName=\"Notes.dwg\" IssueDate=\"2024-05-01\"/></Details></DerivedDocuments>";
        // The drawings block is added as the last child of modelExtract.
        Process((int)eTemplateType.kDerivedDocumentsList, 1 << (int)eSteelObjects.kMainPartObject | 1 << (int)eSteelObjects.kIssuedDrawing, TwoAssemblies.Replace("</modelExtract>", drawings + "</modelExtract>"));
        // Only C1.dwg reaches DDrawingName.
        Assert.Equal(new[] { "C1.dwg" }, Texts(ProcessedData().SelectNodes("//DDrawingName")));
    }

    [Fact]
    public void MergedMainPartsCountTheirGratingConnectorsOnce()
    {
        // Builds one grating single part with the given ConnectorQuantity; num gets a G prefix and
        // name gets a GR prefix.
        string Grating(string id, int connectors) => "<singlepart id=\"" + id + "\" num=\"G" + id + "\" quantity=\"1\"><part id=\"" + id + "\" class=\"Grating\" name=\"GR" + id
            + "\"><ConnectorQuantity>" + connectors + "</ConnectorQuantity></part></singlepart>";
        // C1 holds 2 connectors and is in both frames; B1 holds 3. Ascending by connectors, C1 comes first.
        string extract = Extract(Assembly("Frame A", MainPart("10", "C1", 1, Grating("11", 2)), MainPart("20", "B1", 1, Grating("21", 3))),
            Assembly("Frame B", MainPart("30", "C1", 1, Grating("31", 2))));
        // StartLevel and an MPSorting key on MGratingConnectorTotalAmount are added inside the
        // ReportType.
        Process((int)eTemplateType.kMainPartsList, 1 << (int)eSteelObjects.kGrating, extract,
            "<StartLevel>2</StartLevel><MPSorting><Sort key=\"MGratingConnectorTotalAmount\"/></MPSorting>");
        // The merged C1 counts 2 connectors, not 2 + 2 = 4, so sorted ascending it stays ahead of
        // B1's 3; with 4 it would come after B1.
        Assert.Equal(new[] { "C1", "B1" }, Texts(ProcessedData().SelectNodes("//*[SItem or item]/MNum")));
    }

    [Fact]
    public void BoltAssemblyExpressionGivesTheUnitExactWeightPerUnit()
    {
        // The host's bolt assembly expression setting, as read by the plug-in.
        var setting = typeof(BomDbAccess).GetField("m_strC0_BoltAssemblyExpression", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
        // The static field is set before processing, so the bolt list uses an expression that
        // pairs IUnitWeight with IUnitExactWeight.
        setting.SetValue(null, "%IUnitWeight=%IUnitExactWeight");
        // The finally block resets the field to null even if Process fails, so later tests see no
        // expression.
        try
        {
            // The example extract supplies the bolt patterns; TestModel's static constructor
            // deletes an earlier copy, so this build's copy is the one read.
            Process((int)eTemplateType.kPointToPointBoltList, 1 << (int)eSteelObjects.kBoltPattern, File.ReadAllText(BomDbAccess.saveExtractExample()));
        }
        finally
        {
            setting.SetValue(null, null);
        }
        // The result is split on tabs into components, and empty entries are dropped.
        string[] components = ProcessedData().SelectSingleNode("//IBoltAssemblyExpression").InnerText.Split(new[] { '\t' }, StringSplitOptions.RemoveEmptyEntries);
        Assert.Equal(3, components.Length);
        // In each component the text before = must equal the text after it.
        Assert.All(components, c => Assert.Equal(c.Split('=')[0], c.Split('=')[1]));
    }
}
