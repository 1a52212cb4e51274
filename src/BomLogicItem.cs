/*
 * Turns one extracted bill-of-materials item (BomItem) into a report row that can be counted,
 * merged, evaluated and written out. The static createLogicItem factory maps the item's
 * steel-object type to a LogicItemType and to a matching subclass, and the constructor copies the
 * unit quantities and unit values from the item. calculateQuantities must run before
 * calculateValues, which derives the per-item and whole-output totals; cumulate then folds the
 * totals of equal rows into one. evaluateTokens evaluates template mapping strings against the
 * attribute set that fillAttributes builds, and writeXml writes the fixed fields, the
 * template-specific fields and those evaluated values. BuildLexSortingString fills the item's
 * sort-key strings from a static sorting configuration that every item shares.
 */
using System;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using DSCROOTSCOMLib;

namespace Autodesk.AdvanceSteel.AstBomReport
{

    /// <summary>
    /// Base report row. Subclasses are created only through createLogicItem, one per LogicItemType,
    /// and may override the virtual quantity, merge and output methods.
    /// </summary>
    public class BomLogicItem
    {

        /// <summary>
        /// The wrapped source item. Every output method reads from it, cumulate appends to its
        /// UpdReqUsedIds, and BuildLexSortingString writes its strLexSort array.
        /// </summary>
        public BomItem m_myItem;				// steel object
        /// <summary>
        /// Not set by the constructor, so it stays null until a group assigns it.
        /// BuildLexSortingString and isFromImmaterialMainpart read it and handle the null case.
        /// </summary>
        public BomLogicGroup m_ParentGroup;				// parent group
        /// <summary>
        /// Filled only by evaluateTokens and read only by writeXml. If evaluateTokens is not called
        /// first, no evaluated elements are written.
        /// </summary>
        protected BomLogicAttributeSet m_EvaluatedMappingAttrs;	// the mapping attribute values are evaluated and stored here.

        /// <summary>
        /// Copied from bomItem.GetMainpartQuantity() in the constructor. It is the multiplier that
        /// turns a per-main-part count into a whole-output count in calculateQuantities.
        /// </summary>
        public long m_nMainPartQuantity;   // number in mp
        public long m_nQuantity;                             // number
        public long m_nExplicitQuantity;   // explicit number
        /// <summary>
        /// Derived in calculateQuantities as m_nQuantity * m_nMainPartQuantity. For example, 3 per
        /// main part with 4 main parts gives 12.
        /// </summary>
        public long m_nGroupQuantity;      // number in whole output (number * mp-number)
        /// <summary>
        /// The unit values below are copied once in the constructor and never summed by cumulate,
        /// so a merged row keeps the unit values of the first item.
        /// </summary>
        public double m_dfWeight;                      // unit weight
        public double m_dfExactWeight;                 // unit exact weight
        public double m_dfPaint;                       // unit paint

        /// <summary>
        /// Per-item totals, set in calculateValues from the unit values times m_nExplicitQuantity.
        /// </summary>
        public double m_dfTotalWeight;                 // total weight
        public double m_dfTotalExactWeight;            // total exact weight
        public double m_dfTotalPaint;                  // total paint

        /// <summary>
        /// Whole-output totals, set in calculateValues from the unit values times m_nGroupQuantity.
        /// </summary>
        public double m_dfGroupWeight;                 // weight in whole output
        public double m_dfGroupExactWeight;            // exact weight in whole output
        public double m_dfGroupPaint;                  // paint in whole output

        public double m_length;                        // length
        public double m_density;
        /// <summary>
        /// This class never assigns m_area or m_sawLength, so they stay 0 unless something else
        /// sets them. In that case m_GroupArea and m_GroupSawLength also come out as 0.
        /// </summary>
        public double m_area;                          // area
        public double m_sawLength;                     // cutting length
        public double m_GroupLength;                   // total length
        public double m_GroupArea;                     // total area
        public double m_GroupSawLength;                // total cutting length
        /// <summary>
        /// Read here only to write the IOrder attribute in fillAttributes.
        /// </summary>
        public int m_nDstvItemOrder;

        /// <summary>
        /// Copies the counts and unit values from bomItem so that later calculations and merges
        /// work on this object's own fields. The totals stay 0 until calculateValues runs.
        /// </summary>
        public BomLogicItem(LogicItemType nType, BomItem bomItem)
        {
            m_nType = nType;
            m_myItem = bomItem;
            m_EvaluatedMappingAttrs = new BomLogicAttributeSet();
            m_nQuantity = bomItem.Quantity;
            m_nExplicitQuantity = bomItem.ExplicitQuantity;
            m_nMainPartQuantity = bomItem.GetMainpartQuantity();
            m_dfWeight = bomItem.UnitWeight;
            m_dfExactWeight = bomItem.UnitExactWeight;
            m_dfPaint = bomItem.UnitPaint;
            m_length = bomItem.Length;
            m_density = bomItem.Density;
        }

        /// <summary>
        /// Fixed at construction and returned by getType. It records which branch of
        /// createLogicItem built this object.
        /// </summary>
        private LogicItemType m_nType; // type

        /// <summary>
        /// Works out the final per-item and whole-output counts. It must run before
        /// calculateValues, which multiplies by the counts set here.
        /// </summary>
        public virtual void calculateQuantities()
        {
            // An explicit quantity of 0 means none was given, so it falls back to the extracted
            // quantity. For example, Quantity 3 with ExplicitQuantity 0 makes the explicit
            // quantity 3.
            if (m_nExplicitQuantity == 0)
                m_nExplicitQuantity = m_nQuantity;

            // From here on the explicit quantity replaces the extracted one. For example, Quantity
            // 3 with ExplicitQuantity 5 makes m_nQuantity 5.
            m_nQuantity = m_nExplicitQuantity;
            // Continuing the example: an explicit quantity of 5 with 4 main parts gives a group
            // quantity of 20.
            m_nGroupQuantity = m_nQuantity * m_nMainPartQuantity;
        }

        /// <summary>
        /// Folds an equal row into this one by summing counts, totals and group lengths, and by
        /// merging the id list. The unit values are left unchanged, so other must already have run
        /// calculateValues for its totals to be meaningful.
        /// </summary>
        public virtual void cumulate(BomLogicItem other)
        {
            // Splits other's id list on commas and appends each id whose text does not already
            // appear anywhere in this item's list. For example, "5,7" merged with "7,9" gives
            // "5,7,9".
            foreach (string id in other.m_myItem.UpdReqUsedIds.Split(new Char[] { ',' }))
                if (!m_myItem.UpdReqUsedIds.Contains(id))
                    m_myItem.UpdReqUsedIds += "," + id;
            // The totals are summed instead of recomputed because each row's totals were already
            // derived from its own explicit quantity.
            m_dfTotalWeight += other.m_dfTotalWeight;
            m_dfTotalExactWeight += other.m_dfTotalExactWeight;
            m_dfTotalPaint += other.m_dfTotalPaint;
            // The quantities are summed after calculateQuantities ran, so the combined m_nQuantity
            // and m_nExplicitQuantity stay equal when both rows had equal values.
            m_nQuantity += other.m_nQuantity;
            m_nExplicitQuantity += other.m_nExplicitQuantity;
            m_nGroupQuantity += other.m_nGroupQuantity;
            m_dfGroupWeight += other.m_dfGroupWeight;
            m_dfGroupExactWeight += other.m_dfGroupExactWeight;
            m_dfGroupPaint += other.m_dfGroupPaint;
            m_GroupLength += other.m_GroupLength;
            m_GroupArea += other.m_GroupArea;
            m_GroupSawLength += other.m_GroupSawLength;
        }

