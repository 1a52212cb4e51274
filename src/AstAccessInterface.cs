/*
 * Declares a COM-visible interface, pinned by a fixed GUID, for creating or designing a BOM from a
 * template and model extract, previewing an RDF file, fetching an update-request object and
 * deleting a data source file.
 */
using Autodesk.AdvanceSteel.Modelling;

using System;
using System.Collections.Generic;


namespace Autodesk.AdvanceSteel.AstBomReport
{
  //NO-NLS-BEGIN
	[System.Runtime.InteropServices.Guid("7576EECD-D7BB-45CA-B76F-93F584B93407")]
	[System.Runtime.InteropServices.ComVisible(true)]

	public interface AstAccessInterface
	{
		/// <summary>
		/// lOper is passed by reference, so an implementation can hand a value back beside the int
		/// result.
		/// </summary>
		int CreateBomAs(int nExtractKey, int lTemplate, eReportLocation dsnSource, string strDirectory, string strName, ref int lOper, string strReserved1, long lReserved1, long lReserved2);
		int DesignBomAs(int lTemplate, eReportLocation dsnSource, int nExtractKey, string strDirectory, string strName, ref int retCode);
		int PreviewRdf(string strFileName);
		DSCROOTSCOMLib.UpdReqDerivedObject UpdDerivedObject();
		void DeleteDataSourceFile();
	}
  //NO-NLS-END
}
