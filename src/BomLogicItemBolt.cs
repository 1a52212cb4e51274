/*
 * Turns a bolt bill-of-materials item into report output. calculateQuantities folds any explicit
 * quantity into the item quantity and derives the group quantity. writeXml emits one element per
 * attribute, while writeDstv builds an attribute set through the virtual fillAttributes and
 * appends S and A lines from template tag sets chosen by bolt kind. During DSTV template
 * generation, fillAttributes looks the bolt up in a global tracker to give it a shared number, and
 * sets m_bExists when the bolt was already numbered so writeDstv skips its S line. That flag is
 * shared state, so writeDstv clears it before calling fillAttributes.
 */
using System.Xml;
using DSCROOTSCOMLib;

namespace Autodesk.AdvanceSteel.AstBomReport
{
    /// <summary>
    ///  Implements BomLogicItem for the type BomItemBolt
    /// </summary>
    public class BomLogicItemBolt : BomLogicItem
    {
        // for DSTV format, whether the item was already exported
        protected bool m_bExists;

        /// <summary>
        /// Ctor.
        /// </summary>
        public BomLogicItemBolt(LogicItemType nType, BomItem bomItem)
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

            // The quantity is replaced by the explicit product. For example, an explicit 3 from an
            // enclosing item and a quantity of 4 give 12, while an explicit 0 leaves the quantity
            // at 4. Each call multiplies again, so a second call on the first example would give
            // 144.
            m_nQuantity = m_nExplicitQuantity;
            // The group quantity scales the item quantity by the main part count; for example, 12
            // bolts on a main part used 2 times give 24.
            m_nGroupQuantity = m_nQuantity * m_nMainPartQuantity;
        }