        /// <summary>
        /// Writes one element per field in a fixed order, then the template-specific block, then
        /// the evaluated mapping attributes. The numbers are written in invariant XmlConvert form,
        /// not in display units.
        /// </summary>
        public virtual void writeXml(ref XmlTextWriter writer, ref LogicSummaryInfo ParentInfo)
        {
            writer.WriteElementString("id", m_myItem.Id);
            writer.WriteElementString("IName", m_myItem.Name);
            writer.WriteElementString("IClass", m_myItem.ItemClass);
            writer.WriteElementString("INum", m_myItem.Num);
            writer.WriteElementString("IPreliminaryNum", m_myItem.getPreliminaryNumList());
            writer.WriteElementString("IPNum", m_myItem.NumP);
            // Joins the element ID array with the main-part mark separator. See getElementIDList.
            writer.WriteElementString("IElementID", getElementIDList());
            // user attr
            for (int i = 1; i <= 10; i++)
            {
                // Writes the ten elements IUserAttr1 to IUserAttr10, taking each value from
                // getUserAttrList with the 1-based index.
                String attrName = "IUserAttr" + i.ToString();
                writer.WriteElementString(attrName, m_myItem.getUserAttrList(i));
            }
            writer.WriteElementString("INc", m_myItem.NCFile);
            writer.WriteElementString("IMainPartNum", m_myItem.MainPartNum);
            writer.WriteElementString("IDStV", m_myItem.DStV);
            // The raw item length is written here, not m_length or a unit-formatted string as
            // fillAttributes uses.
            writer.WriteElementString("ILength", XmlConvert.ToString(m_myItem.Length));
            writer.WriteElementString("IMaterial", m_myItem.MaterialName);
            writer.WriteElementString("IHoles", m_myItem.NumHoles.ToString());
            writer.WriteElementString("IUnitPaint", XmlConvert.ToString(m_myItem.UnitPaint));
            writer.WriteElementString("ILevel", m_myItem.LevelName);
            writer.WriteElementString("ICoating", m_myItem.CoatingName);
            writer.WriteElementString("IAnnotation", m_myItem.Annotation);
            writer.WriteElementString("IRole", m_myItem.RoleName);
            writer.WriteElementString("ICommodity", m_myItem.Commodity);
            writer.WriteElementString("IDenotation", m_myItem.Denotation);
            // The main-part flag is written as the text "1" or "0".
            writer.WriteElementString("IIsMP", (m_myItem.IsMainPart ? "1" : "0"));
            // These quantities are the values after calculateQuantities and any cumulate calls,
            // not the values extracted from bomItem.
            writer.WriteElementString("IQuantity", m_nQuantity.ToString());
            writer.WriteElementString("IGlobalQuantity", m_nGroupQuantity.ToString());
            writer.WriteElementString("IWeight", XmlConvert.ToString(m_dfWeight));
            writer.WriteElementString("IExactWeight", XmlConvert.ToString(m_dfExactWeight));
            // IUnitWeight and IUnitExactWeight repeat the values of IWeight and IExactWeight under
            // a second name.
            writer.WriteElementString("IUnitWeight", XmlConvert.ToString(m_dfWeight));
            writer.WriteElementString("IUnitExactWeight", XmlConvert.ToString(m_dfExactWeight));
            writer.WriteElementString("IDensity", XmlConvert.ToString(m_density));
            writer.WriteElementString("ITotalWeight", XmlConvert.ToString(m_dfTotalWeight));
            writer.WriteElementString("ITotalExactWeight", XmlConvert.ToString(m_dfTotalExactWeight));
            writer.WriteElementString("IGlobalWeight", XmlConvert.ToString(m_dfGroupWeight));
            writer.WriteElementString("IGlobalExactWeight", XmlConvert.ToString(m_dfGroupExactWeight));
            writer.WriteElementString("ITotalPaint", XmlConvert.ToString(m_dfTotalPaint));
            writer.WriteElementString("IPaint", XmlConvert.ToString(m_dfPaint));
            writer.WriteElementString("IGlobalPaint", XmlConvert.ToString(m_dfGroupPaint));
            // external
            writer.WriteElementString("IExternal1", m_myItem.External[0]);
            // External is indexed 0 to 3 for IExternal1 to IExternal4, so it must hold at least
            // four entries.
            writer.WriteElementString("IExternal2", m_myItem.External[1]);
            writer.WriteElementString("IExternal3", m_myItem.External[2]);
            writer.WriteElementString("IExternal4", m_myItem.External[3]);
            writer.WriteElementString("ICoatingOutside", m_myItem.coatingOutside);
            writer.WriteElementString("ICoatingInside", m_myItem.coatingInside);
            writer.WriteElementString("INumberOfBolts", m_myItem.unitNumberOfBolts.ToString());
            writer.WriteElementString("IFabricationStation", m_myItem.FabricationStation);
            writer.WriteElementString("ISupplier", m_myItem.Supplier);
            writer.WriteElementString("IPONumber", m_myItem.PONumber);
            writer.WriteElementString("IRequisitionNumber", m_myItem.RequisitionNumber);
            writer.WriteElementString("IHeatNumber", m_myItem.HeatNumber);
            writer.WriteElementString("IObjectTopLevel", m_myItem.ObjectTopLevel.ToString());
            writer.WriteElementString("IObjectBottomLevel", m_myItem.ObjectBottomLevel.ToString());
            // Writes the comma-separated id list that cumulate may have extended.
            writer.WriteElementString("UpdReqUsedIds", m_myItem.UpdReqUsedIds);
            writer.WriteElementString("IJointName", m_myItem.JointName);

            // Adds the main-part and summary elements. This happens only for the normal template
            // type.
            writeXml_TemplateSpecificData(ref writer);

            // evaluated attributes
            foreach (KeyValuePair<string, object> MyItem in m_EvaluatedMappingAttrs.getDictionary())
            {
                // Replaces '#' with "XXX" because '#' is not allowed in an XML element name. For
                // example, the key "A#B" becomes the element <AXXXB>.
                string name = MyItem.Key.Replace("#", "XXX");
                writer.WriteElementString(name, MyItem.Value.ToString());
            }
        }

        /// <summary>
        /// Does nothing in the base class, so only overrides produce DSTV text, which they append
        /// through the ref string.
        /// </summary>
        public virtual void writeDstv(ref string writer, BomLogicAttributeSet parentAttrs, ref BomUnits bomUnits, ref BomDstvTemplate _dstvTemplate) { }

