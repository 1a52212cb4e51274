/*
 * Adds bent-beam data to the common beam output. writeXml writes system length, bend radius,
 * weight per metre and paint per metre as raw numbers after the base elements. fillAttributes adds
 * the same four values as unit-formatted display strings on top of the base attributes. writeDstv
 * writes an H record for a main part that does not come from an immaterial main part, or W and A
 * records otherwise, each with an N record when the item has an NC file name.
 */
using DstvTemplate = Autodesk.AdvanceSteel.AstBomReport;
using Autodesk.AdvanceSteel.Modelling;
using DSCROOTSCOMLib;
using System;
using System.Xml;
using System.Windows.Forms;

namespace Autodesk.AdvanceSteel.AstBomReport
{
  /// <summary>
  /// wrapper class for bent beam items
  /// </summary>
  public class BomLogicItemBeamBent : BomLogicItem
  {
    /// <summary>
    /// m_myItem must be a BomBentBeamItem, because the writers below cast it with as and then read
    /// its members.
    /// </summary>
    public BomLogicItemBeamBent(Autodesk.AdvanceSteel.Modelling.LogicItemType nType, BomItem bomItem)
        : base(nType, bomItem) { }

    /// <summary>
    /// common method for all xml writeers
    /// </summary>
    /// <param name="writer">xml writer</param>
    /// <param name="ParentInfo">parent node info</param>
    public override void writeXml(ref XmlTextWriter writer, ref LogicSummaryInfo ParentInfo)
    {
      // Base elements are written first, so the four bent-beam elements follow them.
      base.writeXml(ref writer, ref ParentInfo);
      BomBentBeamItem bent = m_myItem as BomBentBeamItem;

      // XmlConvert writes culture-independent raw values, without the unit conversion applied in
      // fillAttributes.
      writer.WriteElementString("ISysLength", System.Xml.XmlConvert.ToString(bent.SysLength));
      writer.WriteElementString("IRadius", System.Xml.XmlConvert.ToString(bent.BentRadius));
      writer.WriteElementString("IWeightMetre", System.Xml.XmlConvert.ToString(bent.MetreWeight));
      writer.WriteElementString("IPaintMetre", System.Xml.XmlConvert.ToString(bent.MetrePaint));

    }

