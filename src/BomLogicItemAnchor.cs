/*
 * Turns one anchor bill-of-materials item into report output in two forms. writeXml adds the
 * unfolded length to the base XML. fillAttributes fills an attribute set with the anchor's values,
 * and formats distances and weights through the unit manager. When a DSTV template is active, it
 * also numbers anchors through the shared BomDstvGlobalItemTracker: an anchor whose data matches
 * one already seen reuses that number and is flagged in m_bExists. writeDstv clears that flag and
 * fills the attributes. It then writes an S record only for a first-seen anchor and an A record
 * every time, picking the template parts by explodability and site type.
 */
using Autodesk.AdvanceSteel.Modelling;
using System;
using System.Collections.Generic;
using System.Xml;
using System.Windows.Forms;
using DSCROOTSCOMLib;
using DstvTemplate = Autodesk.AdvanceSteel.AstBomReport;

namespace Autodesk.AdvanceSteel.AstBomReport
{
  /// <summary>
  /// wrapper for anchors log items
  /// </summary>
  public class BomLogicItemAnchor : BomLogicItemBolt
  {
    /// <summary>
    /// Constructore
    /// </summary>
    /// <param name="nType">logic item  type</param>
    /// <param name="bomItem">bom item</param>
    public BomLogicItemAnchor(Autodesk.AdvanceSteel.Modelling.LogicItemType nType, BomItem bomItem)
      : base(nType, bomItem) {}

    /// <summary>
    /// common method for all xml writeers
    /// </summary>
    /// <param name="writer">xml writer</param>
    /// <param name="ParentInfo">parent node info</param>
    public override void  writeXml(ref XmlTextWriter writer, ref LogicSummaryInfo ParentInfo)
    {
      // The base writer runs first, so the anchor element is appended after whatever it writes.
      base.writeXml(ref writer, ref ParentInfo);
      // m_myItem must be a BomAnchorItem; with any other type the as-cast gives null and the next
      // line throws a NullReferenceException.
      BomAnchorItem anchorItem = m_myItem as BomAnchorItem;
      // XmlConvert writes the raw number in culture-independent form, with no unit conversion.
      writer.WriteElementString("IUnfoldedLength", System.Xml.XmlConvert.ToString(anchorItem.UnfoldedLength));
    }

