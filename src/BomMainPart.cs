/*
 * Turns one main-part node of the model extract XML into a bill-of-materials main part and later
 * writes that part back out as a report element. The XML constructor first reads the part's own
 * attributes and the children of its first proxy. It then turns each singlepart, connector, bolt
 * and anchor child into an item object. Each kept item goes into the matching static list on
 * BomModelExtractRepr, with MainPartId set to this part's BasePart. Those shared lists are the
 * only link between the methods: TotalizeSubParts, IncreaseQuantities and WriteXml each scan all
 * of them and keep the items whose MainPartId equals BasePart. Because TotalizeSubParts only adds,
 * IncreaseQuantities clears the sums before calling it again, and BuildMPLexSortingString needs
 * the static MPSorting assigned first.
 */
using System.Collections;
using System.Xml;
using System.Collections.Generic;

namespace Autodesk.AdvanceSteel.AstBomReport
{
    /// <summary>
    /// This class is used for storage of the main part information (part number, name, weight, number of bolts, etc.).
    /// </summary>
    public class BomMainPart
    {
        /// <summary>
        /// Values of the extract's displayRestriction (1 hides the main part but keeps it).
        /// </summary>
        public static class eDisplayRestriction
        {
            public const int IsConnected = 2;
        }

        /// <summary>
        /// Id of the base part, or "?" until the proxy supplies one. The methods below find this
        /// main part's items by comparing their MainPartId with this value, so changing it after
        /// construction cuts the items off from the totals, the quantity updates and the output.
        /// </summary>
        public string BasePart;
        public string BasePartName;
        public string BasePartType;
        /// <summary>
        /// Number of instances of this main part. It starts at 1, is read from the quantity
        /// attribute or the explicitQuantity element, and grows through IncreaseQuantities. It is
        /// the multiplier in every Total sum, and is set to 0 when a concrete beam, bent concrete
        /// beam, wall, slab or isolated footing kind is not selected.
        /// </summary>
        public long Quantity;
        /// <summary>
        /// Explicit quantity. It equals Quantity after construction and is the base from which the
        /// first equal-part quantity is derived.
        /// </summary>
        public long XQuantity;
        /// <summary>
        /// Summed by TotalizeSubParts. Connector, bolt and anchor items add both their scaled
        /// quantity and their own bolt count, while the other item kinds add only their bolt count.
        /// It also serves as the MTotalBoltsAmount sort key.
        /// </summary>
        public long AmountBolts;
        /// <summary>
        /// Filled only from grating items' connector counts; it is used as the
        /// MGratingConnectorTotalAmount sort key.
        /// </summary>
        public long AmountOfGratingConnectors;
        /// <summary>
        /// Read from the displayRestriction attribute and set to 1 by some part-type branches of
        /// the constructor. WriteXml writes nothing for a value of 1, and any other value,
        /// including the 0 left by a missing attribute, is written normally.
        /// </summary>
        public int displayRestriction;
        /// <summary>
        /// Collision box sizes from proxy/collisionSize, each 0 when its attribute is absent. They
        /// are written as MX, MY and MZ and can be used as numeric sort keys.
        /// </summary>
        public double xCollision;
        public double yCollision;
        public double zCollision;

        /// <summary>
        /// Sums over all instances: each linked item adds its value multiplied by Quantity times
        /// the item's own Quantity. They only grow inside TotalizeSubParts, so they must be zeroed
        /// before it runs again.
        /// </summary>
        public double TotalWeight;
        public double TotalExactWeight;
        public double TotalPaint;

        /// <summary>
        /// Per-instance sums, built like the totals but without the Quantity factor.
        /// </summary>
        public double UnitWeight;
        public double UnitPaint;

        /// <summary>
        /// TotalAmount counts items over all instances. UnitAmount and UnitTotalAmount both count
        /// items for one instance and always receive the same additions.
        /// </summary>
        public long TotalAmount;
        public long UnitAmount;
        public long UnitTotalAmount;

        /// <summary>
        /// True only for summary objects built by the string constructor. It is exposed as IsDummy
        /// and makes the default sort key use BasePart instead of Num.
        /// </summary>
        private bool bIsCategory;
        /// <summary>
        /// Set when this main part's base part is a compound beam with OneBeam behavior. Plain and
        /// bent beams linked here are then left out of the totals, the quantity updates and the XML
        /// output.
        /// </summary>
        public bool bBeamsAreInvisible;

        /// <summary>
        /// Id and Num come from the main node's id and num attributes and stay empty when those are
        /// absent. Num is also the fallback sort key, and AddAttachedPart never lists it as an
        /// attached part number.
        /// </summary>
        public string Id = "";
        public string Num = "";
        /// <summary>
        /// Copied as text from the ncFile attribute; it stays empty when that attribute is absent.
        /// </summary>
        public string NCFile = "";
        /// <summary>
        /// Set from proxy/denotation. In heap mode WriteXml only writes items whose
        /// strXslAssemblyName equals this value.
        /// </summary>
        public string AssemblyName = "";

        private ArrayList m_strAttachedParts;    //represents the attached parts numbers (according to subpart tables)
        public ArrayList m_strEqualPartIDs;      //contains the IDs of the equal parts -> equal parts will be written into the same tag as the original part in such a way, that quantities are additive
        /// <summary>
        /// Parallel to m_strEqualPartIDs by index. After construction the entries are of mixed
        /// types: a long at index 0, an int 1 for equal parts without explicitQuantity, and the raw
        /// attribute string for those with one. Readers therefore have to convert the values rather
        /// than cast them to one type.
        /// </summary>
        public ArrayList m_strEqualPartQuantities;
        public ArrayList m_strAttachedPartsIDs;  //represents the attached parts IDs (also including equal parts)

        /// <summary>
        /// One key per configured sort column. Until BuildMPLexSortingString replaces it, it holds
        /// just Num, or BasePart for summary objects.
        /// </summary>
        public string[] m_strMPLexSort;         //BomMainPartComparer - sorting algorithm
        /// <summary>
        /// Bolts handed over through AttachBolt. They are kept apart from the shared bolt lists and
        /// are not read by the totals or the XML output in this class.
        /// </summary>
        private List<BomBoltItem> attachedBolts = new List<BomBoltItem>();
        /// <summary>
        /// Main parts may be not physical. Proxies containing "basepart" attribute are not immaterial.
        /// </summary>
        public bool IsImmaterial { get; set; }
        /// <summary>
        /// True as soon as AttachBolt has added at least one bolt.
        /// </summary>
        public bool HasBoltsAttached
        {
            get { return attachedBolts.Count > 0; }
        }
        /// <summary>
        /// Returns the live list itself, so a caller's changes show up in HasBoltsAttached.
        /// </summary>
        public List<BomBoltItem> AttachedBolts
        {
            get { return attachedBolts; }
        }
        public bool IsDummy
        {
            get { return bIsCategory; }
        }
        /// <summary>
        /// Shared by all main parts. BuildMPLexSortingString reads its Sort list and writes into
        /// its SortType list, so it must be assigned before that method runs.
        /// </summary>
        public static BomSorting MPSorting;
        /// <summary>
        /// Text of proxy/denotation. WriteXml writes it as IDenotation only for immaterial main
        /// parts.
        /// </summary>
        public string denotation = "";
        
