/*
 * Turns a connector pattern bill-of-materials item into report output. Quantities follow the same
 * rule as bolts: any explicit quantity is multiplied in, and the group quantity is derived from
 * it. writeXml emits one element per attribute. writeDstv fills attributes through the non-virtual
 * fillAttributesDstv and writes S and A lines from the Other tag sets. In template mode,
 * fillAttributesDstv numbers connectors through a global tracker keyed on standard, diameter and
 * length, and sets m_bExists for repeats so that only the A line is written. The overridable
 * fillAttributes extends the base attributes but plays no part in the DSTV path.
 */
using System.Xml;
using DSCROOTSCOMLib;

namespace Autodesk.AdvanceSteel.AstBomReport
{
    /// <summary>
    ///  Implements BomLogicItem for the type BomConnectorPatternItem
    /// </summary>
    public class BomLogicItemConnectorPattern : BomLogicItem
    {
        // for DSTV format, whether the item was already exported
        private bool m_bExists = false;

        /// <summary>
        /// Ctor.
        /// </summary>
        public BomLogicItemConnectorPattern(LogicItemType nType, BomItem bomItem)
          : base(nType, bomItem)
        { }

        /// <summary>
        /// Update weights.
        /// </summary>
        public override void calculateQuantities()
        {
            // only update the quantities if not explicit
            // i.e. part of another item
            if (m_nExplicitQuantity == 0)
                m_nExplicitQuantity = m_nQuantity;
            else
                m_nExplicitQuantity = m_nExplicitQuantity * m_nQuantity;

            // For example, an explicit 2 from an enclosing item and a quantity of 5 give 10, while
            // an explicit 0 leaves the quantity at 5. Each call multiplies again.
            m_nQuantity = m_nExplicitQuantity;
            // The group quantity is the quantity times the main part count; for example, 10 times
            // 3 gives 30.
            m_nGroupQuantity = m_nQuantity * m_nMainPartQuantity;
        }

        /// <summary>
        /// Write XML extract report.
        /// </summary>
        public override void writeXml(ref XmlTextWriter writer, ref LogicSummaryInfo ParentInfo)
        {
            // m_myItem must be a BomConnectorPatternItem, or the cast throws.
            var thisItem = (BomConnectorPatternItem)m_myItem;

            // This element list starts with the item id and writes IDStV.
            writer.WriteElementString("id", thisItem.Id);
            writer.WriteElementString("IName", thisItem.Name);
            writer.WriteElementString("IClass", thisItem.ItemClass);
            writer.WriteElementString("INum", thisItem.Num);
            writer.WriteElementString("IPNum", thisItem.Num);
            writer.WriteElementString("IDStV", thisItem.DStV);
            // IStandard is taken from StandardKey.
            writer.WriteElementString("IStandard", thisItem.StandardKey);
            writer.WriteElementString("IScrewName", thisItem.NameBolt);
            writer.WriteElementString("IDiameter", XmlConvert.ToString(thisItem.Diameter));
            // ILength is always written here, with no check for -1.
            writer.WriteElementString("ILength", XmlConvert.ToString(thisItem.BoltLength));
            writer.WriteElementString("IRadius", XmlConvert.ToString(thisItem.Radius));
            writer.WriteElementString("IMaterial", thisItem.MaterialName);
            writer.WriteElementString("IAnnotation", thisItem.Annotation);
            writer.WriteElementString("ICommodity", thisItem.Commodity);
            writer.WriteElementString("IDenotation", thisItem.Denotation);
            writer.WriteElementString("ICoating", thisItem.CoatingName);
            // The main-part flag is written as 1 or 0.
            writer.WriteElementString("IIsMP", thisItem.IsMainPart ? "1" : "0");
            writer.WriteElementString("IQuantity", m_nQuantity.ToString());
            writer.WriteElementString("IWeight", XmlConvert.ToString(m_dfWeight));
            writer.WriteElementString("IExactWeight", XmlConvert.ToString(m_dfExactWeight));
            writer.WriteElementString("ITotalWeight", XmlConvert.ToString(m_dfTotalWeight));
            writer.WriteElementString("ITotalExactWeight", XmlConvert.ToString(m_dfTotalExactWeight));
            // The unit weights repeat the plain weight values.
            writer.WriteElementString("IUnitWeight", XmlConvert.ToString(m_dfWeight));
            writer.WriteElementString("IUnitExactWeight", XmlConvert.ToString(m_dfExactWeight));
            writer.WriteElementString("IGlobalWeight", XmlConvert.ToString(m_dfGroupWeight));
            writer.WriteElementString("IGlobalExactWeight", XmlConvert.ToString(m_dfGroupExactWeight));
            writer.WriteElementString("IGlobalQuantity", m_nGroupQuantity.ToString());
            // The External array must hold at least four entries.
            writer.WriteElementString("IExternal1", m_myItem.External[0]);
            writer.WriteElementString("IExternal2", m_myItem.External[1]);
            writer.WriteElementString("IExternal3", m_myItem.External[2]);
            writer.WriteElementString("IExternal4", m_myItem.External[3]);
            writer.WriteElementString("UpdReqUsedIds", m_myItem.UpdReqUsedIds);

            // Ten user attributes are written, IUserAttr1 to IUserAttr10, before IJointName.
            for (int idx = 1; idx <= 10; ++idx)
                writer.WriteElementString($"IUserAttr{idx.ToString()}", m_myItem.getUserAttrList(idx));

            writer.WriteElementString("IJointName", m_myItem.JointName);

            foreach (var iteratorMapAttr in m_EvaluatedMappingAttrs.getDictionary())
            {
                // '#' cannot appear in an XML element name, so "L#2", for example, becomes
                // "LXXX2".
                var allowedKey = iteratorMapAttr.Key.Replace("#", "XXX");
                writer.WriteElementString(allowedKey, iteratorMapAttr.Value.ToString());
            }
        }

