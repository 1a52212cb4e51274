using System.Xml;
using Autodesk.AdvanceSteel.Modelling;

namespace Autodesk.AdvanceSteel.AstBomReport
{
    /// <summary>
    /// Implements BomLogicItem for the type BomDetailObject (one detail of a drawing)
    /// </summary>
    public class BomLogicItemDetail : BomLogicItem
    {
        /// <summary>
        /// Ctor. The item must be a BomDetailObject.
        /// </summary>
        public BomLogicItemDetail(LogicItemType nType, BomItem bomItem)
          : base(nType, bomItem)
        { }

        /// <summary>
        /// Write XML extract report: the id and the detail fields only, like the detail drawing.
        /// </summary>
        public override void writeXml(ref XmlTextWriter writer, ref LogicSummaryInfo ParentInfo)
        {
            BomDetailObject detail = (BomDetailObject)m_myItem;

            writer.WriteElementString("id", detail.Id);
            writer.WriteElementString("DDetailTitle", detail.Title);
            writer.WriteElementString("DDetailStatus", detail.Status);
            writer.WriteElementString("DDetailChangedOn", detail.ChangedOn);
            writer.WriteElementString("DDetailType", detail.DrawingTypeName);
            writer.WriteElementString("DDetailedObjectType", detail.DrawingTypeName);
            // The detailed object is the single part when there is one, else the main part.
            writer.WriteElementString("DDetailedObject", detail.ObjectSPNum != null ? detail.ObjectSPNum : detail.ObjectMPNum);
            writer.WriteElementString("DDetailMP", detail.ObjectMPNum);
            writer.WriteElementString("DDetailSP", detail.ObjectSPNum);
            writer.WriteElementString("DDetailScale", detail.DetailScale);
            writer.WriteElementString("DDetailStyle", detail.DrawingStyle);
            writer.WriteElementString("DDwgList", detail.ParentDrawingName);
            writer.WriteElementString("DProcessName", detail.ProcessName);
            writer.WriteElementString("UpdReqUsedIds", detail.UpdReqUsedIds);
        }
    }
}