        /// <summary>
        /// The approval, logistics and galvanizing texts are copied from proxy children of the same
        /// name and stay empty when the child is absent. They are written as M-prefixed elements
        /// and can be used as sort keys.
        /// </summary>
        public string ApprovalStatus = "";
        public string ApprovalStatusCode = "";
        public string ApprovalComment = "";
        public string LoadNumber = "";
        public string Carrier = "";
        public string ShippedDate = "";
        public string DeliveryDate = "";
        public string GalvanizingConstructionClass = "";
        public string GalvanizingDetailClass = "";
        public string GalvanizingConfidence = "";
        /// <summary>
        /// This constructor is used for creating a main part base on a proxy and it's subparts from the XML.
        /// </summary>
        /// <param name="XmlMainParts">This parameter represents the proxy node of the XML.</param>
        public BomMainPart(XmlNode XmlMainParts)
        {
            // All four lists are created before any subpart is read because AddAttachedPart,
            // called from the subpart loops, appends to m_strAttachedParts and
            // m_strAttachedPartsIDs.
            m_strAttachedParts = new ArrayList();
            m_strEqualPartIDs = new ArrayList();
            m_strEqualPartQuantities = new ArrayList();
            m_strAttachedPartsIDs = new ArrayList();

            // Quantity defaults to 1 when the node has no quantity attribute, and XQuantity
            // mirrors it.
            Quantity = 1;
            XQuantity = Quantity;
            XmlNodeList nodeList;
            XmlAttribute attribute = BomUtils.FindAttributeByName(XmlMainParts.Attributes, "quantity");
            if (attribute != null)
            {
                // int.Parse throws FormatException for non-numeric text and OverflowException
                // beyond int range; either exception ends construction.
                Quantity = int.Parse(attribute.InnerXml);
            }
            // An explicitQuantity child element wins over the quantity attribute and sets both
            // counts. Example: quantity="3" together with an explicitQuantity of 5 gives Quantity
            // = XQuantity = 5.
            XmlNodeList tempNodeList = XmlMainParts.SelectNodes("explicitQuantity");
            if (tempNodeList.Count > 0)
            {
                XQuantity = long.Parse(tempNodeList[0].InnerXml);
                Quantity = XQuantity;
            }
            else
            {
                XQuantity = Quantity; //Single main part (true even when implicit quantity is valid)
            }
            // Each attribute is looked up by name and copied only when present, so missing ones
            // leave the empty-string defaults.
            attribute = BomUtils.FindAttributeByName(XmlMainParts.Attributes, "id");
            if (attribute != null)
            {
                Id = attribute.InnerXml;
            }
            attribute = BomUtils.FindAttributeByName(XmlMainParts.Attributes, "num");
            if (attribute != null)
            {
                Num = attribute.InnerXml;
            }
            attribute = BomUtils.FindAttributeByName(XmlMainParts.Attributes, "ncFile");
            if (attribute != null)
            {
                NCFile = attribute.InnerXml;
            }
            // A missing displayRestriction attribute leaves the value at 0, which WriteXml treats
            // as visible.
            attribute = BomUtils.FindAttributeByName(XmlMainParts.Attributes, "displayRestriction");
            if (attribute != null)
            {
                displayRestriction = int.Parse(attribute.InnerXml);
            }

            // "?" marks a base part that is not yet known. The singlepart loop below tests for
            // this exact text to pick a base part for immaterial main parts.
            BasePart = "?";
            BasePartName = "?";

            // Only the first proxy child is read. Without one, BasePart stays "?", the proxy id
            // adds no equal-part entry, and the queries under proxy/ further down find nothing.
            // Equal parts and the on-site patterns, which sit directly under the main node, are
            // still read.
            nodeList = XmlMainParts.SelectNodes("proxy");
            if (nodeList.Count > 0)
            {
                attribute = BomUtils.FindAttributeByName(nodeList[0].Attributes, "basepart");
                if (attribute != null)
                {
                    // BasePart holds the attribute's text as given. Items later compare their ids
                    // and MainPartId against it with exact string equality.
                    BasePart = attribute.Value;
                }
                else
                {
                    // A proxy without a basepart attribute is marked immaterial. Its base part is
                    // then taken from the first singlepart part that has an id.
                    IsImmaterial = true;
                }
                // The denotation also becomes AssemblyName, which is the value WriteXml compares
                // in heap mode.
                XmlNodeList assemblyNodeList = XmlMainParts.SelectNodes("proxy/denotation");
                if (assemblyNodeList.Count > 0)
                {
                    denotation = assemblyNodeList[0].InnerXml;
                    AssemblyName = denotation;
                }
                XmlNodeList collisionNodeList = XmlMainParts.SelectNodes("proxy/collisionSize");
                if (collisionNodeList.Count > 0)
                {
                    // Each axis is read on its own, so a missing x, y or z attribute leaves that
                    // size at 0. double.Parse uses the current culture's number format, so a
                    // decimal separator that culture does not use is misread or makes it throw.
                    XmlAttribute collisionAttribute;
                    collisionAttribute = BomUtils.FindAttributeByName(collisionNodeList[0].Attributes, "x");
                    if (collisionAttribute != null)
                    {
                        xCollision = double.Parse(collisionAttribute.Value);
                    }
                    collisionAttribute = BomUtils.FindAttributeByName(collisionNodeList[0].Attributes, "y");
                    if (collisionAttribute != null)
                    {
                        yCollision = double.Parse(collisionAttribute.Value);
                    }
                    collisionAttribute = BomUtils.FindAttributeByName(collisionNodeList[0].Attributes, "z");
                    if (collisionAttribute != null)
                    {
                        zCollision = double.Parse(collisionAttribute.Value);
                    }
                }
                //Approval status
                XmlNodeList ansNl = XmlMainParts.SelectNodes("proxy/ApprovalStatus");
                if (ansNl.Count > 0)
                {
                    ApprovalStatus = ansNl[0].InnerXml;
                }
                XmlNodeList ansNl_Code = XmlMainParts.SelectNodes("proxy/ApprovalStatusCode");
                if (ansNl_Code.Count > 0)
                {
                    ApprovalStatusCode = ansNl_Code[0].InnerXml;
                }
                XmlNodeList acomNL = XmlMainParts.SelectNodes("proxy/ApprovalComment");
                if (acomNL.Count > 0)
                {
                    ApprovalComment = acomNL[0].InnerXml;
                }
                //Logistics
                XmlNodeList ln = XmlMainParts.SelectNodes("proxy/LoadNumber");
                if (ln.Count > 0)
                {
                    LoadNumber = ln[0].InnerXml;
                }
                XmlNodeList carr = XmlMainParts.SelectNodes("proxy/Carrier");
                if (carr.Count > 0)
                {
                    Carrier = carr[0].InnerXml;
                }
                XmlNodeList ship = XmlMainParts.SelectNodes("proxy/ShippedDate");
                if (ship.Count > 0)
                {
                    ShippedDate = ship[0].InnerXml;
                }
                XmlNodeList del = XmlMainParts.SelectNodes("proxy/DeliveryDate");
                if (del.Count > 0)
                {
                    DeliveryDate = del[0].InnerXml;
                }
                //Galvanizing
                XmlNodeList ccl = XmlMainParts.SelectNodes("proxy/GalvanizingConstructionClass");
                if (ccl.Count > 0)
                {
                    GalvanizingConstructionClass = ccl[0].InnerXml;
                }
                XmlNodeList dcl = XmlMainParts.SelectNodes("proxy/GalvanizingDetailClass");
                if (dcl.Count > 0)
                {
                    GalvanizingDetailClass = dcl[0].InnerXml;
                }
                XmlNodeList gcl = XmlMainParts.SelectNodes("proxy/GalvanizingConfidence");
                if (gcl.Count > 0)
                {
                    GalvanizingConfidence = gcl[0].InnerXml;
                }
                // The proxy's own id opens the equal-part list with a quantity of 1. That quantity
                // is replaced below once the equal parts have been counted.
                attribute = BomUtils.FindAttributeByName(nodeList[0].Attributes, "id");
                if (attribute != null)
                {
                    m_strEqualPartIDs.Add(attribute.Value);
                    m_strEqualPartQuantities.Add(1);
                }
                //Get base part name and type
                XmlNodeList singlePartNodeList = XmlMainParts.SelectNodes("proxy/singlepart");
                // Scans every singlepart for the part whose id equals BasePart and copies its name
                // and class. When several match, the last one wins, and when none match,
                // BasePartName stays "?" and BasePartType stays null.
                for (int i = 0; i < singlePartNodeList.Count; i++)
                {
                    XmlNodeList partNodeList = singlePartNodeList[i].SelectNodes("part");
                    if (partNodeList.Count > 0)
                    {
                        XmlAttribute partAttribute = BomUtils.FindAttributeByName(partNodeList[0].Attributes, "id");
                        if (partAttribute != null)
                        {
                            // After the first assignment BasePart is no longer "?", so only the
                            // first part with an id is taken. That same part then passes the test
                            // below and supplies the name and class.
                            if (IsImmaterial && BasePart == "?")
                            {
                                //Only one main part should have basepart = "?"
                                BasePart = partAttribute.Value;
                            }
                            if (BasePart == partAttribute.Value)
                            {
                                partAttribute = BomUtils.FindAttributeByName(partNodeList[0].Attributes, "name");
                                if (partAttribute != null)
                                {
                                    BasePartName = partAttribute.Value;
                                }
                                partAttribute = BomUtils.FindAttributeByName(partNodeList[0].Attributes, "class");
                                if (partAttribute != null)
                                {
                                    BasePartType = partAttribute.Value;
                                }
                            }
                        }
                    }
                }
            }
            // Equal parts are listed under the main node, not under the proxy. Their ids join
            // m_strEqualPartIDs and their quantities are summed into supposedQuantity.
            nodeList = XmlMainParts.SelectNodes("equalpart");
            long supposedQuantity = 0;
            if (nodeList.Count > 0)
            {
                for (int i = 0; i < nodeList.Count; i++)
                {
                    attribute = BomUtils.FindAttributeByName(nodeList[i].Attributes, "id");
                    if (attribute != null)
                    {
                        m_strEqualPartIDs.Add(attribute.Value);
                        // Without an explicitQuantity attribute an equal part counts as one piece.
                        XmlAttribute quantity = BomUtils.FindAttributeByName(nodeList[i].Attributes, "explicitQuantity");
                        if (quantity != null)
                        {
                            m_strEqualPartQuantities.Add(quantity.Value);
                            // The list keeps the attribute string as it is, while the sum uses its
                            // int value; a non-numeric value throws here.
                            supposedQuantity += int.Parse(quantity.Value.ToString());
                        }
                        else
                        {
                            m_strEqualPartQuantities.Add(1);
                            supposedQuantity += 1;
                        }
                    }
                }
            }
            // The first entry receives whatever remains of XQuantity after the equal parts.
            // Example: XQuantity 5, a proxy id, and equal parts with explicitQuantity 2 and with
            // none give supposedQuantity 3, so entry 0 becomes 2. Without a proxy id, index 0 is
            // the first equal part's entry, and that entry is the one replaced.
            if (m_strEqualPartQuantities.Count > 0)
            {
                m_strEqualPartQuantities[0] = XQuantity - supposedQuantity;
            }
            // Second pass over the same singleparts. Each one becomes an item of its class, linked
            // to this main part, and goes into the matching shared list when the extract's
            // selected object kinds and the item's usedForList allow it. Classes not named in the
            // switch are ignored.
            nodeList = XmlMainParts.SelectNodes("proxy/singlepart");
            foreach (XmlNode subpart in nodeList)
            {
                XmlNodeList partList = subpart.SelectNodes("part");
                // A singlepart without a class attribute gets an empty class and matches no case.
                attribute = BomUtils.FindAttributeByName(partList[0].Attributes, "class");
                string classValue = "";
                if (attribute != null)
                {
                    classValue = attribute.Value;
                }

                switch (classValue)
                {
                    case "PolyBeam":
                    case "Beam":
                        // Beams are read when any of the four beam-related kinds is selected.
                        // Otherwise continue moves on to the next singlepart, which here has the
                        // same effect as break.
                        if (!(BomModelExtractRepr.IsItemPresent(eSteelObjects.kBeam) ||
                            BomModelExtractRepr.IsItemPresent(eSteelObjects.kCompoundBeam) ||
                            BomModelExtractRepr.IsItemPresent(eSteelObjects.kBeamWithSawCuts) ||
                            BomModelExtractRepr.IsItemPresent(eSteelObjects.kBeamWithHoles)))
                        {
                            continue;
                        }
                        // Items are built with the current Quantity. If an earlier case in this
                        // loop has set Quantity to 0, every later item is built with 0.
                        BomBeamItem newBeam = new BomBeamItem(subpart, Quantity, this);
                        // MainPartId is what ties the item to this main part in TotalizeSubParts,
                        // IncreaseQuantities and WriteXml.
                        newBeam.MainPartId = BasePart;
                        newBeam.MainPartNum = Num;
                        // Only the item that is the base part itself takes the main part number as
                        // its NumP, and only when isNumPFromMPNum allows it. Every item type below
                        // follows the same rule.
                        if (BasePart == newBeam.Id && BomModelExtractRepr.isNumPFromMPNum())
                        {
                            newBeam.NumP = Num;
                        }
                        //DSTV (beam = beam. beam + sawcut = sawcut)
                        bool valid = true;
                        // When plain beams are not selected, a beam counts only as a saw-cut beam
                        // with a valid saw cut or as a holed beam that has holes. Example: with
                        // only kBeamWithHoles selected, a beam without holes gives valid = false.
                        if (!BomModelExtractRepr.IsItemPresent(eSteelObjects.kBeam))
                        {
                            valid = BomModelExtractRepr.IsItemPresent(eSteelObjects.kBeamWithSawCuts) && newBeam.HasValidSawCut ||
                                    BomModelExtractRepr.IsItemPresent(eSteelObjects.kBeamWithHoles) && newBeam.hasHoles();
                        }
                        // compound beams list
                        bool addOverride = BomModelExtractRepr.IsItemPresent(eSteelObjects.kCompoundBeam) &&
                                           BomModelExtractRepr.m_BomTemplateType == eTemplateType.kCompoundBeamsList 
                                           && !string.IsNullOrEmpty(newBeam.CompoundId);
                        // This evaluates as (usedForList and valid) or addOverride. In a compound
                        // beams list template, a beam with a CompoundId is therefore added even
                        // when usedForList or valid is false.
                        if (newBeam.usedForList() && valid || addOverride)
                        {
                            // AddAttachedPart runs only for items that are kept, so the attached
                            // numbers match the items placed in the shared lists.
                            AddAttachedPart(newBeam.Num, newBeam.NumP, newBeam.Id);
                            BomModelExtractRepr.BomBeams.Add(newBeam);
                        }
                        break;
                    case "BentBeam":
                        // Bent beams have no else branch: when their kind is not selected they are
                        // skipped and the main part stays visible.
                        if (BomModelExtractRepr.IsItemPresent(eSteelObjects.kBentBeam))
                        {
                            BomBentBeamItem newBentBeam = new BomBentBeamItem(subpart, Quantity, this);
                            newBentBeam.MainPartId = BasePart;
                            newBentBeam.MainPartNum = Num;
                            if (BasePart == newBentBeam.Id && BomModelExtractRepr.isNumPFromMPNum())
                            {
                                newBentBeam.NumP = Num;
                            }
                            if (newBentBeam.usedForList())
                            {
                                AddAttachedPart(newBentBeam.Num, newBentBeam.NumP, newBentBeam.Id);
                                BomModelExtractRepr.BomBentBeams.Add(newBentBeam);
                            }
                        }
                        break;
                    // Both class spellings are handled the same way. Compound beams are read when
                    // beams, plates or compound beams are selected.
                    case "CoumpoundBeam":
                    case "CompoundBeam":
                        if (BomModelExtractRepr.IsItemPresent(eSteelObjects.kBeam) ||
                            BomModelExtractRepr.IsItemPresent(eSteelObjects.kPlate) ||
                            BomModelExtractRepr.IsItemPresent(eSteelObjects.kCompoundBeam))
                        {
                            BomCompoundBeamItem newCompoundBeam = new BomCompoundBeamItem(subpart, Quantity, this);
                            newCompoundBeam.MainPartId = BasePart;
                            newCompoundBeam.MainPartNum = Num;
                            // Only the base part itself can set bBeamsAreInvisible through OneBeam
                            // behavior. The flag takes effect in the marking step after all
                            // subparts are read.
                            if (BasePart == newCompoundBeam.Id)
                            {
                                if (BomModelExtractRepr.isNumPFromMPNum())
                                {
                                    newCompoundBeam.NumP = Num;
                                }
                                if (newCompoundBeam.behavior == "OneBeam")
                                {
                                    // These beams don't have a MainPart 'representation' => set bool
                                    bBeamsAreInvisible = true;
                                }
                            }
                            if (newCompoundBeam.usedForList())
                            {
                                AddAttachedPart(newCompoundBeam.Num, newCompoundBeam.NumP, newCompoundBeam.Id);
                                BomModelExtractRepr.BomCompoundBeams.Add(newCompoundBeam);
                            }
                            else
                            {
                                // A compound beam that usedForList rejects hides the whole main
                                // part from WriteXml, while the items already added stay in the
                                // shared lists.
                                displayRestriction = 1;
                            }
                        }
                        break;
                    case "Plate":
                        // vr remembers whether plates are selected. The block is also entered when
                        // only compound beams are selected, but then the only plate added is one
                        // with a CompoundId in a compound beams list template.
                        bool vr = BomModelExtractRepr.IsItemPresent(eSteelObjects.kPlate);
                        if (vr || BomModelExtractRepr.IsItemPresent(eSteelObjects.kCompoundBeam))
                        {
                            BomPlateItem newPlate = new BomPlateItem(subpart, Quantity, this);
                            newPlate.MainPartId = BasePart;
                            newPlate.MainPartNum = Num;
                            if (BasePart == newPlate.Id && BomModelExtractRepr.isNumPFromMPNum())
                            {
                                newPlate.NumP = Num;
                            }
                            // compound beams list
                            addOverride = BomModelExtractRepr.IsItemPresent(eSteelObjects.kCompoundBeam) &&
                                               BomModelExtractRepr.m_BomTemplateType == eTemplateType.kCompoundBeamsList 
                                               && !string.IsNullOrEmpty(newPlate.CompoundId);
                            if (newPlate.usedForList() && vr || addOverride)
                            {
                                AddAttachedPart(newPlate.Num, newPlate.NumP, newPlate.Id);
                                BomModelExtractRepr.BomPlates.Add(newPlate);
                            }
                        }
                        break;
                    case "Grating":
                        // Gratings, special parts and timber beams have no else branch: when their
                        // kind is not selected they are simply skipped.
                        if (BomModelExtractRepr.IsItemPresent(eSteelObjects.kGrating))
                        {
                            BomGratingItem newGrating = new BomGratingItem(subpart, Quantity, this);
                            newGrating.MainPartId = BasePart;
                            newGrating.MainPartNum = Num;
                            if (BasePart == newGrating.Id && BomModelExtractRepr.isNumPFromMPNum())
                            {
                                newGrating.NumP = Num;
                            }
                            if (newGrating.usedForList())
                            {
                                AddAttachedPart(newGrating.Num, newGrating.NumP, newGrating.Id);
                                BomModelExtractRepr.BomGratings.Add(newGrating);
                            }
                        }
                        break;
                    case "SpecialPart":
                        // Special parts become article items in BomArticles.
                        if (BomModelExtractRepr.IsItemPresent(eSteelObjects.kArticle))
                        {
                            BomArticleItem newArticle = new BomArticleItem(subpart, Quantity, this);
                            newArticle.MainPartId = BasePart;
                            newArticle.MainPartNum = Num;
                            if (BasePart == newArticle.Id && BomModelExtractRepr.isNumPFromMPNum())
                            {
                                newArticle.NumP = Num;
                            }
                            if (newArticle.usedForList())
                            {
                                AddAttachedPart(newArticle.Num, newArticle.NumP, newArticle.Id);
                                BomModelExtractRepr.BomArticles.Add(newArticle);
                            }
                        }
                        break;
                    case "ConcreteBeam":
                        if (BomModelExtractRepr.IsItemPresent(eSteelObjects.kConcreteBeam))
                        {
                            BomConcreteBeamItem newConcreteBeam = new BomConcreteBeamItem(subpart, Quantity, this);
                            newConcreteBeam.MainPartId = BasePart;
                            newConcreteBeam.MainPartNum = Num;
                            if (BasePart == newConcreteBeam.Id && BomModelExtractRepr.isNumPFromMPNum())
                            {
                                newConcreteBeam.NumP = Num;
                            }
                            if (newConcreteBeam.usedForList())
                            {
                                AddAttachedPart(newConcreteBeam.Num, newConcreteBeam.NumP, newConcreteBeam.Id);
                                BomModelExtractRepr.BomConcreteBeams.Add(newConcreteBeam);
                            }
                        }
                        else
                        {
                            // When concrete beams are not selected, the main part's quantities are
                            // zeroed and the part is hidden. Items built later in this loop get
                            // Quantity 0, and every product in TotalizeSubParts becomes 0.
                            Quantity = 0;
                            XQuantity = 0;
                            displayRestriction = 1;
                        }
                        break;
                    case "ConcreteBeamBent":
                        if (BomModelExtractRepr.IsItemPresent(eSteelObjects.kConcreteBeamBent))
                        {
                            BomConcreteBeamBentItem newConcreteBeamBent = new BomConcreteBeamBentItem(subpart, Quantity, this);
                            newConcreteBeamBent.MainPartId = BasePart;
                            newConcreteBeamBent.MainPartNum = Num;
                            if (BasePart == newConcreteBeamBent.Id && BomModelExtractRepr.isNumPFromMPNum())
                            {
                                newConcreteBeamBent.NumP = Num;
                            }
                            if (newConcreteBeamBent.usedForList())
                            {
                                AddAttachedPart(newConcreteBeamBent.Num, newConcreteBeamBent.NumP, newConcreteBeamBent.Id);
                                BomModelExtractRepr.BomConcreteBeamsBent.Add(newConcreteBeamBent);
                            }
                        }
                        else
                        {
                            // Same zeroing and hiding as for concrete beams, for bent concrete
                            // beams that are not selected.
                            Quantity = 0;
                            XQuantity = 0;
                            displayRestriction = 1;
                        }
                        break;
                    case "TimberBeam":
                        if (BomModelExtractRepr.IsItemPresent(eSteelObjects.kTimberBeam))
                        {
                            BomTimberBeamItem newTimberBeam = new BomTimberBeamItem(subpart, Quantity, this);
                            newTimberBeam.MainPartId = BasePart;
                            newTimberBeam.MainPartNum = Num;
                            if (BasePart == newTimberBeam.Id && BomModelExtractRepr.isNumPFromMPNum())
                            {
                                newTimberBeam.NumP = Num;
                            }
                            if (newTimberBeam.usedForList())
                            {
                                AddAttachedPart(newTimberBeam.Num, newTimberBeam.NumP, newTimberBeam.Id);
                                BomModelExtractRepr.BomTimberBeams.Add(newTimberBeam);
                            }
                        }
                        break;
                    case "Wall":
                        if (BomModelExtractRepr.IsItemPresent(eSteelObjects.kWall))
                        {
                            BomWallItem newWall = new BomWallItem(subpart, Quantity, this);
                            newWall.MainPartId = BasePart;
                            newWall.MainPartNum = Num;
                            if (BasePart == newWall.Id && BomModelExtractRepr.isNumPFromMPNum())
                            {
                                newWall.NumP = Num;
                            }
                            if (newWall.usedForList())
                            {
                                AddAttachedPart(newWall.Num, newWall.NumP, newWall.Id);
                                BomModelExtractRepr.BomWalls.Add(newWall);
                            }
                        }
                        else
                        {
                            // Walls, slabs and isolated footings that are not selected also zero
                            // and hide the main part.
                            Quantity = 0;
                            XQuantity = 0;
                            displayRestriction = 1;
                        }
                        break;
                    case "Slab":
                        if (BomModelExtractRepr.IsItemPresent(eSteelObjects.kSlab))
                        {
                            BomSlabItem newSlab = new BomSlabItem(subpart, Quantity, this);
                            newSlab.MainPartId = BasePart;
                            newSlab.MainPartNum = Num;
                            if (BasePart == newSlab.Id && BomModelExtractRepr.isNumPFromMPNum())
                            {
                                newSlab.NumP = Num;
                            }
                            if (newSlab.usedForList())
                            {
                                AddAttachedPart(newSlab.Num, newSlab.NumP, newSlab.Id);
                                BomModelExtractRepr.BomSlabs.Add(newSlab);
                            }
                        }
                        else
                        {
                            Quantity = 0;
                            XQuantity = 0;
                            displayRestriction = 1;
                        }
                        break;
                    case "FootingIsolated":
                        if (BomModelExtractRepr.IsItemPresent(eSteelObjects.kFootingIsolated))
                        {
                            BomFootingIsolatedItem newFootingIsolated = new BomFootingIsolatedItem(subpart, Quantity, this);
                            newFootingIsolated.MainPartId = BasePart;
                            newFootingIsolated.MainPartNum = Num;
                            if (BasePart == newFootingIsolated.Id && BomModelExtractRepr.isNumPFromMPNum())
                            {
                                newFootingIsolated.NumP = Num;
                            }
                            if (newFootingIsolated.usedForList())
                            {
                                AddAttachedPart(newFootingIsolated.Num, newFootingIsolated.NumP, newFootingIsolated.Id);
                                BomModelExtractRepr.BomFootingsIsolated.Add(newFootingIsolated);
                            }
                        }
                        else
                        {
                            Quantity = 0;
                            XQuantity = 0;
                            displayRestriction = 1;
                        }
                        break;
                }
            }
            
            // Connectors are read only when the connector pattern kind is selected. Shop
            // connectors come from proxy/connectorPattern and site connectors from
            // connectorPatternOnSite under the main node, and both go into the one BomConnectors
            // list.
            if (BomModelExtractRepr.IsItemPresent(eSteelObjects.kConnectorPattern))
            {
                nodeList = XmlMainParts.SelectNodes("proxy/connectorPattern");
                foreach (XmlNode connector in nodeList)
                {
                    // Unlike the singlepart items, connectors, bolts and anchors are built without
                    // a reference to this main part.
                    BomConnectorPatternItem newConnectorPatternItem = new BomConnectorPatternItem(connector, Quantity);
                    newConnectorPatternItem.MainPartId = BasePart;
                    newConnectorPatternItem.MainPartNum = Num;
                    if (BasePart == newConnectorPatternItem.Id && BomModelExtractRepr.isNumPFromMPNum())
                    {
                        newConnectorPatternItem.NumP = Num;
                    }
                    if (newConnectorPatternItem.usedForList())
                    {
                        AddAttachedPart(newConnectorPatternItem.Num, newConnectorPatternItem.NumP, newConnectorPatternItem.Id);
                        BomModelExtractRepr.BomConnectors.Add(newConnectorPatternItem);
                    }
                }
                nodeList = XmlMainParts.SelectNodes("connectorPatternOnSite");
                foreach (XmlNode connector in nodeList)
                {
                    BomConnectorPatternItem newConnectorPatternItem = new BomConnectorPatternItem(connector, Quantity);
                    newConnectorPatternItem.MainPartId = BasePart;
                    newConnectorPatternItem.MainPartNum = Num;
                    if (BasePart == newConnectorPatternItem.Id && BomModelExtractRepr.isNumPFromMPNum())
                    {
                        newConnectorPatternItem.NumP = Num;
                    }
                    if (newConnectorPatternItem.usedForList())
                    {
                        AddAttachedPart(newConnectorPatternItem.Num, newConnectorPatternItem.NumP, newConnectorPatternItem.Id);
                        BomModelExtractRepr.BomConnectors.Add(newConnectorPatternItem);
                    }
                }
            }

            // Shop bolts come from proxy/boltPattern and are read when either shop bolt patterns
            // or site anchor patterns are selected.
            if (BomModelExtractRepr.IsItemPresent(eSteelObjects.kBoltPattern) || BomModelExtractRepr.IsItemPresent(eSteelObjects.kAnchorPatternOnSite))
            {
                nodeList = XmlMainParts.SelectNodes("proxy/boltPattern");
                foreach (XmlNode bolt in nodeList)
                {
                    BomBoltItem newBolt = new BomBoltItem(bolt, Quantity);
                    if (newBolt.usedForList())
                    {
                        // The two tests sort bolts by kind: an ordinary bolt needs kBoltPattern
                        // and a tie bolt needs kAnchorPatternOnSite. Example: with only
                        // kBoltPattern selected, ordinary bolts pass both tests and tie bolts fail
                        // the first.
                        if (BomModelExtractRepr.IsItemPresent(eSteelObjects.kAnchorPatternOnSite) || !newBolt.isTieBolt)
                        {
                            if (BomModelExtractRepr.IsItemPresent(eSteelObjects.kBoltPattern) || newBolt.isTieBolt)
                            {
                                // MainPartId is set only for bolts that pass every test; rejected
                                // bolts are dropped.
                                newBolt.MainPartId = BasePart;
                                newBolt.MainPartNum = Num;
                                if (BasePart == newBolt.Id && BomModelExtractRepr.isNumPFromMPNum())
                                {
                                    newBolt.NumP = Num;
                                }
                                // The pattern is recorded once as an attached part, even when it
                                // is split into several components below.
                                AddAttachedPart(newBolt.Num, newBolt.NumP, newBolt.Id);
                                
                                // A split happens when exploded bolts are wanted, or when
                                // IsDstvTemplate holds and bolt mapping is present. An explodable
                                // set is then broken into its components, and the first
                                // necessaryBoltComponentNumber of them are added. In every other
                                // case the pattern goes in as one item.
                                if (BomModelExtractRepr.ExplodedBoltsPresent()
                                    || (BomModelExtractRepr.IsDstvTemplate() && BomModelExtractRepr.MappingBoltsPresent()))
                                {
                                    if (newBolt.isExplodable())
                                    {
                                        BomBoltItem[] explodedBolts = newBolt.getAllFromBoltSet();
                                        int necessaryBoltComponentNumber = BomModelExtractRepr.getNumberOfNeccessaryBoltComponents(newBolt, explodedBolts.Length);
                                        for (int i = 0; i < necessaryBoltComponentNumber; i++)
                                        {
                                            BomModelExtractRepr.BomBolts.Add(explodedBolts[i]);
                                        }

                                    }
                                    else
                                    {
                                        BomModelExtractRepr.BomBolts.Add(newBolt);
                                    }
                                }
                                else
                                {
                                    BomModelExtractRepr.BomBolts.Add(newBolt);
                                }
                            }
                        }
                    }
                }
            }
            
            // Site bolts follow the same rules as shop bolts, with kBoltPatternOnSite in place of
            // kBoltPattern. They are read from boltPatternOnSite under the main node and go into
            // BomBoltsSite.
            if (BomModelExtractRepr.IsItemPresent(eSteelObjects.kBoltPatternOnSite) ||
                BomModelExtractRepr.IsItemPresent(eSteelObjects.kAnchorPatternOnSite))
            {
                nodeList = XmlMainParts.SelectNodes("boltPatternOnSite");
                foreach (XmlNode bolt in nodeList)
                {
                    BomBoltItem newBolt = new BomBoltItem(bolt, Quantity);
                    if (newBolt.usedForList())
                    {
                        if (BomModelExtractRepr.IsItemPresent(eSteelObjects.kAnchorPatternOnSite) || !newBolt.isTieBolt)
                        {
                            if (BomModelExtractRepr.IsItemPresent(eSteelObjects.kBoltPatternOnSite) || newBolt.isTieBolt)
                            {
                                newBolt.MainPartId = BasePart;
                                newBolt.MainPartNum = Num;
                                if (BasePart == newBolt.Id && BomModelExtractRepr.isNumPFromMPNum())
                                {
                                    newBolt.NumP = Num;
                                }
                                AddAttachedPart(newBolt.Num, newBolt.NumP, newBolt.Id);

                                if (BomModelExtractRepr.ExplodedBoltsPresent() 
                                    || (BomModelExtractRepr.IsDstvTemplate() && BomModelExtractRepr.MappingBoltsPresent()))
                                {
                                    if (newBolt.isExplodable())
                                    {
                                        BomBoltItem[] explodedBolts = newBolt.getAllFromBoltSet();
                                        int necessaryBoltComponentNumber = BomModelExtractRepr.getNumberOfNeccessaryBoltComponents(newBolt, explodedBolts.Length);
                                        for (int i = 0; i < necessaryBoltComponentNumber; i++)
                                        {
                                            BomModelExtractRepr.BomBoltsSite.Add(explodedBolts[i]);
                                        }
                                    }
                                    else
                                    {
                                        BomModelExtractRepr.BomBoltsSite.Add(newBolt);
                                    }
                                }
                                else
                                {
                                    BomModelExtractRepr.BomBoltsSite.Add(newBolt);
                                }
                            }
                        }
                    }
                }
            }
            
            // Anchors are read from proxy/anchorPattern with no tie-bolt test. MainPartId is set
            // only after usedForList accepts them, and ExplodedAnchorsPresent decides whether an
            // explodable set is split into its first necessaryAnchorComponentNumber components.
            if (BomModelExtractRepr.IsItemPresent(eSteelObjects.kAnchorPattern))
            {
                nodeList = XmlMainParts.SelectNodes("proxy/anchorPattern");
                foreach (XmlNode anchor in nodeList)
                {
                    BomAnchorItem newAnchor = new BomAnchorItem(anchor, Quantity);
                    if (newAnchor.usedForList())
                    {
                        newAnchor.MainPartId = BasePart;
                        newAnchor.MainPartNum = Num;
                        if (BasePart == newAnchor.Id && BomModelExtractRepr.isNumPFromMPNum())
                        {
                            newAnchor.NumP = Num;
                        }
                        AddAttachedPart(newAnchor.Num, newAnchor.NumP, newAnchor.Id);

                        if (BomModelExtractRepr.ExplodedAnchorsPresent())
                        {
                            if (newAnchor.isExplodable())
                            {
                                BomAnchorItem[] explodedAnchors = newAnchor.getAllFromAnchorSet();
                                int necessaryAnchorComponentNumber = BomModelExtractRepr.getNumberOfNeccessaryAnchorComponents(newAnchor, explodedAnchors.Length);
                                for (int i = 0; i < necessaryAnchorComponentNumber; i++)
                                {
                                    BomModelExtractRepr.BomAnchors.Add(explodedAnchors[i]);
                                }
                            }
                            else
                            {
                                BomModelExtractRepr.BomAnchors.Add(newAnchor);
                            }
                        }
                        else
                        {
                            BomModelExtractRepr.BomAnchors.Add(newAnchor);
                        }
                    }
                }
            }
            // Site anchors follow the same rules. They are read from anchorPatternOnSite under the
            // main node into BomAnchorsSite.
            if (BomModelExtractRepr.IsItemPresent(eSteelObjects.kAnchorPatternOnSite))
            {
                nodeList = XmlMainParts.SelectNodes("anchorPatternOnSite");
                foreach (XmlNode anchor in nodeList)
                {
                    BomAnchorItem newAnchor = new BomAnchorItem(anchor, Quantity);
                    if (newAnchor.usedForList())
                    {
                        newAnchor.MainPartId = BasePart;
                        newAnchor.MainPartNum = Num;
                        if (BasePart == newAnchor.Id && BomModelExtractRepr.isNumPFromMPNum())
                        {
                            newAnchor.NumP = Num;
                        }
                        AddAttachedPart(newAnchor.Num, newAnchor.NumP, newAnchor.Id);

                        if (BomModelExtractRepr.ExplodedAnchorsPresent())
                        {
                            if (newAnchor.isExplodable())
                            {
                                BomAnchorItem[] explodedAnchors = newAnchor.getAllFromAnchorSet();
                                int necessaryAnchorComponentNumber = BomModelExtractRepr.getNumberOfNeccessaryAnchorComponents(newAnchor, explodedAnchors.Length);
                                for (int i = 0; i < necessaryAnchorComponentNumber; i++)
                                {
                                    BomModelExtractRepr.BomAnchorsSite.Add(explodedAnchors[i]);
                                }
                            }
                            else
                            {
                                BomModelExtractRepr.BomAnchorsSite.Add(newAnchor);
                            }
                        }
                        else
                        {
                            BomModelExtractRepr.BomAnchorsSite.Add(newAnchor);
                        }
                    }
                }
            }

            // This step runs after all subparts are read because any singlepart can set the
            // OneBeam flag. Items are matched by their own Id against BasePart, not by MainPartId,
            // and only in the beam, bent beam and plate lists.
            if (bBeamsAreInvisible)
            {
                foreach (BomBeamItem subitem in BomModelExtractRepr.BomBeams)
                {
                    if (BasePart == subitem.Id)
                    {
                        subitem.bInVis = true;
                    }
                }
                foreach (BomBentBeamItem subitem in BomModelExtractRepr.BomBentBeams)
                {
                    if (BasePart == subitem.Id)
                    {
                        subitem.bInVis = true;
                    }
                }
                foreach (BomPlateItem subitem in BomModelExtractRepr.BomPlates)
                {
                    if (BasePart == subitem.Id)
                    {
                        subitem.bInVis = true;
                    }
                }
            }
            // The default sort key is the main part number until BuildMPLexSortingString is
            // called.
            m_strMPLexSort = new string[1];
            m_strMPLexSort[0] = Num;
            // The totals start from the fields' zero defaults, so this first call yields the sums
            // for the Quantity read above.
            TotalizeSubParts();
        }