        /// <summary>
        /// Write Dstv extract report.
        /// </summary>
        public override void writeDstv(ref string writer, BomLogicAttributeSet parentAttrs,
          ref BomUnits bomUnits, ref BomDstvTemplate _dstvTemplate)
        {
            // Only fillAttributesDstv sets the flag, and only to true. Clearing it first keeps an
            // earlier repeat from suppressing this item's S line.
            m_bExists = false;

            var logicAttrSet = new BomLogicAttributeSet(parentAttrs);

            // This calls the non-virtual DSTV filler, so overriding fillAttributes does not change
            // DSTV output.
            fillAttributesDstv(ref logicAttrSet, ref bomUnits);

            GenericString vtTokens;
            // One token list serves every tag on both lines.
            logicAttrSet.FillTokens(out vtTokens);

            // The first occurrence writes both the S line and the A line. A repeat (m_bExists
            // true) writes only the A line.
            if (!m_bExists)
            {
                writer += "\nS";

                // Connector patterns always use the Other tag sets, whatever the item's type.
                var dstvTags = _dstvTemplate.getDstvTagAt(eDstvTemplatePart.kDstvTagS_Other);

                for (int idx = 0; idx < dstvTags.Length; ++idx)
                {
                    // PutSpaceForEmptyValues decides how an empty tag value is written.
                    string sTagValue = logicAttrSet.EvaluateDstvTagItem(ref vtTokens, ref dstvTags[idx],
                        _dstvTemplate.PutSpaceForEmptyValues);
                    writer += (_dstvTemplate.Separator + sTagValue);
                }

                // Each line is a newline, a letter, and one separator-prefixed value per tag.
                writer += "\nA";

                var dstvTagsA = _dstvTemplate.getDstvTagAt(eDstvTemplatePart.kDstvTagA_Other);

                for (int idx = 0; idx < dstvTagsA.Length; ++idx)
                {
                    string sTagValue = logicAttrSet.EvaluateDstvTagItem(ref vtTokens, ref dstvTagsA[idx],
                        _dstvTemplate.PutSpaceForEmptyValues);
                    writer += (_dstvTemplate.Separator + sTagValue);
                }
            }
            else
            {
                // Repeat occurrences still get an A line, using the same tags as the first
                // occurrence.
                writer += "\nA";

                var dstvTagsA = _dstvTemplate.getDstvTagAt(eDstvTemplatePart.kDstvTagA_Other);

                for (int idx = 0; idx < dstvTagsA.Length; ++idx)
                {
                    string sTagValue = logicAttrSet.EvaluateDstvTagItem(ref vtTokens, ref dstvTagsA[idx],
                        _dstvTemplate.PutSpaceForEmptyValues);
                    writer += (_dstvTemplate.Separator + sTagValue);
                }
            }

            // record used parameters
            BomUpdReqUsedObjDataTracker.addTokensFromItem(m_myItem, logicAttrSet.EvaluatedDstvTokens);
        }

