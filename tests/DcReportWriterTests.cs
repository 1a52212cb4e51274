/*
 * Checks that AstDcReportWriter refuses a line added before any section, returning -1, and nests
 * each later line under the most recent section. The nesting is checked in the file written by
 * writeXml(path), and the string from writeXml() must start with markup.
 */
using System.IO;
using System.Xml;
using AstDcReport;
using Xunit;

public class DcReportWriterTests
{
    [Fact]
    public void WritesSectionsWithTheirLinesInOrder()
    {
        var writer = new AstDcReportWriter();
        writer.StartReport("r");
        Assert.Equal(-1, writer.addLine("orphan"));
        writer.addSection("Bolts");
        writer.addLine("M16");
        writer.addLine("M20");
        writer.addSection("Plates");
        writer.addLine("PL10");
        string file = Path.GetTempFileName();
        writer.writeXml(file);
        Assert.Equal('<', writer.writeXml()[0]);

        var doc = new XmlDocument();
        doc.Load(file);
        File.Delete(file);
        var sections = doc.SelectNodes("/DcReport/Section");
        Assert.Equal(2, sections.Count);
        Assert.Equal("Bolts", sections[0]["name"].InnerText);
        // Each section's first child is its name element, so its items sit at child indexes 1 and
        // 2.
        Assert.Equal(new[] { "M16", "M20" }, new[] { sections[0].ChildNodes[1].InnerText, sections[0].ChildNodes[2].InnerText });
        Assert.Equal("PL10", sections[1].SelectSingleNode("item").InnerText);
    }
}