        /// <summary>
        /// This constructor is just a copy constructor
        /// </summary>
        /// <param name="src"></param>
        public BomMainPart(BomMainPart src)
        {
            // Copies identity, quantities, sums and report texts. m_strAttachedParts and
            // m_strAttachedPartsIDs stay null, so getAttachedPartsString returns an empty string
            // for a copy. displayRestriction, the collision sizes, denotation, NCFile, the bolt
            // counts and the flags other than bIsCategory keep their defaults.
            Id = src.Id;
            Num = src.Num;
            AssemblyName = src.AssemblyName;
            Quantity = src.Quantity;
            XQuantity = src.XQuantity;
            BasePart = src.BasePart;
            BasePartName = src.BasePartName;
            BasePartType = src.BasePartType;
            UnitWeight = src.UnitWeight;
            UnitPaint = src.UnitPaint;
            TotalWeight = src.TotalWeight;
            TotalExactWeight = src.TotalExactWeight;
            TotalAmount = src.TotalAmount;
            TotalPaint = src.TotalPaint;
            UnitAmount = src.UnitAmount;
            UnitTotalAmount = src.UnitTotalAmount;
            bIsCategory = src.bIsCategory;
            m_strEqualPartIDs = new ArrayList();
            // Clone gives the copy a list of its own, so later adds to one object do not show in
            // the other. The stored elements themselves are shared.
            m_strEqualPartIDs = (ArrayList)src.m_strEqualPartIDs.Clone();
            m_strEqualPartQuantities = new ArrayList();
            m_strEqualPartQuantities = (ArrayList)src.m_strEqualPartQuantities.Clone();
            // The sort keys go into a new array, so rebuilding the keys on one object does not
            // change the other.
            if (src.m_strMPLexSort != null)
            {
                m_strMPLexSort = new string[src.m_strMPLexSort.Length];
                src.m_strMPLexSort.CopyTo(m_strMPLexSort, 0);
            }
            ApprovalStatus = src.ApprovalStatus;
            ApprovalStatusCode = src.ApprovalStatusCode;
            ApprovalComment = src.ApprovalComment;
            LoadNumber = src.LoadNumber;
            Carrier = src.Carrier;
            ShippedDate = src.ShippedDate;
            DeliveryDate = src.DeliveryDate;
            GalvanizingConstructionClass = src.GalvanizingConstructionClass;
            GalvanizingDetailClass = src.GalvanizingDetailClass;
            GalvanizingConfidence = src.GalvanizingConfidence;
        }