        /// <summary>
        /// The base attributes are added first, then the connector values; the external values and
        /// tracker numbers are not added here.
        /// </summary>
        public override void fillAttributes(ref BomLogicAttributeSet attrSet, ref BomUnits bomUnits)
        {
            base.fillAttributes(ref attrSet, ref bomUnits);

            var thisItem = (BomConnectorPatternItem)m_myItem;

            // The values below match those in fillAttributesDstv, up to the external values.
            attrSet.AddAttr("id", thisItem.Id);
            attrSet.AddAttr("IName", thisItem.Name);
            attrSet.AddAttr("IClass", thisItem.ItemClass);
            attrSet.AddAttr("IDStV", thisItem.DStV);
            attrSet.AddAttr("IStandard", thisItem.StandardKey);
            attrSet.AddAttr("IScrewName", thisItem.NameBolt);
            attrSet.AddAttr("IDiameter", bomUnits.UnitsManager.UnitOfDistance.GetDisplayString(thisItem.Diameter, bomUnits.TrimLastZeros));
            // ILength goes through SetAttr, while the neighbouring values use AddAttr.
            attrSet.SetAttr("ILength", bomUnits.UnitsManager.UnitOfDistance.GetDisplayString(thisItem.BoltLength, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IRadius", bomUnits.UnitsManager.UnitOfDistance.GetDisplayString(thisItem.Radius, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IMaterial", thisItem.MaterialName);
            attrSet.AddAttr("ICoating", thisItem.CoatingName);
            attrSet.AddAttr("IQuantity", m_nQuantity);
            attrSet.AddAttr("IWeight", bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(m_dfWeight, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IExactWeight", bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(m_dfExactWeight, bomUnits.TrimLastZeros));
            attrSet.AddAttr("ITotalWeight", bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(m_dfTotalWeight, bomUnits.TrimLastZeros));
            attrSet.AddAttr("ITotalExactWeight", bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(m_dfTotalExactWeight, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IUnitWeight", bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(m_dfWeight, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IUnitExactWeight", bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(m_dfExactWeight, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IGlobalWeight", bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(m_dfGroupWeight, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IGlobalExactWeight", bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(m_dfGroupExactWeight, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IGlobalQuantity", m_nGroupQuantity);
        }

        /// <summary>
        /// Unlike fillAttributes, this skips the base attributes and always adds the four external
        /// values. In template mode it also assigns tracker numbers.
        /// </summary>
        public void fillAttributesDstv(ref BomLogicAttributeSet attrSet, ref BomUnits bomUnits)
        {
            var thisItem = (BomConnectorPatternItem)m_myItem;

            attrSet.AddAttr("id", thisItem.Id);
            attrSet.AddAttr("IName", thisItem.Name);
            attrSet.AddAttr("IClass", thisItem.ItemClass);
            attrSet.AddAttr("IDStV", thisItem.DStV);
            attrSet.AddAttr("IStandard", thisItem.StandardKey);
            attrSet.AddAttr("IScrewName", thisItem.NameBolt);
            attrSet.AddAttr("IDiameter", bomUnits.UnitsManager.UnitOfDistance.GetDisplayString(thisItem.Diameter, bomUnits.TrimLastZeros));
            attrSet.SetAttr("ILength", bomUnits.UnitsManager.UnitOfDistance.GetDisplayString(thisItem.BoltLength, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IRadius", bomUnits.UnitsManager.UnitOfDistance.GetDisplayString(thisItem.Radius, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IMaterial", thisItem.MaterialName);
            attrSet.AddAttr("ICoating", thisItem.CoatingName);
            attrSet.AddAttr("IQuantity", m_nQuantity);
            attrSet.AddAttr("IWeight", bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(m_dfWeight, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IExactWeight", bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(m_dfExactWeight, bomUnits.TrimLastZeros));
            attrSet.AddAttr("ITotalWeight", bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(m_dfTotalWeight, bomUnits.TrimLastZeros));
            attrSet.AddAttr("ITotalExactWeight", bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(m_dfTotalExactWeight, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IUnitWeight", bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(m_dfWeight, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IUnitExactWeight", bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(m_dfExactWeight, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IGlobalWeight", bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(m_dfGroupWeight, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IGlobalExactWeight", bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(m_dfGroupExactWeight, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IGlobalQuantity", m_nGroupQuantity);
            // External indices 0 to 3 must exist.
            attrSet.AddAttr("IExternal1", thisItem.External[0]);
            attrSet.AddAttr("IExternal2", thisItem.External[1]);
            attrSet.AddAttr("IExternal3", thisItem.External[2]);
            attrSet.AddAttr("IExternal4", thisItem.External[3]);

            // If the DSTV template is being generated, get the next number from the connector tracker in the global data tracker.
            if (BomModelExtractRepr.IsDstvTemplate())
            {
                // The key is the standard, diameter and length only. Connectors that match on
                // these share one number, even when they differ in material or coating.
                BomDstvGlobalItemTracker.ConnectorData usedConnector;

                usedConnector.sStandard = thisItem.StandardKey;
                usedConnector.dDiameter = thisItem.Diameter;
                usedConnector.dLength = thisItem.BoltLength;
                // nNumber stays 0 while searching and is set only when a new entry is stored.
                usedConnector.nNumber = 0;

                // search of the current item in the tracker
                long lNumConnector = BomDstvGlobalItemTracker.IsConnectorUsed(usedConnector);

                // A result of -1 means this connector has not been numbered yet.
                if (lNumConnector == -1)
                {
                    // or if not found add a new connector to the tracker
                    BomDstvGlobalItemTracker.ConnectorNumber++;
                    // The counter is incremented before being read; a counter at 7, for example,
                    // gives number 8.
                    lNumConnector = (long)BomDstvGlobalItemTracker.ConnectorNumber;
                    usedConnector.nNumber = lNumConnector;
                    // Later items with the same key find this entry and reuse the number.
                    BomDstvGlobalItemTracker.AddUsedConnector(usedConnector);
                }
                else
                {
                    // set the flag m_bExists to true to avoid duplicates
                    m_bExists = true;
                }

                // IOrder, INum and IPNum are set only in template mode, and INum and IPNum carry
                // the tracker number rather than the item's Num.
                attrSet.SetAttr("IOrder", m_nDstvItemOrder.ToString());
                attrSet.SetAttr("INum", lNumConnector.ToString());
                attrSet.SetAttr("IPNum", lNumConnector.ToString());
            }
        }
    }
}
