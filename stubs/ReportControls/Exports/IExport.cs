// Stand-in for the host's report engine: what every export offers.
namespace Autodesk.AdvanceSteel.ReportControls
{
    public interface IExport
    {
        /// <summary>The object whose properties a property grid edits: the export itself.</summary>
        object PropertyGridObject { get; }

        /// <summary>Writes the document's pages to exactly the given path.</summary>
        void Export(SectionDocument document, string filePath);
    }
}
