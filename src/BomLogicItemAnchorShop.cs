using System.Windows.Forms;
using Autodesk.AdvanceSteel.Modelling;
using DSCROOTSCOMLib;

namespace Autodesk.AdvanceSteel.AstBomReport
{
  /// <summary>
  /// wrapper for anchors log items
  /// </summary>
  public class BomLogicItemAnchorShop : BomLogicItemAnchor
  {
    /// <summary>
    /// Constructore
    /// </summary>
    /// <param name="nType">logic item  type</param>
    /// <param name="bomItem">bom item</param>
    public BomLogicItemAnchorShop(Autodesk.AdvanceSteel.Modelling.LogicItemType nType, BomItem bomItem)
      : base(nType, bomItem) { }
  }
}
