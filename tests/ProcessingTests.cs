using System.IO;
using Autodesk.AdvanceSteel.AstBomReport;
using Xunit;
using static TestModel;

/// <summary>The processing rules the reports rest on, through BomTemplate.ProcessModelExtract.</summary>
public class ProcessingTests
{
    const int Beams = 1 << (int)eSteelObjects.kBeam, Plates = 1 << (int)eSteelObjects.kPlate;

    static readonly string TwoAssemblies = Extract(
        Assembly("Frame A",
            MainPart("10", "C1", 2, Beam("11", "HEA200", 3000, 126.9), Plate("12", "PL20", 20, 14.1, 2))),
        Assembly("Frame B",
            MainPart("20", "B1", 3, Beam("21", "IPE200", 4000, 89.6))));

    static BomTemplate Process(int templateType, int visibleItems)
    {
        string dir = NewModel(TwoAssemblies);
        int key = SaveTemplate("Processing " + templateType + "-" + visibleItems, Layout(templateType, visibleItems, "DETAIL", "IName"));
        var template = new BomTemplate(key, eReportLocation.kUser, -1, dir, "Model.dwg");
        Assert.True(template.ProcessModelExtract(Path.Combine(dir, "Model", "Extracts", "DetailDwgExtract.xml")));
        return template;
    }

    [Fact]
    public void StructuredListGroupsItemsByAssemblyAndMainPart()
    {
        Process((int)eTemplateType.kStructuredList, Beams | Plates);
        var data = ProcessedData();
        Assert.Equal(new[] { "C1", "B1" }, Texts(data.SelectNodes("//*[SItem]/MNum")));
        Assert.Equal(new[] { "Frame A", "Frame B" }, Texts(data.SelectNodes("//*[SItem]/MAssembly")));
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
        Assert.Equal("3", data.SelectSingleNode("//item[IName='IPE200']/IQuantity").InnerText);
        Assert.Equal(268.8, double.Parse(data.SelectSingleNode("//item[IName='IPE200']/ITotalWeight").InnerText), 3);
        Assert.Equal(2 * 126.9 + 4 * 14.1 + 3 * 89.6, double.Parse(data.SelectSingleNode("//header/Weight").InnerText), 3);
    }

    [Fact]
    public void VisibleItemsLeaveAnObjectKindOut()
    {
        Process((int)eTemplateType.kNormal, Beams);
        Assert.Equal(new[] { "HEA200", "IPE200" }, Texts(ProcessedData().SelectNodes("//item/IName")));
    }
}