        /// <summary>
        /// Builds the attribute set used to evaluate template tokens. Unlike writeXml, lengths,
        /// weights, areas and levels are turned into display strings through the unit manager and
        /// TrimLastZeros, and the counts are added as numbers.
        /// </summary>
        public virtual void fillAttributes(ref BomLogicAttributeSet attrSet, ref BomUnits bomUnits)
        {
            attrSet.AddAttr("id", m_myItem.Id);
            attrSet.AddAttr("IName", m_myItem.Name);
            attrSet.AddAttr("IClass", m_myItem.ItemClass);
            attrSet.AddAttr("INum", m_myItem.Num);
            attrSet.AddAttr("IPreliminaryNum", m_myItem.getPreliminaryNumList());
            attrSet.AddAttr("IPNum", m_myItem.NumP);
            // Uses the same element ID list as writeXml, so both outputs agree.
            attrSet.AddAttr("IElementID", getElementIDList());
            // user attr
            for (int i = 1; i <= 10; i++)
            {
                String attrName = "IUserAttr" + i.ToString();
                attrSet.AddAttr(attrName, m_myItem.getUserAttrList(i));
            }
            attrSet.AddAttr("INc", m_myItem.NCFile);
            attrSet.AddAttr("IMainPartNum", m_myItem.MainPartNum);
            attrSet.AddAttr("IDStV", m_myItem.DStV);
            // Distances use UnitOfDistance, areas such as paint use UnitOfArea, and weights use
            // UnitOfWeight.
            attrSet.AddAttr("ILength", bomUnits.UnitsManager.UnitOfDistance.GetDisplayString(m_myItem.Length, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IMaterial", m_myItem.MaterialName);
            attrSet.AddAttr("IHoles", m_myItem.NumHoles);
            attrSet.AddAttr("IUnitPaint", bomUnits.UnitsManager.UnitOfArea.GetDisplayString(m_myItem.UnitPaint, bomUnits.TrimLastZeros));
            attrSet.AddAttr("ICoating", m_myItem.CoatingName);
            attrSet.AddAttr("IAnnotation", m_myItem.Annotation);
            attrSet.AddAttr("IRole", m_myItem.RoleName);
            attrSet.AddAttr("ICommodity", m_myItem.Commodity);
            attrSet.AddAttr("IDenotation", m_myItem.Denotation);
            attrSet.AddAttr("IExternal1", m_myItem.External[0]);
            attrSet.AddAttr("IExternal2", m_myItem.External[1]);
            attrSet.AddAttr("IExternal3", m_myItem.External[2]);
            attrSet.AddAttr("IExternal4", m_myItem.External[3]);
            attrSet.AddAttr("IQuantity", m_nQuantity);
            attrSet.AddAttr("IGlobalQuantity", m_nGroupQuantity);
            attrSet.AddAttr("IWeight", bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(m_dfWeight, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IExactWeight", bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(m_dfExactWeight, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IUnitWeight", bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(m_dfWeight, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IUnitExactWeight", bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(m_dfExactWeight, bomUnits.TrimLastZeros));
            // The density is formatted with the weight unit, the same as the weight fields around
            // it.
            attrSet.AddAttr("IDensity", bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(m_density, bomUnits.TrimLastZeros));
            attrSet.AddAttr("ITotalWeight", bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(m_dfTotalWeight, bomUnits.TrimLastZeros));
            attrSet.AddAttr("ITotalExactWeight", bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(m_dfTotalExactWeight, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IGlobalWeight", bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(m_dfGroupWeight, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IGlobalExactWeight", bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(m_dfGroupExactWeight, bomUnits.TrimLastZeros));
            attrSet.AddAttr("ITotalPaint", bomUnits.UnitsManager.UnitOfArea.GetDisplayString(m_dfTotalPaint, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IPaint", bomUnits.UnitsManager.UnitOfArea.GetDisplayString(m_dfPaint, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IGlobalPaint", bomUnits.UnitsManager.UnitOfArea.GetDisplayString(m_dfGroupPaint, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IFabricationStation", m_myItem.FabricationStation);
            attrSet.AddAttr("ISupplier", m_myItem.Supplier);
            attrSet.AddAttr("IPONumber", m_myItem.PONumber);
            attrSet.AddAttr("IRequisitionNumber", m_myItem.RequisitionNumber);
            attrSet.AddAttr("IHeatNumber", m_myItem.HeatNumber);
            attrSet.AddAttr("IObjectTopLevel", bomUnits.UnitsManager.UnitOfDistance.GetDisplayString(m_myItem.ObjectTopLevel, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IObjectBottomLevel", bomUnits.UnitsManager.UnitOfDistance.GetDisplayString(m_myItem.ObjectBottomLevel, bomUnits.TrimLastZeros));
            // The DSTV order is added as a string, not as a number.
            attrSet.AddAttr("IOrder", m_nDstvItemOrder.ToString());
        }

        /// <summary>
        /// Evaluates each mapping name's template text against this item's attributes and stores
        /// the successful results in m_EvaluatedMappingAttrs under the mapping name. writeXml
        /// outputs them later.
        /// </summary>
        public virtual void evaluateTokens(String[] mappingList, ref BomUnits bomUnits)
        {
            // A null list leaves the evaluated set unchanged. An empty list creates the attribute
            // set but stores nothing.
            if (mappingList == null) return;
            BomLogicAttributeSet attrs = new BomLogicAttributeSet();
            // A fresh set is built on every call, so the attribute values reflect the current
            // totals. Call this after calculateValues.
            fillAttributes(ref attrs, ref bomUnits);			// collect attribute values
            GenericString genStr;
            // FillTokens turns the collected attributes into the GenericString that evaluates
            // templates.
            attrs.FillTokens(out genStr);			// fill IGenericString
            for (int i = 0; i < mappingList.Length; ++i)
            {
                int valueSet = 0;
                object dispValue = null;
                // Looks up the template text for this mapping name with the second argument 0. A
                // null result means there is no mapping, so the name is skipped.
                string val = TemplateMapping.FindMappingValue(mappingList[i], 0);
                if (val != null)
                {
                    // The COM string wrapper carries the template in and the evaluated text out
                    // through the same text property.
                    StringWrap stringWrap = new StringWrapClass();
                    stringWrap.text = val;			// target string
                    try
                    {
                        // create evaluates stringWrap in place. If it throws a SystemException,
                        // the catch below swallows it, valueSet stays 0 and the name is not
                        // stored.
                        genStr.create(stringWrap);	// evaluate
                        dispValue = stringWrap.text;
                        valueSet = 1;
                    }
                    catch (System.SystemException) { }
                }
                // Only evaluations that succeeded are stored, so a failing template leaves no
                // entry instead of an empty one.
                if (1 == valueSet)
                    m_EvaluatedMappingAttrs.AddAttr(mappingList[i], dispValue);
            }
        }

        /// <summary>
        /// Returns the type chosen by createLogicItem.
        /// </summary>
        public LogicItemType getType() { return m_nType; }
        public BomItem getItem() { return m_myItem; }

        /// <summary>
        /// Derives the per-item totals from m_nExplicitQuantity and the whole-output totals from
        /// m_nGroupQuantity. For example, a unit weight of 2.5 with an explicit quantity of 5 and a
        /// group quantity of 20 gives a total weight of 12.5 and a group weight of 50.
        /// </summary>
        public void calculateValues()
        {
            // item totals
            m_dfTotalWeight = m_dfWeight * m_nExplicitQuantity;
            // The exact weight and the paint follow the same per-item rule as the weight above.
            m_dfTotalExactWeight = m_dfExactWeight * m_nExplicitQuantity;
            m_dfTotalPaint = m_dfPaint * m_nExplicitQuantity;

            // global totals
            m_dfGroupWeight = (m_dfWeight * m_nGroupQuantity);
            // The whole-output variants use the group quantity, which already includes the
            // main-part multiplier.
            m_dfGroupExactWeight = (m_dfExactWeight * m_nGroupQuantity);
            m_dfGroupPaint = (m_dfPaint * m_nGroupQuantity);

            // The group length, area and saw length scale by the group quantity only. No per-item
            // counterparts are kept.
            m_GroupLength = m_length * m_nGroupQuantity;
            m_GroupArea = m_area * m_nGroupQuantity;
            m_GroupSawLength = m_sawLength * m_nGroupQuantity;
        }

        /// <summary>
        /// Joins the item's element IDs with C40_MainpartMarkSeparator and puts no separator after
        /// the last one.
        /// </summary>
        public string getElementIDList()
        {
            // Stays empty when m_ElementID is null or has no entries.
            string elementIDs = "";
            // Uses the same separator as main-part marks, so the joined text reads like a mark
            // list.
            string elementIDSeparator = BomDbAccess.C40_MainpartMarkSeparator;
            // add element ID (string array)
            if (m_myItem.m_ElementID != null)
            {
                for (int i = 0; i < m_myItem.m_ElementID.Length; i++)
                {
                    elementIDs += m_myItem.m_ElementID[i];
                    // The separator goes between entries only. For example, ["A","B","C"] with
                    // separator "-" gives "A-B-C".
                    if (i < m_myItem.m_ElementID.Length - 1)
                        elementIDs += elementIDSeparator;
                }
            }
            // Returns an empty string, not null, when there are no IDs.
            return (elementIDs);
        }

        #region static methods

        /// <summary>
        /// Maps the item's steel-object type to a LogicItemType and then to the matching subclass.
        /// Any type not handled below stays kUnknown and the method returns null, so callers must
        /// check for null.
        /// </summary>
        public static BomLogicItem createLogicItem(BomItem bomItem)
        {
            BomLogicItem item = null;

            // kUnknown is the fallback for every steel-object type that no case in the first
            // switch names.
            LogicItemType type = LogicItemType.kUnknown;

            // determine logic item type based on bom item type:
            switch (bomItem.getType())
            {
                // The first switch only chooses the type. Objects are built in the second switch.
                case eSteelObjects.kArticle: type = LogicItemType.kArticle; break;
                case eSteelObjects.kBeam:
                case eSteelObjects.kBeamWithSawCuts:
                // The plain beam, the beam with saw cuts and the beam with holes all become kBeam,
                // so they share one row class.
                case eSteelObjects.kBeamWithHoles: type = LogicItemType.kBeam;
                    break;
                case eSteelObjects.kBentBeam: type = LogicItemType.kBeamBent;
                    break;
                case eSteelObjects.kCompoundBeam: type = LogicItemType.kBeamCompound;
                    break;
                case eSteelObjects.kBoltPattern: type = LogicItemType.kBoltShop;
                    break;
                case eSteelObjects.kBoltPatternOnSite: type = LogicItemType.kBoltSite;
                    break;
                case eSteelObjects.kAnchorPattern: type = LogicItemType.kAnchorShop;
                    break;
                case eSteelObjects.kAnchorPatternOnSite: type = LogicItemType.kAnchorSite;
                    break;
                case eSteelObjects.kConnectorPattern: type = LogicItemType.kConnectorPattern;
                    break;
                case eSteelObjects.kPlate: type = LogicItemType.kPlate;
                    break;
                case eSteelObjects.kGrating: type = LogicItemType.kGrating;
                    break;
                case eSteelObjects.kDetailDrawing: type = LogicItemType.kDetailDrawing;
                    break;
                case eSteelObjects.kDetail: type = LogicItemType.kDetail;
                    break;
                case eSteelObjects.kConcreteBeam: type = LogicItemType.kConcreteBeam;
                    break;
                case eSteelObjects.kConcreteBeamBent: type = LogicItemType.kConcreteBeamBent;
                    break;
                case eSteelObjects.kTimberBeam: type = LogicItemType.kTimberBeam;
                    break;
                case eSteelObjects.kWall: type = LogicItemType.kWall;
                    break;
                case eSteelObjects.kSlab: type = LogicItemType.kSlab;
                    break;
                case eSteelObjects.kFootingIsolated: type = LogicItemType.kFootingIsolated;
                    break;
                // Nuts, bolts, washers and anchors are individual bolt parts. Each is classified
                // by its shop flag and by whether it is an anchor, which gives four possible
                // types.
                case eSteelObjects.kNut:
                case eSteelObjects.kBolt:
                case eSteelObjects.kWasher:
                case eSteelObjects.kAnchor:
                    // distinguish between shop bolt and site bolt
                    if (((BomBoltItem)bomItem).ShopBolt)
                    {
                        // A shop anchor becomes kAnchorShop. A shop nut, bolt or washer becomes
                        // kBoltShop.
                        if (eSteelObjects.kAnchor == bomItem.getType())
                            type = LogicItemType.kAnchorShop;
                        else
                            type = LogicItemType.kBoltShop;
                    }
                    else
                    {
                        // For site parts the same split applies: anchors become kAnchorSite and
                        // the rest become kBoltSite.
                        if (eSteelObjects.kAnchor == bomItem.getType())
                            type = LogicItemType.kAnchorSite;
                        else
                            type = LogicItemType.kBoltSite;
                    }
                    break;
            }
            // Builds the subclass for the chosen type. Every case passes type so that getType
            // reports it.
            switch (type)
            {
                case LogicItemType.kArticle: item = new BomLogicItemArticle(type, bomItem); break;
                case LogicItemType.kBeam: item = new BomLogicItemBeam(type, bomItem); break;
                case LogicItemType.kBeamBent: item = new BomLogicItemBeamBent(type, bomItem); break;
                case LogicItemType.kBeamCompound: item = new BomLogicItemBeamCompound(type, bomItem); break;
                case LogicItemType.kBoltShop: item = new BomLogicItemBoltShop(type, bomItem); break;
                case LogicItemType.kBoltSite: item = new BomLogicItemBoltSite(type, bomItem); break;
                case LogicItemType.kAnchorShop: item = new BomLogicItemAnchorShop(type, bomItem); break;
                case LogicItemType.kAnchorSite: item = new BomLogicItemAnchorSite(type, bomItem); break;
                case LogicItemType.kConnectorPattern: item = new BomLogicItemConnectorPattern(type, bomItem); break;
                case LogicItemType.kPlate: item = new BomLogicItemPlate(type, bomItem); break;
                case LogicItemType.kDetailDrawing: item = new BomLogicItemDetailDrawing(type, bomItem); break;
                case LogicItemType.kDetail: item = new BomLogicItemDetail(type, bomItem); break;
                case LogicItemType.kGrating: item = new BomLogicItemGrating(type, bomItem); break;
                case LogicItemType.kConcreteBeam: item = new BomLogicItemConcreteBeam(type, bomItem); break;
                case LogicItemType.kConcreteBeamBent: item = new BomLogicItemConcreteBeamBent(type, bomItem); break;
                case LogicItemType.kTimberBeam: item = new BomLogicItemTimberBeam(type, bomItem); break;
                case LogicItemType.kWall: item = new BomLogicItemWall(type, bomItem); break;
                case LogicItemType.kSlab: item = new BomLogicItemSlab(type, bomItem); break;
                case LogicItemType.kFootingIsolated: item = new BomLogicItemFootingIsolated(type, bomItem); break;
                // kUnknown lands here, which makes unmapped steel objects come back as null.
                default: item = null; break;
            }
            return item;
        }

        /// <summary>
        /// Converts a list of BomItem objects and drops every item the factory cannot map. The
        /// result can therefore be shorter than the input.
        /// </summary>
        public static List<BomLogicItem> createLogicItems(ArrayList bomItems)
        {
            // The capacity is preset to the input count, which is the largest size the result can
            // reach.
            List<BomLogicItem> items = new List<BomLogicItem>(bomItems.Count);
            foreach (BomItem bomItem in bomItems)
            {
                BomLogicItem logicItem = createLogicItem(bomItem);
                // Null results for unmapped types are skipped.
                if (logicItem != null)
                    items.Add(logicItem);
            }
            return (items);
        }

        /// <summary>
        /// Converts an array one to one. Unmapped items stay as null entries so that each index
        /// still matches the input array.
        /// </summary>
        public static BomLogicItem[] createLogicItems(BomItem[] bomItems)
        {
            // The result has the same length as the input. An empty input gives an empty array.
            BomLogicItem[] items = new BomLogicItem[bomItems.Length];
            for (int i = 0; i < bomItems.Length; i++)
                items[i] = createLogicItem(bomItems[i]);
            return (items);
        }

        #endregion static methods

        /// <summary>
        /// Writes main-part and summary elements only for the normal template type. For the other
        /// template types it writes nothing.
        /// </summary>
        public void writeXml_TemplateSpecificData(ref XmlTextWriter writer)
        {
            // An early return for every template type except kNormal.
            if (!(BomModelExtractRepr.m_BomTemplateType == eTemplateType.kNormal))
            { return; }
            writer.WriteElementString("ISummary", m_myItem.Summary);
            // Integer division of the current quantity by the main-part count, so the result
            // truncates. For example, 12 / 4 gives "3", and 10 / 4 gives "2".
            String quantityInMP = (m_nQuantity / m_myItem.GetMainpartQuantity()).ToString();
            writer.WriteElementString("IQuantityInMP", quantityInMP);
            // The main-part elements are written only when the item has a main part. Otherwise the
            // block is skipped.
            if (m_myItem.MainPart != null)
            {
                writer.WriteElementString("IMNum", m_myItem.MainPart.Num);
                writer.WriteElementString("IMName", m_myItem.MainPart.BasePartName);
                writer.WriteElementString("IMAssembly", m_myItem.MainPart.AssemblyName);
                writer.WriteElementString("IMQuantity", m_myItem.MainPart.Quantity.ToString());
                writer.WriteElementString("IMUnitWeight", XmlConvert.ToString(m_myItem.MainPart.UnitWeight));
                writer.WriteElementString("IMUnitPaint", XmlConvert.ToString(m_myItem.MainPart.UnitPaint));
                writer.WriteElementString("IMTotalWeight", XmlConvert.ToString(m_myItem.MainPart.TotalWeight));
                writer.WriteElementString("IMTotalExactWeight", XmlConvert.ToString(m_myItem.MainPart.TotalExactWeight));
                writer.WriteElementString("IMTotalAmount", m_myItem.MainPart.TotalAmount.ToString());
                writer.WriteElementString("IMTotalPaint", XmlConvert.ToString(m_myItem.MainPart.TotalPaint));
                writer.WriteElementString("IMUnitAmount", m_myItem.MainPart.UnitAmount.ToString());
                writer.WriteElementString("IMX", XmlConvert.ToString(m_myItem.MainPart.xCollision));	// reference point
                writer.WriteElementString("IMY", XmlConvert.ToString(m_myItem.MainPart.yCollision));
                writer.WriteElementString("IMZ", XmlConvert.ToString(m_myItem.MainPart.zCollision));
                writer.WriteElementString("IMAttachedParts", m_myItem.MainPart.getAttachedPartsString());
            }
            // IGroup is the name that SteelObjectNames holds at the integer value of the item's
            // steel-object type.
            writer.WriteElementString("IGroup", BomDbAccess.SteelObjectNames[(int)(m_myItem.getType())]);
        }

        /// <summary>
        /// Fills m_myItem.strLexSort with one string per configured sort key, in the key order. It
        /// also sets the numeric or alphanumeric comparison mode for many of the keys. bUseSPSort
        /// chooses between the SPSorting and DSorting configurations that all items share.
        /// </summary>
        public void BuildLexSortingString(Boolean bUseSPSort)
        {
            // Every item writes into the same static sorting object, so the SortType values set
            // here apply to all items that are sorted afterwards.
            BomSorting sorting = null;
            if (bUseSPSort)
            {
                sorting = BomItem.SPSorting;
            }
            else
            {
                sorting = BomItem.DSorting;
            }
            // Allocates a fresh array on every call. Keys that match no case, or that skip by
            // breaking early, leave a null entry.
            m_myItem.strLexSort = new string[sorting.Sort.Count];

            // Finds the drawing whose fields feed the D... keys. A drawing item uses itself, and a
            // detail item uses its parent group's drawing.
            BomDetailDrawing detailDrawing = null;
            // Casting the item to BomDetailDrawing relies on its type being kDetailDrawing.
            if (m_myItem.m_nType == eSteelObjects.kDetailDrawing)
                detailDrawing = (BomDetailDrawing)m_myItem;
            else if (m_myItem.m_nType == eSteelObjects.kDetail && m_ParentGroup != null)
                detailDrawing = ((BomLogicGroupDetailDrawing)m_ParentGroup).DetailDrawing;

            // i indexes both Sort and SortType, so both lists must have at least Sort.Count
            // entries.
            for (int i = 0; i < sorting.Sort.Count; i++)
            {
                // The switch matches the key name exactly. A name without a case leaves the entry
                // null and the SortType unchanged.
                switch ((String)sorting.Sort[i])
                {
                    // Some cases set SortType and some leave it alone. Where it is left alone, the
                    // mode already in the configuration applies.
                    case "IClass":
                        m_myItem.strLexSort[i] = m_myItem.ItemClass;
                        sorting.SortType[i] = eSortType.kAlphaNumeric;
                        break;
                    // The joint name and the other plain text keys keep the configured comparison
                    // mode.
                    case "IJointName":
                        m_myItem.strLexSort[i] = m_myItem.JointName;
                        break;
                    case "IPNum":
                        m_myItem.strLexSort[i] = m_myItem.NumP;
                        sorting.SortType[i] = eSortType.kAlphaNumeric;
                        break;
                    case "IPreliminaryNum":
                        m_myItem.strLexSort[i] = m_myItem.getPreliminaryNumList();
                        sorting.SortType[i] = eSortType.kAlphaNumeric;
                        break;
                    case "INum":
                        m_myItem.strLexSort[i] = m_myItem.Num;
                        sorting.SortType[i] = eSortType.kAlphaNumeric;
                        break;
                    case "IMainPartNum":
                        m_myItem.strLexSort[i] = m_myItem.MainPartNum;
                        sorting.SortType[i] = eSortType.kAlphaNumeric;
                        break;
                    // Numeric keys are stored as ToString() text and marked kNumericOnly so they
                    // compare by value and not character by character.
                    case "IWeight":
                        m_myItem.strLexSort[i] = m_dfWeight.ToString();
                        sorting.SortType[i] = eSortType.kNumericOnly;
                        break;
                    case "IExactWeight":
                        m_myItem.strLexSort[i] = m_dfExactWeight.ToString();
                        sorting.SortType[i] = eSortType.kNumericOnly;
                        break;
                    case "IDensity":
                        m_myItem.strLexSort[i] = m_density.ToString();
                        sorting.SortType[i] = eSortType.kNumericOnly;
                        break;
                    case "IQuantity":
                        m_myItem.strLexSort[i] = m_nQuantity.ToString();
                        sorting.SortType[i] = eSortType.kNumericOnly;
                        break;
                    case "IIsMP":
                        m_myItem.strLexSort[i] = (m_myItem.IsMainPart ? "1" : "0");
                        sorting.SortType[i] = eSortType.kNumericOnly;
                        break;
                    case "IDiameter":
                        // Only bolt items have a diameter. For other items the entry stays null
                        // and SortType is left as it was.
                        if (!m_myItem.IsBolt)
                            break;
                        m_myItem.strLexSort[i] = ((BomBoltItem)m_myItem).Diameter.ToString();
                        sorting.SortType[i] = eSortType.kNumericOnly;
                        break;
                    case "IName":
                        m_myItem.strLexSort[i] = m_myItem.Name;
                        break;
                    // Bolts sort by bolt length and everything else by item length, both compared
                    // numerically.
                    case "ILength":
                        if (m_myItem.IsBolt)
                            m_myItem.strLexSort[i] = ((BomBoltItem)m_myItem).BoltLength.ToString();
                        else
                            m_myItem.strLexSort[i] = m_myItem.Length.ToString();
                        sorting.SortType[i] = eSortType.kNumericOnly;
                        break;
                    case "ISysLength":
                        m_myItem.strLexSort[i] = m_myItem.getSysLength().ToString();
                        sorting.SortType[i] = eSortType.kNumericOnly;
                        break;
                    case "IMaterial":
                        m_myItem.strLexSort[i] = m_myItem.MaterialName;
                        break;
                    case "ICoating":
                        m_myItem.strLexSort[i] = m_myItem.CoatingName;
                        break;
                    case "IDenotation":
                        m_myItem.strLexSort[i] = m_myItem.Denotation;
                        break;
                    case "IGlobalWeight":
                        m_myItem.strLexSort[i] = m_dfGroupWeight.ToString();
                        sorting.SortType[i] = eSortType.kNumericOnly;
                        break;
                    case "IGlobalExactWeight":
                        m_myItem.strLexSort[i] = m_dfGroupExactWeight.ToString();
                        sorting.SortType[i] = eSortType.kNumericOnly;
                        break;
                    // The "../" form of each drawing key is handled exactly like the plain form.
                    // Each one is skipped when no drawing was found above.
                    case "DDrawingName":
                    case "../DDrawingName":
                        if (detailDrawing == null)
                            break;
                        m_myItem.strLexSort[i] = detailDrawing.FileName;
                        break;
                    case "DDrawingPath":
                    case "../DDrawingPath":
                        if (detailDrawing == null)
                            break;
                        m_myItem.strLexSort[i] = detailDrawing.FileLocation;
                        break;
                    case "DDrawingType":
                    case "../DDrawingType":
                        if (detailDrawing == null)
                            break;
                        m_myItem.strLexSort[i] = detailDrawing.DrawingTypeName;
                        break;
                    case "DDrawingNumber":
                    case "../DDrawingNumber":
                        if (detailDrawing == null)
                            break;
                        m_myItem.strLexSort[i] = detailDrawing.DrawingNumber;
                        sorting.SortType[i] = eSortType.kAlphaNumeric;
                        break;
                    case "DPrototypeName":
                    case "../DPrototypeName":
                        if (detailDrawing == null)
                            break;
                        m_myItem.strLexSort[i] = detailDrawing.PrototypeName;
                        break;
                    case "DDrawingDate":
                    case "../DDrawingDate":
                        if (detailDrawing == null)
                            break;
                        m_myItem.strLexSort[i] = detailDrawing.FileDate;
                        sorting.SortType[i] = eSortType.kAlphaNumeric;
                        break;
                    case "DDrawingUpdateStatus":
                    case "../DDrawingUpdateStatus":
                        if (detailDrawing == null)
                            break;
                        m_myItem.strLexSort[i] = detailDrawing.UpdateStatus;
                        break;
                    case "DRevisionMark":
                    case "../DRevisionMark":
                        if (detailDrawing == null)
                            break;
                        m_myItem.strLexSort[i] = detailDrawing.RevisionMark;
                        break;
                    case "DRevisionDate":
                    case "../DRevisionDate":
                        if (detailDrawing == null)
                            break;
                        m_myItem.strLexSort[i] = detailDrawing.RevisionDate;
                        sorting.SortType[i] = eSortType.kAlphaNumeric;
                        break;
                    case "DRevisionAuthor":
                    case "../DRevisionAuthor":
                        if (detailDrawing == null)
                            break;
                        m_myItem.strLexSort[i] = detailDrawing.RevisionAuthor;
                        break;
                    case "DRevisionDescription":
                    case "../DRevisionDescription":
                        if (detailDrawing == null)
                            break;
                        m_myItem.strLexSort[i] = detailDrawing.RevisionDescription;
                        break;
                    case "DDrawingIssueDate":
                    case "../DDrawingIssueDate":
                        if (detailDrawing == null)
                            break;
                        m_myItem.strLexSort[i] = detailDrawing.IssueDate;
                        break;
                    case "DDrawingApprovalStatus":
                    case "../DDrawingApprovalStatus":
                        if (detailDrawing == null)
                            break;
                        m_myItem.strLexSort[i] = detailDrawing.ApprovalStatus;
                        break;
                    case "DDrawingApprovalComment":
                    case "../DDrawingApprovalComment":
                        if (detailDrawing == null)
                            break;
                        m_myItem.strLexSort[i] = detailDrawing.ApprovalComment;
                        break;
                    case "DDetailedObject":
                    case "../DDetailedObject":
                        {
                            // The detailed-object keys apply only to kDetail items, which can be
                            // cast to BomDetailObject.
                            if (m_myItem.m_nType != eSteelObjects.kDetail)
                                break;
                            BomDetailObject detailObject = (BomDetailObject)m_myItem;
                            // Uses the single-part number when it is present and falls back to the
                            // main-part number.
                            string objectNum = detailObject.ObjectSPNum != null ? detailObject.ObjectSPNum : detailObject.ObjectMPNum;
                            m_myItem.strLexSort[i] = objectNum;
                            sorting.SortType[i] = eSortType.kAlphaNumeric;
                        }
                        break;
                    case "DDetailChangedOn":
                    case "../DDetailChangedOn":
                        {
                            if (m_myItem.m_nType != eSteelObjects.kDetail)
                                break;
                            BomDetailObject detailObject = (BomDetailObject)m_myItem;
                            m_myItem.strLexSort[i] = detailObject.ChangedOn;
                        }
                        break;
                    case "DDetailedObjectType":
                    case "../DDetailedObjectType":
                        {
                            if (m_myItem.m_nType != eSteelObjects.kDetail)
                                break;
                            BomDetailObject detailObject = (BomDetailObject)m_myItem;
                            m_myItem.strLexSort[i] = detailObject.DrawingTypeName;
                        }
                        break;
                    case "DDetailTitle":
                    case "../DDetailTitle":
                        {
                            if (m_myItem.m_nType != eSteelObjects.kDetail)
                                break;
                            BomDetailObject detailObject = (BomDetailObject)m_myItem;
                            m_myItem.strLexSort[i] = detailObject.Title;
                        }
                        break;
                    case "DDetailScale":
                    case "../DDetailScale":
                        {
                            if (m_myItem.m_nType != eSteelObjects.kDetail)
                                break;
                            BomDetailObject detailObject = (BomDetailObject)m_myItem;
                            m_myItem.strLexSort[i] = detailObject.DetailScale;
                        }
                        break;
                    case "IExternal1":
                        m_myItem.strLexSort[i] = m_myItem.External[0];
                        break;
                    case "IExternal2":
                        m_myItem.strLexSort[i] = m_myItem.External[1];
                        break;
                    case "IExternal3":
                        m_myItem.strLexSort[i] = m_myItem.External[2];
                        break;
                    case "IExternal4":
                        m_myItem.strLexSort[i] = m_myItem.External[3];
                        break;
                    case "IUserAttr1":
                        m_myItem.strLexSort[i] = m_myItem.getUserAttrList(1);
                        break;
                    case "IUserAttr2":
                        m_myItem.strLexSort[i] = m_myItem.getUserAttrList(2);
                        break;
                    case "IUserAttr3":
                        m_myItem.strLexSort[i] = m_myItem.getUserAttrList(3);
                        break;
                    case "IUserAttr4":
                        m_myItem.strLexSort[i] = m_myItem.getUserAttrList(4);
                        break;
                    case "IUserAttr5":
                        m_myItem.strLexSort[i] = m_myItem.getUserAttrList(5);
                        break;
                    case "IUserAttr6":
                        m_myItem.strLexSort[i] = m_myItem.getUserAttrList(6);
                        break;
                    case "IUserAttr7":
                        m_myItem.strLexSort[i] = m_myItem.getUserAttrList(7);
                        break;
                    case "IUserAttr8":
                        m_myItem.strLexSort[i] = m_myItem.getUserAttrList(8);
                        break;
                    case "IUserAttr9":
                        m_myItem.strLexSort[i] = m_myItem.getUserAttrList(9);
                        break;
                    case "IUserAttr10":
                        m_myItem.strLexSort[i] = m_myItem.getUserAttrList(10);
                        break;

                    // The standard comes from the bolt cast for bolt and anchor patterns and from
                    // the connector cast for connector patterns. Every other type gets an empty
                    // string, not null.
                    case "IStandard":
                        if (m_myItem.m_nType == eSteelObjects.kBoltPattern || m_myItem.m_nType == eSteelObjects.kBoltPatternOnSite || m_myItem.m_nType == eSteelObjects.kAnchorPattern || m_myItem.m_nType == eSteelObjects.kAnchorPatternOnSite)
                            m_myItem.strLexSort[i] = ((BomBoltItem)m_myItem).Standard;
                        else if (m_myItem.m_nType == eSteelObjects.kConnectorPattern)
                            m_myItem.strLexSort[i] = ((BomConnectorPatternItem)m_myItem).Standard;
                        else
                            m_myItem.strLexSort[i] = "";
                        break;
                    // Uses the same type split as IStandard, but for the bolt name.
                    case "IScrewName":
                        if (m_myItem.m_nType == eSteelObjects.kBoltPattern || m_myItem.m_nType == eSteelObjects.kBoltPatternOnSite || m_myItem.m_nType == eSteelObjects.kAnchorPattern || m_myItem.m_nType == eSteelObjects.kAnchorPatternOnSite)
                            m_myItem.strLexSort[i] = ((BomBoltItem)m_myItem).NameBolt;
                        else if (m_myItem.m_nType == eSteelObjects.kConnectorPattern)
                            m_myItem.strLexSort[i] = ((BomConnectorPatternItem)m_myItem).NameBolt;
                        else
                            m_myItem.strLexSort[i] = "";
                        break;

                    case "ISummary":
                        m_myItem.strLexSort[i] = m_myItem.Summary;
                        break;
                    case "IQuantityInMP":
                        // The same truncating division as IQuantityInMP in
                        // writeXml_TemplateSpecificData. For example, 12 / 4 gives "3".
                        String quantityInMP = (m_nQuantity / m_myItem.GetMainpartQuantity()).ToString();
                        m_myItem.strLexSort[i] = quantityInMP;
                        sorting.SortType[i] = eSortType.kNumericOnly;
                        break;
                    case "MNum":     // two attribute names for main part number exist -> check both because of backward compatibility
                    case "IMNum":
                        // Every main-part key leaves its entry null when the item has no main
                        // part.
                        if (m_myItem.MainPart == null)
                            break;
                        m_myItem.strLexSort[i] = m_myItem.MainPart.Num;
                        sorting.SortType[i] = eSortType.kAlphaNumeric;
                        break;
                    case "IMName":
                        if (m_myItem.MainPart == null)
                            break;
                        m_myItem.strLexSort[i] = m_myItem.MainPart.BasePartName;
                        break;
                    case "IMAssembly":
                        if (m_myItem.MainPart == null)
                            break;
                        m_myItem.strLexSort[i] = m_myItem.MainPart.AssemblyName;
                        break;
                    case "IMQuantity":
                        if (m_myItem.MainPart == null)
                            break;
                        m_myItem.strLexSort[i] = m_myItem.MainPart.Quantity.ToString();
                        sorting.SortType[i] = eSortType.kNumericOnly;
                        break;
                    case "IMUnitWeight":
                        if (m_myItem.MainPart == null)
                            break;
                        m_myItem.strLexSort[i] = m_myItem.MainPart.UnitWeight.ToString();
                        sorting.SortType[i] = eSortType.kNumericOnly;
                        break;
                    case "IMUnitPaint":
                        if (m_myItem.MainPart == null)
                            break;
                        m_myItem.strLexSort[i] = m_myItem.MainPart.UnitPaint.ToString();
                        sorting.SortType[i] = eSortType.kNumericOnly;
                        break;
                    case "IMTotalWeight":
                        if (m_myItem.MainPart == null)
                            break;
                        m_myItem.strLexSort[i] = m_myItem.MainPart.TotalWeight.ToString();
                        sorting.SortType[i] = eSortType.kNumericOnly;
                        break;
                    case "IMTotalExactWeight":
                        if (m_myItem.MainPart == null)
                            break;
                        m_myItem.strLexSort[i] = m_myItem.MainPart.TotalExactWeight.ToString();
                        sorting.SortType[i] = eSortType.kNumericOnly;
                        break;
                    case "IMTotalAmount":
                        if (m_myItem.MainPart == null)
                            break;
                        m_myItem.strLexSort[i] = m_myItem.MainPart.TotalAmount.ToString();
                        sorting.SortType[i] = eSortType.kNumericOnly;
                        break;
                    case "IMTotalPaint":
                        if (m_myItem.MainPart == null)
                            break;
                        m_myItem.strLexSort[i] = m_myItem.MainPart.TotalPaint.ToString();
                        sorting.SortType[i] = eSortType.kNumericOnly;
                        break;
                    case "IMUnitAmount":
                        if (m_myItem.MainPart == null)
                            break;
                        m_myItem.strLexSort[i] = m_myItem.MainPart.UnitAmount.ToString();
                        sorting.SortType[i] = eSortType.kNumericOnly;
                        break;
                    // "MX", "MY" and "MZ" are handled like their "IM" forms and use the main
                    // part's collision coordinates.
                    case "MX":
                    case "IMX":
                        if (m_myItem.MainPart == null)
                            break;
                        m_myItem.strLexSort[i] = m_myItem.MainPart.xCollision.ToString();
                        sorting.SortType[i] = eSortType.kNumericOnly;
                        break;
                    case "MY":
                    case "IMY":
                        if (m_myItem.MainPart == null)
                            break;
                        m_myItem.strLexSort[i] = m_myItem.MainPart.yCollision.ToString();
                        sorting.SortType[i] = eSortType.kNumericOnly;
                        break;
                    case "MZ":
                    case "IMZ":
                        if (m_myItem.MainPart == null)
                            break;
                        m_myItem.strLexSort[i] = m_myItem.MainPart.zCollision.ToString();
                        sorting.SortType[i] = eSortType.kNumericOnly;
                        break;
                    // Plates, gratings, walls, slabs and isolated footings are all read through
                    // the BomPlateItem cast. Every other type sorts as "0".
                    case "IThick":
                        if (m_myItem.m_nType == eSteelObjects.kPlate || m_myItem.m_nType == eSteelObjects.kGrating || m_myItem.m_nType == eSteelObjects.kWall || m_myItem.m_nType == eSteelObjects.kSlab || m_myItem.m_nType == eSteelObjects.kFootingIsolated)
                        {
                            m_myItem.strLexSort[i] = ((BomPlateItem)m_myItem).Thickness.ToString();
                        }
                        else
                            m_myItem.strLexSort[i] = "0";
                        sorting.SortType[i] = eSortType.kNumericOnly;
                        break;
                    case "IWidth":
                        if (m_myItem.m_nType == eSteelObjects.kPlate || m_myItem.m_nType == eSteelObjects.kGrating || m_myItem.m_nType == eSteelObjects.kWall || m_myItem.m_nType == eSteelObjects.kSlab || m_myItem.m_nType == eSteelObjects.kFootingIsolated)
                            m_myItem.strLexSort[i] = ((BomPlateItem)m_myItem).Width.ToString();
                        else
                            m_myItem.strLexSort[i] = "0";
                        sorting.SortType[i] = eSortType.kNumericOnly;
                        break;
                    case "IGlobalPaint":
                        m_myItem.strLexSort[i] = m_dfGroupPaint.ToString();
                        sorting.SortType[i] = eSortType.kNumericOnly;
                        break;
                    case "IPaint":
                        m_myItem.strLexSort[i] = m_dfPaint.ToString();
                        sorting.SortType[i] = eSortType.kNumericOnly;
                        break;
                    // Only items whose type is exactly kBeam provide a saw length. The beam
                    // variants with saw cuts or holes are skipped.
                    case "ISawLength":
                        if (m_myItem.m_nType != eSteelObjects.kBeam)
                            break;
                        m_myItem.strLexSort[i] = ((BomBeamItem)m_myItem).SawLength.ToString();
                        sorting.SortType[i] = eSortType.kNumericOnly;
                        break;
                    // Only site bolt patterns give the connected main parts, which are compared
                    // alphanumerically.
                    case "IMNumConnOnSite":
                        if (m_myItem.m_nType != eSteelObjects.kBoltPatternOnSite)
                            break;
                        m_myItem.strLexSort[i] = ((BomBoltItem)m_myItem).ConnectedMainparts.ToString();
                        sorting.SortType[i] = eSortType.kAlphaNumeric;
                        break;
                    // A composite key of the main-part id and the item id. For example, main part
                    // 17 and item 42 give "17_42".
                    case "SortId":
                        m_myItem.strLexSort[i] = m_myItem.MainPartId + "_" + m_myItem.Id;
                        break;
                    case "IFabricationStation":
                        m_myItem.strLexSort[i] = m_myItem.FabricationStation;
                        break;
                    case "ISupplier":
                        m_myItem.strLexSort[i] = m_myItem.Supplier;
                        break;
                    case "IPONumber":
                        m_myItem.strLexSort[i] = m_myItem.PONumber;
                        break;
                    case "IRequisitionNumber":
                        m_myItem.strLexSort[i] = m_myItem.RequisitionNumber;
                        break;
                    case "IHeatNumber":
                        m_myItem.strLexSort[i] = m_myItem.HeatNumber;
                        break;
                    case "IObjectTopLevel":
                        m_myItem.strLexSort[i] = m_myItem.ObjectTopLevel.ToString();
                        sorting.SortType[i] = eSortType.kNumericOnly;
                        break;
                    case "IObjectBottomLevel":
                        m_myItem.strLexSort[i] = m_myItem.ObjectBottomLevel.ToString();
                        sorting.SortType[i] = eSortType.kNumericOnly;
                        break;
                }
            }

            // Stores the sorting configuration, with any SortType changes, back into the same
            // static slot it was read from.
            if (bUseSPSort)
            {
                BomItem.SPSorting = sorting;
            }
            else
            {
                BomItem.DSorting = sorting;
            }
        }

        /// <summary>
        /// True only when the parent group is a main-part group whose main part is immaterial. A
        /// null or non-main-part parent gives false, because the "is" check fails first.
        /// </summary>
        public Boolean isFromImmaterialMainpart()
        {
            return m_ParentGroup is BomLogicGroupMp && ((BomLogicGroupMp)m_ParentGroup).MainPart.IsImmaterial == true;
        }
    }
}
