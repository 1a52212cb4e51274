// The example does the host's part: one command per entry point of the plug-in.
using System;
using System.Windows.Forms;
using AstDcReport;
using Autodesk.AdvanceSteel.AstBomReport;
using ReportViewerAccessor;

/// <summary>
/// Each command handler reads its own arguments from args and returns the process exit code. A bad
/// argument count gives 2. A command that finishes gives 0, except preview, which passes on
/// PreviewRdf's result.
/// </summary>
static class Program
{
    /// <summary>
    /// Main runs in a single-threaded apartment because the viewer command hosts a Windows Forms
    /// control and runs a message loop on this thread.
    /// </summary>
    [STAThread]
    static int Main(string[] args)
    {
        if (args.Length < 1)
            return Usage();
        // The first argument picks the command, and each handler checks its own argument count.
        // Any unknown name falls through to Usage.
        switch (args[0])
        {
            case "dcreport":
                return DcReport(args);
            case "starter":
                return Starter(args);
            case "create":
                return Create(args);
            case "design":
                return Design(args);
            case "preview":
                // preview and viewer take exactly one more argument, so "preview a b" prints the
                // usage. Preview makes its AsAccess with both flags false.
                return args.Length == 2 ? new AsAccess(false, false).PreviewRdf(args[1]) : Usage();
            case "viewer":
                return args.Length == 2 ? ViewerControl(args[1]) : Usage();
            default:
                return Usage();
        }
    }

    static int Usage()
    {
        Console.Error.WriteLine(@"usage: Example.exe <command> ...
  dcreport <file.xml> +<section> <line>... [+<section> <line>...]
  starter <model dir> <model name> <template key> <location> <operation> [extract key] [save path]
  create <model dir> <model name> <template key> <location> <operation> [extract key] [save path] [--tests] [--silent]
  design <model dir> <model name> <template key> <location> [commCode] [extract key]
  preview <report file>
  viewer <report.rdf>");
        // Usage writes to standard error and returns 2, and Main passes that on as the exit code.
        return 2;
    }

    /// <summary>
    /// Arg returns args[i] only when it exists and does not start with "--". For example, "create d
    /// m 5 1 3 --silent" gives Arg(args, 6, "-1") = "-1", so a flag is never parsed as the extract
    /// key.
    /// </summary>
    static string Arg(string[] args, int i, string otherwise)
    {
        return args.Length > i && !args[i].StartsWith("--") ? args[i] : otherwise;
    }

    // AstDcReportWriter: an argument starting with + opens a section, the others are its lines.
    static int DcReport(string[] args)
    {
        // args[1] is the output file, and section and line arguments start at index 2.
        if (args.Length < 2)
            return Usage();
        var writer = new AstDcReportWriter();
        writer.StartReport("example");
        // For "dcreport out.xml +Parts a b", this calls addSection("Parts"), then addLine("a") and
        // addLine("b"). A negative addLine result is reported on standard error.
        for (int i = 2; i < args.Length; i++)
        {
            if (args[i].StartsWith("+"))
                writer.addSection(args[i].Substring(1));
            else if (writer.addLine(args[i]) < 0)
                Console.Error.WriteLine("no section for line: " + args[i]);
        }
        // The writer is written to the named file first, and then the result of the parameterless
        // writeXml is printed to standard output.
        writer.writeXml(args[1]);
        Console.WriteLine(writer.writeXml());
        return 0;
    }

    // AstBomStarter: the properties the host sets, then Execute.
    static int Starter(string[] args)
    {
        if (args.Length < 6)
            return Usage();
        var starter = new AstBomStarter();
        starter.ModelPath = args[1];
        starter.ModelName = args[2];
        // The numeric arguments go through int.Parse. Text that is not a number throws
        // FormatException, and nothing here catches it.
        starter.TemplateKey = int.Parse(args[3]);
        starter.TemplateLocation = int.Parse(args[4]);
        starter.CommunicationCode = int.Parse(args[5]);
        starter.ModelExtractKey = int.Parse(Arg(args, 6, "-1"));
        starter.DetailFullPathName = Arg(args, 7, "");
        starter.Execute();
        // CommunicationCode is read back after Execute, so the printed value is the one Execute
        // left in it.
        Console.WriteLine("CommunicationCode " + starter.CommunicationCode);
        return 0;
    }

    static int Create(string[] args)
    {
        if (args.Length < 6)
            return Usage();
        // A flag counts only at an index above 0, because index 0 holds the command itself. The
        // flags may appear anywhere after it.
        var access = new AsAccess(Array.IndexOf(args, "--tests") > 0, Array.IndexOf(args, "--silent") > 0);
        int operation = int.Parse(args[5]);
        // The cast to eReportLocation accepts any integer without checking it against the four
        // defined stores. The operation value goes by ref, and the printed value is what
        // CreateBomAs leaves in it.
        int result = access.CreateBomAs(int.Parse(Arg(args, 6, "-1")), int.Parse(args[3]), (eReportLocation)int.Parse(args[4]),
            args[1], args[2], ref operation, Arg(args, 7, ""), 0, 0);
        Console.WriteLine("CreateBomAs " + result + ", operation " + operation + ", saved " + access.SavedFilePath);
        return 0;
    }

    static int Design(string[] args)
    {
        if (args.Length < 5)
            return Usage();
        var access = new AsAccess(false, false);
        int commCode = int.Parse(Arg(args, 5, "0"));
        // DesignBomAs takes the template key, the location and the extract key before the model
        // directory and name. This order differs from CreateBomAs. commCode defaults to 0 and is
        // printed after the call.
        int result = access.DesignBomAs(int.Parse(args[3]), (eReportLocation)int.Parse(args[4]), int.Parse(Arg(args, 6, "-1")),
            args[1], args[2], ref commCode);
        Console.WriteLine("DesignBomAs " + result + ", commCode " + commCode + ", saved " + access.SavedFilePath);
        return 0;
    }

    // What a host window does with the viewer control: places it, names the file in the setting, sends key 255.
    static int ViewerControl(string file)
    {
        // GetFullPath resolves a relative name against the current directory before it is stored
        // in the setting. The setting is assigned before the control exists or the key is sent.
        Autodesk.AdvanceSteel.ASSettings.ASSettingsUtils.BOM_RdfViewerFileName = System.IO.Path.GetFullPath(file);
        var control = new HostedViewer { Dock = DockStyle.Fill };
        var form = new Form { Text = file, Width = 800, Height = 700 };
        form.Controls.Add(control);
        // The key goes out in Shown, so the control has already been created and docked when it
        // receives character 255.
        form.Shown += (s, e) => control.SendKey((char)255);
        // Application.Run blocks until the window closes. Only then does the method return 0.
        Application.Run(form);
        return 0;
    }

    /// <summary>
    /// OnKeyPress is protected, so this subclass exposes SendKey to raise the key press event
    /// directly, without any keyboard input.
    /// </summary>
    class HostedViewer : ReportViewerAccessorControl
    {
        public void SendKey(char key)
        {
            OnKeyPress(new KeyPressEventArgs(key));
        }
    }
}
