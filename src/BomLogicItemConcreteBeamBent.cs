using DSCROOTSCOMLib;
using Autodesk.AdvanceSteel.AstBomReport;

namespace Autodesk.AdvanceSteel.AstBomReport
{
    /// <summary>
    ///  Implements BomLogicItem for the type BomItemBeamBent
    /// </summary>
    internal class BomLogicItemConcreteBeamBent : BomLogicItemBeamBent
    {
        /// <summary>
        /// Ctor.
        /// </summary>
        public BomLogicItemConcreteBeamBent(LogicItemType nType, BomItem bomItem)
          : base(nType, bomItem)
        { }
    }

}
