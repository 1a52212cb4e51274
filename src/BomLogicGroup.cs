/*
 * Builds and processes the tree of logic groups behind a bill-of-materials report.
 * createAllStructure picks a layout from the template type, creates groups through the createGroup
 * factory and fills them with logic items wrapped from the static model lists in
 * BomModelExtractRepr. Recursive walks then process the finished tree: groupIdenticalChildren
 * prunes, merges and sorts items bottom-up, calculateValuesForItems and calculateValues compute
 * per-item figures and roll group totals up from children, and writeXml or writeDstv emit the
 * result. All groups read the shared static BomModelExtractRepr.m_BomTemplateType, which changes
 * how items are compared, merged and sorted. Subclasses change behaviour by overriding the virtual
 * hooks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Reflection;

using StdStringArray = System.Collections.ArrayList;
using StdStringList = System.Collections.ArrayList;
using Autodesk.AdvanceSteel.DotNetRoots.Units;
using Autodesk.AdvanceSteel.AstBomReport.Properties;


namespace Autodesk.AdvanceSteel.AstBomReport

{
    /// <summary>
    /// A node of the report tree that holds child groups, leaf items and accumulated totals. The
    /// group classes returned by createGroup are assigned to this type, so the base behaviour here
    /// applies to them unless they override it.
    /// </summary>
    public class BomLogicGroup
    {
        /// <summary>
        /// Child groups in insertion order. AddSubGroup appends to this list, sortGroups may
        /// reorder it, and every walk below casts its entries to BomLogicGroup.
        /// </summary>
        protected ArrayList childGroups;
        /// <summary>
        /// Leaf items of this group. Every loop casts the entries to BomLogicItem.
        /// cummulateIdenticalItems and removeUnnecessaryItems shrink the list in place while they
        /// iterate.
        /// </summary>
        public ArrayList childItems;
        /// <summary>
        /// Back link to the owning group. Within this class only AddSubGroup sets it, so the top
        /// group and any group never passed to AddSubGroup keep null.
        /// </summary>
        protected BomLogicGroup parent;

        /// <summary>
        /// Fixed at construction. It picks the names in the constructor. Later code tests it to
        /// leave paint out of the XML, to detect main part groups when main amounts are rolled up,
        /// and to keep the top group from being skipped when it is empty.
        /// </summary>
        protected LogicGroupType m_nType;
        /// <summary>
        /// Element name used by writeXml for this group. m_strClassName fills the MName, MGroup,
        /// MClass and MTOC fields. The two can differ: a beam category writes a Beams element but
        /// takes its class name from the object-name table.
        /// </summary>
        protected string m_strNameForXml;
        protected string m_strClassName;

        /// <summary>
        /// Unit fields get the sum of the items' total fields, and total fields get the sum over
        /// group quantities. addChildrenValues and addGroupsValues only ever add to them, so they
        /// start at zero. A second calculateValues pass over the same tree doubles every sum.
        /// </summary>
        public double m_dfUnitWeight;
        public double m_dfUnitExactWeight;
        public double m_dfUnitPaint;
        public double m_dfTotalWeight;
        public double m_dfTotalExactWeight;
        public double m_dfTotalPaint;

        /// <summary>
        /// Piece counts. m_nUnitAmount adds each item's m_nQuantity and m_nTotalAmount adds each
        /// item's m_nGroupQuantity. The S fields hold summed length, area and saw length over group
        /// quantities.
        /// </summary>
        public long m_nUnitAmount;
        public long m_nTotalAmount;
        public double m_SLength;
        public double m_SArea;
        public double m_SSawLength;
        /// <summary>
        /// Summed from child groups in addGroupsValues, and never from items in this class. A main
        /// part group whose MainPart is a dummy adds nothing here.
        /// </summary>
        public long m_mainAmount;
        /// <summary>
        /// Each item contributes its per-object bolt or grating connector count times its group
        /// quantity. Child groups add their own sums on top.
        /// </summary>
        public long m_nAmountBolts;
        public long m_nAmountOfGratingConnectors;     

        /// <summary>
        /// Sets the XML element name and the class name from the group type. A type that matches no
        /// case leaves both names null.
        /// </summary>
        public BomLogicGroup(LogicGroupType nType)
        {
            childGroups = new ArrayList();
            childItems = new ArrayList();

            m_nType = nType;
            // The plain, summary and DSTV variants of a category share one pair of names, so a
            // category writes the same element name whichever subclass createGroup builds for it.
            switch (m_nType)
            {
                case LogicGroupType.kTopGroup:
                    m_strNameForXml = m_strClassName = "report";
                    break;

                case LogicGroupType.kCategAll:
                    m_strNameForXml = m_strClassName = "Global";
                    break;

                // For object categories the class name is read from BomDbAccess.SteelObjectNames
                // at a fixed index for each category. The element name is a literal.
                case LogicGroupType.kCategAllBeams:
                case LogicGroupType.kCategAllWithSummaryBeams:
                case LogicGroupType.kCategAllWithSummaryDstvBeam:
                    m_strNameForXml = "Beams";
                    m_strClassName = BomDbAccess.SteelObjectNames[0];
                    break;

                case LogicGroupType.kCategAllBentBeams:
                case LogicGroupType.kCategAllWithSummaryBentBeams:
                    m_strNameForXml = "BentBeams";
                    m_strClassName = BomDbAccess.SteelObjectNames[1];
                    break;

                case LogicGroupType.kCategAllCompoundBeams:
                case LogicGroupType.kCategAllWithSummaryCompoundBeams:
                case LogicGroupType.kCategCompoundBeam:
                    m_strNameForXml = "CompoundBeams";
                    m_strClassName = BomDbAccess.SteelObjectNames[15]; //CompoundBeam
                    break;

                case LogicGroupType.kCategAllPlates:
                case LogicGroupType.kCategAllWithSummaryPlates:
                case LogicGroupType.kCategAllWithSummaryDstvPlate:
                    m_strNameForXml = "Plates";
                    m_strClassName = BomDbAccess.SteelObjectNames[2];
                    break;

                case LogicGroupType.kCategAllGratings:
                case LogicGroupType.kCategAllWithSummaryGratings:
                case LogicGroupType.kCategAllWithSummaryDstvGrating:
                    m_strNameForXml = "Gratings";
                    m_strClassName = BomDbAccess.SteelObjectNames[21];
                    break;

                case LogicGroupType.kCategAllConcreteBeams:
                case LogicGroupType.kCategAllWithSummaryConcreteBeams:
                    m_strNameForXml = "ConcreteBeams";
                    m_strClassName = BomDbAccess.SteelObjectNames[14];
                    break;

                case LogicGroupType.kCategAllConcreteBeamsBent:
                case LogicGroupType.kCategAllWithSummaryConcreteBeamsBent:
                    m_strNameForXml = "ConcreteBeamsBent";
                    m_strClassName = BomDbAccess.SteelObjectNames[25];
                    break;

                case LogicGroupType.kCategAllTimberBeams:
                case LogicGroupType.kCategAllWithSummaryTimberBeams:
                    m_strNameForXml = "TimberBeams";
                    m_strClassName = BomDbAccess.SteelObjectNames[26];
                    break;

                case LogicGroupType.kCategAllWalls:
                case LogicGroupType.kCategAllWithSummaryWalls:
                    m_strNameForXml = "Walls";
                    m_strClassName = BomDbAccess.SteelObjectNames[10];
                    break;

                case LogicGroupType.kCategAllSlabs:
                case LogicGroupType.kCategAllWithSummarySlabs:
                    m_strNameForXml = "Slabs";
                    m_strClassName = BomDbAccess.SteelObjectNames[11];
                    break;

                case LogicGroupType.kCategAllFootingsIsolated:
                case LogicGroupType.kCategAllWithSummaryFootingsIsolated:
                    m_strNameForXml = "FootingsIsolated";
                    m_strClassName = BomDbAccess.SteelObjectNames[12];
                    break;

                // The plain bolt category sets both names on one line. It uses the same table
                // entry as the bolt summary variant further down.
                case LogicGroupType.kCategAllBolts:
                    m_strNameForXml = "Bolts"; m_strClassName = BomDbAccess.SteelObjectNames[3];
                    break;

                case LogicGroupType.kCategAllAnchors:
                    m_strNameForXml = "Anchors";
                    m_strClassName = BomDbAccess.SteelObjectNames[9];
                    break;

                case LogicGroupType.kCategAllArticles:
                    m_strNameForXml = "Articles";
                    m_strClassName = BomDbAccess.SteelObjectNames[7];
                    break;

                case LogicGroupType.kCategAllConnectorPatterns:
                    m_strNameForXml = "ConnectorPatterns";
                    m_strClassName = BomDbAccess.SteelObjectNames[6];
                    break;

                case LogicGroupType.kAssembly:
                    m_strNameForXml = m_strClassName = "Assembly";
                    break;

                case LogicGroupType.kMainPart:
                    m_strNameForXml = m_strClassName = "MainPart";
                    break;

                case LogicGroupType.kCategAllFoldedElements:
                    m_strNameForXml = "FoldedElements";
                    m_strClassName = BomDbAccess.SteelObjectNames[27];
                    break;

                // The summary variants for bolts and anchors use their own element names, spelled
                // as written here. They keep the same class-name table entries as the plain bolt
                // and anchor categories.
                case LogicGroupType.kCategAllWithSummaryBolts:
                    m_strNameForXml = "BoltPaterns";
                    m_strClassName = BomDbAccess.SteelObjectNames[3];
                    break;

                case LogicGroupType.kCategAllWithSummaryAnchors:
                    m_strNameForXml = "AnchorPaterns";
                    m_strClassName = BomDbAccess.SteelObjectNames[9];
                    break;

                case LogicGroupType.kCategAllWithSummaryArticles:
                    m_strNameForXml = "Articles";
                    m_strClassName = BomDbAccess.SteelObjectNames[7];
                    break;

                case LogicGroupType.kCategAllWithSummaryConnectors:
                    m_strNameForXml = "Connectors";
                    m_strClassName = BomDbAccess.SteelObjectNames[6];
                    break;

                case LogicGroupType.kCategAllWithSummaryDstv:
                    m_strNameForXml = m_strClassName = "Dstv";
                    break;

                // All five detail-drawing group types write their element as Drawing and carry
                // that name as their class name.
                case LogicGroupType.kCategDetailDrawing:
                case LogicGroupType.kCategDetailDrawingsForObject:
                case LogicGroupType.kCategDetailDrawingWithMGroup:
                case LogicGroupType.kCategDetailDrawingWithSections:
                case LogicGroupType.kCategAllDetails:
                    m_strNameForXml = m_strClassName = "Drawing";
                    break;

                case LogicGroupType.kCategAllObjectsCustom:
                    m_strNameForXml = m_strClassName = "AllObjectsCustom";
                    break;

                case LogicGroupType.kConnectedElements:
                    m_strNameForXml = m_strClassName = "BoltConnectedElements";
                    break;
            }
        }

        /// <summary>
        /// Appends the child and points its parent back at this group. If one group is added to two
        /// parents, it is listed under both, but its parent field keeps only the last one.
        /// </summary>
        public void AddSubGroup(BomLogicGroup childGroup)
        {
            childGroups.Add(childGroup);
            childGroup.parent = this;
        }
        /// <summary>
        /// Sets the item's m_ParentGroup before appending it, so code holding only the item can
        /// reach its group.
        /// </summary>
        public void AddItem(BomLogicItem item)
        {
            item.m_ParentGroup = this;
            childItems.Add(item);
        }
        /// <summary>
        /// Neither AddItems overload assigns m_ParentGroup on the items it appends. Only AddItem
        /// does that.
        /// </summary>
        public void AddItems(List<BomLogicItem> items)
        {
            childItems.AddRange(items);
        }

        /// <summary>
        /// Appends in array order. An empty array adds nothing, and a null array throws when
        /// items.Length is read.
        /// </summary>
        public void AddItems(BomLogicItem[] items)
        {
            for (int i = 0; i < items.Length; i++)
            {
                childItems.Add(items[i]);
            }
        }

        /// <summary>
        /// Returns the live list, not a copy. A caller that adds or removes entries changes this
        /// group directly. The same holds for getItems.
        /// </summary>
        public ArrayList getGroups()
        {
            return childGroups;
        }
        public ArrayList getItems()
        {
            return childItems;
        }

        public void setNameForXml(string name)
        {
            m_strNameForXml = name;
        }
        public void setNameForClass(string name)
        {
            m_strClassName = name;
        }
        /// <summary>
        /// First builds each item's lexical sort key with the alphabetical flag set, then
        /// quick-sorts the whole list between indexes 0 and Count - 1. For an empty list the upper
        /// bound passed is -1.
        /// </summary>
        public void sortItems()
        {
            for (int iItem = 0; iItem < childItems.Count; iItem++)
            {
                ((BomLogicItem)childItems[iItem]).BuildLexSortingString(true);
            }
            // Runs after every key has been rebuilt, because the sort compares the keys just
            // built.
            BomUtils.QSortBomLogicItems(childItems, 0, childItems.Count - 1);
        }

        /// <summary>
        /// Reorders child groups only for the four derived-document templates. Every other template
        /// returns at once and leaves the list as built.
        /// </summary>
        public void sortGroups()
        {
            if (BomModelExtractRepr.m_BomTemplateType != eTemplateType.kDerivedDocumentsStructuredList && BomModelExtractRepr.m_BomTemplateType != eTemplateType.kDerivedDocumentsList &&
                BomModelExtractRepr.m_BomTemplateType != eTemplateType.kDerivedDocumentsSectionsList && BomModelExtractRepr.m_BomTemplateType != eTemplateType.kDerivedDocumentsObjectsList)
            {
                return;
            }
            // The structured derived-document list builds keys with the alphabetical flag off. The
            // plain, sections and objects lists build them with it on.
            bool bAlpha = true;
            if (BomModelExtractRepr.m_BomTemplateType == eTemplateType.kDerivedDocumentsStructuredList)
            {
                bAlpha = false;
            }
            // Every child must be a detail-drawing group with a non-null DetailDrawing. The first
            // child that fails either check makes the method return before any sorting. Keys
            // already built for earlier children stay as they are.
            for (int iGroup = 0; iGroup < childGroups.Count; iGroup++)
            {
                BomLogicGroupDetailDrawing childGrp = childGroups[iGroup] as BomLogicGroupDetailDrawing;
                if (childGrp != null)
                {
                    if (childGrp.DetailDrawing != null)
                    {
                        if (BomModelExtractRepr.m_BomTemplateType == eTemplateType.kDerivedDocumentsSectionsList)
                        {
                            // For the sections list, the drawing's current detail index is copied
                            // from the subgroup's object index before its key is built. The cast
                            // assumes that in this template the child is a sections subgroup.
                            childGrp.DetailDrawing.CurrentDetailIndex = ((BomLogicGroupDetailDrawingWithSections)childGrp).CurrentDetailObjIndex;
                        }
                        childGrp.DetailDrawing.BuildLexSortingString(bAlpha);
                    }
                    else
                    {
                        return;
                    }
                }
                else
                { return; }
            }

            // Reached only when every child passed the checks. An empty child list also reaches
            // here, with bounds 0 and -1.
            BomUtils.QSortBomLogicGroupDetailDrawings(childGroups, 0, childGroups.Count - 1, bAlpha);

        }

        /// <summary>
        /// Pairwise merge of equal items. When a pair matches, cumulate folds the later item into
        /// the earlier one and the later one is removed. The inner index then steps back so the
        /// entry that moved into the freed slot is still compared. Example: for items A, B, A2
        /// where only A2 equals A, A against B keeps both, and A against A2 merges A2 into A,
        /// leaving A, B. Both bounds re-read Count, so the shrinking list stays in range.
        /// </summary>
        public void cummulateIdenticalItems()
        {
            for (int iItem1 = 0; iItem1 < childItems.Count - 1; iItem1++)
            {
                for (int iItem2 = iItem1 + 1; iItem2 < childItems.Count; iItem2++)
                {
                    BomLogicItem item1 = (BomLogicItem)childItems[iItem1];
                    BomLogicItem item2 = (BomLogicItem)childItems[iItem2];

                    // DSTV templates also require the same logic item type, so items of different
                    // types stay apart even when itemsAreEqual matches them. Other templates rely
                    // on itemsAreEqual alone.
                    if (BomModelExtractRepr.IsDstvTemplate())
                    {
                        if (item1.getType() == item2.getType() && itemsAreEqual(item1, item2))
                        {
                            item1.cumulate(item2);
                            // Removing at iItem2 shifts later entries down by one. The decrement
                            // below makes the loop test the same index again.
                            childItems.RemoveAt(iItem2);
                            iItem2 -= 1;
                        }
                    }

                    else if (itemsAreEqual(item1, item2))
                    {
                        item1.cumulate(item2);
                        childItems.RemoveAt(iItem2);
                        iItem2 -= 1;
                    }
                }
            }
        }

        /// <summary>
        /// Passes each item in order to the setGroupingMembersForItem hook, which does nothing in
        /// the base class. The ref argument is the local variable, not the list slot, so an
        /// override that assigns a new item to it does not change the list.
        /// </summary>
        public void setGroupingMembersForItems()
        {
            for (int iItem = 0; iItem < childItems.Count; iItem++)
            {
                BomLogicItem item = (BomLogicItem)childItems[iItem];
                setGroupingMembersForItem(ref item);
            }
        }

        /// <summary>
        /// Rolls totals up from child groups. Each child first runs its own calculateValues, which
        /// recurses further down, and its fields are then added to this group's. One call on the
        /// top group therefore sums the whole subtree from the leaves upward.
        /// </summary>
        public void addGroupsValues()
        {
            for (int iGroup = 0; iGroup < childGroups.Count; iGroup++)
            {
                BomLogicGroup gp = (BomLogicGroup)childGroups[iGroup];

                // Must come before the additions below; otherwise this group would add the child's
                // fields before they were filled.
                gp.calculateValues();

                m_dfUnitWeight += gp.m_dfUnitWeight;
                m_dfUnitExactWeight += gp.m_dfUnitExactWeight;
                m_dfUnitPaint += gp.m_dfUnitPaint;
                m_dfTotalWeight += gp.m_dfTotalWeight;
                m_dfTotalExactWeight += gp.m_dfTotalExactWeight;
                m_dfTotalPaint += gp.m_dfTotalPaint;

                m_nUnitAmount += gp.m_nUnitAmount;
                m_nTotalAmount += gp.m_nTotalAmount;
                m_SLength += gp.m_SLength;
                m_SArea += gp.m_SArea;
                m_SSawLength += gp.m_SSawLength;


                // A main part group counts toward m_mainAmount unless its MainPart is marked as a
                // dummy. Every other group type counts. The cast relies on createGroup building
                // kMainPart groups as BomLogicGroupMp. Bolt and grating connector counts below are
                // added either way.
                bool Validation = true;
                if (gp.m_nType == LogicGroupType.kMainPart)
                {
                    Validation = !((BomLogicGroupMp)gp).MainPart.IsDummy;

                }
                if (Validation == true)
                {
                    m_mainAmount += gp.m_mainAmount;
                }

                m_nAmountBolts += gp.m_nAmountBolts;
                m_nAmountOfGratingConnectors += gp.m_nAmountOfGratingConnectors;
            }
        }

        /// <summary>
        /// Walks the tree depth first, finishing every child group before this group's own items.
        /// For this group's items, quantities are computed for the whole list before any item's
        /// values are calculated.
        /// </summary>
        public void calculateValuesForItems()
        {
            for (int iGroup = 0; iGroup < childGroups.Count; iGroup++)
            {
                BomLogicGroup gp = (BomLogicGroup)childGroups[iGroup];
                gp.calculateValuesForItems();

            }

            calculateQuantitiesForItems();

            for (int iItem = 0; iItem < childItems.Count; iItem++)
            {
                ((BomLogicItem)childItems[iItem]).calculateValues();
            }
        }

        /// <summary>
        /// Default position number used by itemsAreEqual, taken from the wrapped item's NumP.
        /// Subclasses can override it to compare on a different number.
        /// </summary>
        public virtual string getPositionNumberToTestIfEqual(BomLogicItem item)
        {
            return item.m_myItem.NumP;
        }

        /// <summary>
        /// Base groups have no second number, so this returns false with an empty string. Overrides
        /// that return true with a non-empty number take part in the extra check in itemsAreEqual.
        /// </summary>
        public virtual bool getAdditionalPositionNumberToTestIfEqual(BomLogicItem item, out string posNum)
        {
            posNum = "";
            return false;
        }

        /// <summary>
        /// Chooses a comparison by item kind: two bolts, two connector patterns, or anything else.
        /// Mixed pairs such as a bolt and a plate fall through to the last branch. The result
        /// starts as false and only the chosen branch can set it.
        /// </summary>
        public bool itemsAreEqual(BomLogicItem item1, BomLogicItem item2)
        {
            bool bEqual = false;

            // Bolts must agree on all eight listed properties, including the connected main parts,
            // so identical bolts joining different parts stay apart.
            if (item1.m_myItem.IsBolt && item2.m_myItem.IsBolt)
            {
                BomBoltItem bolt1 = (BomBoltItem)item1.m_myItem;
                BomBoltItem bolt2 = (BomBoltItem)item2.m_myItem;
                bEqual = bolt1.Name == bolt2.Name &&
                    bolt1.SetName == bolt2.SetName &&
                    bolt1.Standard == bolt2.Standard &&
                    bolt1.Diameter == bolt2.Diameter &&
                    bolt1.BoltLength == bolt2.BoltLength &&
                    bolt1.MaterialName == bolt2.MaterialName &&
                    bolt1.CoatingName == bolt2.CoatingName &&
                    bolt1.ConnectedMainparts == bolt2.ConnectedMainparts;

                // In a parts list, bolts that match must also share a part number. When the first
                // bolt's part mark is undefined, their preliminary number lists must also be equal
                // under ==.
                if (bEqual && BomModelExtractRepr.m_BomTemplateType == eTemplateType.kPartsList)
                {
                    bEqual = bolt1.Num == bolt2.Num;
                    if (bEqual && bolt1.IsPartMarkUndefined)
                    {
                        bEqual = bolt1.getPreliminaryNumList() == bolt2.getPreliminaryNumList();
                    }
                }
            }
            else if (item1.m_myItem.IsConnectorPattern && item2.m_myItem.IsConnectorPattern)
            {
                BomConnectorPatternItem pattern1 = (BomConnectorPatternItem)item1.m_myItem;
                BomConnectorPatternItem pattern2 = (BomConnectorPatternItem)item2.m_myItem;
                // Connector patterns use the same scheme as bolts with six properties. Radius is
                // included; set name, standard name and coating are not.
                bEqual = pattern1.Name == pattern2.Name &&
                    pattern1.StandardKey == pattern2.StandardKey &&
                    pattern1.Diameter == pattern2.Diameter &&
                    pattern1.Radius == pattern2.Radius &&
                    pattern1.BoltLength == pattern2.BoltLength &&
                    pattern1.MaterialName == pattern2.MaterialName;

                // The parts-list refinement matches the bolt branch: equal part numbers, and equal
                // preliminary number lists when the part mark is undefined.
                if (bEqual && BomModelExtractRepr.m_BomTemplateType == eTemplateType.kPartsList)
                {
                    bEqual = pattern1.Num == pattern2.Num;
                    if (bEqual && pattern1.IsPartMarkUndefined)
                    {
                        bEqual = pattern1.getPreliminaryNumList() == pattern2.getPreliminaryNumList();
                    }
                }
            }
            else
            {
                // Position numbers come from the virtual hook, so subclasses decide which number
                // identifies an item.
                string sPosNum1 = getPositionNumberToTestIfEqual(item1);
                string sPosNum2 = getPositionNumberToTestIfEqual(item2);

                // Position numbers decide only when both are non-empty and the template is not
                // kNormal. Otherwise the lexical sort components decide. For example, in a normal
                // template two items with the same position number can still differ.
                if (!String.IsNullOrEmpty(sPosNum1) &&
                    !String.IsNullOrEmpty(sPosNum2) &&
                    BomModelExtractRepr.m_BomTemplateType != eTemplateType.kNormal)
                {
                    bEqual = sPosNum1.CompareTo(sPosNum2) == 0;
                    if (bEqual)
                    {
                        string sAdditionalPosNum1;
                        // Only the first item's flag is checked; the second call is made just for
                        // its string. If either additional number is empty, the position-number
                        // result stands. Example: equal position numbers with additional numbers A
                        // and B give false.
                        bool bAdditionalPosNumTested1 = this.getAdditionalPositionNumberToTestIfEqual(item1, out sAdditionalPosNum1);
                        string sAdditionalPosNum2;
                        this.getAdditionalPositionNumberToTestIfEqual(item2, out sAdditionalPosNum2);
                        if (bAdditionalPosNumTested1 && !String.IsNullOrEmpty(sAdditionalPosNum1) && !String.IsNullOrEmpty(sAdditionalPosNum2))
                        {
                            bEqual = sAdditionalPosNum1.CompareTo(sAdditionalPosNum2) == 0;
                        }
                        // Items whose part mark is undefined must also match on their preliminary
                        // number lists, compared with ==, after the position numbers agree.
                        if (bEqual && item1.m_myItem.IsPartMarkUndefined)
                        {
                            bEqual = item1.m_myItem.getPreliminaryNumList() == item2.m_myItem.getPreliminaryNumList();
                        }
                    }
                }
                else
                {
                    // Uses the sort strings that BuildLexSortingString fills, which sortItems runs
                    // for the whole list.
                    string[] itemSort1 = item1.m_myItem.strLexSort;
                    string[] itemSort2 = item2.m_myItem.strLexSort;

                    // If either array is null, no comparison happens and the items count as
                    // different.
                    if (itemSort1 != null && itemSort2 != null)
                    {
                        for (int iComponent = 0; iComponent < itemSort1.Length; iComponent++)
                        {
                            // Walks the components of the first array and skips pairs where either
                            // side is null. A matching pair sets the result to true; a mismatch
                            // sets false and stops. The result is therefore true only when at
                            // least one pair was compared and every compared pair matched.
                            // Example: {HEA, null, 200} against {HEA, x, 200} gives true, while
                            // two arrays of nulls give false.
                            if (itemSort1[iComponent] != null && itemSort2[iComponent] != null)
                            {
                                if (itemSort1[iComponent] == itemSort2[iComponent])
                                {
                                    bEqual = true;
                                }
                                else
                                {
                                    bEqual = false;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            return bEqual;
        }
        // -- groups identical items - creating subgroups if necessary
        public void groupIdenticalChildren()
        {



            // Children are handled first, so nested groups are already pruned, merged, sorted and
            // split when this group works on its own lists.
            for (int iGroup = 0; iGroup < childGroups.Count; iGroup++)
            {
                ((BomLogicGroup)childGroups[iGroup]).groupIdenticalChildren();
            }

            // Removal runs before merging, so an item removed here is never folded into a
            // surviving item or counted through cumulate.
            removeUnnecessaryItems();

            // The grouping-member hook runs before cummulateIdenticalItems compares items.
            setGroupingMembersForItems();

            // Merging runs before sorting, so the sort and the keys it builds see only the merged
            // items.
            cummulateIdenticalItems();

            sortItems();

            // The group order is settled before subgroups are created. sortGroups itself returns
            // early outside the derived-document templates.
            sortGroups();

            // Subgroups are created last, from the merged and sorted items. The base version does
            // nothing.
            createSubGroups();
        }

        /// <summary>
        /// Removes beam and plate items that belong to a compound beam whose behaviour is OneBeam
        /// and leaves everything else. Example: a plate with CompoundId C1 is removed when compound
        /// beam C1 has behaviour OneBeam, and kept when C1 has another behaviour or is missing from
        /// the table.
        /// </summary>
        public virtual void removeUnnecessaryItems()
        {
            // Maps compound beam Id to behaviour, built from the static model list on every call.
            // The Hashtable indexer returns null for a missing key: this lets a duplicate Id keep
            // the first behaviour seen, and makes an unknown CompoundId read as null below.
            System.Collections.Hashtable compoundBeamIds = new System.Collections.Hashtable();
            foreach (BomCompoundBeamItem compBeam in BomModelExtractRepr.BomCompoundBeams)
            {
                if (compoundBeamIds[compBeam.Id] == null)
                {
                    compoundBeamIds.Add(compBeam.Id, compBeam.behavior);
                }
            }
            for (int iItem = 0; iItem < childItems.Count; iItem++)
            {
                BomLogicItem myItem = (BomLogicItem)childItems[iItem];

                if (myItem.getType() == LogicItemType.kBeam || myItem.getType() == LogicItemType.kPlate)
                {
                    if (!string.IsNullOrEmpty(myItem.m_myItem.CompoundId))
                    {
                        // A missing id gives null, and that item is kept.
                        string sBehavior = ((string)compoundBeamIds[myItem.m_myItem.CompoundId]);
                        if (sBehavior != null)
                        {
                            if (sBehavior == "OneBeam")
                            {
                                // Removing shifts later items down one slot, so the index steps
                                // back and the item that moved into this slot is also tested.
                                childItems.RemoveAt(iItem);
                                iItem -= 1;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Called last by groupIdenticalChildren, after the items are merged and sorted.
        /// </summary>
        public virtual void createSubGroups()
        {
            // this virtual method is redefined by a few classes
            // here it does nothing
        }

        /// <summary>
        /// Nothing in this class calls this hook, and the base answer keeps every item.
        /// </summary>
        public virtual bool itemShouldBeRemoved(ref BomLogicItem item)
        {
            // is overridden by all special groups
            return false;
        }

        /// <summary>
        /// Called once per item by setGroupingMembersForItems. The base version leaves the item
        /// unchanged.
        /// </summary>
        public virtual void setGroupingMembersForItem(ref BomLogicItem item)
        {
            // is overridden by group mainpart and connector patterns
        }

        /// <summary>
        /// Base version asks each item for its quantities. calculateValuesForItems calls it after
        /// all child groups and before any item's values are calculated.
        /// </summary>
        public virtual void calculateQuantitiesForItems()
        {
            for (int iItem = 0; iItem < childItems.Count; iItem++)
            {
                ((BomLogicItem)childItems[iItem]).calculateQuantities();
            }
        }

        /// <summary>
        /// Adds item figures to this group: each item's total fields feed the group's unit fields,
        /// and its group fields feed the group's total fields. Bolt and grating connector counts
        /// are per-object numbers times the group quantity. Example: an item with
        /// totalNumberOfBolts 4 and m_nGroupQuantity 3 adds 12 to m_nAmountBolts. Items hidden from
        /// output are counted too.
        /// </summary>
        public virtual void addChildrenValues()
        {
            for (int iItem = 0; iItem < childItems.Count; iItem++)
            {
                BomLogicItem itm = (BomLogicItem)childItems[iItem];
                m_dfUnitWeight += itm.m_dfTotalWeight;
                m_dfUnitExactWeight += itm.m_dfTotalExactWeight;
                m_dfUnitPaint += itm.m_dfTotalPaint;
                m_dfTotalWeight += itm.m_dfGroupWeight;
                m_dfTotalExactWeight += itm.m_dfGroupExactWeight;
                m_dfTotalPaint += itm.m_dfGroupPaint;
                m_nUnitAmount += itm.m_nQuantity;
                m_nTotalAmount += itm.m_nGroupQuantity;
                m_SLength += itm.m_GroupLength;
                m_SArea += itm.m_GroupArea;
                m_SSawLength += itm.m_GroupSawLength;
                m_nAmountBolts += itm.m_myItem.totalNumberOfBolts * itm.m_nGroupQuantity;
                m_nAmountOfGratingConnectors += itm.m_myItem.totalNumberOfGratingConnectors * itm.m_nGroupQuantity;
            }
        }

        /// <summary>
        /// Adds child groups first, then this group's own items. Both steps add onto the current
        /// fields, so running it twice on the same tree repeats the sums.
        /// </summary>
        public virtual void calculateValues()
        {
            addGroupsValues();

            addChildrenValues();
        }

        /// <summary>
        /// writeXml calls this right after opening the group element, so these summary fields come
        /// before the items and subgroups. Doubles go through XmlConvert, which formats them the
        /// same way regardless of the current culture.
        /// </summary>
        public virtual void writeGroupAttributes(ref XmlTextWriter writer, ref LogicSummaryInfo ParentInfo)
        {

            // One class name feeds four fields, so changing it with setNameForClass changes all
            // four.
            writer.WriteElementString("MName", m_strClassName);
            writer.WriteElementString("MGroup", m_strClassName);
            writer.WriteElementString("MClass", m_strClassName);
            writer.WriteElementString("MTOC", m_strClassName);
            // for stuff in group         
            writer.WriteElementString("MUnitWeight", XmlConvert.ToString(m_dfUnitWeight));
            writer.WriteElementString("MUnitExactWeight", XmlConvert.ToString(m_dfUnitExactWeight));
            writer.WriteElementString("MTotalWeight", XmlConvert.ToString(m_dfTotalWeight));
            writer.WriteElementString("MTotalExactWeight", XmlConvert.ToString(m_dfTotalExactWeight));
            // Paint totals are left out only for the plain bolt, anchor and connector pattern
            // categories. Their summary variants and all other groups still write them.
            if (m_nType != LogicGroupType.kCategAllBolts && m_nType != LogicGroupType.kCategAllAnchors && m_nType != LogicGroupType.kCategAllConnectorPatterns)
            {
                writer.WriteElementString("MUnitPaint", XmlConvert.ToString(m_dfUnitPaint));
                writer.WriteElementString("MTotalPaint", XmlConvert.ToString(m_dfTotalPaint));
            }
            // The integer counts are written with ToString, not XmlConvert. m_mainAmount and the
            // summed lengths and areas are not written here.
            writer.WriteElementString("MUnitAmount", m_nUnitAmount.ToString());
            writer.WriteElementString("MTotalAmount", m_nTotalAmount.ToString());
            writer.WriteElementString("MTotalBoltsAmount", m_nAmountBolts.ToString());
            writer.WriteElementString("MGratingConnectorTotalAmount", m_nAmountOfGratingConnectors.ToString());
        }

        /// <summary>
        /// Opens an element named after the group, writes the summary, then the visible items, and
        /// last the child groups. Items therefore come before nested groups in the output.
        /// ParentInfo is passed down the tree as received.
        /// </summary>
        public virtual void writeXml(ref XmlTextWriter writer, ref LogicSummaryInfo ParentInfo)
        {
            // An empty group other than the top group writes nothing, not even an empty element.
            // This hides the category groups that createAllStructure adds even when they have no
            // items.
            if ((m_nType != LogicGroupType.kTopGroup) && (childGroups.Count == 0) && (childItems.Count == 0))
            {
                return;
            }
            writer.WriteStartElement(m_strNameForXml);

            writeGroupAttributes(ref writer, ref ParentInfo);

            for (int iItem = 0; iItem < childItems.Count; iItem++)
            {
                BomLogicItem item = (BomLogicItem)childItems[iItem];
                // Hidden items are skipped here, but they were already included in the totals
                // written above.
                if (!item.m_myItem.bHideFromOutput)
                {
                    writer.WriteStartElement("item");
                    item.writeXml(ref writer, ref ParentInfo);
                    writer.WriteEndElement();
                }
            }

            // Child groups write their elements inside this one, and the end element below closes
            // this group after them.
            for (int iGroup = 0; iGroup < childGroups.Count; iGroup++)
            {
                BomLogicGroup gp = (BomLogicGroup)childGroups[iGroup];
                gp.writeXml(ref writer, ref ParentInfo);
            }

            writer.WriteEndElement();    // ending this group
        }

        /// <summary>
        /// Base groups add nothing of their own to DSTV output. Overrides receive the text through
        /// the ref string.
        /// </summary>
        public virtual void writeGroupAttributesDstv(ref string writer, ref BomUnits bomUnits, ref BomDstvTemplate _dstvTemplate)
        {
        }

        /// <summary>
        /// Recurses through child groups only. This base version writes no items, and parentAttrs
        /// is handed down as received. Empty groups other than the top group are skipped, as in
        /// writeXml.
        /// </summary>
        public virtual void writeDstv(ref string writer, BomLogicAttributeSet parentAttrs, ref BomUnits bomUnits, ref BomDstvTemplate _dstvTemplate)
        {
            if ((m_nType != LogicGroupType.kTopGroup) && (childGroups.Count == 0) && (childItems.Count == 0))
            {
                return;
            }

            writeGroupAttributesDstv(ref writer, ref bomUnits, ref _dstvTemplate);

            for (int iGroup = 0; iGroup < childGroups.Count; iGroup++)
            {
                BomLogicGroup gp = (BomLogicGroup)childGroups[iGroup];
                gp.writeDstv(ref writer, parentAttrs, ref bomUnits, ref _dstvTemplate);
            }
        }

        /// <summary>
        /// A null mapping list stops the walk at this group, so its subgroups are skipped as well.
        /// Items are evaluated before child groups.
        /// </summary>
        public virtual void evaluateTokens(string[] mappingList, ref BomUnits bomUnits)
        {
            if (mappingList == null)
            {
                return;
            }

            for (int iItem = 0; iItem < childItems.Count; iItem++)
            {
                BomLogicItem item = (BomLogicItem)childItems[iItem];
                item.evaluateTokens(mappingList, ref bomUnits);
            }

            for (int iGroup = 0; iGroup < childGroups.Count; iGroup++)
            {
                BomLogicGroup gp = (BomLogicGroup)childGroups[iGroup];
                gp.evaluateTokens(mappingList, ref bomUnits);
            }
        }

        /// <summary>
        /// Maps each group type to the subclass that handles it. Many plain categories share
        /// BomLogicGroupAllCategory, the two fastener categories share a bolts class, and each
        /// summary, DSTV and drawing type gets its own class. Callers cast the result to the
        /// subclass they expect.
        /// </summary>
        static public BomLogicGroup createGroup(LogicGroupType nGroupType)
        {
            BomLogicGroup group;
            switch (nGroupType)
            {
                case LogicGroupType.kTopGroup:
                    group = new BomLogicGroupTop(nGroupType);
                    break;
                case LogicGroupType.kCategAll:
                    group = new BomLogicGroupAllCategoryGlobal(nGroupType);
                    break;
                case LogicGroupType.kCategAllBeams:
                case LogicGroupType.kCategAllBentBeams:
                case LogicGroupType.kCategAllCompoundBeams:
                case LogicGroupType.kCategAllPlates:
                case LogicGroupType.kCategAllFoldedElements:
                case LogicGroupType.kCategAllGratings:
                case LogicGroupType.kCategAllConcreteBeams:
                case LogicGroupType.kCategAllConcreteBeamsBent:
                case LogicGroupType.kCategAllTimberBeams:
                case LogicGroupType.kCategAllWalls:
                case LogicGroupType.kCategAllSlabs:
                case LogicGroupType.kCategAllFootingsIsolated:
                case LogicGroupType.kCategAllArticles:
                case LogicGroupType.kCategAllConnectorPatterns:
                case LogicGroupType.kCategAllObjectsCustom:
                    group = new BomLogicGroupAllCategory(nGroupType);
                    break;
                case LogicGroupType.kCategAllBolts:
                case LogicGroupType.kCategAllAnchors:
                    group = new BomLogicGroupAllCategoryBolts(nGroupType);
                    break;
                case LogicGroupType.kAssembly:
                    group = new BomLogicGroupAssembly(nGroupType);
                    break;
                case LogicGroupType.kMainPart:
                    group = new BomLogicGroupMp(nGroupType);
                    break;
                case LogicGroupType.kCategAllWithSummaryBeams:
                case LogicGroupType.kCategAllWithSummaryBentBeams:
                case LogicGroupType.kCategAllWithSummaryCompoundBeams:
                case LogicGroupType.kCategAllWithSummaryPlates:
                case LogicGroupType.kCategAllWithSummaryGratings:
                case LogicGroupType.kCategAllWithSummaryConcreteBeams:
                case LogicGroupType.kCategAllWithSummaryConcreteBeamsBent:
                case LogicGroupType.kCategAllWithSummaryTimberBeams:
                case LogicGroupType.kCategAllWithSummaryWalls:
                case LogicGroupType.kCategAllWithSummarySlabs:
                case LogicGroupType.kCategAllWithSummaryFootingsIsolated:
                case LogicGroupType.kCategAllWithSummaryBolts:
                case LogicGroupType.kCategAllWithSummaryAnchors:
                case LogicGroupType.kCategAllWithSummaryArticles:
                case LogicGroupType.kCategAllWithSummaryConnectors:
                    group = new BomLogicGroupAllCategoryWithSummary(nGroupType);
                    break;
                case LogicGroupType.kCategAllWithSummaryDstv:
                    group = new BomLogicGroupAllCategoryWithSummaryDstv(nGroupType);
                    break;
                case LogicGroupType.kCategAllWithSummaryDstvBeam:
                    group = new BomLogicGroupAllCategoryWithSummaryDstvBeam(nGroupType);
                    break;
                case LogicGroupType.kCategAllWithSummaryDstvPlate:
                    group = new BomLogicGroupAllCategoryWithSummaryDstvPlate(nGroupType);
                    break;
                case LogicGroupType.kCategAllWithSummaryDstvGrating:
                    group = new BomLogicGroupAllCategoryWithSummaryDstvGrating(nGroupType);
                    break;
                case LogicGroupType.kCategCompoundBeam:
                    group = new BomLogicGroupCompoundBeam(nGroupType);
                    break;
                case LogicGroupType.kCategDetailDrawing:
                    group = new BomLogicGroupDetailDrawing(nGroupType);
                    break;
                case LogicGroupType.kCategDetailDrawingWithMGroup:
                    group = new BomLogicGroupDetailDrawingWithMGroup(nGroupType);
                    break;
                case LogicGroupType.kCategDetailDrawingWithSections:
                    group = new BomLogicGroupDetailDrawingWithSections(nGroupType);
                    break;
                case LogicGroupType.kCategAllDetails:
                    group = new BomLogicGroupAllDetails(nGroupType);
                    break;
                case LogicGroupType.kCategDetailDrawingsForObject:
                    group = new BomLogicGroupDetailDrawingsForObject(nGroupType);
                    break;
                case LogicGroupType.kConnectedElements:
                    group = new BomLogicGroupConnectedElements(nGroupType);
                    break;
                // Types with no case here yield null instead of a group.
                default:
                    group = null;
                    break;
            }
            return group;
        }
        /// <summary>
        /// Builds the whole tree under a new top group, laid out by template type. Template types
        /// with no case return the top group without children. Items are wrapped from the static
        /// model lists in BomModelExtractRepr.
        /// </summary>
        static public BomLogicGroupTop createAllStructure(eTemplateType nBomTemplateType)
        {
            BomLogicGroupTop topGroupRoot = (BomLogicGroupTop)createGroup(LogicGroupType.kTopGroup);
            switch (nBomTemplateType)
            {
                // Normal templates put every object kind into one custom group, so merging and
                // sorting compare items across kinds.
                case eTemplateType.kNormal:
                    BomLogicGroup groupGlobal = createGroup(LogicGroupType.kCategAllObjectsCustom);
                    // ArrayList.Adapter wraps each model list without copying it, so
                    // createLogicItems reads the live list.
                    groupGlobal.AddItems(BomLogicItem.createLogicItems(ArrayList.Adapter(BomModelExtractRepr.BomBeams)));
                    groupGlobal.AddItems(BomLogicItem.createLogicItems(ArrayList.Adapter(BomModelExtractRepr.BomBentBeams)));
                    groupGlobal.AddItems(BomLogicItem.createLogicItems(ArrayList.Adapter(BomModelExtractRepr.BomCompoundBeams)));
                    groupGlobal.AddItems(BomLogicItem.createLogicItems(ArrayList.Adapter(BomModelExtractRepr.BomPlates)));
                    groupGlobal.AddItems(BomLogicItem.createLogicItems(ArrayList.Adapter(BomModelExtractRepr.BomGratings)));
                    groupGlobal.AddItems(BomLogicItem.createLogicItems(ArrayList.Adapter(BomModelExtractRepr.BomConcreteBeams)));
                    groupGlobal.AddItems(BomLogicItem.createLogicItems(ArrayList.Adapter(BomModelExtractRepr.BomConcreteBeamsBent)));
                    groupGlobal.AddItems(BomLogicItem.createLogicItems(ArrayList.Adapter(BomModelExtractRepr.BomTimberBeams)));
                    groupGlobal.AddItems(BomLogicItem.createLogicItems(ArrayList.Adapter(BomModelExtractRepr.BomWalls)));
                    groupGlobal.AddItems(BomLogicItem.createLogicItems(ArrayList.Adapter(BomModelExtractRepr.BomSlabs)));
                    groupGlobal.AddItems(BomLogicItem.createLogicItems(ArrayList.Adapter(BomModelExtractRepr.BomFootingsIsolated)));
                    groupGlobal.AddItems(BomLogicItem.createLogicItems(ArrayList.Adapter(BomModelExtractRepr.BomBolts)));
                    groupGlobal.AddItems(BomLogicItem.createLogicItems(ArrayList.Adapter(BomModelExtractRepr.BomBoltsSite)));
                    groupGlobal.AddItems(BomLogicItem.createLogicItems(ArrayList.Adapter(BomModelExtractRepr.BomAnchors)));
                    groupGlobal.AddItems(BomLogicItem.createLogicItems(ArrayList.Adapter(BomModelExtractRepr.BomAnchorsSite)));
                    groupGlobal.AddItems(BomLogicItem.createLogicItems(ArrayList.Adapter(BomModelExtractRepr.BomConnectors)));
                    groupGlobal.AddItems(BomLogicItem.createLogicItems(ArrayList.Adapter(BomModelExtractRepr.BomArticles)));
                    topGroupRoot.AddSubGroup(groupGlobal);
                    break;

                // DSTV first gathers the object lists into one flat list. Items are then handed to
                // main part groups by matching BasePart against MainPartId.
                case eTemplateType.kDstv:
                    ArrayList allObjects = new ArrayList();
                    allObjects.AddRange(BomModelExtractRepr.BomBeams);
                    allObjects.AddRange(BomModelExtractRepr.BomBentBeams);
                    allObjects.AddRange(BomModelExtractRepr.BomCompoundBeams);
                    allObjects.AddRange(BomModelExtractRepr.BomPlates);
                    allObjects.AddRange(BomModelExtractRepr.BomGratings);
                    allObjects.AddRange(BomModelExtractRepr.BomBolts);
                    allObjects.AddRange(BomModelExtractRepr.BomBoltsSite);
                    allObjects.AddRange(BomModelExtractRepr.BomAnchors);
                    allObjects.AddRange(BomModelExtractRepr.BomAnchorsSite);
                    allObjects.AddRange(BomModelExtractRepr.BomArticles);
                    allObjects.AddRange(BomModelExtractRepr.BomConnectors);

                    // Without any assemblies the DSTV tree holds only the top group.
                    if (BomModelExtractRepr.Assemblies.Count > 0)
                    {


                        bool bSinglepartsIgnored = false;
                        int iAssemblyStartIndex = 0;
                        int iAssemblyEndIndex = BomModelExtractRepr.Assemblies.Count;

                        // An unnamed first assembly is deferred: the first pass covers indexes 1
                        // to Count - 1 and a second pass covers index 0 alone. When the first
                        // assembly is named, the flag is already true and one pass covers all of
                        // them. Example: assemblies unnamed, A, B produce groups A, B and then the
                        // unnamed one.
                        if (string.IsNullOrEmpty(BomModelExtractRepr.Assemblies[0].Name))
                        {
                            iAssemblyStartIndex = 1;
                        }
                        else
                        {
                            bSinglepartsIgnored = true;
                        }


                        // The loop runs at most twice, because the start and end are reset to 0
                        // and 1 after the first pass.
                        do
                        {
                            // True on the second pass, so the loop ends after it. It is also true
                            // on the first pass when the list holds one named assembly, where the
                            // flag was already set.
                            if (iAssemblyStartIndex == 0 && iAssemblyEndIndex == 1)//there is nothing else in assembly list
                            {
                                bSinglepartsIgnored = true;
                            }

                            // One assembly group per assembly in range, added to the top group
                            // even when no main part matches it.
                            for (int iAssembly = iAssemblyStartIndex; iAssembly < iAssemblyEndIndex; iAssembly++)
                            {
                                BomAssembly assmb = BomModelExtractRepr.Assemblies[iAssembly];
                                BomLogicGroupAssembly groupAssm = (BomLogicGroupAssembly)createGroup(LogicGroupType.kAssembly);
                                groupAssm.AssemblyName = assmb.Name;
                                groupAssm.bGetSetXslContainsSingleparts = assmb.bXslContainsSingleparts;


                                // A main part joins the assembly whose Name equals its
                                // AssemblyName, so an unnamed assembly collects main parts with an
                                // empty or null assembly name.
                                for (int iMainPart = 0; iMainPart < BomModelExtractRepr.MainParts.Count; iMainPart++)
                                {
                                    BomMainPart mp = (BomMainPart)BomModelExtractRepr.MainParts[iMainPart];
                                    if (mp.AssemblyName == assmb.Name)
                                    {
                                        BomLogicGroupMp mpGroup = (BomLogicGroupMp)createGroup(LogicGroupType.kMainPart);

                                        mpGroup.BasePart = mp.BasePart;
                                        mpGroup.BasePartName = mp.BasePartName;
                                        mpGroup.Id = mp.Id;
                                        mpGroup.Num = mp.Num;
                                        mpGroup.NCFile = mp.NCFile;
                                        mpGroup.Assembly = assmb.Name;
                                        mpGroup.Quantity = mp.XQuantity;


                                        // OrphanNodes main parts get a fixed number, a fixed
                                        // display name and quantity 1. The number is also written
                                        // back onto the model main part, after the group copied
                                        // the original values above.
                                        if (mp.BasePart == "OrphanNodes")
                                        {
                                            mp.Num = "60000";
                                            mpGroup.BasePartName = "Unconnected parts";
                                            mpGroup.Num = "60000";
                                            mpGroup.Quantity = 1;
                                        }
                                        mpGroup.MainPart = mp;
                                        // The logic items wrap the same BomItem objects held by
                                        // the model lists, so setting NCFile on a main part item
                                        // changes the model object.
                                        foreach (BomItem item in allObjects)
                                        {
                                            if (mpGroup.BasePart == item.MainPartId)
                                            {
                                                if (item.IsMainPart)
                                                {
                                                    item.NCFile = mpGroup.NCFile;
                                                }
                                                mpGroup.AddItem(BomLogicItem.createLogicItem(item));
                                            }
                                        }
                                        groupAssm.AddSubGroup(mpGroup);


                                    }
                                }

                                // With no main parts at all, each assembly in the pass gets one
                                // synthetic main part group holding every object, so the same
                                // objects appear under each assembly.
                                if (BomModelExtractRepr.MainParts.Count == 0)
                                {
                                    BomLogicGroupMp mpGroup = (BomLogicGroupMp)createGroup(LogicGroupType.kMainPart);
                                    BomMainPart MainPart_ = new BomMainPart("");
                                    MainPart_.Num = "60000";
                                    mpGroup.MainPart = MainPart_;
                                    mpGroup.BasePartName = "Unconnected parts";
                                    mpGroup.Num = "60000";
                                    mpGroup.Quantity = 1;

                                    foreach (BomItem item in allObjects)
                                    {
                                        mpGroup.AddItem(BomLogicItem.createLogicItem(item));

                                    }
                                    groupAssm.AddSubGroup(mpGroup);
                                }




                                topGroupRoot.AddSubGroup(groupAssm);
                            }
                            // Resets the range for the second pass, which covers only the deferred
                            // first assembly.
                            iAssemblyStartIndex = 0;
                            iAssemblyEndIndex = 1;
                        }
                        while (bSinglepartsIgnored == false);
                    }
                    break;
                // Both general list types use one global group for all kinds. Connectors are not
                // added in this branch.
                case eTemplateType.kGeneralList:
                case eTemplateType.kGeneralPartsList:
                    BomLogicGroup groupAll = createGroup(LogicGroupType.kCategAll);
                    bool bGroupByNum = false;
                    // Grouping by single part number is on only when the first sort key is INum,
                    // and grouping by main part number only for the general parts list. The casts
                    // rely on createGroup building kCategAll as BomLogicGroupAllCategoryGlobal.
                    if (BomItem.SPSorting.Sort.Count > 0)
                    {
                        if (BomItem.SPSorting.Sort[0] == "INum")
                        {
                            bGroupByNum = true;
                        }
                    }
                    ((BomLogicGroupAllCategoryGlobal)groupAll).GroupByMainPartNumber = (eTemplateType.kGeneralPartsList == nBomTemplateType);
                    ((BomLogicGroupAllCategoryGlobal)groupAll).GroupBySinglePartNumber = bGroupByNum;

                    groupAll.AddItems(BomLogicItem.createLogicItems(ArrayList.Adapter(BomModelExtractRepr.BomBeams)));
                    groupAll.AddItems(BomLogicItem.createLogicItems(ArrayList.Adapter(BomModelExtractRepr.BomBentBeams)));
                    groupAll.AddItems(BomLogicItem.createLogicItems(ArrayList.Adapter(BomModelExtractRepr.BomCompoundBeams)));
                    groupAll.AddItems(BomLogicItem.createLogicItems(ArrayList.Adapter(BomModelExtractRepr.BomPlates)));
                    groupAll.AddItems(BomLogicItem.createLogicItems(ArrayList.Adapter(BomModelExtractRepr.BomGratings)));
                    groupAll.AddItems(BomLogicItem.createLogicItems(ArrayList.Adapter(BomModelExtractRepr.BomConcreteBeams)));
                    groupAll.AddItems(BomLogicItem.createLogicItems(ArrayList.Adapter(BomModelExtractRepr.BomConcreteBeamsBent)));
                    groupAll.AddItems(BomLogicItem.createLogicItems(ArrayList.Adapter(BomModelExtractRepr.BomTimberBeams)));
                    groupAll.AddItems(BomLogicItem.createLogicItems(ArrayList.Adapter(BomModelExtractRepr.BomWalls)));
                    groupAll.AddItems(BomLogicItem.createLogicItems(ArrayList.Adapter(BomModelExtractRepr.BomSlabs)));
                    groupAll.AddItems(BomLogicItem.createLogicItems(ArrayList.Adapter(BomModelExtractRepr.BomFootingsIsolated)));
                    groupAll.AddItems(BomLogicItem.createLogicItems(ArrayList.Adapter(BomModelExtractRepr.BomBolts)));
                    groupAll.AddItems(BomLogicItem.createLogicItems(ArrayList.Adapter(BomModelExtractRepr.BomBoltsSite)));
                    groupAll.AddItems(BomLogicItem.createLogicItems(ArrayList.Adapter(BomModelExtractRepr.BomAnchors)));
                    groupAll.AddItems(BomLogicItem.createLogicItems(ArrayList.Adapter(BomModelExtractRepr.BomAnchorsSite)));
                    groupAll.AddItems(BomLogicItem.createLogicItems(ArrayList.Adapter(BomModelExtractRepr.BomArticles)));

                    topGroupRoot.AddSubGroup(groupAll);
                    break;

                // Beams, plates and folded elements come from getUnfoldedElements rather than the
                // raw lists, and compound beams join the beam category. Each category gets its own
                // group even when empty; writeXml later skips the empty ones.
                case eTemplateType.kPartsList:
                case eTemplateType.kTypesList:
                    List<BomItem> beams = null, plates = null, foldedElements = null;
                    BomModelExtractRepr.getUnfoldedElements(out beams, out plates, out foldedElements);

                    BomLogicGroup groupAllBeams = createGroup(LogicGroupType.kCategAllBeams);
                    groupAllBeams.AddItems(BomLogicItem.createLogicItems(ArrayList.Adapter(beams)));
                    groupAllBeams.AddItems(BomLogicItem.createLogicItems(ArrayList.Adapter(BomModelExtractRepr.BomCompoundBeams)));
                    topGroupRoot.AddSubGroup(groupAllBeams);

                    BomLogicGroup groupAllBentBeams = createGroup(LogicGroupType.kCategAllBentBeams);
                    groupAllBentBeams.AddItems(BomLogicItem.createLogicItems(ArrayList.Adapter(BomModelExtractRepr.BomBentBeams)));
                    topGroupRoot.AddSubGroup(groupAllBentBeams);

                    BomLogicGroup groupAllPlates = createGroup(LogicGroupType.kCategAllPlates);
                    groupAllPlates.AddItems(BomLogicItem.createLogicItems(ArrayList.Adapter(plates)));
                    topGroupRoot.AddSubGroup(groupAllPlates);

                    BomLogicGroup groupAllFoldedElements = createGroup(LogicGroupType.kCategAllFoldedElements);
                    groupAllFoldedElements.AddItems(BomLogicItem.createLogicItems(ArrayList.Adapter(foldedElements)));
                    topGroupRoot.AddSubGroup(groupAllFoldedElements);

                    BomLogicGroup groupAllGratings = createGroup(LogicGroupType.kCategAllGratings);
                    groupAllGratings.AddItems(BomLogicItem.createLogicItems(ArrayList.Adapter(BomModelExtractRepr.BomGratings)));
                    topGroupRoot.AddSubGroup(groupAllGratings);

                    BomLogicGroup groupAllConcreteBeams = createGroup(LogicGroupType.kCategAllConcreteBeams);
                    groupAllConcreteBeams.AddItems(BomLogicItem.createLogicItems(ArrayList.Adapter(BomModelExtractRepr.BomConcreteBeams)));
                    topGroupRoot.AddSubGroup(groupAllConcreteBeams);

                    BomLogicGroup groupAllConcreteBeamsBent = createGroup(LogicGroupType.kCategAllConcreteBeamsBent);
                    groupAllConcreteBeamsBent.AddItems(BomLogicItem.createLogicItems(ArrayList.Adapter(BomModelExtractRepr.BomConcreteBeamsBent)));
                    topGroupRoot.AddSubGroup(groupAllConcreteBeamsBent);

                    BomLogicGroup groupAllTimberBeams = createGroup(LogicGroupType.kCategAllTimberBeams);
                    groupAllTimberBeams.AddItems(BomLogicItem.createLogicItems(ArrayList.Adapter(BomModelExtractRepr.BomTimberBeams)));
                    topGroupRoot.AddSubGroup(groupAllTimberBeams);

                    BomLogicGroup groupAllWalls = createGroup(LogicGroupType.kCategAllWalls);
                    groupAllWalls.AddItems(BomLogicItem.createLogicItems(ArrayList.Adapter(BomModelExtractRepr.BomWalls)));
                    topGroupRoot.AddSubGroup(groupAllWalls);

                    BomLogicGroup groupAllSlabs = createGroup(LogicGroupType.kCategAllSlabs);
                    groupAllSlabs.AddItems(BomLogicItem.createLogicItems(ArrayList.Adapter(BomModelExtractRepr.BomSlabs)));
                    topGroupRoot.AddSubGroup(groupAllSlabs);

                    BomLogicGroup groupAllFootingsIsolated = createGroup(LogicGroupType.kCategAllFootingsIsolated);
                    groupAllFootingsIsolated.AddItems(BomLogicItem.createLogicItems(ArrayList.Adapter(BomModelExtractRepr.BomFootingsIsolated)));
                    topGroupRoot.AddSubGroup(groupAllFootingsIsolated);

                    // Shop and site bolts share one bolts group, and the anchors below are handled
                    // the same way.
                    BomLogicGroup groupAllBolts = createGroup(LogicGroupType.kCategAllBolts);
                    groupAllBolts.AddItems(BomLogicItem.createLogicItems(ArrayList.Adapter(BomModelExtractRepr.BomBolts)));
                    groupAllBolts.AddItems(BomLogicItem.createLogicItems(ArrayList.Adapter(BomModelExtractRepr.BomBoltsSite)));
                    topGroupRoot.AddSubGroup(groupAllBolts);

                    BomLogicGroup groupAllAnchors = createGroup(LogicGroupType.kCategAllAnchors);
                    groupAllAnchors.AddItems(BomLogicItem.createLogicItems(ArrayList.Adapter(BomModelExtractRepr.BomAnchors)));
                    groupAllAnchors.AddItems(BomLogicItem.createLogicItems(ArrayList.Adapter(BomModelExtractRepr.BomAnchorsSite)));
                    topGroupRoot.AddSubGroup(groupAllAnchors);

                    BomLogicGroup groupAllConnectorPatterns = createGroup(LogicGroupType.kCategAllConnectorPatterns);
                    groupAllConnectorPatterns.AddItems(BomLogicItem.createLogicItems(ArrayList.Adapter(BomModelExtractRepr.BomConnectors)));
                    topGroupRoot.AddSubGroup(groupAllConnectorPatterns);

                    BomLogicGroup groupAllArticles = createGroup(LogicGroupType.kCategAllArticles);
                    groupAllArticles.AddItems(BomLogicItem.createLogicItems(ArrayList.Adapter(BomModelExtractRepr.BomArticles)));
                    topGroupRoot.AddSubGroup(groupAllArticles);
                    break;

                // Uses the same assembly ordering as the DSTV branch. Here items come from
                // getAllObjects, bolts are filtered by connection, and OrphanNodes main parts keep
                // their model values.
                case eTemplateType.kStructuredList:
                case eTemplateType.kMainPartsList:
                    if (BomModelExtractRepr.Assemblies.Count > 0)
                    {


                        bool bSinglepartsIgnored = false;
                        int iAssemblyStartIndex = 0;
                        int iAssemblyEndIndex = BomModelExtractRepr.Assemblies.Count;

                        if (string.IsNullOrEmpty(BomModelExtractRepr.Assemblies[0].Name))
                        {
                            iAssemblyStartIndex = 1;
                        }
                        else
                        {
                            bSinglepartsIgnored = true;
                        }

                        do
                        {
                            if (iAssemblyStartIndex == 0 && iAssemblyEndIndex == 1)//there is nothing else in assembly list
                            {
                                bSinglepartsIgnored = true;
                            }
                            for (int iAssembly = iAssemblyStartIndex; iAssembly < iAssemblyEndIndex; iAssembly++)
                            {

                                BomAssembly assmb = BomModelExtractRepr.Assemblies[iAssembly];
                                BomLogicGroupAssembly groupAssm = (BomLogicGroupAssembly)createGroup(LogicGroupType.kAssembly);
                                groupAssm.AssemblyName = assmb.Name;
                                groupAssm.bGetSetXslContainsSingleparts = assmb.bXslContainsSingleparts; //groupAssm.bGetSetXslContainsSingleparts is used in BomLogicGroupAssembly.cs
                                for (int iMainPart = 0; iMainPart < BomModelExtractRepr.MainParts.Count; iMainPart++)
                                {
                                    BomMainPart mp = (BomMainPart)BomModelExtractRepr.MainParts[iMainPart];
                                    if (mp.AssemblyName == assmb.Name)
                                    {
                                        BomLogicGroupMp mpGroup = (BomLogicGroupMp)createGroup(LogicGroupType.kMainPart);

                                        mpGroup.BasePart = mp.BasePart;
                                        mpGroup.BasePartName = mp.BasePartName;
                                        mpGroup.Id = mp.Id;
                                        mpGroup.Num = mp.Num;
                                        mpGroup.NCFile = mp.NCFile;
                                        mpGroup.Assembly = assmb.Name ;
                                        mpGroup.Quantity = mp.XQuantity;
                                        mpGroup.MainPart = mp;
                                        foreach (BomItem item in BomModelExtractRepr.getAllObjects())
                                        {
                                            if (mpGroup.BasePart == item.MainPartId)
                                            {
                                                // A bolt with a first connected main part id,
                                                // outside the OrphanNodes group, is added only when
                                                // that id is among the main part's equal part ids;
                                                // otherwise this group drops it. Bolts without such
                                                // an id, and all bolts in OrphanNodes, take the else
                                                // path like any other item.
                                                if (item.IsBolt && !string.IsNullOrEmpty(((BomBoltItem)item).connectedElements.getFirstMainpartId()) && "OrphanNodes" != mpGroup.BasePart)
                                                {
                                                    if(mpGroup.MainPart.m_strEqualPartIDs.Contains( ((BomBoltItem)item).connectedElements.getFirstMainpartId()))
                                                    { 
                                                        mpGroup.AddItem(BomLogicItem.createLogicItem(item));
                                                    }
                                                }
                                                else
                                                {
                                                    // As in DSTV, main part items take the group's NC
                                                    // file, which changes the model object they wrap.
                                                    if (item.IsMainPart)
                                                    {
                                                        item.NCFile = mpGroup.NCFile;

                                                    }

                                                    mpGroup.AddItem(BomLogicItem.createLogicItem(item));
                                                }
                                            }
                                        }
                                        groupAssm.AddSubGroup(mpGroup);
                                    }
                                }
                                topGroupRoot.AddSubGroup(groupAssm);
                            }
                            iAssemblyStartIndex = 0;
                            iAssemblyEndIndex = 1;
                        }
                        while (bSinglepartsIgnored == false);
                    }
                    break;
                // Creates one connected-elements group per merged bolted connection, in the order
                // GetBoltedConnections sorted them. Each group builds its own items from its
                // connection.
                case eTemplateType.kPointToPointBoltList:
                    foreach (PhysicalBoltedConnection ConnectionGroup in GetBoltedConnections())
                    {
                        BomLogicGroupConnectedElements ConnectedElementsGroup = (BomLogicGroupConnectedElements)createGroup(LogicGroupType.kConnectedElements);
                        ConnectedElementsGroup.setConnection(ConnectionGroup);
                        ConnectedElementsGroup.generateItems();
                        topGroupRoot.AddSubGroup(ConnectedElementsGroup);
                    }
                    break;
                // Beams, compound beams and bent beams share one summary group. Every other kind
                // gets its own, with shop and site bolts, and shop and site anchors, sharing a
                // group each.
                case eTemplateType.kSummaryList:
                case eTemplateType.kSummaryTypesList:
                    BomLogicGroup groupAllWithSummaryBeams = createGroup(LogicGroupType.kCategAllWithSummaryBeams);
                    groupAllWithSummaryBeams.AddItems(BomLogicItem.createLogicItems(ArrayList.Adapter(BomModelExtractRepr.BomBeams)));
                    groupAllWithSummaryBeams.AddItems(BomLogicItem.createLogicItems(ArrayList.Adapter(BomModelExtractRepr.BomCompoundBeams)));
                    groupAllWithSummaryBeams.AddItems(BomLogicItem.createLogicItems(ArrayList.Adapter(BomModelExtractRepr.BomBentBeams)));
                    topGroupRoot.AddSubGroup(groupAllWithSummaryBeams);

                    BomLogicGroup groupAllWithSummaryPlates = createGroup(LogicGroupType.kCategAllWithSummaryPlates);
                    groupAllWithSummaryPlates.AddItems(BomLogicItem.createLogicItems(ArrayList.Adapter(BomModelExtractRepr.BomPlates)));
                    topGroupRoot.AddSubGroup(groupAllWithSummaryPlates);

                    BomLogicGroup groupAllWithSummaryGratings = createGroup(LogicGroupType.kCategAllWithSummaryGratings);
                    groupAllWithSummaryGratings.AddItems(BomLogicItem.createLogicItems(ArrayList.Adapter(BomModelExtractRepr.BomGratings)));
                    topGroupRoot.AddSubGroup(groupAllWithSummaryGratings);

                    BomLogicGroup groupAllWithSummaryArticles = createGroup(LogicGroupType.kCategAllWithSummaryArticles);
                    groupAllWithSummaryArticles.AddItems(BomLogicItem.createLogicItems(ArrayList.Adapter(BomModelExtractRepr.BomArticles)));
                    topGroupRoot.AddSubGroup(groupAllWithSummaryArticles);

                    BomLogicGroup groupAllWithSummaryConcreteBeams = createGroup(LogicGroupType.kCategAllWithSummaryConcreteBeams);
                    groupAllWithSummaryConcreteBeams.AddItems(BomLogicItem.createLogicItems(ArrayList.Adapter(BomModelExtractRepr.BomConcreteBeams)));
                    topGroupRoot.AddSubGroup(groupAllWithSummaryConcreteBeams);

                    BomLogicGroup groupAllWithSummaryConcreteBeamsBent = createGroup(LogicGroupType.kCategAllWithSummaryConcreteBeamsBent);
                    groupAllWithSummaryConcreteBeamsBent.AddItems(BomLogicItem.createLogicItems(ArrayList.Adapter(BomModelExtractRepr.BomConcreteBeamsBent)));
                    topGroupRoot.AddSubGroup(groupAllWithSummaryConcreteBeamsBent);

                    BomLogicGroup groupAllWithSummaryTimberBeams = createGroup(LogicGroupType.kCategAllWithSummaryTimberBeams);
                    groupAllWithSummaryTimberBeams.AddItems(BomLogicItem.createLogicItems(ArrayList.Adapter(BomModelExtractRepr.BomTimberBeams)));
                    topGroupRoot.AddSubGroup(groupAllWithSummaryTimberBeams);

                    BomLogicGroup groupAllWithSummaryWalls = createGroup(LogicGroupType.kCategAllWithSummaryWalls);
                    groupAllWithSummaryWalls.AddItems(BomLogicItem.createLogicItems(ArrayList.Adapter(BomModelExtractRepr.BomWalls)));
                    topGroupRoot.AddSubGroup(groupAllWithSummaryWalls);

                    BomLogicGroup groupAllWithSummarySlabs = createGroup(LogicGroupType.kCategAllWithSummarySlabs);
                    groupAllWithSummarySlabs.AddItems(BomLogicItem.createLogicItems(ArrayList.Adapter(BomModelExtractRepr.BomSlabs)));
                    topGroupRoot.AddSubGroup(groupAllWithSummarySlabs);

                    BomLogicGroup groupAllWithSummaryFootingsIsolated = createGroup(LogicGroupType.kCategAllWithSummaryFootingsIsolated);
                    groupAllWithSummaryFootingsIsolated.AddItems(BomLogicItem.createLogicItems(ArrayList.Adapter(BomModelExtractRepr.BomFootingsIsolated)));
                    topGroupRoot.AddSubGroup(groupAllWithSummaryFootingsIsolated);

                    BomLogicGroup groupAllWithSummaryBolts = createGroup(LogicGroupType.kCategAllWithSummaryBolts);
                    groupAllWithSummaryBolts.AddItems(BomLogicItem.createLogicItems(ArrayList.Adapter(BomModelExtractRepr.BomBolts)));
                    groupAllWithSummaryBolts.AddItems(BomLogicItem.createLogicItems(ArrayList.Adapter(BomModelExtractRepr.BomBoltsSite)));
                    topGroupRoot.AddSubGroup(groupAllWithSummaryBolts);

                    BomLogicGroup groupAllWithSummaryAnchors = createGroup(LogicGroupType.kCategAllWithSummaryAnchors);
                    groupAllWithSummaryAnchors.AddItems(BomLogicItem.createLogicItems(ArrayList.Adapter(BomModelExtractRepr.BomAnchors)));
                    groupAllWithSummaryAnchors.AddItems(BomLogicItem.createLogicItems(ArrayList.Adapter(BomModelExtractRepr.BomAnchorsSite)));
                    topGroupRoot.AddSubGroup(groupAllWithSummaryAnchors);

                    BomLogicGroup groupAllWithSummaryConnectors = createGroup(LogicGroupType.kCategAllWithSummaryConnectors);
                    groupAllWithSummaryConnectors.AddItems(BomLogicItem.createLogicItems(ArrayList.Adapter(BomModelExtractRepr.BomConnectors)));
                    topGroupRoot.AddSubGroup(groupAllWithSummaryConnectors);

                    break;
                // Each compound beam whose behaviour is not Separated gets a group named after it.
                // The group holds the beams and plates whose CompoundId equals its Id.
                case eTemplateType.kCompoundBeamsList:
                    foreach (BomCompoundBeamItem compoundBeam in BomModelExtractRepr.BomCompoundBeams)
                    {
                        if (compoundBeam.behavior == "Separated")
                        {
                            continue;
                        }
                        BomLogicGroupCompoundBeam groupCompoundBeam = (BomLogicGroupCompoundBeam)createGroup(LogicGroupType.kCategCompoundBeam);
                        groupCompoundBeam.setNameForClass(compoundBeam.Name);
                        groupCompoundBeam.CompoundBeam = compoundBeam;

                        foreach (BomBeamItem beamElt in BomModelExtractRepr.BomBeams)
                        {
                            if (!string.IsNullOrEmpty(beamElt.CompoundId) && beamElt.CompoundId == compoundBeam.Id)
                            {
                                // Member beams and plates take the compound beam's hide flag,
                                // which writeXml checks per item. This changes the model objects
                                // themselves.
                                beamElt.bHideFromOutput = compoundBeam.bHideFromOutput;
                                groupCompoundBeam.AddItem(BomLogicItem.createLogicItem(beamElt));
                            }
                        }
                        foreach (BomPlateItem plateElt in BomModelExtractRepr.BomPlates)
                        {
                            if (!string.IsNullOrEmpty(plateElt.CompoundId) && plateElt.CompoundId == compoundBeam.Id)
                            {
                                plateElt.bHideFromOutput = compoundBeam.bHideFromOutput;
                                groupCompoundBeam.AddItem(BomLogicItem.createLogicItem(plateElt));
                            }
                        }
                        topGroupRoot.AddSubGroup(groupCompoundBeam);
                    }
                    break;
                // Adds one drawing group per drawing that passes both filters, issued state and
                // drawing type. Example: with issued drawings wanted but not-issued ones not, a
                // not-issued main part drawing is skipped even when main parts are wanted.
                case eTemplateType.kDerivedDocumentsList:
                    {
                        bool bMain = BomModelExtractRepr.IsItemPresent(eSteelObjects.kMainPartObject);
                        bool bSingle = BomModelExtractRepr.IsItemPresent(eSteelObjects.kSinglePartObject);
                        bool bOverview = BomModelExtractRepr.IsItemPresent(eSteelObjects.kOverviewObject);
                        bool bIssued = BomModelExtractRepr.IsItemPresent(eSteelObjects.kIssuedDrawing);
                        bool bNotissued = BomModelExtractRepr.IsItemPresent(eSteelObjects.kNotIssuedDrawings);
                        foreach (BomDetailDrawing draw in BomModelExtractRepr.DetailDrawings)
                        {
                            // A drawing passes when its issued state is one of the selected
                            // states. If neither state is selected, no drawing is added.
                            if ((bIssued && draw.IsIssuedDrawing()) || (bNotissued && !draw.IsIssuedDrawing()))
                            {
                                // DrawingType is a string parsed on each use; BomDetailDrawing
                                // keeps it an integer string.
                                if ((int.Parse(draw.DrawingType) == (int)eDrawingType.kMainPart && bMain) || (int.Parse(draw.DrawingType) == (int)eDrawingType.kSinglepart && bSingle) || (int.Parse(draw.DrawingType) == (int)eDrawingType.kOverview && bOverview))
                                {
                                    BomLogicGroupDetailDrawing grDetDraw = (BomLogicGroupDetailDrawing)createGroup(LogicGroupType.kCategDetailDrawing);
                                    grDetDraw.DetailDrawing = draw;
                                    grDetDraw.AddItem(BomLogicItem.createLogicItem(draw));
                                    topGroupRoot.AddSubGroup(grDetDraw);
                                }

                            }
                        }
                        break;
                    }
                // Three container groups, Mainparts, Singleparts and Overviews, hold one subgroup
                // per matching detail object rather than per drawing. Each container is added to
                // the top group even when empty.
                case eTemplateType.kDerivedDocumentsSectionsList:
                    {
                        bool bMain = BomModelExtractRepr.IsItemPresent(eSteelObjects.kMainPartObject);
                        bool bSingle = BomModelExtractRepr.IsItemPresent(eSteelObjects.kSinglePartObject);
                        bool bOverview = BomModelExtractRepr.IsItemPresent(eSteelObjects.kOverviewObject);
                        bool bIssued = BomModelExtractRepr.IsItemPresent(eSteelObjects.kIssuedDrawing);
                        bool bNotissued = BomModelExtractRepr.IsItemPresent(eSteelObjects.kNotIssuedDrawings);
                        BomLogicGroupAllDetails grAllDetailMPWS = (BomLogicGroupAllDetails)createGroup(LogicGroupType.kCategAllDetails);
                        grAllDetailMPWS.setNameForXml("Mainparts");
                        foreach (BomDetailDrawing draw in BomModelExtractRepr.DetailDrawings)
                        {
                            if ((bIssued && draw.IsIssuedDrawing()) || (bNotissued && !draw.IsIssuedDrawing()))
                            {
                                // Counts every detail object of the drawing, matching or not, so
                                // the index is the object's position in DetailObjects. Example:
                                // for objects overview then main part, the main part subgroup gets
                                // index 1.
                                int iObjIndex = 0;
                                foreach (BomDetailObject objDet in draw.DetailObjects)
                                {
                                    if (objDet.DrawingType == eDrawingType.kMainPart && bMain)
                                    {
                                        BomLogicGroupDetailDrawingWithSections grDetDraw = (BomLogicGroupDetailDrawingWithSections)createGroup(LogicGroupType.kCategDetailDrawingWithSections);
                                        // Each subgroup gets its own BomDetailDrawing built from
                                        // draw. sortGroups later sets CurrentDetailIndex on that
                                        // instance from CurrentDetailObjIndex.
                                        grDetDraw.DetailDrawing = new BomDetailDrawing(draw);
                                        grDetDraw.CurrentDetailObjIndex = iObjIndex;
                                        grDetDraw.AddItem(BomLogicItem.createLogicItem(objDet));
                                        grAllDetailMPWS.AddSubGroup(grDetDraw);
                                    }
                                    iObjIndex += 1;
                                }
                            }
                        }
                        // The main-part container is added before the single-part and overview
                        // containers are built, so the output order is main parts, single parts,
                        // overviews.
                        topGroupRoot.AddSubGroup(grAllDetailMPWS);

                        {
                            BomLogicGroupAllDetails grAllDetailSP = (BomLogicGroupAllDetails)createGroup(LogicGroupType.kCategAllDetails);
                            grAllDetailSP.setNameForXml("Singleparts");
                            foreach (BomDetailDrawing draw in BomModelExtractRepr.DetailDrawings)
                            {
                                if ((bIssued && draw.IsIssuedDrawing()) || (bNotissued && !draw.IsIssuedDrawing()))
                                {
                                    int iObjIndex = 0;
                                    foreach (BomDetailObject objDet in draw.DetailObjects)
                                    {
                                        if (objDet.DrawingType == eDrawingType.kSinglepart && bSingle)
                                        {
                                            BomLogicGroupDetailDrawingWithSections grDetDraw = (BomLogicGroupDetailDrawingWithSections)createGroup(LogicGroupType.kCategDetailDrawingWithSections);
                                            grDetDraw.DetailDrawing = new BomDetailDrawing(draw);
                                            grDetDraw.CurrentDetailObjIndex = iObjIndex;
                                            grDetDraw.AddItem(BomLogicItem.createLogicItem(objDet));
                                            grAllDetailSP.AddSubGroup(grDetDraw);
                                        }
                                        iObjIndex += 1;
                                    }
                                }
                            }
                            topGroupRoot.AddSubGroup(grAllDetailSP);

                            {
                                BomLogicGroupAllDetails grAllDetailOv = (BomLogicGroupAllDetails)createGroup(LogicGroupType.kCategAllDetails);
                                grAllDetailOv.setNameForXml("Overviews");
                                foreach (BomDetailDrawing draw in BomModelExtractRepr.DetailDrawings)
                                {
                                    if ((bIssued && draw.IsIssuedDrawing()) || (bNotissued && !draw.IsIssuedDrawing()))
                                    {
                                        int iObjIndex = 0;
                                        foreach (BomDetailObject objDet in draw.DetailObjects)
                                        {
                                            if (objDet.DrawingType == eDrawingType.kOverview && bOverview)
                                            {
                                                BomLogicGroupDetailDrawingWithSections grDetDraw = (BomLogicGroupDetailDrawingWithSections)createGroup(LogicGroupType.kCategDetailDrawingWithSections);
                                                grDetDraw.DetailDrawing = new BomDetailDrawing(draw);
                                                grDetDraw.CurrentDetailObjIndex = iObjIndex;
                                                grDetDraw.AddItem(BomLogicItem.createLogicItem(objDet));
                                                grAllDetailOv.AddSubGroup(grDetDraw);
                                            }
                                            iObjIndex += 1;
                                        }
                                    }
                                }
                                topGroupRoot.AddSubGroup(grAllDetailOv);
                                // This break sits inside the nested blocks and ends the sections
                                // case.
                                break;
                            }
                        }
                    }
                // Adds one group per matching drawing, holding an item for every detail object of
                // that drawing whatever the object's own type.
                case eTemplateType.kDerivedDocumentsStructuredList:
                    {
                        bool bMain = BomModelExtractRepr.IsItemPresent(eSteelObjects.kMainPartObject);
                        bool bSingle = BomModelExtractRepr.IsItemPresent(eSteelObjects.kSinglePartObject);
                        bool bOverview = BomModelExtractRepr.IsItemPresent(eSteelObjects.kOverviewObject);
                        bool bIssued = BomModelExtractRepr.IsItemPresent(eSteelObjects.kIssuedDrawing);
                        bool bNotissued = BomModelExtractRepr.IsItemPresent(eSteelObjects.kNotIssuedDrawings);
                        foreach (BomDetailDrawing draw in BomModelExtractRepr.DetailDrawings)
                        {
                            if ((bIssued && draw.IsIssuedDrawing()) || (bNotissued && !draw.IsIssuedDrawing()))
                            {
                                if ((int.Parse(draw.DrawingType) == (int)eDrawingType.kMainPart && bMain) || (int.Parse(draw.DrawingType) == (int)eDrawingType.kSinglepart && bSingle) || (int.Parse(draw.DrawingType) == (int)eDrawingType.kOverview && bOverview))
                                {
                                    BomLogicGroupDetailDrawingWithMGroup grDetDraw = (BomLogicGroupDetailDrawingWithMGroup)createGroup(LogicGroupType.kCategDetailDrawingWithMGroup);
                                    grDetDraw.DetailDrawing = draw;
                                    foreach (BomDetailObject objDet in draw.DetailObjects)
                                    {
                                        grDetDraw.AddItem(BomLogicItem.createLogicItem(objDet));
                                    }
                                    topGroupRoot.AddSubGroup(grDetDraw);
                                }

                            }
                        }
                        break;
                    }
                // All detail objects of all matching drawings go into a single group, which is
                // added even when it ends up empty.
                case eTemplateType.kDerivedDocumentsObjectsList:
                    {
                        bool bMain = BomModelExtractRepr.IsItemPresent(eSteelObjects.kMainPartObject);
                        bool bSingle = BomModelExtractRepr.IsItemPresent(eSteelObjects.kSinglePartObject);
                        bool bOverview = BomModelExtractRepr.IsItemPresent(eSteelObjects.kOverviewObject);
                        bool bIssued = BomModelExtractRepr.IsItemPresent(eSteelObjects.kIssuedDrawing);
                        bool bNotissued = BomModelExtractRepr.IsItemPresent(eSteelObjects.kNotIssuedDrawings);
                        BomLogicGroupDetailDrawingsForObject grDetailsForObj = (BomLogicGroupDetailDrawingsForObject)createGroup(LogicGroupType.kCategDetailDrawingsForObject);

                        foreach (BomDetailDrawing draw in BomModelExtractRepr.DetailDrawings)
                        {
                            if ((bIssued && draw.IsIssuedDrawing()) || (bNotissued && !draw.IsIssuedDrawing()))
                            {
                                if ((int.Parse(draw.DrawingType) == (int)eDrawingType.kMainPart && bMain) || (int.Parse(draw.DrawingType) == (int)eDrawingType.kSinglepart && bSingle) || (int.Parse(draw.DrawingType) == (int)eDrawingType.kOverview && bOverview))
                                {

                                    foreach (BomDetailObject objDet in draw.DetailObjects)
                                    {
                                        grDetailsForObj.AddItem(BomLogicItem.createLogicItem(objDet));
                                    }
                                }

                            }
                        }
                        topGroupRoot.AddSubGroup(grDetailsForObj);
                        break;
                    }
            }


            return topGroupRoot;
        }

        /// <summary>
        /// Groups bolts into physical connections and then merges similar ones. Each equal bolt
        /// first has its connected main parts set, then joins the first connection with the same
        /// ConnectedElementsIds or starts a new one. A second pass folds each later connection that
        /// isSimilarWith an earlier one into it, and the result is sorted with CompareConnections.
        /// </summary>
        private static List<PhysicalBoltedConnection> GetBoltedConnections()
        {
            List<PhysicalBoltedConnection> ConnectionGroups = new List<PhysicalBoltedConnection>();

            // getAllBolts returns bolt entries, and GetAllEqualBolts expands each into the
            // individual bolts placed individually.
            foreach (BomBoltItem eqBolts in BomModelExtractRepr.getAllBolts())
            {
                foreach (BomBoltItem eqBolt in eqBolts.GetAllEqualBolts())
                {
                    // Called on each bolt before its connected element ids are compared with the
                    // existing connections.
                    eqBolt.setConnectedMainparts(false);
                    bool bFound = false;
                    foreach (PhysicalBoltedConnection pbC in ConnectionGroups)
                    {
                        // Ids are compared with ==, and a bolt joins only the first connection
                        // that matches.
                        if (pbC.ConnectedPieces.ConnectedElementsIds == eqBolt.connectedElements.ConnectedElementsIds)
                        {
                            bFound = true;
                            pbC.AppendBolt(eqBolt);
                            break;
                        }
                    }
                    if (!bFound)
                    {
                        ConnectionGroups.Add(new PhysicalBoltedConnection(eqBolt));
                    }
                }
            }

            // Example: for connections A, B, C where C is similar to A, A's quantity goes up by
            // one and C is removed, leaving A, B. The j-- keeps the entry that moved into the
            // freed slot in the comparison.
            for (int i = 0; i < ConnectionGroups.Count; i++)
            {
                PhysicalBoltedConnection pbC_i = ConnectionGroups[i];
                for (int j = i + 1; j < ConnectionGroups.Count; j++)
                {
                    PhysicalBoltedConnection pbC_j = ConnectionGroups[j];
                    if (pbC_i.isSimilarWith(pbC_j))
                    {
                        ConnectionGroups.RemoveAt(j);
                        j--;
                        pbC_i.IncrementQuantity();
                    }
                }
            }

            // Sorting comes after merging, so quantities are final when connections are ordered.
            ConnectionGroups.Sort(PhysicalBoltedConnection.CompareConnections);

            return ConnectionGroups;
        }
        /// <summary>
        /// The base version only recurses into child groups; items are not visited here.
        /// </summary>
        public virtual void evaluateExpressions(ref BomUnits bomUnits)
        {
            for (int iGroup = 0; iGroup < childGroups.Count; iGroup++)
            {
                BomLogicGroup gp = (BomLogicGroup)childGroups[iGroup];
                gp.evaluateExpressions(ref bomUnits);
            }
        }

        /// <summary>
        /// Returns the first direct child for which Equals is true, or null if none matches. Deeper
        /// levels are not searched, and the meaning of a match depends on the child's Equals.
        /// </summary>
        public BomLogicGroup GroupExist(BomLogicGroup groupToFind)
        {
            BomLogicGroup validGroup = null;
            for (int iCurrentGroup = 0; iCurrentGroup < this.childGroups.Count; iCurrentGroup++)
            {
                BomLogicGroup child = (BomLogicGroup)this.childGroups[iCurrentGroup];
                if (child.Equals(groupToFind))
                {
                    validGroup = child;
                    break;
                }
            }
            return validGroup;
        }

    }
}
