using System;
using System.IO;
using System.Linq;
using System.Xml;
using Autodesk.AdvanceSteel.AstBomReport;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// What the host gives the plug-in in a test: its data folder, a model folder holding an extract,
/// and templates saved through the plug-in's own store code.
/// </summary>
static class TestModel
{
    public static readonly string DataFolder = Path.Combine(Path.GetTempPath(), "bomtests-" + Guid.NewGuid().ToString("N"));

    static TestModel()
    {
        Directory.CreateDirectory(DataFolder);
        Environment.SetEnvironmentVariable("BOM_HOST_DATA", DataFolder);
        // The plug-in writes its example extract to the temp folder only when no copy is there:
        // an earlier run's copy goes, so the tests run on the one this build ships.
        File.Delete(Path.Combine(Path.GetTempPath(), "ExtractExample.xml"));
    }

    /// <summary>A model folder: Model.dwg beside Model\Extracts\DetailDwgExtract.xml and Model\BOM.</summary>
    public static string NewModel(string extractXml)
    {
        string dir = Path.Combine(Path.GetTempPath(), "bommodel-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(dir, "Model", "Extracts"));
        Directory.CreateDirectory(Path.Combine(dir, "Model", "BOM"));
        File.WriteAllText(Path.Combine(dir, "Model.dwg"), "");
        File.WriteAllText(Path.Combine(dir, "Model", "Extracts", "DetailDwgExtract.xml"), extractXml);
        // The model file as the host names it, so that the plug-in keeps this project store open.
        BomDbAccess.Init(dir + "\\Model.dwg");
        return dir;
    }

    public static string Extract(params string[] assemblies)
    {
        return "<modelExtract><header><modelFilename>Model.dwg</modelFilename><project><name>Test hall</name></project></header>"
            + "<selection><Objects><Object id=\"1\"/></Objects></selection><parts>" + string.Concat(assemblies) + "</parts></modelExtract>";
    }

    public static string Assembly(string name, params string[] mainParts)
    {
        return "<assembly name=\"" + name + "\">" + string.Concat(mainParts) + "</assembly>";
    }

    /// <summary>A main part; its first single part is the base part.</summary>
    public static string MainPart(string id, string num, int quantity, params string[] singleParts)
    {
        string basePart = singleParts[0].Split('"')[1];
        return "<mainpart id=\"" + id + "\" num=\"" + num + "\" quantity=\"" + quantity + "\"><proxy basepart=\"" + basePart + "\" id=\"" + id + "\">"
            + string.Concat(singleParts) + "</proxy></mainpart>";
    }

    public static string Beam(string id, string name, double length, double weight, int quantity = 1)
    {
        return SinglePart(id, quantity, "<part id=\"" + id + "\" class=\"Beam\" name=\"" + name + "\"><length>" + length + "</length><sawLength>" + length
            + "</sawLength><weight>" + weight + "</weight><material key=\"S235JR\" name=\"S235JR\"/><section key=\"" + name + "\" name=\"" + name + "\"/></part>");
    }

    public static string Plate(string id, string name, double thickness, double weight, int quantity = 1)
    {
        return SinglePart(id, quantity, "<part id=\"" + id + "\" class=\"Plate\" name=\"" + name + "\"><length>200</length><width>100</width><thickness>"
            + thickness + "</thickness><weight>" + weight + "</weight><material key=\"S355\" name=\"S355\"/></part>");
    }

    static string SinglePart(string id, int quantity, string part)
    {
        return "<singlepart id=\"" + id + "\" num=\"P" + id + "\" quantity=\"" + quantity + "\">" + part + "</singlepart>";
    }

    /// <summary>A layout with a detail section binding the given data fields, and its ReportType.</summary>
    public static string Layout(int templateType, int visibleItems, string extraSections, params string[] dataFields)
    {
        string fields = string.Concat(dataFields.Select((field, i) => "<Control Type=\"AR.Field\" Name=\"txt" + i + "\" DataField=\"" + field
            + "\" Text=\"_ " + field + " _\" Left=\"" + i + "\" Top=\"0\" Width=\"1\" Height=\"0.2\" />"));
        return "<ActiveReportsLayout PrintWidth=\"7.27\"><Sections>" + extraSections.Replace("DETAIL", "<Section Type=\"Detail\" Name=\"Detail\" Height=\"0.2\">" + fields + "</Section>")
            + "</Sections><ReportType><Type>" + templateType + "</Type><VisibleItems>" + visibleItems + "</VisibleItems></ReportType></ActiveReportsLayout>";
    }

    /// <summary>Saves a template to the user store as the designer does; returns its key.</summary>
    public static int SaveTemplate(string name, string layout)
    {
        int typeKey = BomDbAccess.CreateReportType(eReportLocation.kUser, 0, "Test lists", 1);
        return BomDbAccess.SaveTemplate(eReportLocation.kUser, layout, typeKey, name, -1, 0, "", "");
    }

    /// <summary>The processed data file of the last run.</summary>
    public static XmlDocument ProcessedData()
    {
        var doc = new XmlDocument();
        doc.Load(BomUtils.GetProcessXMLFullPath());
        return doc;
    }

    public static string[] Texts(XmlNodeList nodes)
    {
        return nodes.Cast<XmlNode>().Select(n => n.InnerText).ToArray();
    }
}
