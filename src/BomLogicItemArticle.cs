using Autodesk.AdvanceSteel.Modelling;
using System;
using System.Windows.Forms;
using DSCROOTSCOMLib;

namespace Autodesk.AdvanceSteel.AstBomReport
{
  /// <summary>
  /// wrapper for Bom logic items
  /// </summary>
  public class BomLogicItemArticle : BomLogicItem
  {
    /// <summary>
    /// constructor
    /// </summary>
    /// <param name="nType">logic item type</param>
    /// <param name="bomItem">bom item</param>
    public BomLogicItemArticle(Autodesk.AdvanceSteel.Modelling.LogicItemType nType, BomItem bomItem)
      : base(nType, bomItem) {}

    /// <summary>
    /// For articles, attributes are filled and tokenised from the parent set, but nothing is
    /// appended to writer and no tokens are recorded.
    /// </summary>
    public override void writeDstv(ref String writer, BomLogicAttributeSet parentAttrs, ref BomUnits bomUnits, ref  BomDstvTemplate _dstvTemplate)
    {
      BomLogicAttributeSet thisAttrs = new BomLogicAttributeSet(parentAttrs);
      fillAttributes(ref thisAttrs, ref bomUnits);
      GenericString allTokens;
      thisAttrs.FillTokens(out allTokens);
    }
  }
}