        /// <summary>
        /// This constructor is used for creating dummy main parts needed for counting sheet metal summaries, number of detached bolts, number of anchors, number of threaded bolts.
        /// </summary>
        public BomMainPart(string strSummary)
        {
            // Marks the object as a summary category. Quantity and all sums stay 0, and the
            // attached-part lists stay null, so getAttachedPartsString returns an empty string.
            bIsCategory = true;
            m_strEqualPartIDs = new ArrayList();
            m_strEqualPartQuantities = new ArrayList();

            // The summary text also serves as BasePart, so TotalizeSubParts, IncreaseQuantities
            // and WriteXml pick only items whose MainPartId equals that text.
            BasePart = strSummary;
            BasePartName = strSummary;
            m_strMPLexSort = new string[1];
            m_strMPLexSort[0] = BasePart;
        }

        /// <summary>
        /// This function returns the attached parts numbers.
        /// </summary>
        /// <returns></returns>
        public ArrayList getAttachedParts()
        {
            // Returns the live list, not a copy; getAttachedPartsString sorts it in place.
            return m_strAttachedParts;
        }

        public string getAttachedPartsString()
        {
            string partNumbers = "";
            // Summary objects and copies have no list and yield an empty string.
            if (m_strAttachedParts == null)
            {
                return "";
            }
            // Sorting also changes the stored order. ArrayList.Sort compares strings with the
            // default culture-aware comparer, so "P7" and "P12" are joined as "P12, P7".
            // Duplicates are kept.
            m_strAttachedParts.Sort();
            for (int i = 0; i < m_strAttachedParts.Count; i++)
            {
                partNumbers += (string)m_strAttachedParts[i];
                // The separator goes only between entries: three numbers give "a, b, c", and an
                // empty list gives "".
                if (i < m_strAttachedParts.Count - 1)
                    partNumbers += ", ";
            }
            return partNumbers;
        }

