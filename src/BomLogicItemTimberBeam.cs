using Autodesk.AdvanceSteel.Modelling;

namespace Autodesk.AdvanceSteel.AstBomReport
{
    /// <summary>
    /// Implements BomLogicItem for the type BomTimberBeamItem
    /// </summary>
    public class BomLogicItemTimberBeam : BomLogicItemBeam
    {
        /// <summary>
        /// Ctor.
        /// </summary>
        public BomLogicItemTimberBeam(LogicItemType nType, BomItem bomItem)
          : base(nType, bomItem)
        { }
    }
}
