/*
 * Quantity-scaling and grouping variants of BomLogicGroup for the all-category layouts. Four of
 * the classes multiply each child item's quantities by its main part quantity after the base
 * calculation. BomLogicGroupAllCategoryGlobal changes which item numbers decide whether two items
 * count as equal. BomLogicGroupAllCategoryWithSummary distributes its items into Dstv beam, plate
 * and grating subgroups keyed by each item's Summary string, and writes its leftover items and
 * each subgroup inside separate "Summary" elements. The Dstv subgroups write their attributes
 * straight into that element, and the beam, plate and grating subclasses append length or area
 * totals.
 */
using System.Xml;


namespace Autodesk.AdvanceSteel.AstBomReport
{
    /// <summary>
    /// Group whose items report quantities scaled by their main part quantity; ordering and XML
    /// output are inherited unchanged.
    /// </summary>
    public class BomLogicGroupAllCategory : BomLogicGroup
    {

	public BomLogicGroupAllCategory(LogicGroupType nType)
	: base(nType) { }

          /// <summary>
          /// Runs the base calculation first so the scaling below works on its results; each call
          /// multiplies again, so running it twice would apply the main part factor twice.
          /// </summary>
          public override void calculateQuantitiesForItems()
          {
              base.calculateQuantitiesForItems();
              for (int i = 0; i < childItems.Count; i++)
              {
                  // there are two quntities in BomLogicItem, pure explicit quantity
                  // multiplied with main part quantity => m_nExplicitQuantity
                  // and quite simliar, but this is needed for sorting the item into the
                  // correct group => m_nQuantity
                  BomLogicItem item = (BomLogicItem)childItems[i];
                  // Example: explicit quantity 2 and main part quantity 5 give 10; both counters
                  // are scaled so the sorting quantity stays in step with the reported one.
                  item.m_nExplicitQuantity *= item.m_nMainPartQuantity;
                  item.m_nQuantity *= item.m_nMainPartQuantity; 
                  item.getItem().m_bQuantityIsUsedAsSPQuantInModel = true;
              }
          } 

    };

    /// <summary>
    /// Same quantity scaling as BomLogicGroupAllCategory, kept as a separate type for bolt groups;
    /// it derives from BomLogicGroup directly, so changes to one class do not reach the other.
    /// </summary>
    public class BomLogicGroupAllCategoryBolts : BomLogicGroup
    {

	public BomLogicGroupAllCategoryBolts(LogicGroupType nType)
	: base(nType) { }

        public override void calculateQuantitiesForItems()
        {
            base.calculateQuantitiesForItems();
            for (int i = 0; i < childItems.Count; i++)
            {
                // there are two quntities in BomLogicItem, pure explicit quantity
                // multiplied with main part quantity => m_nExplicitQuantity
                // and quite simliar, but this is needed for sorting the item into the
                // correct group => m_nQuantity
                BomLogicItem item = (BomLogicItem)childItems[i];
                item.m_nExplicitQuantity *= item.m_nMainPartQuantity;
                item.m_nQuantity *= item.m_nMainPartQuantity;
                item.getItem().m_bQuantityIsUsedAsSPQuantInModel = true;
            }
        }

    };

    /// <summary>
    /// All-category group that inherits the quantity scaling and lets callers choose which position
    /// numbers decide whether two items are identical.
    /// </summary>
    public class BomLogicGroupAllCategoryGlobal : BomLogicGroupAllCategory
    {
        /// <summary>
        /// Both flags start true, so by default items must share both main part number and single
        /// part number to be treated as equal.
        /// </summary>
        private bool m_bGroupByMainPartNumber;
        private bool m_bGroupBySinglePartNumber;
        public BomLogicGroupAllCategoryGlobal(LogicGroupType nType)
	: base(nType) 
        {
            m_bGroupByMainPartNumber = true;
            m_bGroupBySinglePartNumber = true;
        }

        /// <summary>
        /// Primary equality key: the main part number when grouping by main part, otherwise NumP.
        /// </summary>
        public override string getPositionNumberToTestIfEqual(BomLogicItem item)
        {
            if (m_bGroupByMainPartNumber)
            {
            	return item.m_myItem.MainPartNum;
            }
            else
            {
	            return item.m_myItem.NumP;            	
            }
        }