        /// <summary>
        /// Folds another occurrence of the same main part into this one. quantity and xquantity are
        /// added, every linked item's m_mainPartQuantity grows by quantity, and the sums are then
        /// rebuilt.
        /// </summary>
        public void IncreaseQuantities(long quantity, long xquantity)
        {
            // Every derived sum is cleared because TotalizeSubParts only adds; without this reset
            // a merge would count the old sums a second time.
            TotalAmount = 0;
            TotalWeight = 0;
            TotalExactWeight = 0;
            TotalPaint = 0;

            UnitAmount = 0;
            UnitTotalAmount = 0;
            UnitWeight = 0;
            UnitPaint = 0;
            AmountBolts = 0;
            AmountOfGratingConnectors = 0;

            // Example: Quantity 2 merged with quantity 3 gives 5, and the rebuilt sums use 5 as
            // the multiplier.
            Quantity += quantity;
            XQuantity += xquantity;

            foreach (BomBeamItem subitem in BomModelExtractRepr.BomBeams)
            {
                // Beams and bent beams are skipped when bBeamsAreInvisible is set, which matches
                // TotalizeSubParts leaving them out.
                if (BasePart == subitem.MainPartId && !bBeamsAreInvisible)
                {
                    subitem.m_mainPartQuantity += quantity;
                }
            }
            // Compound beams are updated even for OneBeam main parts, since they are the part that
            // stays visible.
            foreach (BomCompoundBeamItem subitem in BomModelExtractRepr.BomCompoundBeams)
            {
                if (BasePart == subitem.MainPartId)
                {
                    subitem.m_mainPartQuantity += quantity;
                }
            }
            foreach (BomBentBeamItem subitem in BomModelExtractRepr.BomBentBeams)
            {
                if (BasePart == subitem.MainPartId && !bBeamsAreInvisible)
                {
                    subitem.m_mainPartQuantity += quantity;
                }
            }
            foreach (BomPlateItem subitem in BomModelExtractRepr.BomPlates)
            {
                if (BasePart == subitem.MainPartId)
                {
                    subitem.m_mainPartQuantity += quantity;
                }
            }
            foreach (BomGratingItem subitem in BomModelExtractRepr.BomGratings)
            {
                if (BasePart == subitem.MainPartId)
                {
                    subitem.m_mainPartQuantity += quantity;
                }
            }
            foreach (BomConcreteBeamItem subitem in BomModelExtractRepr.BomConcreteBeams)
            {
                if (BasePart == subitem.MainPartId)
                {
                    subitem.m_mainPartQuantity += quantity;
                }
            }
            foreach (BomConcreteBeamBentItem subitem in BomModelExtractRepr.BomConcreteBeamsBent)
            {
                if (BasePart == subitem.MainPartId)
                {
                    subitem.m_mainPartQuantity += quantity;
                }
            }
            foreach (BomTimberBeamItem subitem in BomModelExtractRepr.BomTimberBeams)
            {
                if (BasePart == subitem.MainPartId)
                {
                    subitem.m_mainPartQuantity += quantity;
                }
            }
            foreach (BomWallItem subitem in BomModelExtractRepr.BomWalls)
            {
                if (BasePart == subitem.MainPartId)
                {
                    subitem.m_mainPartQuantity += quantity;
                }
            }
            foreach (BomSlabItem subitem in BomModelExtractRepr.BomSlabs)
            {
                if (BasePart == subitem.MainPartId)
                {
                    subitem.m_mainPartQuantity += quantity;
                }
            }
            foreach (BomFootingIsolatedItem subitem in BomModelExtractRepr.BomFootingsIsolated)
            {
                if (BasePart == subitem.MainPartId)
                {
                    subitem.m_mainPartQuantity += quantity;
                }
            }
            foreach (BomConnectorPatternItem subitem in BomModelExtractRepr.BomConnectors)
            {
                if (BasePart == subitem.MainPartId)
                {
                    subitem.m_mainPartQuantity += quantity;
                }
            }
            foreach (BomBoltItem item in BomModelExtractRepr.BomBolts)
            {
                if (BasePart == item.MainPartId)
                {
                    item.m_mainPartQuantity += quantity;
                }
            }
            foreach (BomBoltItem subitem in BomModelExtractRepr.BomBoltsSite)
            {
                if (BasePart == subitem.MainPartId)
                {
                    subitem.m_mainPartQuantity += quantity;
                }
            }
            foreach (BomAnchorItem subitem in BomModelExtractRepr.BomAnchors)
            {
                if (BasePart == subitem.MainPartId)
                {
                    subitem.m_mainPartQuantity += quantity;
                }
            }
            foreach (BomAnchorItem subitem in BomModelExtractRepr.BomAnchorsSite)
            {
                if (BasePart == subitem.MainPartId)
                {
                    subitem.m_mainPartQuantity += quantity;
                }
            }
            foreach (BomArticleItem subitem in BomModelExtractRepr.BomArticles)
            {
                if (BasePart == subitem.MainPartId)
                {
                    subitem.m_mainPartQuantity += quantity;
                }
            }
            // The rebuild reads Quantity and each item's Quantity, not m_mainPartQuantity.
            TotalizeSubParts();
        }

