// The example does the host's part: one command per entry point of the plug-in.
using System;
using AstDcReport;

static class Program
{
    static int Main(string[] args)
    {
        if (args.Length < 1)
            return Usage();
        switch (args[0])
        {
            case "dcreport":
                return DcReport(args);
            default:
                return Usage();
        }
    }

    static int Usage()
    {
        Console.Error.WriteLine("usage: Example.exe dcreport <file.xml> +<section> <line>... [+<section> <line>...]");
        return 2;
    }

    // AstDcReportWriter: an argument starting with + opens a section, the others are its lines.
    static int DcReport(string[] args)
    {
        if (args.Length < 2)
            return Usage();
        var writer = new AstDcReportWriter();
        writer.StartReport("example");
        for (int i = 2; i < args.Length; i++)
        {
            if (args[i].StartsWith("+"))
                writer.addSection(args[i].Substring(1));
            else if (writer.addLine(args[i]) < 0)
                Console.Error.WriteLine("no section for line: " + args[i]);
        }
        writer.writeXml(args[1]);
        Console.WriteLine(writer.writeXml());
        return 0;
    }
}