        /// <summary>
        /// Secondary key: with the flag set, the single part number is compared as well; with it
        /// cleared, posNum is empty and the false return says there is no extra key.
        /// </summary>
        public override bool getAdditionalPositionNumberToTestIfEqual(  BomLogicItem item
                                                                      , out string posNum)
        {
            if (m_bGroupBySinglePartNumber)
            {
                posNum = item.m_myItem.Num;

            }
            else
            {
                posNum = "";
            }
            return m_bGroupBySinglePartNumber;
        }

        public bool GroupByMainPartNumber
        {
            get
            {
                return m_bGroupByMainPartNumber;
            }
            set
            {
                m_bGroupByMainPartNumber = value;
            }
        }
        public bool GroupBySinglePartNumber
        {
            get
            {
                return m_bGroupBySinglePartNumber;
            }
            set
            {
                m_bGroupBySinglePartNumber = value;
            }
        }
    };

    /// <summary>
    /// Top-level summary group: it scales item quantities like the other all-category groups, then
    /// moves its items into one subgroup per Summary value.
    /// </summary>
    public class BomLogicGroupAllCategoryWithSummary : BomLogicGroup
    {

	public BomLogicGroupAllCategoryWithSummary(LogicGroupType nType)
	: base(nType) { }
        
          public override void calculateQuantitiesForItems()
          {
              base.calculateQuantitiesForItems();
              for (int i = 0; i < childItems.Count; i++)
              {
                  // there are two quntities in BomLogicItem, pure explicit quantity
                  // multiplied with main part quantity => m_nExplicitQuantity
                  // and quite simliar, but this is needed for sorting the item into the
                  // correct group => m_nQuantity
                  BomLogicItem item = (BomLogicItem)childItems[i];
                  item.m_nExplicitQuantity *= item.m_nMainPartQuantity;
                  item.m_nQuantity *= item.m_nMainPartQuantity;
                  item.getItem().m_bQuantityIsUsedAsSPQuantInModel = true;
              }
        }

        /// <summary>
        /// Repeatedly takes the first remaining item and either appends it to the subgroup whose
        /// first item has the same Summary or opens a new subgroup for it. Example: beam S1, plate
        /// S2, beam S1 end as two subgroups, S1 with two items and S2 with one.
        /// </summary>
        public override void createSubGroups()
        {
            while (childItems.Count > 0)
            {
                bool bFound = false;
                BomLogicItem item = (BomLogicItem)childItems[0];
                // Existing subgroups are searched before the item type is looked at, so an item of
                // any type joins a subgroup whose Summary matches.
                for (int j = 0; j < childGroups.Count; j++)
                {
                    BomLogicGroup group = (BomLogicGroup)childGroups[j];
                    if ( (group.childItems.Count>0)
                         && ((BomLogicItem)group.childItems[0]).m_myItem.Summary
                           == item.m_myItem.Summary)
                    {
                        bFound = true;
                        group.AddItem(item);
                        // Sets the subgroup's XML name to the shared Summary; the Dstv subgroups
                        // later write it as MName, SSummary, MGroup and MTOC.
                        group.setNameForXml(item.m_myItem.Summary);
                        group.setNameForClass(m_strClassName);
                        // Removing index 0 advances the while loop to the next item.
                        childItems.RemoveAt(0);
                        break;
                    }
                }
                if (!bFound)
                {
                    BomLogicGroup group = null;
                    // The four beam kinds share one beam subgroup type; plates and gratings each
                    // get their own.
                    if (item.getType() == LogicItemType.kBeam
                        || item.getType() == LogicItemType.kBeamBent
                        || item.getType() == LogicItemType.kBeamCompound
                        || item.getType() == LogicItemType.kTimberBeam)
                    {
                        group = createGroup(LogicGroupType.kCategAllWithSummaryDstvBeam);
                    }
                    else if (item.getType() == LogicItemType.kPlate)
                    {
                        group = createGroup(LogicGroupType.kCategAllWithSummaryDstvPlate);
                    }
                    else if (item.getType() == LogicItemType.kGrating)
                    {
                        group = createGroup(LogicGroupType.kCategAllWithSummaryDstvGrating);
                    }
                    else
                    {
                        // An item of any other type ends the distribution: it and every item after
                        // it stay in childItems and are written by writeXml under this group's own
                        // Summary element.
                        break;
                    }

                    if (group != null)
                    {
                        group.AddItem(item);
                        group.setNameForXml(item.m_myItem.Summary);
                        group.setNameForClass(m_strClassName);
                        childItems.RemoveAt(0);
                        AddSubGroup(group);
                    }
                }
            }

            // Once distribution is finished, each subgroup merges its identical items.
            for (int i = 0; i < childGroups.Count; i++)
            {
                ((BomLogicGroup)childGroups[i]).groupIdenticalChildren();
            }

        }