        /// <summary>
        /// The function is called after all the subparts were added to the main part.
        /// This function calculates total weight and total amount based on quantities of both main parts and subparts.
        /// </summary>
        public void TotalizeSubParts()
        {
            // Each shared list is scanned, and only items whose MainPartId equals BasePart count.
            // Plain and bent beams are skipped for OneBeam compound parts, while compound beams
            // always count.
            foreach (BomBeamItem subitem in BomModelExtractRepr.BomBeams)
            {
                if (BasePart == subitem.MainPartId && !bBeamsAreInvisible)
                {
                    TotalAmount += Quantity * subitem.Quantity;
                    // Example: Quantity 2 and a beam with Quantity 3 and TotalWeight 10 add 6 to
                    // TotalAmount and 60 to TotalWeight, plus 3 to UnitAmount and 10 to
                    // UnitWeight.
                    TotalWeight += (Quantity * subitem.Quantity) * subitem.TotalWeight;
                    TotalExactWeight += (Quantity * subitem.Quantity) * subitem.TotalExactWeight;
                    TotalPaint += (Quantity * subitem.Quantity) * subitem.TotalPaint;

                    UnitAmount += subitem.Quantity;
                    UnitTotalAmount += subitem.Quantity;
                    // For plain, compound and bent beam items the unit weight and paint are the
                    // item's TotalWeight and TotalPaint. The item kinds further down use the
                    // item's Quantity times its UnitWeight and UnitPaint.
                    UnitWeight += subitem.TotalWeight;
                    UnitPaint += subitem.TotalPaint;

                    AmountBolts += subitem.totalNumberOfBolts;
                }
            }
            foreach (BomCompoundBeamItem subitem in BomModelExtractRepr.BomCompoundBeams)
            {
                if (BasePart == subitem.MainPartId)
                {
                    TotalAmount += Quantity * subitem.Quantity;
                    TotalWeight += (Quantity * subitem.Quantity) * subitem.TotalWeight;
                    TotalExactWeight += (Quantity * subitem.Quantity) * subitem.TotalExactWeight;
                    TotalPaint += (Quantity * subitem.Quantity) * subitem.TotalPaint;

                    UnitAmount += subitem.Quantity;
                    UnitTotalAmount += subitem.Quantity;
                    UnitWeight += subitem.TotalWeight;
                    UnitPaint += subitem.TotalPaint;

                    AmountBolts += subitem.totalNumberOfBolts;
                }
            }
            foreach (BomBentBeamItem subitem in BomModelExtractRepr.BomBentBeams)
            {
                if (BasePart == subitem.MainPartId && !bBeamsAreInvisible)
                {
                    TotalAmount += Quantity * subitem.Quantity;
                    TotalWeight += (Quantity * subitem.Quantity) * subitem.TotalWeight;
                    TotalExactWeight += (Quantity * subitem.Quantity) * subitem.TotalExactWeight;
                    TotalPaint += (Quantity * subitem.Quantity) * subitem.TotalPaint;

                    UnitAmount += subitem.Quantity;
                    UnitTotalAmount += subitem.Quantity;
                    UnitWeight += subitem.TotalWeight;
                    UnitPaint += subitem.TotalPaint;

                    AmountBolts += subitem.totalNumberOfBolts;
                }
            }
            foreach (BomPlateItem subitem in BomModelExtractRepr.BomPlates)
            {
                if (BasePart == subitem.MainPartId)
                {
                    TotalAmount += Quantity * subitem.Quantity;
                    // Example: a plate with Quantity 4 and UnitWeight 2.5 adds 10 to UnitWeight;
                    // the main part's Quantity plays no part in the unit sums.
                    UnitWeight += subitem.Quantity * subitem.UnitWeight;
                    UnitPaint += subitem.Quantity * subitem.UnitPaint;
                    TotalWeight += (Quantity * subitem.Quantity) * subitem.TotalWeight;
                    TotalExactWeight += (Quantity * subitem.Quantity) * subitem.TotalExactWeight;
                    TotalPaint += (Quantity * subitem.Quantity) * subitem.TotalPaint;

                    UnitAmount += subitem.Quantity;
                    UnitTotalAmount += subitem.Quantity;

                    AmountBolts += subitem.totalNumberOfBolts;
                }
            }
            foreach (BomGratingItem subitem in BomModelExtractRepr.BomGratings)
            {
                if (BasePart == subitem.MainPartId)
                {
                    TotalAmount += Quantity * subitem.Quantity;
                    UnitWeight += subitem.Quantity * subitem.UnitWeight;
                    UnitPaint += subitem.Quantity * subitem.UnitPaint;
                    TotalWeight += (Quantity * subitem.Quantity) * subitem.TotalWeight;
                    TotalExactWeight += (Quantity * subitem.Quantity) * subitem.TotalExactWeight;
                    TotalPaint += (Quantity * subitem.Quantity) * subitem.TotalPaint;

                    UnitAmount += subitem.Quantity;
                    UnitTotalAmount += subitem.Quantity;

                    AmountBolts += subitem.totalNumberOfBolts;
                    // Gratings are the only items that add to AmountOfGratingConnectors.
                    AmountOfGratingConnectors += subitem.totalNumberOfGratingConnectors;
                }
            }
            foreach (BomConcreteBeamItem subitem in BomModelExtractRepr.BomConcreteBeams)
            {
                if (BasePart == subitem.MainPartId)
                {
                    TotalAmount += Quantity * subitem.Quantity;
                    UnitWeight += subitem.Quantity * subitem.UnitWeight;
                    UnitPaint += subitem.Quantity * subitem.UnitPaint;
                    TotalWeight += (Quantity * subitem.Quantity) * subitem.TotalWeight;
                    TotalExactWeight += (Quantity * subitem.Quantity) * subitem.TotalExactWeight;
                    TotalPaint += (Quantity * subitem.Quantity) * subitem.TotalPaint;

                    UnitAmount += subitem.Quantity;
                    UnitTotalAmount += subitem.Quantity;

                    AmountBolts += subitem.totalNumberOfBolts;
                }
            }
            foreach (BomConcreteBeamBentItem subitem in BomModelExtractRepr.BomConcreteBeamsBent)
            {
                if (BasePart == subitem.MainPartId)
                {
                    TotalAmount += Quantity * subitem.Quantity;
                    UnitWeight += subitem.Quantity * subitem.UnitWeight;
                    UnitPaint += subitem.Quantity * subitem.UnitPaint;
                    TotalWeight += (Quantity * subitem.Quantity) * subitem.TotalWeight;
                    TotalExactWeight += (Quantity * subitem.Quantity) * subitem.TotalExactWeight;
                    TotalPaint += (Quantity * subitem.Quantity) * subitem.TotalPaint;

                    UnitAmount += subitem.Quantity;
                    UnitTotalAmount += subitem.Quantity;

                    AmountBolts += subitem.totalNumberOfBolts;
                }
            }
            foreach (BomTimberBeamItem subitem in BomModelExtractRepr.BomTimberBeams)
            {
                if (BasePart == subitem.MainPartId)
                {
                    TotalAmount += Quantity * subitem.Quantity;
                    UnitWeight += subitem.Quantity * subitem.UnitWeight;
                    UnitPaint += subitem.Quantity * subitem.UnitPaint;
                    TotalWeight += (Quantity * subitem.Quantity) * subitem.TotalWeight;
                    TotalExactWeight += (Quantity * subitem.Quantity) * subitem.TotalExactWeight;
                    TotalPaint += (Quantity * subitem.Quantity) * subitem.TotalPaint;

                    UnitAmount += subitem.Quantity;
                    UnitTotalAmount += subitem.Quantity;

                    AmountBolts += subitem.totalNumberOfBolts;
                }
            }
            foreach (BomWallItem subitem in BomModelExtractRepr.BomWalls)
            {
                if (BasePart == subitem.MainPartId)
                {
                    TotalAmount += Quantity * subitem.Quantity;
                    UnitWeight += subitem.Quantity * subitem.UnitWeight;
                    UnitPaint += subitem.Quantity * subitem.UnitPaint;
                    TotalWeight += (Quantity * subitem.Quantity) * subitem.TotalWeight;
                    TotalExactWeight += (Quantity * subitem.Quantity) * subitem.TotalExactWeight;
                    TotalPaint += (Quantity * subitem.Quantity) * subitem.TotalPaint;

                    UnitAmount += subitem.Quantity;
                    UnitTotalAmount += subitem.Quantity;

                    AmountBolts += subitem.totalNumberOfBolts;
                }
            }
            foreach (BomSlabItem subitem in BomModelExtractRepr.BomSlabs)
            {
                if (BasePart == subitem.MainPartId)
                {
                    TotalAmount += Quantity * subitem.Quantity;
                    UnitWeight += subitem.Quantity * subitem.UnitWeight;
                    UnitPaint += subitem.Quantity * subitem.UnitPaint;
                    TotalWeight += (Quantity * subitem.Quantity) * subitem.TotalWeight;
                    TotalExactWeight += (Quantity * subitem.Quantity) * subitem.TotalExactWeight;
                    TotalPaint += (Quantity * subitem.Quantity) * subitem.TotalPaint;

                    UnitAmount += subitem.Quantity;
                    UnitTotalAmount += subitem.Quantity;

                    AmountBolts += subitem.totalNumberOfBolts;
                }
            }
            foreach (BomFootingIsolatedItem subitem in BomModelExtractRepr.BomFootingsIsolated)
            {
                if (BasePart == subitem.MainPartId)
                {
                    TotalAmount += Quantity * subitem.Quantity;
                    UnitWeight += subitem.Quantity * subitem.UnitWeight;
                    UnitPaint += subitem.Quantity * subitem.UnitPaint;
                    TotalWeight += (Quantity * subitem.Quantity) * subitem.TotalWeight;
                    TotalExactWeight += (Quantity * subitem.Quantity) * subitem.TotalExactWeight;
                    TotalPaint += (Quantity * subitem.Quantity) * subitem.TotalPaint;

                    UnitAmount += subitem.Quantity;
                    UnitTotalAmount += subitem.Quantity;

                    AmountBolts += subitem.totalNumberOfBolts;
                }
            }
            foreach (BomConnectorPatternItem subitem in BomModelExtractRepr.BomConnectors)
            {
                if (BasePart == subitem.MainPartId)
                {
                    TotalAmount += Quantity * subitem.Quantity;
                    UnitWeight += subitem.Quantity * subitem.UnitWeight;
                    UnitPaint += subitem.Quantity * subitem.UnitPaint;
                    TotalWeight += (Quantity * subitem.Quantity) * subitem.TotalWeight;
                    TotalExactWeight += (Quantity * subitem.Quantity) * subitem.TotalExactWeight;
                    TotalPaint += (Quantity * subitem.Quantity) * subitem.TotalPaint;

                    UnitAmount += subitem.Quantity;
                    UnitTotalAmount += subitem.Quantity;

                    // Pattern items add their scaled quantity to AmountBolts as well as their own
                    // bolt count. Example: Quantity 2 and a connector with Quantity 4 and
                    // totalNumberOfBolts 0 add 8. Bolts and anchors below use the same rule.
                    AmountBolts += (Quantity * subitem.Quantity);
                    AmountBolts += subitem.totalNumberOfBolts;
                }
            }
            foreach (BomBoltItem subitem in BomModelExtractRepr.BomBolts)
            {
                if (BasePart == subitem.MainPartId)
                {
                    TotalAmount += Quantity * subitem.Quantity;
                    UnitWeight += subitem.Quantity * subitem.UnitWeight;
                    UnitPaint += subitem.Quantity * subitem.UnitPaint;
                    TotalWeight += (Quantity * subitem.Quantity) * subitem.TotalWeight;
                    TotalExactWeight += (Quantity * subitem.Quantity) * subitem.TotalExactWeight;
                    TotalPaint += (Quantity * subitem.Quantity) * subitem.TotalPaint;

                    UnitAmount += subitem.Quantity;
                    UnitTotalAmount += subitem.Quantity;

                    AmountBolts += (Quantity * subitem.Quantity);
                    AmountBolts += subitem.totalNumberOfBolts;
                }
            }
            foreach (BomBoltItem subitem in BomModelExtractRepr.BomBoltsSite)
            {
                if (BasePart == subitem.MainPartId)
                {
                    TotalAmount += Quantity * subitem.Quantity;
                    UnitWeight += subitem.Quantity * subitem.UnitWeight;
                    UnitPaint += subitem.Quantity * subitem.UnitPaint;
                    TotalWeight += (Quantity * subitem.Quantity) * subitem.TotalWeight;
                    TotalExactWeight += (Quantity * subitem.Quantity) * subitem.TotalExactWeight;
                    TotalPaint += (Quantity * subitem.Quantity) * subitem.TotalPaint;

                    UnitAmount += subitem.Quantity;
                    UnitTotalAmount += subitem.Quantity;

                    AmountBolts += (Quantity * subitem.Quantity);
                    AmountBolts += subitem.totalNumberOfBolts;
                }
            }
            foreach (BomAnchorItem subitem in BomModelExtractRepr.BomAnchors)
            {
                if (BasePart == subitem.MainPartId)
                {
                    TotalAmount += Quantity * subitem.Quantity;
                    UnitWeight += subitem.Quantity * subitem.UnitWeight;
                    UnitPaint += subitem.Quantity * subitem.UnitPaint;
                    TotalWeight += (Quantity * subitem.Quantity) * subitem.TotalWeight;
                    TotalExactWeight += (Quantity * subitem.Quantity) * subitem.TotalExactWeight;
                    TotalPaint += (Quantity * subitem.Quantity) * subitem.TotalPaint;

                    UnitAmount += subitem.Quantity;
                    UnitTotalAmount += subitem.Quantity;

                    AmountBolts += (Quantity * subitem.Quantity);
                    AmountBolts += subitem.totalNumberOfBolts;
                }
            }
            foreach (BomAnchorItem subitem in BomModelExtractRepr.BomAnchorsSite)
            {
                if (BasePart == subitem.MainPartId)
                {
                    TotalAmount += Quantity * subitem.Quantity;
                    UnitWeight += subitem.Quantity * subitem.UnitWeight;
                    UnitPaint += subitem.Quantity * subitem.UnitPaint;
                    TotalWeight += (Quantity * subitem.Quantity) * subitem.TotalWeight;
                    TotalExactWeight += (Quantity * subitem.Quantity) * subitem.TotalExactWeight;
                    TotalPaint += (Quantity * subitem.Quantity) * subitem.TotalPaint;

                    UnitAmount += subitem.Quantity;
                    UnitTotalAmount += subitem.Quantity;

                    AmountBolts += (Quantity * subitem.Quantity);
                    AmountBolts += subitem.totalNumberOfBolts;
                }
            }
            foreach (BomArticleItem subitem in BomModelExtractRepr.BomArticles)
            {
                if (BasePart == subitem.MainPartId)
                {
                    TotalAmount += Quantity * subitem.Quantity;
                    UnitWeight += subitem.Quantity * subitem.UnitWeight;
                    UnitPaint += subitem.Quantity * subitem.UnitPaint;
                    TotalWeight += (Quantity * subitem.Quantity) * subitem.TotalWeight;
                    TotalExactWeight += (Quantity * subitem.Quantity) * subitem.TotalExactWeight;
                    TotalPaint += (Quantity * subitem.Quantity) * subitem.TotalPaint;

                    UnitAmount += subitem.Quantity;
                    UnitTotalAmount += subitem.Quantity;

                    // Articles add only their own bolt count, not their quantity.
                    AmountBolts += subitem.totalNumberOfBolts;
                }
            }
        }

