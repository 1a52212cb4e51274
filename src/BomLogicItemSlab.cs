using Autodesk.AdvanceSteel.Modelling;

namespace Autodesk.AdvanceSteel.AstBomReport
{
    /// <summary>
    /// Implements BomLogicItem for the type BomSlabItem
    /// </summary>
    public class BomLogicItemSlab : BomLogicItemPlate
    {
        /// <summary>
        /// Ctor.
        /// </summary>
        public BomLogicItemSlab(LogicItemType nType, BomItem bomItem)
          : base(nType, bomItem)
        { }
    }
}
