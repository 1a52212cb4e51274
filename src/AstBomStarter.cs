/*
 * Declares a COM-visible interface whose properties hold the extract key, template, model path,
 * name and detail path, and whose argument-less Execute can act only on values set through them.
 */
using Autodesk.AdvanceSteel.Modelling;
using Autodesk.AdvanceSteel.DotNetRoots.Units;

using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using DSCROOTSCOMLib;

namespace Autodesk.AdvanceSteel.AstBomReport
{
	public delegate void DstvTemplateChangedEventHandler(object sender, EventArgs e);

	//NO-NLS-BEGIN
	[System.Runtime.InteropServices.Guid("0E4B383D-8D9E-4081-8AD4-5477CE85096E")]
	[System.Runtime.InteropServices.ComVisible(true)]
  //NO-NLS-END

	public interface AstBomStarterInterface
	{

		int ModelExtractKey { get; set; }
		int TemplateKey { get; set; }
		int TemplateLocation { get; set; }
		string ModelPath { get; set; }
		string ModelName { get; set; }
		int CommunicationCode { get; set; }
		string DetailFullPathName { get; set; }
		/// <summary>
		/// Read-only here, so COM callers can fetch this object but not replace it.
		/// </summary>
		DSCROOTSCOMLib.UpdReqDerivedObject UpdDerivedObject { get; }
		void Execute();
	}
}
