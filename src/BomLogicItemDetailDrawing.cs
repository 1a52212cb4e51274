using System.Xml;
using DSCROOTSCOMLib;
using Autodesk.AdvanceSteel.AstBomReport;

namespace Autodesk.AdvanceSteel.AstBomReport
{
    /// <summary>
    ///  Implements BomLogicItem for the type BomItemDetailDrawing
    /// </summary>
    public class BomLogicItemDetailDrawing : BomLogicItem
    {
        /// <summary>
        /// Ctor.
        /// </summary>
        public BomLogicItemDetailDrawing(LogicItemType nType, BomItem bomItem)
          : base(nType, bomItem)
        { }

        /// <summary>
        /// Write XML extract report.
        /// </summary>
        public override void writeXml(ref XmlTextWriter writer, ref LogicSummaryInfo ParentInfo)
        {
            // A detail drawing reports only its id and UpdReqUsedIds; no name, quantity or weight
            // element is written for it.
            writer.WriteElementString("id", m_myItem.Id);
            writer.WriteElementString("UpdReqUsedIds", m_myItem.UpdReqUsedIds);
        }
    }
}
