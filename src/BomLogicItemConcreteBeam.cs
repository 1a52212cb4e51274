using System.Xml;
using DSCROOTSCOMLib;
using Autodesk.AdvanceSteel.AstBomReport;

namespace Autodesk.AdvanceSteel.AstBomReport
{
    /// <summary>
    ///  Implements BomLogicItem for the type BomItemBeam
    /// </summary>
    internal class BomLogicItemConcreteBeam : BomLogicItemBeam
    {
        /// <summary>
        /// Ctor.
        /// </summary>
        public BomLogicItemConcreteBeam(LogicItemType nType, BomItem bomItem)
          : base(nType, bomItem)
        { }

        /// <summary>
        /// Write XML extract report.
        /// </summary>
        public override void writeXml(ref XmlTextWriter writer, ref LogicSummaryInfo ParentInfo)
        {
            // The XML output is exactly the beam report from the base class; this override adds no
            // elements of its own.
            base.writeXml(ref writer, ref ParentInfo);

            var thisItem = (BomBeamItem)m_myItem;
        }
    }

}
