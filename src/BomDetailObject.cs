/*
 * Plain data record for one detail view of a drawing, filled by the BomDetailDrawing XML
 * constructor; it starts with unknown type, and its parent and part-number links start null.
 */
namespace Autodesk.AdvanceSteel.AstBomReport
{
	// begin Class BomDetailObject
	public class BomDetailObject:BomItem
	{
		public string DetailScale = "";
		public string Title = "";
		public string Status = "";
		public string ChangedOn = "";
		public string DetailName = "";
		public eDrawingType DrawingType = eDrawingType.kUnknown;
		public string DrawingTypeName = "";
		public string DrawingStyle = "";
		public string ParentDrawingName;
		public string ParentDrawingNumber;
		public string ObjectMPNum;
		public string ObjectSPNum;
		public string ProcessName = "";

		public BomDetailObject()
		{
			m_nType = eSteelObjects.kDetail;
		}
	}
}