        /// <summary>
        /// Writes this group's class name into every name field; MUnitPaint is left out when the
        /// unit paint value is zero or negative.
        /// </summary>
        public override void writeGroupAttributes(  ref XmlTextWriter writer
                                                  , ref LogicSummaryInfo ParentInfo)
        {
            writer.WriteElementString("MName", m_strClassName);
            writer.WriteElementString("MNote", "");
            writer.WriteElementString("SSummary", m_strClassName);
            writer.WriteElementString("MGroup", m_strClassName);
            writer.WriteElementString("MClass", m_strClassName);
            writer.WriteElementString("MTOC", m_strClassName);
            writer.WriteElementString("MUnitWeight", XmlConvert.ToString(m_dfUnitWeight));
            writer.WriteElementString("MUnitExactWeight", XmlConvert.ToString(m_dfUnitExactWeight));
            if (m_dfUnitPaint > 0)
            {
                writer.WriteElementString("MUnitPaint", XmlConvert.ToString(m_dfUnitPaint));
            }
            writer.WriteElementString("MTotalWeight", XmlConvert.ToString(m_dfTotalWeight));
            writer.WriteElementString("MTotalExactWeight", XmlConvert.ToString(m_dfTotalExactWeight));
            writer.WriteElementString("MTotalPaint", XmlConvert.ToString(m_dfTotalPaint));
            writer.WriteElementString("MUnitAmount", m_nUnitAmount.ToString());
            writer.WriteElementString("MTotalAmount", m_nTotalAmount.ToString());
        
        }

        public override void writeXml(  ref XmlTextWriter writer
                                      , ref LogicSummaryInfo ParentInfo)
        {
            // A group with neither items nor subgroups writes nothing, not even its start element.
            if ((this.childGroups.Count == 0) && (this.childItems.Count == 0))
            {
                return;
            }
            writer.WriteStartElement(m_strNameForXml);
            if (childItems.Count > 0)
            {
                // Leftover items share one Summary element that carries this group's attributes;
                // items flagged bHideFromOutput are skipped.
                writer.WriteStartElement("Summary");
                writeGroupAttributes(ref writer, ref ParentInfo);
                for (int i = 0; i < childItems.Count; i++)
                {
                    BomLogicItem item = (BomLogicItem)childItems[i];
                    if (!item.m_myItem.bHideFromOutput)
                    {
                    writer.WriteStartElement("item");
                    item.writeXml(ref writer, ref ParentInfo);
                    writer.WriteEndElement();
                    }
                }
                writer.WriteEndElement();
            }
            for (int i = 0; i < childGroups.Count; i++)
            {
                // Each subgroup gets its own Summary element, into which it writes its attributes
                // and items directly.
                writer.WriteStartElement("Summary");
                ((BomLogicGroup)childGroups[i]).writeXml(ref writer, ref ParentInfo);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        
        }
    };

    /// <summary>
    /// Subgroup created by BomLogicGroupAllCategoryWithSummary for one Summary value; it scales
    /// quantities like the other all-category groups and writes no element of its own.
    /// </summary>
    public class BomLogicGroupAllCategoryWithSummaryDstv : BomLogicGroup
    {

	public BomLogicGroupAllCategoryWithSummaryDstv(LogicGroupType nType)
	: base(nType) { }

        public override void calculateQuantitiesForItems()
        {
            base.calculateQuantitiesForItems();
            for (int i = 0; i < childItems.Count; i++)
            {
                // there are two quntities in BomLogicItem, pure explicit quantity
                // multiplied with main part quantity => m_nExplicitQuantity
                // and quite simliar, but this is needed for sorting the item into the
                // correct group => m_nQuantity
                BomLogicItem item = (BomLogicItem)childItems[i];
                item.m_nExplicitQuantity *= item.m_nMainPartQuantity;
                item.m_nQuantity *= item.m_nMainPartQuantity;
                item.getItem().m_bQuantityIsUsedAsSPQuantInModel = true;
            }
        }