        /// <summary>
        /// This function writes main part xml node into the file specified by the writer parameter.
        /// </summary>
        /// <param name="writer">XML writer stream containing the path for writing</param>
        /// <param name="MainPartTag">represents the XML tag to be written and used by the XSL stylesheet (the tag name may effect grouping for instance)</param>
        public void WriteXml(ref XmlTextWriter writer, string MainPartTag, ref LogicSummaryInfo ParentInfo)
        {
            // A main part hidden this way writes no element and adds nothing to ParentInfo.
            if (displayRestriction == 1)
            {
                return;
            }
            bool boltsMultiplierPresent = false;
            // Heap mode: when the tag is the heap main part name, items must also carry this main
            // part's AssemblyName to be written.
            if (MainPartTag == BomModelExtractRepr.m_XslHeapMainpartName)
            {
                boltsMultiplierPresent = true;
            }
            // myInfo collects the values reported by the written items and is merged into
            // ParentInfo only after the element is closed.
            LogicSummaryInfo myInfo = new LogicSummaryInfo();

            writer.WriteStartElement(MainPartTag);
            // BasePart is written under BasePart, MGroup and SSummary. MToc joins it with the name
            // without a separator, so "B1" and "Column" give "B1Column".
            writer.WriteElementString("BasePart", BasePart);
            writer.WriteElementString("MNum", Num);
            writer.WriteElementString("MName", BasePartName);
            writer.WriteElementString("MGroup", BasePart);
            writer.WriteElementString("MClass", BasePartType);
            writer.WriteElementString("MToc", BasePart + BasePartName);
            writer.WriteElementString("SSummary", BasePart);
            writer.WriteElementString("MAssembly", AssemblyName);
            // Integers are written with ToString, while doubles go through XmlConvert, which uses
            // the culture-independent XML number format.
            writer.WriteElementString("MQuantity", Quantity.ToString());
            writer.WriteElementString("MUnitWeight", XmlConvert.ToString(UnitWeight));
            writer.WriteElementString("MUnitPaint", XmlConvert.ToString(UnitPaint));
            writer.WriteElementString("MTotalWeight", XmlConvert.ToString(TotalWeight));
            writer.WriteElementString("MTotalExactWeight", XmlConvert.ToString(TotalExactWeight));
            writer.WriteElementString("MTotalAmount", TotalAmount.ToString());
            writer.WriteElementString("MTotalPaint", XmlConvert.ToString(TotalPaint));
            writer.WriteElementString("MUnitAmount", UnitAmount.ToString());
            writer.WriteElementString("MUnitTotalAmount", UnitTotalAmount.ToString());
            writer.WriteElementString("MX", XmlConvert.ToString(xCollision));
            writer.WriteElementString("MY", XmlConvert.ToString(yCollision));
            writer.WriteElementString("MZ", XmlConvert.ToString(zCollision));
            writer.WriteElementString("MApprovalStatus", ApprovalStatus);
            writer.WriteElementString("MApprovalStatusCode", ApprovalStatusCode);
            writer.WriteElementString("MApprovalComment", ApprovalComment);
            writer.WriteElementString("MLoadNumber", LoadNumber);
            writer.WriteElementString("MCarrier", Carrier);
            writer.WriteElementString("MShippedDate", ShippedDate);
            writer.WriteElementString("MDeliveryDate", DeliveryDate);
            writer.WriteElementString("MGalvanizingConstructionClass", GalvanizingConstructionClass);
            writer.WriteElementString("MGalvanizingDetailClass", GalvanizingDetailClass);
            writer.WriteElementString("MGalvanizingConfidence", GalvanizingConfidence);

            // Only immaterial main parts carry the IDenotation element.
            if (IsImmaterial)
            {
                writer.WriteElementString("IDenotation", denotation);
            }

            // Write Subparts
            foreach (BomBeamItem subitem in BomModelExtractRepr.BomBeams)
            {
                if (!boltsMultiplierPresent || subitem.strXslAssemblyName == AssemblyName)
                {
                    // For OneBeam compound parts, plain and bent beams are left out entirely and
                    // only the compound beam item is written.
                    if (!bBeamsAreInvisible)
                    {
                        writeSubPart(subitem, ref writer, true, ref myInfo);
                    }
                }
            }
            foreach (BomBentBeamItem subitem in BomModelExtractRepr.BomBentBeams)
            {
                if (!boltsMultiplierPresent || subitem.strXslAssemblyName == AssemblyName)
                {
                    if (!bBeamsAreInvisible)
                    {
                        writeSubPart(subitem, ref writer, true, ref myInfo);
                    }
                }
            }
            foreach (BomCompoundBeamItem subitem in BomModelExtractRepr.BomCompoundBeams)
            {
                if (!boltsMultiplierPresent || subitem.strXslAssemblyName == AssemblyName)
                {
                    writeSubPart(subitem, ref writer, true, ref myInfo);
                }
            }
            foreach (BomPlateItem subitem in BomModelExtractRepr.BomPlates)
            {
                if (!boltsMultiplierPresent || subitem.strXslAssemblyName == AssemblyName)
                {
                    writeSubPart(subitem, ref writer, true, ref myInfo);
                }
            }
            foreach (BomGratingItem subitem in BomModelExtractRepr.BomGratings)
            {
                if (!boltsMultiplierPresent || subitem.strXslAssemblyName == AssemblyName)
                {
                    writeSubPart(subitem, ref writer, true, ref myInfo);
                }
            }
            foreach (BomConcreteBeamItem subitem in BomModelExtractRepr.BomConcreteBeams)
            {
                if (!boltsMultiplierPresent || subitem.strXslAssemblyName == AssemblyName)
                {
                    writeSubPart(subitem, ref writer, true, ref myInfo);
                }
            }
            foreach (BomConcreteBeamBentItem subitem in BomModelExtractRepr.BomConcreteBeamsBent)
            {
                if (!boltsMultiplierPresent || subitem.strXslAssemblyName == AssemblyName)
                {
                    writeSubPart(subitem, ref writer, true, ref myInfo);
                }
            }
            foreach (BomTimberBeamItem subitem in BomModelExtractRepr.BomTimberBeams)
            {
                if (!boltsMultiplierPresent || subitem.strXslAssemblyName == AssemblyName)
                {
                    writeSubPart(subitem, ref writer, true, ref myInfo);
                }
            }
            foreach (BomWallItem subitem in BomModelExtractRepr.BomWalls)
            {
                if (!boltsMultiplierPresent || subitem.strXslAssemblyName == AssemblyName)
                {
                    writeSubPart(subitem, ref writer, true, ref myInfo);
                }
            }
            foreach (BomSlabItem subitem in BomModelExtractRepr.BomSlabs)
            {
                if (!boltsMultiplierPresent || subitem.strXslAssemblyName == AssemblyName)
                {
                    writeSubPart(subitem, ref writer, true, ref myInfo);
                }
            }
            foreach (BomFootingIsolatedItem subitem in BomModelExtractRepr.BomFootingsIsolated)
            {
                if (!boltsMultiplierPresent || subitem.strXslAssemblyName == AssemblyName)
                {
                    writeSubPart(subitem, ref writer, true, ref myInfo);
                }
            }
            foreach (BomConnectorPatternItem subitem in BomModelExtractRepr.BomConnectors)
            {
                if (!boltsMultiplierPresent || subitem.strXslAssemblyName == AssemblyName)
                {
                    writeSubPart(subitem, ref writer, true, ref myInfo);
                }
            }
            foreach (BomBoltItem subitem in BomModelExtractRepr.BomBolts)
            {
                if (!boltsMultiplierPresent || subitem.strXslAssemblyName == AssemblyName)
                {
                    writeSubPart(subitem, ref writer, true, ref myInfo);
                }
            }
            foreach (BomBoltItem subitem in BomModelExtractRepr.BomBoltsSite)
            {
                if (!boltsMultiplierPresent || subitem.strXslAssemblyName == AssemblyName)
                {
                    writeSubPart(subitem, ref writer, true, ref myInfo);
                }
            }
            foreach (BomAnchorItem subitem in BomModelExtractRepr.BomAnchors)
            {
                if (!boltsMultiplierPresent || subitem.strXslAssemblyName == AssemblyName)
                {
                    writeSubPart(subitem, ref writer, true, ref myInfo);
                }
            }
            foreach (BomAnchorItem subitem in BomModelExtractRepr.BomAnchorsSite)
            {
                if (!boltsMultiplierPresent || subitem.strXslAssemblyName == AssemblyName)
                {
                    writeSubPart(subitem, ref writer, true, ref myInfo);
                }
            }
            foreach (BomArticleItem subitem in BomModelExtractRepr.BomArticles)
            {
                if (!boltsMultiplierPresent || subitem.strXslAssemblyName == AssemblyName)
                {
                    writeSubPart(subitem, ref writer, true, ref myInfo);
                }
            }
            // The attached part numbers come last and are sorted, which also reorders
            // m_strAttachedParts.
            writer.WriteElementString("MAttachedParts", getAttachedPartsString());
            writer.WriteEndElement();
            ParentInfo.AddValuesFrom(myInfo);
        }
        /// <summary>
        /// Writes one SItem wrapper around an item that belongs to this main part; items of other
        /// main parts and those flagged bHideFromOutput are skipped. The item's own WriteXml writes
        /// the content and adds its values to myInfo.
        /// </summary>
        private void writeSubPart(BomItem item, ref XmlTextWriter writer, bool isStructured, ref LogicSummaryInfo myInfo)
        {
            if (BasePart == item.MainPartId)
            {
                if (item.bHideFromOutput)
                {
                    return;
                }
                writer.WriteStartElement("SItem");
                item.WriteXml(ref writer, true, ref myInfo);
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// This function takes care of adding attached parts to the mainpart's attachedParts list
        /// </summary>
        /// <param name="strToAdd"></param>
        private void AddAttachedPart(string strToAdd, string strMainPartNum, string id)
        {
            // Ids are kept without duplicates for every kept item, including the base part itself.
            if (!m_strAttachedPartsIDs.Contains(id))
            {
                m_strAttachedPartsIDs.Add(id);
            }
            // The braces after this return form a plain block that runs only when strToAdd differs
            // from Num. Example with Num "A1": adding "A1" or "  " records only the id, while
            // adding "P5" twice lists "P5" twice.
            if (strToAdd == Num) return;
            {
                if (!string.IsNullOrEmpty(strToAdd.Trim()))
                {
                    m_strAttachedParts.Add(strToAdd);
                }
            }
        }
        /// <summary>
        /// Rebuilds the sort keys with one entry per MPSorting.Sort column. Numeric columns also
        /// set that column's SortType to kNumericOnly on the shared MPSorting, so the change
        /// applies to the sorting of all main parts. SortType must have at least as many entries as
        /// Sort.
        /// </summary>
        public void BuildMPLexSortingString()
        {
            m_strMPLexSort = new string[MPSorting.Sort.Count];
            for (int i = 0; i < MPSorting.Sort.Count; i++)
            {
                switch (MPSorting.Sort[i])
                {
                    case "MX":
                        // Numbers become text in the current culture's format, so 1234.5 may read
                        // "1234.5" or "1234,5" depending on that culture.
                        m_strMPLexSort[i] = xCollision.ToString();
                        MPSorting.SortType[i] = eSortType.kNumericOnly;
                        break;
                    case "MY":
                        m_strMPLexSort[i] = yCollision.ToString();
                        MPSorting.SortType[i] = eSortType.kNumericOnly;
                        break;
                    case "MZ":
                        m_strMPLexSort[i] = zCollision.ToString();
                        MPSorting.SortType[i] = eSortType.kNumericOnly;
                        break;
                    case "MUnitWeight":
                        m_strMPLexSort[i] = UnitWeight.ToString();
                        MPSorting.SortType[i] = eSortType.kNumericOnly;
                        break;
                    case "MUnitPaint":
                        m_strMPLexSort[i] = UnitPaint.ToString();
                        MPSorting.SortType[i] = eSortType.kNumericOnly;
                        break;
                    case "MUnitAmount":
                        m_strMPLexSort[i] = UnitAmount.ToString();
                        MPSorting.SortType[i] = eSortType.kNumericOnly;
                        break;
                    case "MTotalWeight":
                        m_strMPLexSort[i] = TotalWeight.ToString();
                        MPSorting.SortType[i] = eSortType.kNumericOnly;
                        break;
                    case "MTotalPaint":
                        m_strMPLexSort[i] = TotalPaint.ToString();
                        MPSorting.SortType[i] = eSortType.kNumericOnly;
                        break;
                    case "MTotalExactWeight":
                        m_strMPLexSort[i] = TotalExactWeight.ToString();
                        MPSorting.SortType[i] = eSortType.kNumericOnly;
                        break;
                    case "MTotalBoltsAmount":
                        m_strMPLexSort[i] = AmountBolts.ToString();
                        MPSorting.SortType[i] = eSortType.kNumericOnly;
                        break;
                    case "MGratingConnectorTotalAmount":
                        m_strMPLexSort[i] = AmountOfGratingConnectors.ToString();
                        MPSorting.SortType[i] = eSortType.kNumericOnly;
                        break;
                    case "MTotalAmount":
                        m_strMPLexSort[i] = TotalAmount.ToString();
                        MPSorting.SortType[i] = eSortType.kNumericOnly;
                        break;
                    case "MQuantity":
                        m_strMPLexSort[i] = Quantity.ToString();
                        MPSorting.SortType[i] = eSortType.kNumericOnly;
                        break;
                    // Num - alphanumeric
                    case "MNum":
                        // MNum is the only text column that sets a sort type itself.
                        m_strMPLexSort[i] = Num;
                        MPSorting.SortType[i] = eSortType.kAlphaNumeric;
                        break;
                    case "MName":
                        // The text columns from here on store the value unchanged and leave
                        // SortType as configured.
                        m_strMPLexSort[i] = BasePartName;
                        break;
                    case "MAssembly":
                        m_strMPLexSort[i] = AssemblyName;
                        break;
                    case "SortId":
                        m_strMPLexSort[i] = Id;
                        break;
                    case "MApprovalStatus":
                        m_strMPLexSort[i] = ApprovalStatus;
                        break;
                    case "MApprovalStatusCode":
                        m_strMPLexSort[i] = ApprovalStatusCode;
                        break;
                    case "MApprovalComment":
                        m_strMPLexSort[i] = ApprovalComment;
                        break;
                    case "MLoadNumber":
                        m_strMPLexSort[i] = LoadNumber;
                        break;
                    case "MCarrier":
                        m_strMPLexSort[i] = Carrier;
                        break;
                    case "MShippedDate":
                        m_strMPLexSort[i] = ShippedDate;
                        break;
                    case "MDeliveryDate":
                        m_strMPLexSort[i] = DeliveryDate;
                        break;
                    case "MGalvanizingConstructionClass":
                        m_strMPLexSort[i] = GalvanizingConstructionClass;
                        break;
                    case "MGalvanizingDetailClass":
                        m_strMPLexSort[i] = GalvanizingDetailClass;
                        break;
                    case "MGalvanizingConfidence":
                        m_strMPLexSort[i] = GalvanizingConfidence;
                        break;

                    // Unknown column names fall back to Num with alphanumeric sorting, or to
                    // BasePart for summary objects, whose Num is empty. Example: Sort ["MNum",
                    // "Other"] on a normal part gives [Num, Num].
                    default:
                        if (bIsCategory)
                        {
                            m_strMPLexSort[i] = BasePart;
                        }
                        else
                        {
                            m_strMPLexSort[i] = Num;
                            MPSorting.SortType[i] = eSortType.kAlphaNumeric;
                        }
                        break;
                }
            }
        }
        /// <summary>
        /// Adds the bolt to attachedBolts, which drives HasBoltsAttached and AttachedBolts. The
        /// bolt is not linked to the shared lists or to BasePart here.
        /// </summary>
        internal void AttachBolt(BomBoltItem bolt)
        {
            attachedBolts.Add(bolt);
        }
    }
}
