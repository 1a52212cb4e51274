using System;
using System.Runtime.InteropServices;

//COM Register name must be unique
namespace AstDcReport
{
  //NO-NLS-BEGIN
	[Guid("281172FC-45E4-4AD4-8B10-F698A8BBDCAE")]
	[ComVisible(true)]
  //NO-NLS-END
	public interface AstDcReportInterface
	{
		/// <summary>
		/// Returns int status codes; their meaning is not defined here.
		/// </summary>
		int StartReport(string reportName);

		int addSection(string sectionName);

		int addLine(string line);

		int writeXml(string fileName);

		/// <summary>
		/// This overload returns the XML as a string instead of writing it to a file.
		/// </summary>
		string writeXml();
	}
}
