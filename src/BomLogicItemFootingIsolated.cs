using DSCROOTSCOMLib;
using Autodesk.AdvanceSteel.AstBomReport;

namespace Autodesk.AdvanceSteel.AstBomReport
{
    /// <summary>
    ///  Implements BomLogicItem for the type BomItemFootingIsolated
    /// </summary>
    internal class BomLogicItemFootingIsolated : BomLogicItemPlate
    {
        /// <summary>
        /// Ctor.
        /// </summary>
        public BomLogicItemFootingIsolated(LogicItemType nType, BomItem bomItem)
          : base(nType, bomItem)
        { }
    }

}
