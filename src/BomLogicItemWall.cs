using Autodesk.AdvanceSteel.Modelling;

namespace Autodesk.AdvanceSteel.AstBomReport
{
    /// <summary>
    /// Implements BomLogicItem for the type BomWallItem
    /// </summary>
    public class BomLogicItemWall : BomLogicItemPlate
    {
        /// <summary>
        /// Ctor.
        /// </summary>
        public BomLogicItemWall(LogicItemType nType, BomItem bomItem)
          : base(nType, bomItem)
        { }
    }
}