    /// <summary>
    /// common method for all xml writeers
    /// </summary>
    /// <param name="writer">xml writer</param>
    /// <param name="parentAttrs">parent node info</param>
    /// <param name="bomUnits">bom units</param>
    /// <param name="_dstvTemplate">dstv template</param>
    public override void writeDstv(ref System.String writer, BomLogicAttributeSet parentAttrs, ref BomUnits bomUnits, ref  BomDstvTemplate _dstvTemplate)
    {
      BomLogicAttributeSet thisAttrs = new BomLogicAttributeSet(parentAttrs);
      // Attributes go into a new set created from parentAttrs, and the tokens are gathered only
      // after this item's values are in it.
      fillAttributes(ref thisAttrs, ref bomUnits);
      GenericString allTokens;
      thisAttrs.FillTokens(out allTokens); 

      // A main part gets the H record; a secondary part, or a main part that comes from an
      // immaterial main part, goes to the else branch.
      if (m_myItem.IsMainPart && !isFromImmaterialMainpart())
      {
        DstvTag[] HTmpl = _dstvTemplate.getDstvTagAt(DstvTemplate.eDstvTemplatePart.kDstvTagH_Beam);
        writer += "\nH";
        for (int i = 0; i < HTmpl.Length; i++)
        {
          String evalString = thisAttrs.EvaluateDstvTagItem(ref allTokens, ref HTmpl[i], _dstvTemplate.PutSpaceForEmptyValues);
          writer += _dstvTemplate.Separator + evalString;
        }

        // The N record is written only when NCFile is neither null nor empty, in both branches.
        if (!String.IsNullOrEmpty(m_myItem.NCFile))
        {
          DstvTag[] NTmpl = _dstvTemplate.getDstvTagAt(DstvTemplate.eDstvTemplatePart.kDstvTagN_Beam);
          writer += "\nN";
          for (int i = 0; i < NTmpl.Length; i++)
          {
            String evalString = thisAttrs.EvaluateDstvTagItem(ref allTokens, ref NTmpl[i], _dstvTemplate.PutSpaceForEmptyValues);
            writer += _dstvTemplate.Separator + evalString;
          }
        }
      }
      else
      {
        // For parts in this branch the records come in the order W, then N if present, then A.
        writer += "\nW";
        DstvTag[] WTmpl = _dstvTemplate.getDstvTagAt(DstvTemplate.eDstvTemplatePart.kDstvTagW_Beam);
        for (int i = 0; i < WTmpl.Length; i++)
        {
          String evalString = thisAttrs.EvaluateDstvTagItem(ref allTokens, ref WTmpl[i], _dstvTemplate.PutSpaceForEmptyValues);
          writer += _dstvTemplate.Separator + evalString;
        }

        if (!String.IsNullOrEmpty(m_myItem.NCFile))
        {
          DstvTag[] NTmpl = _dstvTemplate.getDstvTagAt(DstvTemplate.eDstvTemplatePart.kDstvTagN_Beam);
          writer += "\nN";
          for (int i = 0; i < NTmpl.Length; i++)
          {
            String evalString = thisAttrs.EvaluateDstvTagItem(ref allTokens, ref NTmpl[i], _dstvTemplate.PutSpaceForEmptyValues);
            writer += _dstvTemplate.Separator + evalString;
          }
        }

        writer += "\nA";
        DstvTag[] ATmpl = _dstvTemplate.getDstvTagAt(DstvTemplate.eDstvTemplatePart.kDstvTagA_Beam);
        for (int i = 0; i < ATmpl.Length; i++)
        {
          String evalString = thisAttrs.EvaluateDstvTagItem(ref allTokens, ref ATmpl[i], _dstvTemplate.PutSpaceForEmptyValues);
          writer += _dstvTemplate.Separator + evalString;
        }
      }

      // The evaluated tokens are registered for the item whichever branch ran.
      BomUpdReqUsedObjDataTracker.addTokensFromItem(m_myItem, thisAttrs.EvaluatedDstvTokens);
    }

    /// <summary>
    /// fill attributes values connected with this item
    /// </summary>
    /// <param name="attrSet">parents attribute set</param>
    /// <param name="bomUnits">bom units</param>
    public override void fillAttributes(ref Autodesk.AdvanceSteel.AstBomReport.BomLogicAttributeSet attrSet, ref Autodesk.AdvanceSteel.AstBomReport.BomUnits bomUnits)
    {
      // Base attributes are added first, then the bent-beam values.
      base.fillAttributes(ref attrSet, ref bomUnits);

      BomBentBeamItem beam = m_myItem as BomBentBeamItem;

      attrSet.AddAttr("ISysLength", bomUnits.UnitsManager.UnitOfDistance.GetDisplayString(beam.SysLength, bomUnits.TrimLastZeros, false, false));

      // Radius and system length use the distance unit; weight per metre and paint per metre use
      // the weight-per-distance and area-per-distance units.
      attrSet.AddAttr("IRadius", bomUnits.UnitsManager.UnitOfDistance.GetDisplayString(beam.BentRadius, bomUnits.TrimLastZeros, false, false));

      attrSet.AddAttr("IWeightMetre", bomUnits.UnitsManager.UnitOfWeightPerDistance.GetDisplayString(beam.MetreWeight, bomUnits.TrimLastZeros, false, false));

      attrSet.AddAttr("IPaintMetre", bomUnits.UnitsManager.UnitOfAreaPerDistance.GetDisplayString(beam.MetrePaint, bomUnits.TrimLastZeros, false, false));
    }
  }
}