        public override void writeGroupAttributes(  ref XmlTextWriter writer
                                                  , ref LogicSummaryInfo ParentInfo)
        {
            // Name fields use the XML name, which createSubGroups sets to the Summary; only MClass
            // carries the class name, and MUnitPaint is always written, unlike in the parent
            // summary group.
            writer.WriteElementString("MName", m_strNameForXml);
            writer.WriteElementString("MNote", "");
            writer.WriteElementString("SSummary", m_strNameForXml);
            writer.WriteElementString("MGroup", m_strNameForXml);
            writer.WriteElementString("MClass", m_strClassName);
            writer.WriteElementString("MTOC", m_strNameForXml);
            writer.WriteElementString("MUnitWeight", XmlConvert.ToString(m_dfUnitWeight));
            writer.WriteElementString("MUnitExactWeight", XmlConvert.ToString(m_dfUnitExactWeight));
            writer.WriteElementString("MUnitPaint", XmlConvert.ToString(m_dfUnitPaint));
            writer.WriteElementString("MTotalWeight", XmlConvert.ToString(m_dfTotalWeight));
            writer.WriteElementString("MTotalExactWeight", XmlConvert.ToString(m_dfTotalExactWeight));
            writer.WriteElementString("MTotalPaint", XmlConvert.ToString(m_dfTotalPaint));
            writer.WriteElementString("MUnitAmount", m_nUnitAmount.ToString());
            writer.WriteElementString("MTotalAmount", m_nTotalAmount.ToString());
        
        }

        public override void writeXml(  ref XmlTextWriter writer
                                      , ref LogicSummaryInfo ParentInfo)
        {
            if ((this.childGroups.Count == 0) && (this.childItems.Count == 0))
            {
                return;
            }
            // The attributes go straight into the element opened by the caller, so this group must
            // be written inside a parent element such as the Summary element of its parent group.
            writeGroupAttributes(ref writer, ref ParentInfo);
            for (int i = 0; i < childItems.Count; i++)
            {
                BomLogicItem item = (BomLogicItem)childItems[i];
                if (!item.m_myItem.bHideFromOutput)
                {
                writer.WriteStartElement("item");
                item.writeXml(ref writer, ref ParentInfo);
                writer.WriteEndElement();
                }
            }
            for (int i = 0; i < childGroups.Count; i++)
            {
                ((BomLogicGroup)childGroups[i]).writeXml(ref writer, ref ParentInfo);
            }
        
        }
    };

    /// <summary>
    /// Beam subgroup that adds the summed length and saw length after the common attributes.
    /// </summary>
    public class BomLogicGroupAllCategoryWithSummaryDstvBeam : BomLogicGroupAllCategoryWithSummaryDstv
    {

	public BomLogicGroupAllCategoryWithSummaryDstvBeam(LogicGroupType nType)
	: base(nType) { }

        public override void writeGroupAttributes(  ref XmlTextWriter writer
                                                  , ref LogicSummaryInfo ParentInfo)
        {
            base.writeGroupAttributes(ref writer, ref ParentInfo);
            writer.WriteElementString("SLength", XmlConvert.ToString(this.m_SLength));
            writer.WriteElementString("SSawLength", XmlConvert.ToString(this.m_SSawLength));
        }

    };

    /// <summary>
    /// Grating subgroup that adds the summed area after the common attributes.
    /// </summary>
    public class BomLogicGroupAllCategoryWithSummaryDstvGrating : BomLogicGroupAllCategoryWithSummaryDstv
    {

	public BomLogicGroupAllCategoryWithSummaryDstvGrating(LogicGroupType nType)
	: base(nType) { }

        public override void writeGroupAttributes(  ref XmlTextWriter writer
                                                  , ref LogicSummaryInfo ParentInfo)
        {
            base.writeGroupAttributes(ref writer, ref ParentInfo);
            writer.WriteElementString("SArea", XmlConvert.ToString(this.m_SArea));
        }
    };

    /// <summary>
    /// Plate subgroup that writes the same extra area field as the grating subgroup.
    /// </summary>
    public class BomLogicGroupAllCategoryWithSummaryDstvPlate : BomLogicGroupAllCategoryWithSummaryDstv
    {

	public BomLogicGroupAllCategoryWithSummaryDstvPlate(LogicGroupType nType)
	: base(nType) { }

        public override void writeGroupAttributes(  ref XmlTextWriter writer
                                                  , ref LogicSummaryInfo ParentInfo)
        {
            base.writeGroupAttributes(ref writer, ref ParentInfo);
            writer.WriteElementString("SArea", XmlConvert.ToString(this.m_SArea));
        }
    }

}
