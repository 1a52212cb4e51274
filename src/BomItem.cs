/*
 * Builds one bill-of-materials entry from an XML item node, reads the first "part" child for most
 * attributes and child elements, and derives the total, global and per-connection counts from the
 * parsed quantity. The copy constructor gives a new entry with its own arrays and lists, but it
 * still points to the same main part, equal-part items and inner user-attribute arrays.
 * AddAllEqualParts folds every other entry with the same part mark into this one and marks those
 * entries invisible. BuildLexSortingString fills strLexSort from whichever static sorting set is
 * chosen and also changes that shared set's SortType entries. WriteXml then scales the quantity
 * and global totals in place and writes them out, so the values it writes depend on the merges
 * done before it and on any earlier WriteXml call.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Xml;

namespace Autodesk.AdvanceSteel.AstBomReport
{
    /// <summary>
    /// Base entry for the report. BuildLexSortingString casts to BomBoltItem,
    /// BomConnectorPatternItem, BomDetailDrawing, BomDetailObject, BomPlateItem or BomBeamItem, and
    /// it picks the cast from m_nType alone, so m_nType must match the object's real runtime class.
    /// </summary>
    public class BomItem
    {
        /// <summary>
        /// Stays kLast unless something outside these constructors assigns it; the copy constructor
        /// only carries it over. IsBolt, IsConnectorPattern and every type-dependent sort criterion
        /// read this field and never the object's runtime type.
        /// </summary>
        public eSteelObjects m_nType = eSteelObjects.kLast;

        /// <summary>
        /// Owning main part, or null when the default constructor is used or a null is passed in.
        /// Every M-prefixed sort criterion skips its slot when this is null, so that slot stays
        /// null.
        /// </summary>
        public BomMainPart MainPart;

        /// <summary>
        /// Raw main-part multiplier. GetMainpartQuantity treats 0 as 1, but WriteXml multiplies the
        /// global totals by this raw value, so a 0 here writes global totals of 0.
        /// </summary>
        public long             m_mainPartQuantity  = 0;        // Mainpart quantity

        /// <summary>
        /// Taken from the first explicitQuantity child when one exists; otherwise it is set to
        /// Quantity. AddAllEqualParts adds each merged entry's value to it.
        /// </summary>
        public long             ExplicitQuantity = 0;        // Explicit quantity. Not accounted from MP quantity
        /// <summary>
        /// Parsed from part/numHoles and written as IHoles; it stays 0 if the node is missing or
        /// does not parse.
        /// </summary>
        public long             NumHoles=0;

        protected long          DStVIndex           = 0;        // Is used for plates and beams

        /// <summary>
        /// Id of the first "part" child, not of the item node itself (that one goes to
        /// SinglepartId). IsMainPart compares it with MainPartId.
        /// </summary>
        public string           Id                  = "";
        /// <summary>
        /// Read from the CompoundId attribute of the first part child; it stays empty when there is
        /// no part child or no such attribute.
        /// </summary>
        public string           CompoundId          = "";

        /// <summary>
        /// "-" marks an entry with no part mark. IsPartMarkUndefined tests for it, and
        /// AddAllEqualParts never merges into an entry whose Num is still "-".
        /// </summary>
        public string           Num                 = "-";
        /// <summary>
        /// Filled from the part's class attribute and used by the IClass sort criterion.
        /// </summary>
        public string           ItemClass           = "";
        /// <summary>
        /// Set equal to Num right after the num attribute is read, so it holds the mark as loaded
        /// even if Num changes later.
        /// </summary>
        public string           NumP                = "";       // Preselected Nummer
        protected string        NumS                = "";       // Nummer dem wirklichen Bauteil zugeordnet
        public string           NCFile              = "";
        /// <summary>
        /// Count read from the item's quantity attribute; a missing or unparsable value leaves 0.
        /// WriteXml multiplies it by GetMainpartQuantity when output is not structured, and
        /// AddAllEqualParts adds merged entries' counts to it.
        /// </summary>
        public long             Quantity            = 0;        // Amount per mainpart 
        /// <summary>
        /// No XML value is read into it here. It is only copied by the copy constructor and summed
        /// by AddAllEqualParts.
        /// </summary>
        public long             XQuantity           = 0;        // Explicit Quantity. Not accoounted from MP quantity 
        /// <summary>
        /// Compared with Id in IsMainPart and joined with Id in the SortId criterion; nothing shown
        /// here fills it from XML.
        /// </summary>
        public string           MainPartId          = "";
        public string           MainPartNum         = "-";
        /// <summary>
        /// Used as-is by the ISummary sort criterion; the XML constructor does not read it.
        /// </summary>
        public string           Summary             = "";
        public string           Name                = "";
        /// <summary>
        /// Filled from the part's dstvName attribute. In a template where no externalName node
        /// exists, it is also put into External[0] when it is not empty.
        /// </summary>
        public string           DStV                = "";
        protected string        PartId              = "";
        protected string        Type                = "";
        protected string        MaterialKey         = "";
        public string           MaterialName        = "";
        /// <summary>
        /// Filled from the part's level attribute and written as ILevel.
        /// </summary>
        public string           LevelName           = "";      // LevelName
        protected string        RoleKey             = "";
        public string           RoleName            = "";
        public string           DrawingName         = "";
        protected string        CoatingKey          = "";
        public string           CoatingName         = "";
        public string           Annotation          = "";
        public string           Commodity           = "";
        public string           Denotation          = "";

        /// <summary>
        /// Only carried over by the copy constructor in the code here.
        /// </summary>
        public string           strXslAssemblyName  = "";
        /// <summary>
        /// Filled from the part's JointName attribute. The IJointName sort criterion uses it
        /// without changing that criterion's SortType.
        /// </summary>
        public string           JointName = "";
        /// <summary>
        /// Id attribute of the item node itself, kept apart from Id, which comes from the nested
        /// part element.
        /// </summary>
        public string SinglepartId = string.Empty;

        // Gratings
        public string           coatingOutside      = "";
        /// <summary>
        /// Filled from part/coatingInside, and coatingOutside from part/coatingOutside; both stay
        /// empty for parts without these nodes.
        /// </summary>
        public string           coatingInside       = "";
        
        /// <summary>
        /// True only when the part's displayRestriction attribute is exactly "1". usedForList
        /// returns the opposite of this flag.
        /// </summary>
        public bool     bHideFromOutput     = false;        // Part is not visible in the list
        /// <summary>
        /// Set to true on every other entry that AddAllEqualParts merges into this one, so the
        /// merged entry alone carries the combined counts.
        /// </summary>
        public bool     bInVis              = false;        // Part is visible in list, but has been inserted into another part
          
        /// <summary>
        /// Always four slots, filled in order from up to four externalName nodes. A slot with no
        /// matching node or no name attribute stays null, and the IExternal1 to IExternal4 criteria
        /// copy those nulls into the sort key.
        /// </summary>
        public string[] External            = new string[4];         // Planes or Plates with 2 points
        /// <summary>
        /// After the XML constructor it always holds ten entries, one per UserAttribute1 to
        /// UserAttribute10. Each entry is a string[] or null, and getUserAttrList reads position
        /// idx - 1.
        /// </summary>
        public ArrayList    m_userAttr      = new ArrayList();          // User Attribute (read as string)
        /// <summary>
        /// Parsed from part/length and written through XmlConvert as ILength; it is also the
        /// ILength sort key.
        /// </summary>
        public double   Length              = 0.0;          // Length of the beam or perimeter around a plane
        /// <summary>
        /// Set to UnitWeight because only one piece is exported at a time; AddAllEqualParts does
        /// not add to it, only to the global weights.
        /// </summary>
        public double   TotalWeight         = 0.0;          // TotalWeight
        public double   TotalExactWeight    = 0.0;          // Total Exact Weight
        public double   TotalPaint          = 0.0;          // TotalPaint
        public double   UnitWeight          = 0.0;          // UnitWeight
        public double   UnitExactWeight     = 0.0;          // Unit Exact Weight
        public double   UnitPaint           = 0.0;          // UnitPaint
        /// <summary>
        /// Starts as TotalWeight * Quantity, grows through AddAllEqualParts, and is then multiplied
        /// by m_mainPartQuantity inside WriteXml.
        /// </summary>
        public double   GlobalWeight        = 0.0;          // GlobalWeight (including MP-Quantity)
        public double   GlobalExactWeight   = 0.0;          // GlobalExactWeight (including MP-Quantity)
        public double   GlobalPaint         = 0.0;          // GlobalPaint (including MP-Quantity) 
        /// <summary>
        /// Starts equal to Quantity and is summed during merges; unlike the global weights,
        /// WriteXml does not scale it.
        /// </summary>
        public double   GlobalQuantity      = 0.0;          // GlobalQuantity
        /// <summary>
        /// Parsed from part/density; it stays 0 if the node is absent or the text does not parse.
        /// </summary>
        public double   Density             = 0;            // Material Density

        /// <summary>
        /// Filled by readEqualPartsNodes with only the nodes that turn out valid; their Ids are
        /// appended to UpdReqUsedIds.
        /// </summary>
        public List<BomEqualPartItem>   equalParts = new List<BomEqualPartItem>();  

        /// <summary>
        /// Nothing shown fills it; the copy constructor duplicates it only when it is not null.
        /// </summary>
        protected string[] EqualParts       = null;         // Array of equal parts (NUMS)
        /// <summary>
        /// Rebuilt on every BuildLexSortingString call, one slot per sort criterion and in the same
        /// order. A slot stays null when its criterion is unknown or skipped.
        /// </summary>
        public string[] strLexSort          = null;         // Array of sorting items
        /// <summary>
        /// Set by WriteXml to true exactly when the output is not structured, which is when
        /// Quantity was multiplied by the main-part quantity.
        /// </summary>
        public bool     m_bQuantityIsUsedAsSPQuantInModel;  // Quantity is saved as SP Qty in the model (on import)

        // Connected Objects - information to connected objects for reports
        public long     unitNumberOfBolts           = 0;        
        /// <summary>
        /// Per-part bolt count times Quantity at load time. For example, 4 bolts and a quantity of
        /// 3 give 12; merges do not update it.
        /// </summary>
        public long     totalNumberOfBolts          = 0;    
        public long     unitNumberOfGratingConnectors = 0;      
        public long     totalNumberOfGratingConnectors = 0;        
        /// <summary>
        /// One entry per part/ElementID node, in document order, or null when there are none.
        /// </summary>
        public string[] m_ElementID                 = null;
        /// <summary>
        /// One entry per part/preliminaryNum node, or null when there are none;
        /// getPreliminaryNumList joins them.
        /// </summary>
        public string[] m_PreliminaryNum            = null;
        /// <summary>
        /// The part id followed by ",&lt;id&gt;" for each valid equal part. The XML constructor
        /// does not set it to "" first, so with no part id and one equal part "E1" the
        /// concatenation yields ",E1".
        /// </summary>
        public string   UpdReqUsedIds;

        public string FabricationStation = "";
        public string Supplier = "";
        public string PONumber = "";
        public string RequisitionNumber = "";
        public string HeatNumber = "";

        /// <summary>
        /// Parsed from part/ObjectTopLevel, with ObjectBottomLevel below it. Both are written with
        /// ToString, which uses the current culture, unlike the XmlConvert fields.
        /// </summary>
        public double ObjectTopLevel = 0;
        public double ObjectBottomLevel = 0;

        /// <summary>
        /// Shared by every item. One of these two sets must be assigned before
        /// BuildLexSortingString runs, because that method reads Sort.Count at once and overwrites
        /// SortType entries on the shared object.
        /// </summary>
        public static BomSorting SPSorting;
        public static BomSorting DSorting;

        //-------------------------------------------
        public BomItem()
        {
            // Only the update-id string gets a value here; every other field keeps its
            // initializer, and MainPart stays null.
            UpdReqUsedIds = "";
        }

        //-------------------------------------------
        public BomItem (System.Xml.XmlNode XmlSrc, long mainPartQuantity, BomMainPart _MainPart)
        {
            // Reads the whole item in one pass: attributes of the item node, then attributes and
            // child elements of its first "part" child, then the derived totals, which use the
            // Quantity parsed earlier in this pass.
            MainPart = _MainPart;
            m_mainPartQuantity    = mainPartQuantity;
            // The item node's own id goes to SinglepartId; Id comes from the part child below.
            XmlAttribute xAtt = BomUtils.FindAttributeByName(XmlSrc.Attributes, "id") ;
            if (xAtt != null)
            {
                SinglepartId = xAtt.Value;
            }
            // Only Item(0) is read for attributes. When there is no part child, Id, Name, DStV and
            // the other part attributes keep their empty defaults.
            XmlNodeList xNodeList = XmlSrc.SelectNodes("part");

            if(xNodeList.Count > 0)
            {
                // id attribute will be overwritten when is multipart element
                xAtt = BomUtils.FindAttributeByName(xNodeList.Item(0).Attributes, "id");
                if (xAtt != null)
                {
                    Id = xAtt.Value;
                    UpdReqUsedIds = xAtt.Value;
                }

                xAtt = BomUtils.FindAttributeByName(xNodeList.Item(0).Attributes, "CompoundId");
                if (xAtt != null)
                {
                    CompoundId = xAtt.Value;
                }

                xAtt = BomUtils.FindAttributeByName(xNodeList.Item(0).Attributes, "name");
                if (xAtt != null)
                {
                    Name = xAtt.Value;
                }
                xAtt = BomUtils.FindAttributeByName(xNodeList.Item(0).Attributes, "displayRestriction");
                if (xAtt != null)
                {
                    // Any value other than "1", including an empty one, leaves the part visible.
                    bHideFromOutput = (xAtt.Value == "1");
                }
                xAtt = BomUtils.FindAttributeByName(xNodeList.Item(0).Attributes, "dstvName");
                if (xAtt != null)
                {
                    DStV = xAtt.Value;
                }
                xAtt = BomUtils.FindAttributeByName(xNodeList.Item(0).Attributes, "class");
                if (xAtt != null)
                {
                    ItemClass = xAtt.Value;
                }

                xAtt = BomUtils.FindAttributeByName(xNodeList.Item(0).Attributes, "level");
                if (xAtt != null)
                {
                    LevelName = xAtt.Value;
                }
                xAtt = BomUtils.FindAttributeByName(xNodeList.Item(0).Attributes, "JointName");
                if (xAtt != null)
                {
                    JointName = xAtt.Value;
                }

            }
            // When num is absent, Num keeps the "-" default, so IsPartMarkUndefined is true and
            // the entry is never merged into.
            xAtt = BomUtils.FindAttributeByName(XmlSrc.Attributes, "num");
            if (xAtt != null)
            {
                Num = xAtt.Value;
            }
            // Taken after Num has been read, so NumP is "-" whenever the num attribute is missing.
            NumP = Num;
            xAtt = BomUtils.FindAttributeByName(XmlSrc.Attributes, "ncFile");
            if (xAtt != null)
            {
                NCFile = xAtt.Value;
            }

            xAtt = BomUtils.FindAttributeByName(XmlSrc.Attributes, "quantity");

            if (xAtt != null)
            {
                // A failed parse sets Quantity to 0, and 0 then flows into ExplicitQuantity,
                // GlobalQuantity and every "* Quantity" product below.
                Int64.TryParse(xAtt.Value, out Quantity);
            }

            xNodeList = XmlSrc.SelectNodes("explicitQuantity");

            // An explicitQuantity node that exists but does not parse gives 0 here; the Quantity
            // fallback applies only when the node is missing.
            if(xNodeList.Count > 0)
            {
                Int64.TryParse(xNodeList.Item(0).InnerText, out ExplicitQuantity);
            }else
            {
                ExplicitQuantity = Quantity;
            }

            // Must follow the quantity parse; the global totals computed below also use Quantity.
            GlobalQuantity      = Quantity;

            xNodeList = XmlSrc.SelectNodes("part/denotation");
            if(xNodeList.Count > 0)
            {
                Denotation = xNodeList.Item(0).InnerText;
            }

            xNodeList = XmlSrc.SelectNodes("part/annotation");
            if(xNodeList.Count > 0)
            {
                Annotation = xNodeList.Item(0).InnerText;
            }

            xNodeList = XmlSrc.SelectNodes("part/commodity");
            if(xNodeList.Count > 0)
            {
                Commodity = xNodeList.Item(0).InnerText;
            }


            // The bolt and connector counts are per unit. Their totals use Quantity only, not the
            // main-part quantity.
            xNodeList = XmlSrc.SelectNodes("part/numberOfBolts");
            if(xNodeList.Count > 0)
            {
                Int64.TryParse(xNodeList.Item(0).InnerText, out unitNumberOfBolts);
            }
            totalNumberOfBolts = unitNumberOfBolts * Quantity;

            xNodeList = XmlSrc.SelectNodes("part/ConnectorQuantity");
            if (xNodeList.Count > 0)
            {
                Int64.TryParse(xNodeList.Item(0).InnerText, out unitNumberOfGratingConnectors);
            }
            // For example, 2 connectors per unit and a quantity of 5 give 10.
            totalNumberOfGratingConnectors = unitNumberOfGratingConnectors * Quantity;


            xNodeList = XmlSrc.SelectNodes("part/coatingInside");
            if (xNodeList.Count > 0)
            {
                coatingInside = xNodeList.Item(0).InnerText;
            }
            xNodeList = XmlSrc.SelectNodes("part/coatingOutside");
            if (xNodeList.Count > 0)
            {
                coatingOutside = xNodeList.Item(0).InnerText;
            }
            
            
            // Length
            xNodeList = XmlSrc.SelectNodes("part/length");
            if(xNodeList.Count > 0)
            {
                // InnerXml is parsed with the current culture's number format; text that fails to
                // parse leaves Length at 0.
                Double.TryParse(xNodeList.Item(0).InnerXml, out Length);
            }
            
            // Density
            xNodeList = XmlSrc.SelectNodes("part/density");
            if(xNodeList.Count > 0)
            {
                Double.TryParse(xNodeList.Item(0).InnerXml, out Density);
            }

            // Paint (should be allways the same means all points of the object have the same area)
            xNodeList = XmlSrc.SelectNodes("part/paintArea");
            if(xNodeList.Count > 0)
            {
                // Paint area is parsed the same way; a missing node leaves UnitPaint at 0.
                Double.TryParse(xNodeList.Item(0).InnerXml, out UnitPaint);
            }
            // The total is the single-piece value; only the global paint below takes quantity into
            // account.
            TotalPaint = UnitPaint;   // Only one piece is exported at the time

            // External , only one (because more than one can be dublicated!);
            xNodeList = XmlSrc.SelectNodes("part/externalName");

            if (xNodeList.Count > 0)
            {
                // At most four names are taken. For example, six externalName nodes fill slots 0
                // to 3, and two nodes fill slots 0 and 1 and leave slots 2 and 3 null.
                int i = 4;
                if (xNodeList.Count < i)
                {
                    i = xNodeList.Count;
                }

                for (int j = 0; j < i; j++)
                {
                    xAtt = BomUtils.FindAttributeByName(xNodeList.Item(j).Attributes, "name");
                    if (xAtt != null)
                    {
                        External[j] = xAtt.Value;
                    }
                }
            }
            else if (BomModelExtractRepr.IsDstvTemplate())
            {
                // Reached only when no externalName node exists and the template check passes.
                // DStV wins when it is not empty, otherwise Name is used, and only slot 0 is
                // filled.
                if (!string.IsNullOrEmpty(DStV))
                {
                    External[0] = DStV;
                }
                else
                {
                    External[0] = Name;
                }
            }

            xNodeList = XmlSrc.SelectNodes("part/weight");
            if(xNodeList.Count > 0)
            {
                // UnitWeight must be read before the exactWeight fallback below copies it.
                Double.TryParse(xNodeList.Item(0).InnerText, out UnitWeight);
            }

            xNodeList = XmlSrc.SelectNodes("part/exactWeight");
            if (xNodeList.Count > 0)
            {
                Double.TryParse(xNodeList.Item(0).InnerText, out UnitExactWeight);
            }
            else
            {
                // Without an exactWeight node, the exact weight is the same as the normal weight,
                // so the exact totals mirror the normal ones.
                UnitExactWeight = UnitWeight;
            }
            TotalWeight = UnitWeight;           // Only one piece is exported at the time
            TotalExactWeight = UnitExactWeight;

            // For example, UnitWeight 12.5 and Quantity 4 give GlobalWeight 50. WriteXml later
            // multiplies this by m_mainPartQuantity.
            GlobalWeight = TotalWeight * Quantity;  // MainPart is included in quantity
            GlobalExactWeight = TotalExactWeight * Quantity;
            GlobalPaint = TotalPaint * Quantity;

            // Material
            xNodeList = XmlSrc.SelectNodes("part/material");
            // The key and the name are kept separately: MaterialName is written and sorted on, and
            // MaterialKey is only stored and copied.
            if(xNodeList.Count > 0)
            {
                xAtt = BomUtils.FindAttributeByName(xNodeList.Item(0).Attributes, "key");
                if (xAtt != null)
                {
                    MaterialKey = xAtt.Value;
                }
                xAtt = BomUtils.FindAttributeByName(xNodeList.Item(0).Attributes, "name");
                if (xAtt != null)
                {
                    MaterialName = xAtt.Value;
                }
            }

            // Coating
            xNodeList = XmlSrc.SelectNodes("part/coating");
            // Coating, and role below, follow the same key/name pattern; a missing node or
            // attribute leaves the empty default.
            if(xNodeList.Count > 0)
            {
                xAtt = BomUtils.FindAttributeByName(xNodeList.Item(0).Attributes, "key");
                if(xAtt != null)
                {
                    CoatingKey = xAtt.Value;
                }
                xAtt = BomUtils.FindAttributeByName(xNodeList.Item(0).Attributes, "name");
                if(xAtt != null)
                {
                    CoatingName = xAtt.Value;
                }
            }

            // Role
            xNodeList = XmlSrc.SelectNodes("part/role");
            if(xNodeList.Count > 0)
            {
                xAtt = BomUtils.FindAttributeByName(xNodeList.Item(0).Attributes, "key");
                if(xAtt != null)
                {
                    RoleKey = xAtt.Value;
                }
                xAtt = BomUtils.FindAttributeByName(xNodeList.Item(0).Attributes, "name");
                if(xAtt != null)
                {
                    RoleName = xAtt.Value;
                }
            }

            xNodeList = XmlSrc.SelectNodes("part/ElementID");
            if (xNodeList.Count > 0)
            {
                // The array is sized from the node count, so it holds exactly one text per
                // ElementID node.
                m_ElementID = new string[xNodeList.Count];
                for (int i = 0; i < xNodeList.Count; i ++)
                {
                    m_ElementID[i] = xNodeList.Item(i).InnerText;
                }
            }

            xNodeList = XmlSrc.SelectNodes("part/preliminaryNum");
            if (xNodeList.Count > 0)
            {
                m_PreliminaryNum = new string[xNodeList.Count];
                for (int i = 0; i < xNodeList.Count; i++ )
                {
                    m_PreliminaryNum[i] = xNodeList.Item(i).InnerText;
                }
            }

            // The loop always adds exactly ten entries, including nulls, so UserAttributeN is
            // found at index N - 1 even when earlier attributes are missing.
            for (int i = 1; i <= 10; i ++)
            {
                string[] arrAttr = null;
                string strXpath = "part/UserAttribute";
                strXpath += i.ToString();

                // For example, i = 3 selects "part/UserAttribute3", and two such nodes give a
                // two-element array.
                xNodeList = XmlSrc.SelectNodes(strXpath);
                if(xNodeList.Count > 0)
                {
                    arrAttr = new string[xNodeList.Count];
                    for (int j = 0; j < xNodeList.Count; j ++)
                    {
                        arrAttr[j] = xNodeList.Item(j).InnerText;
                    }
                }
                m_userAttr.Add(arrAttr);
            }

            // Because this method is virtual and called from the constructor, an override in a
            // derived class runs before that class's own constructor body.
            readEqualPartsNodes(XmlSrc);

            // For example, part id "P1" and equal parts "E1" and "E2" give "P1,E1,E2".
            foreach (var item in equalParts)
            {
                UpdReqUsedIds += ",";
                UpdReqUsedIds += item.Id;
            }

            // The remaining child elements are optional; each keeps its default when absent.
            xNodeList = XmlSrc.SelectNodes("part/numHoles");
            if (xNodeList.Count > 0)
            {
                Int64.TryParse(xNodeList.Item(0).InnerText, out NumHoles);
            }         
            
            xNodeList = XmlSrc.SelectNodes("part/FabricationStation");
            if(xNodeList.Count > 0)
            {
                FabricationStation = xNodeList.Item(0).InnerText;
            }

            xNodeList = XmlSrc.SelectNodes("part/Supplier");
            if (xNodeList.Count > 0)
            {
                Supplier = xNodeList.Item(0).InnerText;
            }

            xNodeList = XmlSrc.SelectNodes("part/PONumber");
            if (xNodeList.Count > 0)
            {
                PONumber = xNodeList.Item(0).InnerText;
            }

            xNodeList = XmlSrc.SelectNodes("part/RequisitionNumber");
            if (xNodeList.Count > 0)
            {
                RequisitionNumber = xNodeList.Item(0).InnerText;
            }

            xNodeList = XmlSrc.SelectNodes("part/HeatNumber");
            if (xNodeList.Count > 0)
            {
                HeatNumber = xNodeList.Item(0).InnerText;
            }

            xNodeList = XmlSrc.SelectNodes("part/ObjectTopLevel");
            if (xNodeList.Count > 0)
            {
                // The level values are parsed with the current culture; a failed parse leaves 0.
                Double.TryParse(xNodeList.Item(0).InnerText, out ObjectTopLevel);
            }

            xNodeList = XmlSrc.SelectNodes("part/ObjectBottomLevel");
            if (xNodeList.Count > 0)
            {
                Double.TryParse(xNodeList.Item(0).InnerText, out ObjectBottomLevel);
            }
        }

        //-------------------------------------------
        public BomItem(BomItem src)
        {
            // The main part is shared by reference, not copied, so both entries see later changes
            // to it.
            MainPart = src.MainPart;
            UpdReqUsedIds = src.UpdReqUsedIds;

            m_nType = src.m_nType;
            m_mainPartQuantity  = src.m_mainPartQuantity;

            // Copying the counts and totals as they stand means a copy made after merging or
            // WriteXml carries the already-scaled values.
            ExplicitQuantity = src.ExplicitQuantity;
            NumHoles    = src.NumHoles;
            DStVIndex   = src.DStVIndex;

            Id          = src.Id;
            SinglepartId = src.SinglepartId;
            CompoundId  = src.CompoundId;

            Num         = src.Num;
            ItemClass   = src.ItemClass;
            NumP        = src.NumP;
            NumS        = src.NumS;
            NCFile      = src.NCFile;

            Quantity    = src.Quantity;
            XQuantity   = src.XQuantity;

            MainPartId  = src.MainPartId;
            MainPartNum = src.MainPartNum;

            Summary     = src.Summary;
            Name        = src.Name;
            DStV        = src.DStV;

            PartId      = src.PartId;
            Type        = src.Type;

            MaterialKey = src.MaterialKey;
            MaterialName= src.MaterialName;

            RoleKey     = src.RoleKey;
            LevelName   = src.LevelName;
            RoleName    = src.RoleName;

            DrawingName = src.DrawingName;

            CoatingKey  = src.CoatingKey;
            CoatingName = src.CoatingName;

            Annotation  = src.Annotation;
            Commodity   = src.Commodity;
            Denotation  = src.Denotation;
            // Supplier is assigned here and again further down from the same source, so the result
            // is the same.
            Supplier   = src.Supplier;

            strXslAssemblyName= src.strXslAssemblyName;

            bHideFromOutput= src.bHideFromOutput;      
            bInVis= src.bInVis;

            Length      = src.Length;
            Density     = src.Density;

            TotalWeight = src.TotalWeight;
            TotalExactWeight = src.TotalExactWeight;
            TotalPaint  = src.TotalPaint;

            UnitWeight  = src.UnitWeight;
            UnitExactWeight = src.UnitExactWeight;
            UnitPaint   = src.UnitPaint;

            GlobalWeight = src.GlobalWeight;
            GlobalExactWeight = src.GlobalExactWeight;
            GlobalPaint = src.GlobalPaint;
            GlobalQuantity = src.GlobalQuantity;

            coatingOutside = src.coatingOutside;
            coatingInside = src.coatingInside;
            unitNumberOfBolts = src.unitNumberOfBolts;
            totalNumberOfBolts = src.totalNumberOfBolts;
            unitNumberOfGratingConnectors = src.unitNumberOfGratingConnectors;
            totalNumberOfGratingConnectors = src.totalNumberOfGratingConnectors;

            JointName = src.JointName;

            FabricationStation = src.FabricationStation;
            Supplier = src.Supplier;
            PONumber = src.PONumber;
            RequisitionNumber = src.RequisitionNumber;
            HeatNumber = src.HeatNumber;
            ObjectBottomLevel = src.ObjectBottomLevel;
            ObjectTopLevel = src.ObjectTopLevel;

            // GetRange makes a shallow copy: the new list is separate, but the string[] arrays
            // inside are shared with the source.
            m_userAttr = new ArrayList();
            m_userAttr.AddRange(src.m_userAttr.GetRange(0, src.m_userAttr.Count));

            // A fresh four-slot array, so changing External on one entry does not affect the
            // other.
            External    = new string[4];
            src.External.CopyTo(External, 0);

            // Optional arrays are duplicated only when the source has them; otherwise they stay
            // null, as in the source.
            if (src.EqualParts != null)
            {
                EqualParts = new string[src.EqualParts.Length];
                src.EqualParts.CopyTo(EqualParts, 0);
            }
            if (src.strLexSort != null)
            {
                strLexSort = new string[src.strLexSort.Length];
                src.strLexSort.CopyTo(strLexSort, 0);
            }
            if (src.m_ElementID != null)
            {
                m_ElementID = new string[src.m_ElementID.Length];
                src.m_ElementID.CopyTo(m_ElementID, 0);
            }
            if (src.m_PreliminaryNum != null)
            {
                m_PreliminaryNum = new string[src.m_PreliminaryNum.Length];
                src.m_PreliminaryNum.CopyTo(m_PreliminaryNum, 0);
            }

            // The list is new, but the BomEqualPartItem objects are the same instances as in the
            // source.
            equalParts = new List<BomEqualPartItem>(src.equalParts);
        }

        //-------------------------------------------
        // is the item the main part ?
        public bool IsMainPart
        {
            get
            {
                // Exact match first. For example, Id "P1" and MainPartId "P1" give true.
                bool ret = MainPartId == Id;
                if(ret == false)
                {
                    // A split main part also counts. For example, Id "P1" and MainPartId
                    // "P1#Split2" give true, and MainPartId "P10" gives false.
                    ret = MainPartId.StartsWith(Id + "#Split", System.StringComparison.CurrentCulture);
                }

                return ret;
            }
        }

        //-------------------------------------------
        public bool IsBolt
        {
            get
            {
                // True for exactly eight kinds: bolt, anchor, nut and washer objects, plus the
                // shop and site patterns of bolts and anchors.
                return ((m_nType == eSteelObjects.kBoltPattern)|| (m_nType == eSteelObjects.kBoltPatternOnSite) ||
                    (m_nType == eSteelObjects.kBolt)  || 
                    (m_nType == eSteelObjects.kAnchorPattern) || (m_nType == eSteelObjects.kAnchorPatternOnSite) ||
                    (m_nType == eSteelObjects.kAnchor) ||
                    (m_nType == eSteelObjects.kNut) || (m_nType == eSteelObjects.kWasher));
            }
        }

        public bool IsConnectorPattern
        {
            get
            {
                // True only for the connector-pattern kind; no other kind passes.
                return (m_nType == eSteelObjects.kConnectorPattern);
            }
        }

        /// <summary>
        /// Returns m_nType unchanged, so it is kLast when nothing has set the type.
        /// </summary>
        public eSteelObjects getType()
        {    // Get object type
            return m_nType;
        }

        /// <summary>
        /// Builds strLexSort from SPSorting when bUseSPSort is true, otherwise from DSorting. For
        /// each criterion name it stores a string key and, for most criteria, sets SortType[i] on
        /// the shared set to alphanumeric or numeric-only. A skipped or unknown criterion leaves
        /// its slot null and leaves SortType[i] as it was, and the set is stored back into the same
        /// static field at the end.
        /// </summary>
        public virtual void BuildLexSortingString(bool bUseSPSort)
        {
            BomSorting SortCriterias = null;
            if (bUseSPSort)
            {
                SortCriterias = SPSorting;
            }else
            {
                SortCriterias = DSorting;
            }
            // ---------------------------------------------------------------
            // lexicographic sorting string ( <SortCrit1><SortCrit2> ... )


            strLexSort = new string[SortCriterias.Sort.Count];     // table to sort
            // The slot index i matches the criterion index, so strLexSort and SortType stay
            // aligned position by position.
            for (int i = 0; i < SortCriterias.Sort.Count; i++)
            {

                string strCrit = SortCriterias.Sort[i];
                switch (strCrit)
                {
                    case "IClass" :
                        {
                            strLexSort[i] = this.ItemClass;
                            SortCriterias.SortType[i] = eSortType.kAlphaNumeric;
                        }
                        break;
                    // No SortType is set here, so whatever type another item or an earlier run
                    // left at this index stays in force.
                    case "IJointName":
                        {
                            strLexSort[i] = this.JointName;
                        }
                        break;
                    case "IPNum" :
                        {
                            strLexSort[i] = this.NumP;
                            SortCriterias.SortType[i] = eSortType.kAlphaNumeric;
                        }
                        break;
                    case "IIsMP":
                        {
                            // Main parts get "1" and the rest "0", compared as numbers.
                            strLexSort[i] = (this.IsMainPart ? "1" : "0");
                            SortCriterias.SortType[i] = eSortType.kNumericOnly;
                        }
                        break;
                    case "IPreliminaryNum":
                        {
                            // Joins all preliminary numbers with the mark separator; it gives ""
                            // when there are none.
                            strLexSort[i] = this.getPreliminaryNumList();
                            SortCriterias.SortType[i] = eSortType.kAlphaNumeric;
                        }
                        break;
                    case "INum":
                        {
                            strLexSort[i] = this.Num;
                            SortCriterias.SortType[i] = eSortType.kAlphaNumeric;
                        }
                        break;
                    case "IMainPartNum":
                        {
                            strLexSort[i] = this.MainPartNum;
                            SortCriterias.SortType[i] = eSortType.kAlphaNumeric;
                        }
                        break;
                    case "IWeight":
                        {
                            // Numeric keys are plain ToString results in the current culture, so
                            // they depend on numeric-only comparison to sort correctly.
                            strLexSort[i] = this.TotalWeight.ToString();
                            SortCriterias.SortType[i] = eSortType.kNumericOnly;
                        }
                        break;
                    case "IExactWeight":
                    // Both names map to the same total exact weight key.
                    case "ITotalExactWeight":
                        {
                            strLexSort[i] = this.TotalExactWeight.ToString();
                            SortCriterias.SortType[i] = eSortType.kNumericOnly;
                        }
                        break;
                    case "IQuantity":
                        {
                            strLexSort[i] = this.Quantity.ToString();
                            SortCriterias.SortType[i] = eSortType.kNumericOnly;
                        }
                        break;
                    case "IName":
                        {
                            strLexSort[i] = this.Name;
                            SortCriterias.SortType[i] = eSortType.kAlphaNumeric;
                        }
                        break;
                    case "ILength":
                        {
                            strLexSort[i] = this.Length.ToString();
                            SortCriterias.SortType[i] = eSortType.kNumericOnly;
                        }
                        break;
                    case "IDensity":
                        {
                            strLexSort[i] = this.Density.ToString();
                            SortCriterias.SortType[i] = eSortType.kNumericOnly;
                        }
                        break;
                    case "ISysLength":
                        {
                            // The base getSysLength returns 0, so only derived classes that
                            // override it give a non-zero key.
                            strLexSort[i] = this.getSysLength().ToString();
                            SortCriterias.SortType[i] = eSortType.kNumericOnly;
                        }
                        break;
                    case "IMaterial":
                        {
                            // The material name is used with no SortType change, like the coating
                            // criterion below.
                            strLexSort[i] = this.MaterialName;
                        }
                        break;

                    case "ICoating":
                        {
                            strLexSort[i] = CoatingName;
                        }
                        break;

                    case "IGlobalWeight":
                        {
                            strLexSort[i]  = this.GlobalWeight.ToString();
                            SortCriterias.SortType[i] = eSortType.kNumericOnly;
                        }
                        break;
                    case "IGlobalExactWeight":
                        {
                            strLexSort[i] = this.GlobalExactWeight.ToString();
                            SortCriterias.SortType[i] = eSortType.kNumericOnly;
                        }
                        break;
                    case "IDiameter":
                        {
                            // Only entries that pass IsBolt get a diameter; others skip the slot.
                            // The cast assumes every entry passing IsBolt is a BomBoltItem.
                            if(this.IsBolt == false)
                            {
                                continue;
                            }
                            strLexSort[i] = (((BomBoltItem) this).Diameter).ToString();
                            SortCriterias.SortType[i] = eSortType.kNumericOnly;
                        }
                        break;

                    case "DDrawingName":
                    case "../DDrawingName":
                        {
                            // Every D-prefixed drawing criterion below skips the slot unless the
                            // entry is a detail drawing, and then casts to BomDetailDrawing.
                            if(m_nType != eSteelObjects.kDetailDrawing)
                            {
                                continue;
                            }

                            BomDetailDrawing  localthis = (BomDetailDrawing)this;
                            
                            strLexSort[i] = localthis.FileName;
                        }
                        break;
                    case "DDrawingIssueDate":
                    case "../DDrawingIssueDate":
                        {
                            if(m_nType != eSteelObjects.kDetailDrawing)
                            {
                                continue;
                            }

                            BomDetailDrawing localthis = (BomDetailDrawing)this;
                            
                            strLexSort[i] = localthis.IssueDate;
                        }
                        break;
                    case "DDrawingPath":
                    case "../DDrawingPath":
                        {
                            if(m_nType != eSteelObjects.kDetailDrawing)
                            {
                                continue;
                            }

                            BomDetailDrawing localthis = (BomDetailDrawing)this;
                            strLexSort[i] = localthis.FileLocation;
                        }
                        break;
                    case "DDrawingType":
                    case "../DDrawingType":
                        {
                            if(m_nType != eSteelObjects.kDetailDrawing)
                            {
                                continue;
                            }

                            BomDetailDrawing localthis = (BomDetailDrawing)this;
                            strLexSort[i] = localthis.DrawingTypeName;
                        }
                        break;
                    case "DDrawingNumber":
                    case "../DDrawingNumber":
                        {
                            if(m_nType != eSteelObjects.kDetailDrawing)
                            {
                                continue;
                            }

                            // Drawing number and file date, and below the revision date, are the
                            // only drawing fields that also force alphanumeric sorting.
                            BomDetailDrawing localthis = (BomDetailDrawing)this;
                            strLexSort[i] = localthis.DrawingNumber;
                            SortCriterias.SortType[i] = eSortType.kAlphaNumeric;
                        }
                        break;

                    case "DPrototypeName":
                    case "../DPrototypeName":
                        {
                            if(m_nType != eSteelObjects.kDetailDrawing)
                            {
                                continue;
                            }

                            BomDetailDrawing localthis = (BomDetailDrawing)this;
                            strLexSort[i] = localthis.PrototypeName;
                        }
                        break;

                    case "DDrawingDate":
                    case "../DDrawingDate":
                        {
                            if(m_nType != eSteelObjects.kDetailDrawing)
                            {
                                continue;
                            }

                            BomDetailDrawing localthis = (BomDetailDrawing)this;
                            strLexSort[i] = localthis.FileDate;
                            SortCriterias.SortType[i] = eSortType.kAlphaNumeric;
                        }
                        break;
                    case "DDrawingUpdateStatus":
                    case "../DDrawingUpdateStatus":
                        {
                            if(m_nType != eSteelObjects.kDetailDrawing)
                            {
                                continue;
                            }

                            BomDetailDrawing localthis = (BomDetailDrawing)this;
                            strLexSort[i] = localthis.UpdateStatus;
                        }
                        break;
                    case "DDrawingApprovalStatus":
                    case "../DDrawingApprovalStatus":
                        {
                            if(m_nType != eSteelObjects.kDetailDrawing)
                            {
                                continue;
                            }

                            BomDetailDrawing localthis = (BomDetailDrawing)this;
                            strLexSort[i] = localthis.ApprovalStatus;
                        }
                        break;

                    case "DDrawingApprovalComment":
                    case "../DDrawingApprovalComment":
                        {
                            if(m_nType != eSteelObjects.kDetailDrawing)
                            {
                                continue;
                            }

                            BomDetailDrawing localthis = (BomDetailDrawing)this;
                            strLexSort[i] = localthis.ApprovalComment;
                        }
                        break;
                    case "DRevisionMark":
                    case "../DRevisionMark":
                        {
                            if(m_nType != eSteelObjects.kDetailDrawing)
                            {
                                continue;
                            }

                            BomDetailDrawing localthis = (BomDetailDrawing)this;
                            strLexSort[i] = localthis.RevisionMark;
                        }
                        break;
                    case "DRevisionDate":
                    case "../DRevisionDate":
                        {
                            if(m_nType != eSteelObjects.kDetailDrawing)
                            {
                                continue;
                            }

                            BomDetailDrawing localthis = (BomDetailDrawing)this;
                            strLexSort[i] = localthis.RevisionDate;
                            SortCriterias.SortType[i] = eSortType.kAlphaNumeric;
                        }
                        break;
                    case "DRevisionAuthor":
                    case "../DRevisionAuthor":
                        {
                            if(m_nType != eSteelObjects.kDetailDrawing)
                            {
                                continue;
                            }

                            BomDetailDrawing localthis = (BomDetailDrawing)this;
                            strLexSort[i] = localthis.RevisionAuthor;
                        }
                        break;
                    case "DRevisionDescription":
                    case "../DRevisionDescription":
                        {
                            if(m_nType != eSteelObjects.kDetailDrawing)
                            {
                                continue;
                            }

                            BomDetailDrawing localthis = (BomDetailDrawing)this;
                            strLexSort[i] = localthis.RevisionDescription;
                        }
                        break;
                    case "DDetailedObject":
                    case "../DDetailedObject":
                        {
                            // A detail object uses its own numbers; a detail drawing uses the
                            // detail object at CurrentDetailIndex. Any other kind leaves the slot
                            // null.
                            if(m_nType == eSteelObjects.kDetail)
                            {
                                BomDetailObject localthis = (BomDetailObject)this;
                                // The single-part number is preferred; the main-part number is
                                // used only when ObjectSPNum is null.
                                string strNum = (localthis.ObjectSPNum != null) ? localthis.ObjectSPNum : localthis.ObjectMPNum;
                                strLexSort[i] = strNum;

                                SortCriterias.SortType[i] = eSortType.kAlphaNumeric;
                            }
                            else if( m_nType == eSteelObjects.kDetailDrawing)
                            {
                                BomDetailDrawing localthis = (BomDetailDrawing)this;
                                // A drawing with an empty detail list leaves the slot null and the
                                // SortType unchanged.
                                if(localthis.DetailObjects.Count > 0)
                                {
                                    string strNum = (localthis.DetailObjects[localthis.CurrentDetailIndex].ObjectSPNum != null) ? 
                                        localthis.DetailObjects[localthis.CurrentDetailIndex].ObjectSPNum : localthis.DetailObjects[localthis.CurrentDetailIndex].ObjectMPNum;
                                    strLexSort[i] = strNum;
                                    SortCriterias.SortType[i] = eSortType.kAlphaNumeric;
                                }
                            }
                        }
                        break;

                    // ------
                    case "DDetailChangedOn":
                    case "../DDetailChangedOn":
                        {
                            // The detail criteria below use the same pattern: a detail uses
                            // itself, a drawing uses its current detail object, and other kinds
                            // keep a null slot.
                            if(m_nType == eSteelObjects.kDetail)
                            {
                                BomDetailObject localthis = (BomDetailObject)this;
                                strLexSort[i] = localthis.ChangedOn;
                            }
                            else if( m_nType == eSteelObjects.kDetailDrawing)
                            {
                                BomDetailDrawing localthis = (BomDetailDrawing)this;
                                if(localthis.DetailObjects.Count > 0)
                                {
                                    strLexSort[i] = localthis.DetailObjects[localthis.CurrentDetailIndex].ChangedOn;
                                }
                            }
                        }
                        break;

                        // ------
                    case "DDetailedObjectType":
                    case "../DDetailedObjectType":
                        {
                            if(m_nType == eSteelObjects.kDetail)
                            {
                                BomDetailObject localthis = (BomDetailObject)this;
                                strLexSort[i] = localthis.DrawingTypeName;
                            }
                            else if( m_nType == eSteelObjects.kDetailDrawing)
                            {
                                BomDetailDrawing localthis = (BomDetailDrawing)this;
                                if(localthis.DetailObjects.Count > 0)
                                {
                                    strLexSort[i] = localthis.DetailObjects[localthis.CurrentDetailIndex].DrawingTypeName;
                                }
                            }
                        }
                        break;

                    // ------
                    case "DDetailTitle":
                    case "../DDetailTitle":
                        {
                            if(m_nType == eSteelObjects.kDetail)
                            {
                                BomDetailObject localthis = (BomDetailObject)this;
                                strLexSort[i] = localthis.Title;
                            }
                            else if( m_nType == eSteelObjects.kDetailDrawing)
                            {
                                BomDetailDrawing localthis = (BomDetailDrawing)this;
                                if(localthis.DetailObjects.Count > 0)
                                {
                                    strLexSort[i] =localthis.DetailObjects[localthis.CurrentDetailIndex].Title;
                                }
                            }
                        }
                        break;

                    // ------
                    case "DDetailScale":
                    case "../DDetailScale":
                        {
                            if(m_nType == eSteelObjects.kDetail)
                            {
                                BomDetailObject localthis = (BomDetailObject)this;
                                strLexSort[i] = localthis.DetailScale;
                            }
                            else if( m_nType == eSteelObjects.kDetailDrawing)
                            {
                                BomDetailDrawing localthis = (BomDetailDrawing)this;
                                if(localthis.DetailObjects.Count > 0)
                                {
                                    strLexSort[i] = localthis.DetailObjects[localthis.CurrentDetailIndex].DetailScale;
                                }
                            }
                        }
                        break;

                    case "IExternal1":
                        {
                            // Returns the raw slot, which can be null when fewer than four
                            // external names were found.
                            strLexSort[i] = External[0];
                        }
                        break;
                    case "IExternal2":
                        {
                            strLexSort[i] = External[1];
                        }
                        break;
                    case "IExternal3":
                        {
                            strLexSort[i] = External[2];
                        }
                        break;
                    case "IExternal4":
                        {
                            strLexSort[i] = External[3];
                        }
                        break;

                    case "IDenotation":
                        {
                            strLexSort[i] = Denotation;
                        }
                        break;
                    case "IUserAttr1":
                        {
                            // The number is 1-based and is passed on as given; getUserAttrList
                            // joins that attribute's values with the mark separator.
                            strLexSort[i] = getUserAttrList(1);
                        }
                        break;
                    case "IUserAttr2":
                        {
                            strLexSort[i] = getUserAttrList(2);
                        }
                        break;
                    case "IUserAttr3":
                        {
                            strLexSort[i] = getUserAttrList(3);
                        }
                        break;
                    case "IUserAttr4":
                        {
                            strLexSort[i] = getUserAttrList(4);
                        }
                        break;
                    case "IUserAttr5":
                        {
                            strLexSort[i] = getUserAttrList(5);
                        }
                        break;
                    case "IUserAttr6":
                        {
                            strLexSort[i] = getUserAttrList(6);
                        }
                        break;
                    case "IUserAttr7":
                        {
                            strLexSort[i] = getUserAttrList(7);
                        }
                        break;
                    case "IUserAttr8":
                        {
                            strLexSort[i] = getUserAttrList(8);
                        }
                        break;
                    case "IUserAttr9":
                        {
                            strLexSort[i] = getUserAttrList(9);
                        }
                        break;
                    case "IUserAttr10":
                        {
                            strLexSort[i] = getUserAttrList(10);
                        }
                        break;

                    case "IStandard":
                        {
                            // Starts empty so that kinds other than bolt, anchor or connector
                            // patterns get "" instead of null.
                            string strCollect = string.Empty;

                            // Only the four pattern kinds are cast to BomBoltItem; a single bolt,
                            // nut or washer falls through to "".
                            if (m_nType == eSteelObjects.kBoltPattern ||
                                m_nType == eSteelObjects.kBoltPatternOnSite ||
                                m_nType == eSteelObjects.kAnchorPattern ||
                                m_nType == eSteelObjects.kAnchorPatternOnSite)
                            {
                                strCollect = ((BomBoltItem)this).Standard;
                            }
                            else if (m_nType == eSteelObjects.kConnectorPattern)
                            {
                                strCollect = ((BomConnectorPatternItem)this).Standard;
                            }
                            strLexSort[i] = strCollect;
                        }
                        break;
                    case "IScrewName":
                        {
                            if ( m_nType == eSteelObjects.kBoltPattern ||
                                 m_nType == eSteelObjects.kBoltPatternOnSite ||
                                 m_nType == eSteelObjects.kAnchorPattern ||
                                 m_nType == eSteelObjects.kAnchorPatternOnSite)
                            {
                                strLexSort[i] = ((BomBoltItem)this).NameBolt;
                            }
                            else if (m_nType == eSteelObjects.kConnectorPattern)
                            {
                                strLexSort[i] = ((BomConnectorPatternItem)this).NameBolt;
                            }
                            else
                            {
                                // Every other kind gets "" rather than being skipped, so the slot
                                // is never null for this criterion.
                                strLexSort[i] = "";
                            }
                        }
                        break;
                
                    case "ISummary":
                        {
                            strLexSort[i] = Summary;
                        }
                        break;
                    case "IQuantityInMP":
                        {
                            // Integer division by a divisor of at least 1. For example, Quantity
                            // 10 and main-part quantity 4 give 2, and a stored main-part quantity
                            // of 0 is treated as 1.
                            strLexSort[i] = (Quantity / GetMainpartQuantity()).ToString();
                            SortCriterias.SortType[i] = eSortType.kNumericOnly;
                        }
                        break;
                    // ---------------
                    case "MNum":
                    case "IMNum":
                        {
                            // Each main-part criterion below skips its slot when MainPart is null,
                            // leaving both the key and SortType unchanged.
                            if (this.MainPart == null)
                            {
                                continue;
                            }

                            strLexSort[i] = MainPart.Num;
                            SortCriterias.SortType[i] = eSortType.kAlphaNumeric;
                        }
                        break;
                    case "MName":
                    case "IMName":
                        {
                            if (this.MainPart == null)
                            {
                                continue;
                            }

                            strLexSort[i] = MainPart.BasePartName;
                        }
                        break;
                    case "MAssembly":
                    case "IMAssembly":
                        {
                            if (this.MainPart == null)
                            {
                                continue;
                            }

                            strLexSort[i] = MainPart.AssemblyName;
                        }
                        break;
                    case "MQuantity":
                    case "IMQuantity":
                        {
                            if (this.MainPart == null)
                            {
                                continue;
                            }

                            strLexSort[i] = MainPart.Quantity.ToString();
                            SortCriterias.SortType[i] = eSortType.kNumericOnly;
                        }
                        break;
                    case "MUnitWeight":
                    case "IMUnitWeight":
                        {
                            if (this.MainPart == null)
                            {
                                continue;
                            }

                            strLexSort[i] = MainPart.UnitWeight.ToString();
                            SortCriterias.SortType[i] = eSortType.kNumericOnly;
                        }
                        break;
                    case "MUnitPaint":
                    case "IMUnitPaint":
                        {
                            if (this.MainPart == null)
                            {
                                continue;
                            }

                            strLexSort[i] = MainPart.UnitPaint.ToString();
                            SortCriterias.SortType[i] = eSortType.kNumericOnly;
                        }
                        break;
                    case "MTotalWeight":
                    case "IMTotalWeight":
                        {
                            if (this.MainPart == null)
                            {
                                continue;
                            }

                            strLexSort[i] = (MainPart.TotalWeight).ToString();
                            SortCriterias.SortType[i] = eSortType.kNumericOnly;
                        }
                        break;
                    case "IMTotalExactWeight":
                        {
                            if (this.MainPart == null)
                            {
                                continue;
                            }

                            strLexSort[i] = (MainPart.TotalExactWeight).ToString();
                            SortCriterias.SortType[i] = eSortType.kNumericOnly;
                        }
                        break;
                    case "MTotalAmount":
                    case "IMTotalAmount":
                        {
                            if (this.MainPart == null)
                            {
                                continue;
                            }

                            strLexSort[i] = (MainPart.TotalAmount).ToString();
                            SortCriterias.SortType[i] = eSortType.kNumericOnly;
                        }
                        break;
                    case "MTotalPaint":
                    case "IMTotalPaint":
                        {
                            if (this.MainPart == null)
                            {
                                continue;
                            }

                            strLexSort[i] = (MainPart.TotalPaint).ToString();
                            SortCriterias.SortType[i] = eSortType.kNumericOnly;
                        }
                        break;
                    case "MUnitAmount":
                    case "IMUnitAmount":
                        {
                            if (this.MainPart == null)
                            {
                                continue;
                            }

                            strLexSort[i] = (MainPart.UnitAmount).ToString();
                            SortCriterias.SortType[i] = eSortType.kNumericOnly;
                        }
                        break;
                    case "MX":
                    case "IMX":
                        {
                            if (this.MainPart == null)
                            {
                                continue;
                            }

                            // Collision coordinates of the main part, compared as numbers.
                            strLexSort[i] = (MainPart.xCollision).ToString();
                            SortCriterias.SortType[i] = eSortType.kNumericOnly;

                        }
                        break;
                    case "MY":
                    case "IMY":
                        {
                            if (this.MainPart == null)
                            {
                                continue;
                            }

                            strLexSort[i] = (MainPart.yCollision).ToString();
                            SortCriterias.SortType[i] = eSortType.kNumericOnly;

                        }
                        break;
                    case "MZ":
                    case "IMZ":
                        {
                            if (this.MainPart == null)
                            {
                                continue;
                            }

                            strLexSort[i] = (MainPart.zCollision).ToString();
                            SortCriterias.SortType[i] = eSortType.kNumericOnly;

                        }
                        break;

                    case "IThick":
                        {
                            // Five plate-like kinds are cast to BomPlateItem; everything else
                            // sorts as thickness "0" instead of being skipped.
                            if ((m_nType == eSteelObjects.kPlate) || (m_nType == eSteelObjects.kGrating) ||
                                (m_nType == eSteelObjects.kWall) ||
                                (m_nType == eSteelObjects.kSlab) || (m_nType == eSteelObjects.kFootingIsolated))
                            {
                                strLexSort[i] = (((BomPlateItem)this).Thickness).ToString();
                            }else
                            {
                                strLexSort[i] = "0";
                            }
                            SortCriterias.SortType[i] = eSortType.kNumericOnly;
                        }
                        break;
                    case "IWidth":
                        {
                            // Width uses the same five kinds and the same "0" fallback as
                            // thickness.
                            if ((m_nType == eSteelObjects.kPlate) || (m_nType == eSteelObjects.kGrating) ||
                                (m_nType == eSteelObjects.kWall)  || (m_nType == eSteelObjects.kSlab)
                                 || (m_nType == eSteelObjects.kFootingIsolated))
                            {
                            strLexSort[i] = (((BomPlateItem)this).Width).ToString();}else{
                            strLexSort[i] = "0";
                            }
                            SortCriterias.SortType[i] = eSortType.kNumericOnly;
                        }
                        break;
                    case "IGlobalPaint":
                        {
                            strLexSort[i] = GlobalPaint.ToString();
                            SortCriterias.SortType[i] = eSortType.kNumericOnly;
                        }
                        break;
                    case "IPaint":
                        {
                            strLexSort[i] = UnitPaint.ToString();
                            SortCriterias.SortType[i] = eSortType.kNumericOnly;
                        }
                        break;
                    case "ISawLength":
                        {
                            // Only beams have a saw length; every other kind skips the slot.
                            if ((m_nType != eSteelObjects.kBeam))
                            {
                                continue;
                            }
                            strLexSort[i] = ( ( (BomBeamItem)this).SawLength).ToString();
                            SortCriterias.SortType[i] = eSortType.kNumericOnly;
                        }
                        break;
                    // ---------------
                    case "SortId":
                        {
                          // For example, MainPartId "M1" and Id "P7" give "M1_P7". No SortType is
                          // set for this key.
                          strLexSort[i] = MainPartId + "_" + Id;
                        }
                        break;

                    case "IObjectTopLevel":
                        {
                            strLexSort[i] = ObjectTopLevel.ToString();
                            SortCriterias.SortType[i] = eSortType.kNumericOnly;
                        }
                        break;
                    case "IObjectBottomLevel":
                        {
                            strLexSort[i] = ObjectBottomLevel.ToString();
                            SortCriterias.SortType[i] = eSortType.kNumericOnly;
                        }
                        break;
                    case "IFabricationStation":
                        {
                            strLexSort[i] = FabricationStation;
                            SortCriterias.SortType[i] = eSortType.kAlphaNumeric;
                        }
                        break;
                    case "ISupplier":
                        {
                            strLexSort[i] = Supplier;
                            SortCriterias.SortType[i] = eSortType.kAlphaNumeric;
                        }
                        break;
                    case "IPONumber":
                        {
                            strLexSort[i] = PONumber;
                            SortCriterias.SortType[i] = eSortType.kAlphaNumeric;
                        }
                        break;
                    case "IRequisitionNumber":
                        {
                            strLexSort[i] = RequisitionNumber;
                            SortCriterias.SortType[i] = eSortType.kAlphaNumeric;
                        }
                        break;
                    case "IHeatNumber":
                        {
                            strLexSort[i] = HeatNumber;
                            SortCriterias.SortType[i] = eSortType.kAlphaNumeric;
                        }
                        break;
                    // ---------------
                    // ---------------
                    case "MApprovalStatus":
                        {
                            // These single-statement null checks behave like the braced ones
                            // above.
                            if (this.MainPart == null)
                                continue;

                            strLexSort[i] = MainPart.ApprovalStatus;
                            SortCriterias.SortType[i] = eSortType.kAlphaNumeric;
                        }
                        break;
                    case "MApprovalStatusCode":
                        {
                            if (this.MainPart == null)
                                continue;

                            strLexSort[i] = MainPart.ApprovalStatusCode;
                            SortCriterias.SortType[i] = eSortType.kAlphaNumeric;
                        }
                        break;
                    case "MApprovalComment":
                        {
                            if (this.MainPart == null)
                                continue;

                            strLexSort[i] = MainPart.ApprovalComment;
                            SortCriterias.SortType[i] = eSortType.kAlphaNumeric;
                        }
                        break;
                    case "MLoadNumber":
                        {
                            if (this.MainPart == null)
                                continue;

                            strLexSort[i] = MainPart.LoadNumber;
                            SortCriterias.SortType[i] = eSortType.kAlphaNumeric;
                        }
                        break;
                    case "MCarrier":
                        {
                            if (this.MainPart == null)
                                continue;

                            strLexSort[i] = MainPart.Carrier;
                            SortCriterias.SortType[i] = eSortType.kAlphaNumeric;
                        }
                        break;
                    case "MShippedDate":
                        {
                            if (this.MainPart == null)
                                continue;

                            strLexSort[i] = MainPart.ShippedDate;
                            SortCriterias.SortType[i] = eSortType.kAlphaNumeric;
                        }
                        break;
                    case "MDeliveryDate":
                        {
                            if (this.MainPart == null)
                                continue;

                            strLexSort[i] = MainPart.DeliveryDate;
                            SortCriterias.SortType[i] = eSortType.kAlphaNumeric;
                        }
                        break;
                    case "MGalvanizingConstructionClass":
                        {
                            if (this.MainPart == null)
                                continue;

                            strLexSort[i] = MainPart.GalvanizingConstructionClass;
                            SortCriterias.SortType[i] = eSortType.kAlphaNumeric;
                        }
                        break;
                    case "MGalvanizingDetailClass":
                        {
                            if (this.MainPart == null)
                                continue;

                            strLexSort[i] = MainPart.GalvanizingDetailClass;
                            SortCriterias.SortType[i] = eSortType.kAlphaNumeric;
                        }
                        break;
                    case "MGalvanizingConfidence":
                        // Same effect as the braced cases, written without a block.
                        if (this.MainPart == null)
                            continue;

                        strLexSort[i] = MainPart.GalvanizingConfidence;
                        SortCriterias.SortType[i] = eSortType.kAlphaNumeric;
                        break;
                }
            }

            // SortCriterias is the same object as the static field, so this stores back the
            // instance whose SortType entries were just changed.
            if (bUseSPSort)
            {
                SPSorting = SortCriterias;
            }
            else
            {
                DSorting = SortCriterias;
            }
        }

        //-------------------------------------------
        // Quantity per subassembly
        public long GetMainpartQuantity()
        {
            // A stored 0 counts as 1, so callers that divide or multiply by the result never get
            // 0.
            if(m_mainPartQuantity == 0)
            {
                return 1;
            }

            return (long) m_mainPartQuantity;
        }

        //-------------------------------------------
        public virtual double getSysLength()
        {    // Return SystemLenght (should be overloaded)
            // The base returns 0; derived types override it to supply a real system length.
            return 0.0;
        }

        //-------------------------------------------
        public virtual bool usedForList()
        {
            // The base rule depends only on the hide flag; bInVis is not checked here.
            return (bHideFromOutput == false);
        }

        //-------------------------------------------
        //  check ifparts are equal (have to be implemented in each derived class) 
        public virtual void AddAllEqualParts(ref BomItem[] parts)
        {
            // Looks through the whole array. For each other entry with the same Num, it marks that
            // entry invisible and adds its quantities and global totals to this entry; unit and
            // total values are left alone. For example, Quantity 2 merged with 3 gives 5, and
            // GlobalWeight 20 plus 30 gives 50. Neither side's bInVis is checked.
            foreach (var item in parts)
            {
                // Reference comparison skips this item itself. Parts whose Num differs are never
                // merged, nor are two parts that both still carry the "-" mark.
                if((((object) this) == ((object)item)) || (this.Num != item.Num) || (this.Num == "-"))
                {
                    continue;
                }

                // Hides the absorbed entry so its counts appear only once, inside this entry.
                item.bInVis = true;                 
                Quantity += item.Quantity;           // accumulate the number for both parts

                XQuantity += item.XQuantity;         // ebenso bei den Sonderteilen

                ExplicitQuantity += item.ExplicitQuantity;

                GlobalWeight += item.GlobalWeight;      // ebenso bei den Sonderteilen
                GlobalExactWeight += item.GlobalExactWeight;      // ebenso bei den Sonderteilen


                GlobalPaint += item.GlobalPaint;

                // GlobalQuantity is summed like the others, but WriteXml does not scale it by the
                // main-part quantity later.
                GlobalQuantity += item.GlobalQuantity;
            }
        }

        //-------------------------------------------
        // Write XML with sorting
        public virtual void WriteXml(ref XmlTextWriter writer, bool isStructured, ref LogicSummaryInfo ParentInfo)
        {
            // Writes the item's fields in a fixed element order. Each numeric value is also
            // recorded in a local LogicSummaryInfo, and those values are added to ParentInfo at
            // the end.
            LogicSummaryInfo Info = new LogicSummaryInfo();
            writer.WriteElementString("id",         Id);
            writer.WriteElementString("IName",      Name);
            writer.WriteElementString("IClass",     ItemClass);
            writer.WriteElementString("INum",       Num);
            writer.WriteElementString("IPreliminaryNum", this.getPreliminaryNumList());
            writer.WriteElementString("IPNum",      NumP);
            writer.WriteElementString("INc",        NCFile);

            // For unstructured output, Quantity is multiplied in place. For example, 3 with a
            // main-part quantity of 4 becomes 12, and a second call would multiply the stored 12
            // again.
            if (isStructured == false)
            {
                Quantity *= GetMainpartQuantity();
            }
            // Records which mode produced the Quantity just computed.
            this.m_bQuantityIsUsedAsSPQuantInModel = (isStructured == false);
            writer.WriteElementString("IQuantity", Quantity.ToString());
            Info.AddChildValue("IQuantity", Quantity);

            writer.WriteElementString("IIsMP", IsMainPart ? "1" : "0");
            writer.WriteElementString("IMainPartNum", MainPartNum);

            writer.WriteElementString("IDStV", DStV);
            // XmlConvert formats doubles independently of the current culture, unlike the ToString
            // calls used for the level values below.
            writer.WriteElementString("ILength", XmlConvert.ToString(Length));
            writer.WriteElementString("IDensity", XmlConvert.ToString(Density));
            writer.WriteElementString("IMaterial", MaterialName);
            writer.WriteElementString("IHoles", this.NumHoles.ToString());
            writer.WriteElementString("ILevel", this.LevelName);

            writer.WriteElementString("IWeight", XmlConvert.ToString(TotalWeight));
            Info.AddChildValue("IWeight", TotalWeight);

            writer.WriteElementString("IExactWeight", XmlConvert.ToString(TotalExactWeight));
            Info.AddChildValue("IExactWeight", TotalExactWeight);

            writer.WriteElementString("ITotalWeight", XmlConvert.ToString(TotalWeight));
            Info.AddChildValue("ITotalWeight", TotalWeight);

            writer.WriteElementString("ITotalExactWeight", XmlConvert.ToString(TotalExactWeight));
            Info.AddChildValue("ITotalExactWeight", TotalExactWeight);

            writer.WriteElementString("ITotalPaint", XmlConvert.ToString(TotalPaint));
            Info.AddChildValue("ITotalPaint", TotalPaint);

            writer.WriteElementString("IUnitWeight", XmlConvert.ToString(UnitWeight));
            Info.AddChildValue("IUnitWeight", UnitWeight);

            writer.WriteElementString("IUnitExactWeight", XmlConvert.ToString(UnitExactWeight));
            Info.AddChildValue("IUnitExactWeight", UnitExactWeight);

            writer.WriteElementString("IPaint", XmlConvert.ToString(UnitPaint));
            Info.AddChildValue("IPaint", UnitPaint);

            writer.WriteElementString("IUnitPaint", XmlConvert.ToString(UnitPaint));
            Info.AddChildValue("IUnitPaint", UnitPaint);

            // Scales by the raw m_mainPartQuantity, not GetMainpartQuantity, and does so in both
            // modes. For example, GlobalWeight 50 with m_mainPartQuantity 2 is written as 100, and
            // with 0 it is written as 0.
            GlobalWeight    *= m_mainPartQuantity;
            GlobalExactWeight *= m_mainPartQuantity;
            GlobalPaint     *= m_mainPartQuantity;
            
            writer.WriteElementString("IGlobalWeight", XmlConvert.ToString(GlobalWeight));
            Info.AddChildValue("IGlobalWeight", GlobalWeight);

            writer.WriteElementString("IGlobalExactWeight", XmlConvert.ToString(GlobalExactWeight));
            Info.AddChildValue("IGlobalExactWeight", GlobalExactWeight);

        	writer.WriteElementString("IGlobalPaint",  XmlConvert.ToString(GlobalPaint));
            Info.AddChildValue("IGlobalPaint", GlobalPaint);

            // Written unscaled and with ToString, unlike the global weights and paint above.
            writer.WriteElementString("IGlobalQuantity",    GlobalQuantity.ToString());
            Info.AddChildValue("IGlobalQuantity", GlobalQuantity);

            writer.WriteElementString("ICoating",           CoatingName);
            writer.WriteElementString("IAnnotation",        Annotation);
            writer.WriteElementString("IRole",              RoleName);
            writer.WriteElementString("ICommodity",         Commodity);
            writer.WriteElementString("IDenotation",        Denotation);

            // Lists the part id and the valid equal-part ids, as built by the XML constructor.
            writer.WriteElementString("UpdReqUsedIds",      UpdReqUsedIds);           
            writer.WriteElementString("IJointName",         JointName);        

            writer.WriteElementString("IFabricationStation", FabricationStation);
            writer.WriteElementString("ISupplier", Supplier);
            writer.WriteElementString("IPONumber", PONumber);
            writer.WriteElementString("IRequisitionNumber", RequisitionNumber);
            writer.WriteElementString("IHeatNumber", HeatNumber);
            writer.WriteElementString("IObjectTopLevel", ObjectTopLevel.ToString());
            writer.WriteElementString("IObjectBottomLevel", ObjectBottomLevel.ToString());

            // Summary values reach the caller only through this call; the local Info is not kept.
            ParentInfo.AddValuesFrom(Info);
        }

        //------------------------------------------- 
        public string getPreliminaryNumList()
        {
            // Joins the preliminary numbers with the separator. For example, ["A", "B"] gives "A",
            // the separator, then "B"; null or an empty array gives "".
            string strRet = "";
            string strSep = BomDbAccess.C40_MainpartMarkSeparator;
            if (m_PreliminaryNum != null)
            {
                for (int i = 0; i < m_PreliminaryNum.Length;i ++)
                {
                    strRet += m_PreliminaryNum[i];
                    // The separator goes only between entries, never after the last one.
                    if (i < m_PreliminaryNum.Length - 1)
                    {
                        strRet += strSep;
                    }
                }
            }
            return strRet;
        }


        //-------------------------------------------
        // Read the EqualPart Nodes into the BomItem List of all equal parts
        public virtual void readEqualPartsNodes(System.Xml.XmlNode XmlSrc)
        {
            // Only direct "equalpart" children of the item node are read, not children of the part
            // element.
            var nodes = XmlSrc.SelectNodes("equalpart");
            foreach (var item in nodes)
            {
                var bomEqualPart = new BomEqualPartItem((XmlNode)item);
                // Entries whose IsValid is false are dropped, so they add nothing to equalParts or
                // UpdReqUsedIds.
                if ( bomEqualPart.IsValid)
                {
                    equalParts.Add(bomEqualPart);
                }
            }
        }

        //-------------------------------------------
        public string getUserAttrList(int idx)
        {
            // idx is 1-based and must lie between 1 and Count. An entry built with the default
            // constructor has an empty list, so it returns "" for every idx.
            string strRet = "";
            if (this.m_userAttr != null && this.m_userAttr.Count >= idx)
            {
                string strSep = BomDbAccess.C40_MainpartMarkSeparator;
                string[] arrStr = (string[])m_userAttr[idx - 1];
                // A null entry, meaning no UserAttributeN nodes were found, gives "" rather than a
                // null key.
                if (arrStr != null)
                {
                    for (int i = 0; i < arrStr.Length;i ++)
                    {
                        strRet += arrStr[i];
                        if (i < arrStr.Length - 1)
                        {
                            strRet += strSep;
                        }
                    }
                }
            }

            return strRet;
        }

        internal bool IsPartMarkUndefined
        {
            get
            {
                // Compares with the same "-" default that Num starts with and that
                // AddAllEqualParts refuses to merge into.
                return Num == "-";
            }
        }
    }
}
