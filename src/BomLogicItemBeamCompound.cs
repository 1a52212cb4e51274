using Autodesk.AdvanceSteel.Modelling;
using System.Xml;
using System.Windows.Forms;

namespace Autodesk.AdvanceSteel.AstBomReport
{
  /// <summary>
  /// wrapper for compound beam log item
  /// </summary>
  public class BomLogicItemBeamCompound : BomLogicItemBeam
  {
    /// <summary>
    /// constructor
    /// </summary>
    /// <param name="nType">logic item type</param>
    /// <param name="bomItem">form item</param>
    public BomLogicItemBeamCompound(Autodesk.AdvanceSteel.Modelling.LogicItemType nType, BomItem bomItem)
      : base(nType, bomItem) { }

    /// <summary>
    /// common method for all xml writeers
    /// </summary>
    /// <param name="writer">xml writer</param>
    /// <param name="ParentInfo">parent node info</param>
    public override void writeXml(ref XmlTextWriter writer, ref LogicSummaryInfo ParentInfo)
    {
      // Base beam elements are written first; the compound elements follow them.
      base.writeXml(ref writer,ref ParentInfo);
      BomCompoundBeamItem compeoundBeam = m_myItem as BomCompoundBeamItem;

      writer.WriteElementString("MNum", compeoundBeam.Num);        
      writer.WriteElementString("MName", compeoundBeam.Name);
      // Quantity is written with ToString, not XmlConvert.
      writer.WriteElementString("MQuantity", compeoundBeam.Quantity.ToString());
      writer.WriteElementString("behavior", compeoundBeam.behavior);
    }

    /// <summary>
    /// fill attributes values connected with this item
    /// </summary>
    /// <param name="attrSet">parents attribute set</param>
    /// <param name="bomUnits">bom units</param>
    public override void fillAttributes(ref BomLogicAttributeSet attrSet, ref BomUnits bomUnits)
    {
      // Base beam attributes come first, then the compound ones.
      base.fillAttributes(ref attrSet, ref bomUnits);

      BomCompoundBeamItem compound = m_myItem as BomCompoundBeamItem;

      attrSet.AddAttr("MNum", compound.Num);        

      attrSet.AddAttr("MName", compound.Name);

      attrSet.AddAttr("MQuantity", compound.Quantity);
      
      attrSet.AddAttr("behavior", compound.behavior);

      // Called last so it runs over every attribute added above, including the compound ones.
      BomDbAccess.FillEmptyTokens(ref attrSet, false);
    }
  }
}