    /// <summary>
    /// fill attributes values connected with this item
    /// </summary>
    /// <param name="attrSet">parents attribute set</param>
    /// <param name="bomUnits">bom units</param>
    public override void fillAttributes(ref BomLogicAttributeSet attrSet, ref BomUnits bomUnits)
    {
      // The base fillAttributes is not called, so the attributes below are the only ones this
      // method adds to the set.
      BomAnchorItem anchor = m_myItem as BomAnchorItem;

      // The name is stored with a leading '@', as IExternal1 is further down.
      string strTmp = "@" + anchor.Name;
      attrSet.AddAttr("IName", strTmp);
      
      attrSet.AddAttr("IClass", anchor.ItemClass);
      
      attrSet.AddAttr("ISet", anchor.SetName);

      attrSet.AddAttr("IStandard", anchor.Standard);

      attrSet.AddAttr("IScrewName", anchor.NameBolt);

      attrSet.AddAttr("IMaterial", anchor.MaterialName);

      attrSet.AddAttr("ICoating", anchor.CoatingName);

      // Diameter, length and radius go through the distance unit, with trailing zeros trimmed when
      // bomUnits.TrimLastZeros is set.
      attrSet.AddAttr("IDiameter", bomUnits.UnitsManager.UnitOfDistance.GetDisplayString(anchor.Diameter,bomUnits.TrimLastZeros,false,false));

      attrSet.AddAttr("ILength", bomUnits.UnitsManager.UnitOfDistance.GetDisplayString(anchor.BoltLength,bomUnits.TrimLastZeros,false,false));

      attrSet.AddAttr("IRadius", bomUnits.UnitsManager.UnitOfDistance.GetDisplayString(anchor.Radius,bomUnits.TrimLastZeros,false,false));

      // The quantity is added as it is, without unit formatting.
      attrSet.AddAttr("IQuantity", m_nQuantity);

      // IWeight and IUnitWeight both come from m_dfWeight, and IExactWeight and IUnitExactWeight
      // both from m_dfExactWeight, so each pair shows the same text.
      attrSet.AddAttr("IWeight", bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(m_dfWeight,bomUnits.TrimLastZeros,false,false));

      attrSet.AddAttr("IExactWeight", bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(m_dfExactWeight,bomUnits.TrimLastZeros,false,false));

      // Totals use the same weight unit and trimming as the per-piece weights above.
      attrSet.AddAttr("ITotalWeight", bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(m_dfTotalWeight,bomUnits.TrimLastZeros,false,false));
      attrSet.AddAttr("ITotalExactWeight", bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(m_dfTotalExactWeight,bomUnits.TrimLastZeros,false,false));

      attrSet.AddAttr("IUnitWeight", bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(m_dfWeight,bomUnits.TrimLastZeros,false,false));
      attrSet.AddAttr("IUnitExactWeight", bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(m_dfExactWeight,bomUnits.TrimLastZeros,false,false));
      
      attrSet.AddAttr("IGlobalWeight", bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(m_dfGroupWeight,bomUnits.TrimLastZeros,false,false));
      attrSet.AddAttr("IGlobalExactWeight", bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(m_dfGroupExactWeight,bomUnits.TrimLastZeros,false,false)); 

      attrSet.AddAttr("IGlobalQuantity", m_nGroupQuantity);
      // The unfolded length is added as the raw value, without the distance formatting used for
      // diameter and length.
      attrSet.AddAttr("IUnfoldedLength", anchor.UnfoldedLength);
      // Add dstv specific attributes.
      if (BomModelExtractRepr.IsDstvTemplate())
      {
        // This struct is the lookup key for repeated anchors across the export: length, standard,
        // set, diameter, first and third external values, and unfolded length.
        BomDstvGlobalItemTracker.AnchorData anchorData;
        anchorData.dBoltLength = anchor.BoltLength;
        anchorData.sStandard = anchor.Standard;
        anchorData.sSetName = anchor.SetName;
        anchorData.dDiameter = anchor.Diameter;
        // External must hold at least four entries, since this block reads indices 0 to 3.
        anchorData.sExternal1 = anchor.External[0];
        anchorData.sExternal3 = anchor.External[2];
        anchorData.dUnfoldedLength = anchor.UnfoldedLength;
        // nNumber is 0 for the lookup and gets a real identifier only when the anchor is
        // registered below.
        anchorData.nNumber = 0;

        // IsAnchorUsed yields -1 for data not yet registered; any other value is used as the
        // identifier of the matching anchor.
        long anchorIdentifier = BomDstvGlobalItemTracker.IsAnchorUsed(anchorData);

        if (-1 == anchorIdentifier)
        {
          // For a new anchor the shared counter is incremented before use, so if AnchorNumber is 3
          // this anchor gets 4 and the next new one gets 5.
          ++BomDstvGlobalItemTracker.AnchorNumber;
          anchorIdentifier = BomDstvGlobalItemTracker.AnchorNumber;
          anchorData.nNumber = anchorIdentifier;

          BomDstvGlobalItemTracker.AddUsedAnchor(anchorData);
        }
        else
        {
          // A repeated anchor keeps the identifier that was found and sets m_bExists, which makes
          // writeDstv skip the S record for it.
          m_bExists = true;
        }

        // INum and IPNum carry the same identifier, so all anchors with matching data share one
        // number in the output.
        attrSet.AddAttr("IOrder", m_nDstvItemOrder.ToString());
        attrSet.AddAttr("INum", anchorIdentifier.ToString());
        attrSet.AddAttr("IPNum", anchorIdentifier.ToString());
        strTmp = "@" + anchor.External[0];
        attrSet.AddAttr("IExternal1", strTmp);

        attrSet.AddAttr("IExternal2", anchor.External[1]);

        attrSet.AddAttr("IExternal3", anchor.External[2]);

        attrSet.AddAttr("IExternal4", anchor.External[3]);
      }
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
      // The flag must be cleared before fillAttributes, the only method here that sets it; a value
      // left from an earlier call would otherwise suppress the S record.
      m_bExists = false;
      BomLogicAttributeSet thisAttrs = new BomLogicAttributeSet(parentAttrs);
      fillAttributes(ref thisAttrs, ref bomUnits);
      GenericString allTokens;
      // Tokens are gathered after fillAttributes so that they include the anchor values just
      // added.
      thisAttrs.FillTokens(out allTokens);

      // This direct cast throws InvalidCastException if m_myItem is not a BomAnchorItem.
      // Explodable anchors use the BoltE template parts, site anchors the BoltS parts, and all
      // others the plain Bolt parts.
      if (((BomAnchorItem)m_myItem).isExplodable())
      {
        if (!m_bExists)
        {
          // Each record starts on a new line with its letter, followed by the separator and the
          // evaluated value of each template tag. With separator ';' and tags evaluating to 4 and
          // M20, the text added is "\nS;4;M20".
          writer += "\nS";
          DstvTag[] SBoltTmpl = _dstvTemplate.getDstvTagAt(DstvTemplate.eDstvTemplatePart.kDstvTagS_BoltE);
          for (int i = 0; i < SBoltTmpl.Length; i++)
          {
            String evalString = thisAttrs.EvaluateDstvTagItem(ref allTokens, ref SBoltTmpl[i], _dstvTemplate.PutSpaceForEmptyValues);
            writer += _dstvTemplate.Separator + evalString;
          }
        }

        // The A record is written for every anchor, including repeats found by the tracker.
        writer += "\nA";
        DstvTag[] ABoltTmpl = _dstvTemplate.getDstvTagAt(DstvTemplate.eDstvTemplatePart.kDstvTagA_BoltE);
        for (int i = 0; i < ABoltTmpl.Length; i++)
        {
          String evalString = thisAttrs.EvaluateDstvTagItem(ref allTokens, ref ABoltTmpl[i], _dstvTemplate.PutSpaceForEmptyValues);
          writer += _dstvTemplate.Separator + evalString;
        }
      }
      else
      {
        // Among non-explodable anchors, only the logic item type decides between the site and the
        // plain bolt templates.
        if (getType() == LogicItemType.kBoltSite)
        {
          if (!m_bExists)
          {
            writer += "\nS";
            DstvTag[] SBoltTmpl = _dstvTemplate.getDstvTagAt(DstvTemplate.eDstvTemplatePart.kDstvTagS_BoltS);
            for (int i = 0; i < SBoltTmpl.Length; i++)
            {
              String evalString = thisAttrs.EvaluateDstvTagItem(ref allTokens, ref SBoltTmpl[i], _dstvTemplate.PutSpaceForEmptyValues);
              writer += _dstvTemplate.Separator + evalString;
            }
          }

          writer += "\nA";
          DstvTag[] ABoltTmpl = _dstvTemplate.getDstvTagAt(DstvTemplate.eDstvTemplatePart.kDstvTagA_BoltS);
          for (int i = 0; i < ABoltTmpl.Length; i++)
          {
            String evalString = thisAttrs.EvaluateDstvTagItem(ref allTokens, ref ABoltTmpl[i], _dstvTemplate.PutSpaceForEmptyValues);
            writer += _dstvTemplate.Separator + evalString;
          }
        }
        else
        {
          if (!m_bExists)
          {
            writer += "\nS";
            DstvTag[] SBoltTmpl = _dstvTemplate.getDstvTagAt(DstvTemplate.eDstvTemplatePart.kDstvTagS_Bolt);
            for (int i = 0; i < SBoltTmpl.Length; i++)
            {
              String evalString = thisAttrs.EvaluateDstvTagItem(ref allTokens, ref SBoltTmpl[i], _dstvTemplate.PutSpaceForEmptyValues);
              writer += _dstvTemplate.Separator + evalString;
            }
          }

          writer += "\nA";
          DstvTag[] ABoltTmpl = _dstvTemplate.getDstvTagAt(DstvTemplate.eDstvTemplatePart.kDstvTagA_Bolt);
          for (int i = 0; i < ABoltTmpl.Length; i++)
          {
            String evalString = thisAttrs.EvaluateDstvTagItem(ref allTokens, ref ABoltTmpl[i], _dstvTemplate.PutSpaceForEmptyValues);
            writer += _dstvTemplate.Separator + evalString;
          }
        }
      }

      // After writing, the evaluated DSTV tokens are registered against the source item, whichever
      // branch ran.
      BomUpdReqUsedObjDataTracker.addTokensFromItem(m_myItem, thisAttrs.EvaluatedDstvTokens);
    }
  }
}