        /// <summary>
        /// Write XML extract report.
        /// </summary>
        public override void writeXml(ref XmlTextWriter writer, ref LogicSummaryInfo ParentInfo)
        {
            // m_myItem must be a BomBoltItem here, or the cast throws InvalidCastException.
            var thisItem = (BomBoltItem)m_myItem;

            // Elements are written in a fixed order inside whatever element the caller has already
            // opened.
            writer.WriteElementString("IName", thisItem.Name);
            writer.WriteElementString("IClass", thisItem.ItemClass);
            // INum and IPNum both carry the item's Num; DSTV output replaces both with a tracker
            // number instead.
            writer.WriteElementString("INum", thisItem.Num);
            writer.WriteElementString("IPNum", thisItem.Num);
            writer.WriteElementString("ISet", thisItem.SetName);
            writer.WriteElementString("IStandard", thisItem.Standard);
            writer.WriteElementString("IScrewName", thisItem.NameBolt);
            // XmlConvert formats numbers without regard to the current culture, so a decimal point
            // is always '.'.
            writer.WriteElementString("IDiameter", XmlConvert.ToString(thisItem.Diameter));
            // When BoltLength is -1, the ILength element is left out entirely. fillAttributes
            // formats the length without this check.
            if (thisItem.BoltLength != -1)
                writer.WriteElementString("ILength", XmlConvert.ToString(thisItem.BoltLength));
            writer.WriteElementString("IRadius", XmlConvert.ToString(thisItem.Radius));
            writer.WriteElementString("IMaterial", thisItem.MaterialName);
            writer.WriteElementString("ICoating", thisItem.CoatingName);
            writer.WriteElementString("IAnnotation", thisItem.Annotation);
            writer.WriteElementString("ICommodity", thisItem.Commodity);
            writer.WriteElementString("IDenotation", thisItem.Denotation);
            // The main-part flag is written as the text 1 or 0.
            writer.WriteElementString("IIsMP", thisItem.IsMainPart ? "1" : "0");
            writer.WriteElementString("IQuantity", m_nQuantity.ToString());
            writer.WriteElementString("IWeight", XmlConvert.ToString(m_dfWeight));
            writer.WriteElementString("IExactWeight", XmlConvert.ToString(m_dfExactWeight));
            writer.WriteElementString("ITotalWeight", XmlConvert.ToString(m_dfTotalWeight));
            writer.WriteElementString("ITotalExactWeight", XmlConvert.ToString(m_dfTotalExactWeight));
            // The unit weights repeat the plain weight fields, so IUnitWeight always equals
            // IWeight here.
            writer.WriteElementString("IUnitWeight", XmlConvert.ToString(m_dfWeight));
            writer.WriteElementString("IUnitExactWeight", XmlConvert.ToString(m_dfExactWeight));
            writer.WriteElementString("IGlobalWeight", XmlConvert.ToString(m_dfGroupWeight));
            writer.WriteElementString("IGlobalExactWeight", XmlConvert.ToString(m_dfGroupExactWeight));
            writer.WriteElementString("IGlobalQuantity", m_nGroupQuantity.ToString());
            // The External array must hold at least four entries (indices 0 to 3).
            writer.WriteElementString("IExternal1", m_myItem.External[0]);
            writer.WriteElementString("IExternal2", m_myItem.External[1]);
            writer.WriteElementString("IExternal3", m_myItem.External[2]);
            writer.WriteElementString("IExternal4", m_myItem.External[3]);
            writer.WriteElementString("UpdReqUsedIds", m_myItem.UpdReqUsedIds);
            writer.WriteElementString("IJointName", m_myItem.JointName);
            // Both IMNumConnOnSite and IConnectedAssembly are filled from the same
            // ConnectedMainparts value.
            writer.WriteElementString("IMNumConnOnSite", thisItem.ConnectedMainparts);
            writer.WriteElementString("IConnectedAssembly", thisItem.ConnectedMainparts);

            // User attributes are fetched by 1-based index and written as IUserAttr1 to
            // IUserAttr10.
            for (int idx = 1; idx <= 10; ++idx)
                writer.WriteElementString($"IUserAttr{idx.ToString()}", m_myItem.getUserAttrList(idx));

            foreach (var iteratorMapAttr in m_EvaluatedMappingAttrs.getDictionary())
            {
                // '#' is not allowed in an XML element name, so it becomes XXX; for example, "W#1"
                // is written as "WXXX1". Any other character is passed through unchanged.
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
            // fillAttributes only ever sets this flag to true. Without this reset, a true left
            // over from an earlier call would suppress the S line of a new bolt.
            m_bExists = false;

            // The new set is built from parentAttrs, so the parent's attributes are presumably
            // available when tags are evaluated.
            var logicAttrSet = new BomLogicAttributeSet(parentAttrs);

            // This is a virtual call, so a subclass override of fillAttributes decides which
            // attributes, and which tracker number, are used.
            fillAttributes(ref logicAttrSet, ref bomUnits);

            GenericString vtTokens;
            // The tokens are built once and reused for every tag of both the S line and the A
            // line.
            logicAttrSet.FillTokens(out vtTokens);

            // The branches are checked in order: explodable bolts use the BoltE tag sets,
            // kBoltSite items use BoltS, and all others use Bolt. An explodable site bolt
            // therefore takes the BoltE sets.
            if (((BomBoltItem)m_myItem).isExplodable())
            {
                // m_bExists can only become true during DSTV template generation, so outside that
                // mode the S line is always written.
                if (!m_bExists)
                {
                    // Each line is a newline plus a letter, followed by one separator-prefixed
                    // value per tag. With a ';' separator and two tags, for example, the line
                    // reads S;a;b.
                    writer += "\nS";

                    var dstvTagsS = _dstvTemplate.getDstvTagAt(eDstvTemplatePart.kDstvTagS_BoltE);
                    for (int idx = 0; idx < dstvTagsS.Length; idx++)
                    {
                        // The template's PutSpaceForEmptyValues setting controls how a tag with no
                        // value is written.
                        string tagValue = logicAttrSet.EvaluateDstvTagItem(ref vtTokens, ref dstvTagsS[idx], _dstvTemplate.PutSpaceForEmptyValues);
                        writer += (_dstvTemplate.Separator + tagValue);
                    }
                }

                // write A line even if it exists (help with construction of BVBS files)
                writer += "\nA";

                // Unlike the S line, the A line is written for every occurrence, including repeats
                // of an already numbered bolt.
                var dstvTagsA = _dstvTemplate.getDstvTagAt(eDstvTemplatePart.kDstvTagA_BoltE);
                for (int idx = 0; idx < dstvTagsA.Length; idx++)
                {
                    string tagValue = logicAttrSet.EvaluateDstvTagItem(ref vtTokens, ref dstvTagsA[idx], _dstvTemplate.PutSpaceForEmptyValues);
                    writer += (_dstvTemplate.Separator + tagValue);
                }
            }
            else if (getType() == LogicItemType.kBoltSite)
            {
                if (!m_bExists)
                {
                    writer += "\nS";

                    // Site bolts that are not explodable use the BoltS tag set for their S line.
                    var dstvTagsS = _dstvTemplate.getDstvTagAt(eDstvTemplatePart.kDstvTagS_BoltS);
                    for (int idx = 0; idx < dstvTagsS.Length; idx++)
                    {
                        string tagValue = logicAttrSet.EvaluateDstvTagItem(ref vtTokens, ref dstvTagsS[idx], _dstvTemplate.PutSpaceForEmptyValues);
                        writer += (_dstvTemplate.Separator + tagValue);
                    }
                }

                // write A line even if it exists (help with construction of BVBS files)
                writer += "\nA";

                // This is the site-bolt A line, written even when m_bExists is true.
                var dstvTagsA = _dstvTemplate.getDstvTagAt(eDstvTemplatePart.kDstvTagA_BoltS);
                for (int idx = 0; idx < dstvTagsA.Length; idx++)
                {
                    string tagValue = logicAttrSet.EvaluateDstvTagItem(ref vtTokens, ref dstvTagsA[idx], _dstvTemplate.PutSpaceForEmptyValues);
                    writer += (_dstvTemplate.Separator + tagValue);
                }
            }
            else
            {
                if (!m_bExists)
                {
                    writer += "\nS";

                    // Shop bolts that are not explodable fall through to the plain Bolt tag set.
                    var dstvTagsS = _dstvTemplate.getDstvTagAt(eDstvTemplatePart.kDstvTagS_Bolt);
                    for (int idx = 0; idx < dstvTagsS.Length; idx++)
                    {
                        string tagValue = logicAttrSet.EvaluateDstvTagItem(ref vtTokens, ref dstvTagsS[idx], _dstvTemplate.PutSpaceForEmptyValues);
                        writer += (_dstvTemplate.Separator + tagValue);
                    }
                }

                // write A line even if it exists (help with construction of BVBS files)
                writer += "\nA";

                // This is the plain-bolt A line, written on every call.
                var dstvTagsA = _dstvTemplate.getDstvTagAt(eDstvTemplatePart.kDstvTagA_Bolt);
                for (int idx = 0; idx < dstvTagsA.Length; idx++)
                {
                    string tagValue = logicAttrSet.EvaluateDstvTagItem(ref vtTokens, ref dstvTagsA[idx], _dstvTemplate.PutSpaceForEmptyValues);
                    writer += (_dstvTemplate.Separator + tagValue);
                }
            }

            // record used parameters
            BomUpdReqUsedObjDataTracker.addTokensFromItem(m_myItem, logicAttrSet.EvaluatedDstvTokens);
        }

        /// <summary>
        /// Distances and weights are added as display strings in the units of bomUnits, with
        /// TrimLastZeros controlling trailing zeros. The tracker numbering, IOrder, INum, IPNum and
        /// the external values are added only while a DSTV template is being generated.
        /// </summary>
        public override void fillAttributes(ref BomLogicAttributeSet attrSet, ref BomUnits bomUnits)
        {
            var thisItem = (BomBoltItem)m_myItem;

            attrSet.AddAttr("IName", thisItem.Name);
            attrSet.AddAttr("IClass", thisItem.ItemClass);
            attrSet.AddAttr("ISet", thisItem.SetName);
            attrSet.AddAttr("IStandard", thisItem.Standard);
            attrSet.AddAttr("IScrewName", thisItem.NameBolt);
            attrSet.AddAttr("IMaterial", thisItem.MaterialName);
            attrSet.AddAttr("ICoating", thisItem.CoatingName);
            attrSet.AddAttr("IDiameter", bomUnits.UnitsManager.UnitOfDistance.GetDisplayString(thisItem.Diameter, bomUnits.TrimLastZeros));
            // A BoltLength of -1 is formatted here like any other length.
            attrSet.AddAttr("ILength", bomUnits.UnitsManager.UnitOfDistance.GetDisplayString(thisItem.BoltLength, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IRadius", bomUnits.UnitsManager.UnitOfDistance.GetDisplayString(thisItem.Radius, bomUnits.TrimLastZeros));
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

            // If the DSTV template is being generated, get the next number from the bolt tracker in the global data tracker.
            if (BomModelExtractRepr.IsDstvTemplate())
            {
                // The tracker key combines length, standard, set, diameter and the first and third
                // external values. Bolts that match in all of these share one number.
                BomDstvGlobalItemTracker.BoltData usedBolt;
                usedBolt.dBoltLength = thisItem.BoltLength;
                usedBolt.sStandard = thisItem.Standard;
                usedBolt.sSetName = thisItem.SetName;
                usedBolt.dDiameter = thisItem.Diameter;
                usedBolt.sExternal1 = thisItem.External[0];
                usedBolt.sExternal3 = thisItem.External[2];
                // nNumber stays 0 while searching and is filled in only when a new entry is
                // stored.
                usedBolt.nNumber = 0;

                // Site bolts (ShopBolt false) and shop bolts use separate counters and lists, so a
                // site bolt and a shop bolt can both receive number 1.
                if (!thisItem.ShopBolt)
                {
                    // A result of -1 means no matching site bolt has been numbered yet.
                    long lNumBolt = BomDstvGlobalItemTracker.IsBoltSiteUsed(usedBolt);
                    if (lNumBolt == -1)
                    {
                        // The counter is incremented before it is read, so the new number is one
                        // past the last one given out; a counter at 4, for example, yields 5.
                        BomDstvGlobalItemTracker.BoltSiteNumber++;
                        lNumBolt = (long)BomDstvGlobalItemTracker.BoltSiteNumber;
                        usedBolt.nNumber = lNumBolt;
                        BomDstvGlobalItemTracker.AddUsedBoltSite(usedBolt);
                    }
                    else
                    {
                        // The existing number is reused below, and writeDstv will skip the S line
                        // for this bolt.
                        m_bExists = true;
                    }

                    attrSet.AddAttr("IOrder", m_nDstvItemOrder.ToString());
                    // INum and IPNum take the tracker number, not the item's own Num.
                    attrSet.AddAttr("INum", lNumBolt.ToString());
                    attrSet.AddAttr("IPNum", lNumBolt.ToString());
                }
                else
                {
                    // Shop bolts are looked up in their own list, separate from site bolts.
                    long lNumBolt = BomDstvGlobalItemTracker.IsBoltUsed(usedBolt);
                    if (lNumBolt == -1)
                    {
                        // This uses the same increment-then-read rule as site bolts, but on the
                        // shop counter.
                        BomDstvGlobalItemTracker.BoltNumber++;
                        lNumBolt = (long)BomDstvGlobalItemTracker.BoltNumber;
                        usedBolt.nNumber = lNumBolt;
                        BomDstvGlobalItemTracker.AddUsedBolt(usedBolt);
                    }
                    else
                    {
                        m_bExists = true;
                    }

                    attrSet.AddAttr("IOrder", m_nDstvItemOrder.ToString());
                    attrSet.AddAttr("INum", lNumBolt.ToString());
                    attrSet.AddAttr("IPNum", lNumBolt.ToString());
                }

                // The external values are added only in template mode; the other fillAttributes
                // paths do not add them.
                attrSet.AddAttr("IExternal1", thisItem.External[0]);
                attrSet.AddAttr("IExternal2", thisItem.External[1]);
                attrSet.AddAttr("IExternal3", thisItem.External[2]);
                attrSet.AddAttr("IExternal4", thisItem.External[3]);
            }
        }
    }

    /// <summary>
    /// This subclass's override only forwards to the base, so it fills the same attributes as
    /// BomLogicItemBolt.
    /// </summary>
    public class BomLogicItemBoltShop : BomLogicItemBolt
    {
        public BomLogicItemBoltShop(LogicItemType nType, BomItem bomItem)
          : base(nType, bomItem)
        { }

        public override void fillAttributes(ref BomLogicAttributeSet attrSet, ref BomUnits bomUnits)
        {
            base.fillAttributes(ref attrSet, ref bomUnits);
        }
    }

    /// <summary>
    /// This subclass adds nothing. writeDstv picks the site tag sets from getType(), not from this
    /// class.
    /// </summary>
    public class BomLogicItemBoltSite : BomLogicItemBolt
    {
        public BomLogicItemBoltSite(LogicItemType nType, BomItem bomItem)
          : base(nType, bomItem)
        { }
    }
}
