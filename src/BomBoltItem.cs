/*
 * Builds one bolt-pattern report item from an XML node of the model extract, reading names, set,
 * role, standard, material, coating, user attributes, dimensions and quantities, then taking its
 * unit weight from the bolt-set table held by BomModelExtractRepr. An explodable pattern can be
 * split by getAllFromBoltSet into one shallow-cloned item per set component (bolt, nut, washer),
 * each with its own quantity, weight, class and names. evaluateBoltAssemblyExpression uses the
 * same split to join the components' expressions. isEqualTo decides which patterns count as the
 * same, adding a connected-mainpart check for site-bolt and point-to-point templates.
 * GetAllEqualBolts expands the equal-part records gathered by readEqualPartsNodes into separate
 * clones, and WriteXml emits the report fields and merges quantities and weights into the parent
 * summary.
 */
using DSCROOTSCOMLib;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Autodesk.AdvanceSteel.AstBomReport
{
    /// <summary>
    /// Item for BomBuilder, bolt pattern
    /// </summary>
    public class BomBoltItem : BomItem
    {
        #region Fields

        /// <summary> set type for TIE_BOLT, in orher case is kBolt</summary>
        private eBoltType SetBoltsType = eBoltType.kBolt;

        /// <summary>
        /// True only when the setBoltsType attribute parsed to kTieBolt; the field stays kBolt when
        /// that attribute is absent or not an integer.
        /// </summary>
        public bool isTieBolt { get { return SetBoltsType == eBoltType.kTieBolt; } }

        /// <summary> Bolt name </summary>
        public string SetName = "";
        /// <summary> Bolt diameter </summary>
        public double Diameter;
        /// <summary> Bolt radius </summary>
        public double Radius;
        /// <summary> Bolt standard </summary>
        public string Standard = "";
        /// <summary> Bolt name (ISO4014-M22x55-8.8-B) </summary>
        public string NameBolt = "";
        /// <summary> Bolt length </summary>
        public double BoltLength;
        /// <summary> Bolt fit length </summary>
        public double FitLength;
        /// <summary> Is shop bolt? </summary>
        public bool ShopBolt;
        /// <summary> Table with bolts connected elements</summary>
        public BomBoltConnectedElements connectedElements;
        /// <summary> bolts table key reference to bolt </summary>
        public string BoltTableKey = "";
        /// <summary> bolts set key reference to bolt </summary>
        public string SetKey = "";
        /// <summary> Standard key reference to bolt </summary>
        public string StandardKey = "";
        /// <summary> fit lentngth increment in case of accepting height overview messagebox (use it when On-Site ornit all bolts are not from same standatd) </summary>
        double FitLengthIncrement = 0;
        /// <summary> tolerance between hole and bolt extra data from model construction </summary>
        double HoleTolerance = 0;
        /// <summary> mount location - on longer axis (default), on shorter axis, default, none from model construction </summary>
        long MountLocation = 0;
        /// <summary> conected mainparts for site bolts</summary>
        public string ConnectedMainparts = "";
        /// <summary> bolt assembly -> B Ex</summary>
        public string BoltAssemblyExpression = string.Empty;
        /// <summary> in reports for fales bolt uses spetial denotation</summary>
        static string m_sFalseDenotation;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Only sets the object type: ShopBolt stays false, the string fields keep their empty
        /// defaults and connectedElements stays null.
        /// </summary>
        public BomBoltItem()
        {
            m_nType = eSteelObjects.kBoltPattern;
        }

        /// <summary>
        /// Every attribute and child element is optional; a missing one leaves its field at the
        /// default, and for child elements only the first match is read. Quantity comes from
        /// numBolts, while mainPartQuantity is only stored here and applied later when WriteXml
        /// runs unstructured.
        /// </summary>
        public BomBoltItem(XmlNode XmlSrc, long mainPartQuantity) : base()
        {
            m_nType = eSteelObjects.kBoltPattern;
            ShopBolt = true;
            // The element name alone decides shop or site: "boltPatternOnSite" gives
            // kBoltPatternOnSite with ShopBolt false, and any other name keeps a shop bolt
            // pattern.
            if (XmlSrc.Name == "boltPatternOnSite")
            {
                m_nType = eSteelObjects.kBoltPatternOnSite;
                ShopBolt = false;
            }

            m_mainPartQuantity = mainPartQuantity;

            XmlAttribute attrib = BomUtils.FindAttributeByName(XmlSrc.Attributes, "id");
            if (attrib != null)
            {
                // The id goes both to Id and to UpdReqUsedIds, which WriteXml writes out
                // unchanged.
                Id = attrib.Value;
                UpdReqUsedIds = attrib.Value;
            }

            attrib = BomUtils.FindAttributeByName(XmlSrc.Attributes, "name");
            if (attrib != null)
            {
                Name = attrib.Value;
            }

            attrib = BomUtils.FindAttributeByName(XmlSrc.Attributes, "nameBolt");
            if (attrib != null)
            {
                // Read through InnerXml rather than Value, so characters that XML escapes keep
                // their escaped form, unlike Name above.
                NameBolt = attrib.InnerXml;
            }

            attrib = BomUtils.FindAttributeByName(XmlSrc.Attributes, "class");
            if (attrib != null)
            {
                ItemClass = attrib.Value;
            }

            attrib = BomUtils.FindAttributeByName(XmlSrc.Attributes, "num");
            if (attrib != null)
            {
                Num = attrib.Value;
            }

            attrib = BomUtils.FindAttributeByName(XmlSrc.Attributes, "JointName");
            if (attrib != null)
            {
                JointName = attrib.Value;
            }

            // The set child supplies SetKey and SetName; isEqualTo compares both, and
            // getAllFromBoltSet clears both on every component.
            XmlNodeList assembly = XmlSrc.SelectNodes("set");
            if (assembly.Count > 0)
            {
                attrib = BomUtils.FindAttributeByName(assembly.Item(0).Attributes, "key");
                if (attrib != null)
                {
                    SetKey = attrib.Value;
                }

                attrib = BomUtils.FindAttributeByName(assembly.Item(0).Attributes, "name");
                if (attrib != null)
                {
                    SetName = attrib.Value;
                }
            }

            assembly = XmlSrc.SelectNodes("role");
            if (assembly.Count > 0)
            {
                attrib = BomUtils.FindAttributeByName(assembly.Item(0).Attributes, "key");
                if (attrib != null)
                {
                    RoleKey = attrib.Value;
                }

                attrib = BomUtils.FindAttributeByName(assembly.Item(0).Attributes, "name");
                if (attrib != null)
                {
                    RoleName = attrib.Value;
                }
            }

            // The setkey attribute, not the set child, becomes BoltTableKey, the key used for the
            // table weight, explodability, component lookup and mapping lookup.
            attrib = BomUtils.FindAttributeByName(XmlSrc.Attributes, "setkey");
            if (attrib != null)
            {
                BoltTableKey = attrib.Value;
            }

            assembly = XmlSrc.SelectNodes("standard");
            if (assembly.Count > 0)
            {
                attrib = BomUtils.FindAttributeByName(assembly.Item(0).Attributes, "key");
                if (attrib != null)
                {
                    StandardKey = attrib.Value;
                }

                attrib = BomUtils.FindAttributeByName(assembly.Item(0).Attributes, "name");
                if (attrib != null)
                {
                    Standard = attrib.Value;
                }
            }

            // These pattern-level material values are kept by components in getAllFromBoltSet
            // unless the component carries its own non-empty material key.
            assembly = XmlSrc.SelectNodes("material");
            if (assembly.Count > 0)
            {
                attrib = BomUtils.FindAttributeByName(assembly.Item(0).Attributes, "key");
                if (attrib != null)
                {
                    MaterialKey = attrib.Value;
                }

                attrib = BomUtils.FindAttributeByName(assembly.Item(0).Attributes, "name");
                if (attrib != null)
                {
                    MaterialName = attrib.Value;
                }
            }

            assembly = XmlSrc.SelectNodes("coating");
            if (assembly.Count > 0)
            {
                attrib = BomUtils.FindAttributeByName(assembly.Item(0).Attributes, "key");
                if (attrib != null)
                {
                    CoatingKey = attrib.Value;
                }

                attrib = BomUtils.FindAttributeByName(assembly.Item(0).Attributes, "name");
                if (attrib != null)
                {
                    CoatingName = attrib.Value;
                }
            }

            // user attributes
            for (int i = 1; i <= 10; ++i)
            {
                // Exactly ten slots, UserAttribute1 to UserAttribute10, are appended to m_userAttr
                // in order; a slot without a matching element is null, otherwise it holds the text
                // of every occurrence, so two UserAttribute3 elements give a two-entry array at
                // index 2.
                string[] sList = null;
                string sTag = "UserAttribute";
                sTag += i.ToString();

                assembly = XmlSrc.SelectNodes(sTag);
                if (assembly.Count > 0)
                {
                    sList = new string[assembly.Count];
                    for (int j = 0; j < assembly.Count; ++j)
                    {
                        sList[j] = assembly.Item(j).InnerText;
                    }
                }
                m_userAttr.Add(sList);
            }

            assembly = XmlSrc.SelectNodes("annotation");
            if (assembly.Count > 0)
            {
                // Annotation keeps InnerXml, so markup is preserved, whereas denotation and
                // commodity below take plain InnerText.
                Annotation = assembly.Item(0).InnerXml;
            }

            assembly = XmlSrc.SelectNodes("denotation");
            if (assembly.Count > 0)
            {
                Denotation = assembly.Item(0).InnerText;
            }

            assembly = XmlSrc.SelectNodes("commodity");
            if (assembly.Count > 0)
            {
                Commodity = assembly.Item(0).InnerText;
            }

            assembly = XmlSrc.SelectNodes("diameter");
            if (assembly.Count > 0)
            {
                // double.TryParse uses the current culture and sets Diameter to 0 when parsing
                // fails; Radius is derived after the read, so 22 gives 11 and a missing or bad
                // diameter gives 0.
                double.TryParse(assembly.Item(0).InnerXml, out Diameter);
            }
            Radius = Diameter / 2.0;

            assembly = XmlSrc.SelectNodes("boltLength");
            if (assembly.Count > 0)
            {
                double.TryParse(assembly.Item(0).InnerXml, out BoltLength);
            }

            assembly = XmlSrc.SelectNodes("fitLength");
            if (assembly.Count > 0)
            {
                double.TryParse(assembly.Item(0).InnerXml, out FitLength);
            }

            assembly = XmlSrc.SelectNodes("fitLengthIncrement");
            if (assembly.Count > 0)
            {
                double.TryParse(assembly.Item(0).InnerXml, out FitLengthIncrement);
            }

            assembly = XmlSrc.SelectNodes("holeTolerance");
            if (assembly.Count > 0)
            {
                double.TryParse(assembly.Item(0).InnerXml, out HoleTolerance);
            }

            assembly = XmlSrc.SelectNodes("mountLocation");
            if (assembly.Count > 0)
            {
                long.TryParse(assembly.Item(0).InnerXml, out MountLocation);
            }

            assembly = XmlSrc.SelectNodes("numBolts");
            if (assembly.Count > 0)
            {
                // A missing or unparsable numBolts leaves Quantity at its prior value or 0 on
                // failed parse, which then makes TotalWeight 0 below.
                long.TryParse(assembly.Item(0).InnerXml, out Quantity);
            }

            assembly = XmlSrc.SelectNodes("explicitQuantity");
            if (assembly.Count > 0)
            {
                // Must follow the numBolts read: without an explicitQuantity element the explicit
                // quantity copies Quantity, so both agree.
                long.TryParse(assembly.Item(0).InnerXml, out ExplicitQuantity);
            }
            else
            {
                ExplicitQuantity = Quantity;
            }

            assembly = XmlSrc.SelectNodes("externalName");
            if (assembly.Count > 0)
            {
                // At most four externalName elements are used, the same count of External slots
                // that the rest of this class copies; extra elements are ignored and a missing
                // name attribute stores "".
                int nMaxExt = 4;
                if (assembly.Count < nMaxExt)
                {
                    nMaxExt = assembly.Count;
                }
                for (int i = 0; i < nMaxExt; ++i)
                {
                    attrib = BomUtils.FindAttributeByName(assembly.Item(i).Attributes, "name");
                    string tmp = "";
                    if (attrib != null)
                    {
                        tmp = attrib.Value;
                    }

                    External[i] = tmp;
                }
            }
            else
            {

                // For DStV: use the DStV name if there is one, otherwise the name
                if (BomModelExtractRepr.IsDstvTemplate())
                {
                    // Only without any externalName element and with a DStV template: External[0]
                    // takes DStV when it is non-empty, otherwise Name; for other templates
                    // External is left as it was.
                    if (!string.IsNullOrEmpty(DStV))
                    {
                        External[0] = DStV;
                    }
                    else
                    {
                        External[0] = Name;
                    }
                }
            }

            // Hide in Output...?
            bHideFromOutput = false;
            attrib = BomUtils.FindAttributeByName(XmlSrc.Attributes, "displayRestriction");
            if (attrib != null)
            {
                // Only the exact value "1" hides the item; any other value, or no attribute, keeps
                // it visible.
                bHideFromOutput = (attrib.Value == "1");
            }

            // Bolts set type in case of Tie bolts
            attrib = BomUtils.FindAttributeByName(XmlSrc.Attributes, "setBoltsType");
            if (attrib != null)
            {
                // TryParse overwrites n with 0 on failure, but then the assignment is skipped and
                // SetBoltsType keeps kBolt; any parsed integer is cast as is.
                int n = (int)eBoltType.kBolt;
                if (int.TryParse(attrib.Value, out n))
                {
                    SetBoltsType = (eBoltType)n;
                }
            }

            // bolt connected mainparts
            string sConnMP = string.Empty;
            // connectedElements is always assigned here, built from an empty string when there is
            // no ConnectedPartsIds child.
            assembly = XmlSrc.SelectNodes("ConnectedPartsIds");
            if (assembly.Count > 0)
            {
                sConnMP = assembly.Item(0).InnerXml;
            }
            connectedElements = new BomBoltConnectedElements(sConnMP);

            readEqualPartsNodes(XmlSrc);

            // Weight comes from the bolt-set table entry for BoltTableKey; with 8 bolts at a unit
            // weight of 0.25 the total is 2.0, and the global and exact weights start equal to the
            // plain ones.
            UnitWeight = BomModelExtractRepr.m_Table.getBoltSetWeight(BoltTableKey);
            TotalWeight = Quantity * UnitWeight;
            GlobalWeight = TotalWeight;

            UnitExactWeight = UnitWeight;
            TotalExactWeight = TotalWeight;
            GlobalExactWeight = GlobalWeight;
        }

        /// <summary>
        /// Copies the bolt-specific fields but starts with empty connected elements and a new empty
        /// equalParts list; ConnectedMainparts and BoltAssemblyExpression are not copied and keep
        /// their defaults, so a copy recomputes its expression.
        /// </summary>
        public BomBoltItem(BomBoltItem src) : base(src)
        {
            SetName = src.SetName;
            Standard = src.Standard;
            NameBolt = src.NameBolt;
            Diameter = src.Diameter;
            Radius = src.Radius;
            BoltLength = src.BoltLength;
            FitLength = src.FitLength;
            FitLengthIncrement = src.FitLengthIncrement;
            ShopBolt = src.ShopBolt;
            BoltTableKey = src.BoltTableKey;
            SetKey = src.SetKey;
            StandardKey = src.StandardKey;
            HoleTolerance = src.HoleTolerance;
            MountLocation = src.MountLocation;
            connectedElements = new BomBoltConnectedElements(string.Empty); // init
            equalParts = new List<BomEqualPartItem>();
            SetBoltsType = src.SetBoltsType;

        }

        #endregion Constructors

        #region Public methods

        public virtual bool isExplodable()
        {
            // Returns false when the bolt-set table has no entry for BoltTableKey, otherwise the
            // entry's own explodable flag.
            BoltTableInfo oTableInfo = BomModelExtractRepr.m_Table.getBoltTableInfo(BoltTableKey);
            if (oTableInfo == null) { return false; }

            return oTableInfo.explodable;
        }

        /// <summary>
        /// exploads bolt in to parts
        /// </summary>
       public BomBoltItem[] getAllFromBoltSet()
        {
            // Starting with an empty array means a key unknown to the table yields zero items
            // rather than null.
            BomBoltItem[] aItems = new BomBoltItem[0];

            BoltTableInfo info = BomModelExtractRepr.m_Table.getBoltTableInfo(BoltTableKey);

            if (info != null)
            {
                int nCnt = info.m_components.Count;

                aItems = new BomBoltItem[nCnt];

                for (int i = 0; i < nCnt; ++i)
                {
                    BoltSetComponent oComp = (BoltSetComponent)info.m_components[i];

                    // MemberwiseClone is shallow, so reference fields such as External,
                    // connectedElements, equalParts and the user attributes are shared with this
                    // pattern; External is therefore replaced by a new array below before anything
                    // is written to it.
                    BomBoltItem item = (BomBoltItem)MemberwiseClone();
                    // Multiplies the pattern's count by the component count per set: 6 bolts with
                    // 2 washers per set give 12 washers.
                    item.Quantity = item.Quantity * oComp.Quantity;
                    // For mapping templates: replace bolt name with generic part name.
                    if (!item.isExplodable() || oComp.m_denotation != getFalseDenotation())
                    {
                        // The component denotation replaces the name unless the pattern is
                        // explodable and the denotation equals the false denotation; the clone
                        // still carries BoltTableKey here, so isExplodable consults the same table
                        // entry as this pattern.
                        item.Name = oComp.m_denotation;
                    }

                    // Weights are re-derived from the component weight, so 12 washers at 0.03 give
                    // a total of 0.36, with global and exact values copied from it.
                    item.UnitWeight = oComp.m_weight;
                    item.TotalWeight = item.Quantity * item.UnitWeight;
                    item.GlobalWeight = item.TotalWeight;

                    item.UnitExactWeight = item.UnitWeight;
                    item.TotalExactWeight = item.TotalWeight;
                    item.GlobalExactWeight = item.GlobalWeight;

                    item.External = new string[4];
                    item.External[0] = External[0];
                    item.External[1] = External[1];
                    item.External[2] = External[2];
                    item.External[3] = External[3];

                    item.ItemClass = oComp.m_class;
                    item.SetKey = string.Empty;
                    item.SetName = string.Empty;
                    item.Num = string.Empty;  // Change Num to empty. It'll be calculated later by SortAndNumber().

                    // The component class picks the object type: Bolt keeps this pattern's length
                    // and standard, while Nut and Washer get length -1, which
                    // evaluateBoltAssemblyExpression uses to drop ILength; any other class keeps
                    // the cloned type and length.
                    if (oComp.m_class == "Bolt")
                    {
                        item.m_nType = eSteelObjects.kBolt;
                        item.BoltLength = this.BoltLength;
                        item.StandardKey = this.StandardKey;
                        item.Standard = this.Standard;    // bug # 135240: Missing bolt standard in GTLSummary.xml
                    }
                    else if (oComp.m_class == "Nut")
                    {
                        item.m_nType = eSteelObjects.kNut;
                        item.BoltLength = -1.0;
                        item.Num = "";
                    }
                    else if (oComp.m_class == "Washer")
                    {
                        item.m_nType = eSteelObjects.kWasher;
                        item.BoltLength = -1.0;
                        item.Num = "";
                    }

                    // A component material or standard overrides only when its key is non-empty;
                    // the standard override runs after the Bolt branch, so a component standard
                    // wins over the pattern's.
                    if (oComp.m_materialKey != null && oComp.m_materialKey != string.Empty)
                    {
                        item.MaterialKey = oComp.m_materialKey;
                        item.MaterialName = oComp.m_materialName;
                    }

                    if (oComp.m_standardKey != null && oComp.m_standardKey != string.Empty)
                    {
                        item.StandardKey = oComp.m_standardKey;
                        item.Standard = oComp.m_standardName;
                    }

                    // Outside DStV templates External[0] always becomes the component denotation;
                    // for DStV it keeps the pattern's first external name unless the exploded-bolt
                    // case below replaces it.
                    if (!BomModelExtractRepr.IsDstvTemplate())
                    {
                        item.External[0] = oComp.m_denotation;
                    }

                    if (BomModelExtractRepr.IsDstvTemplate() && item.isExplodable())
                    {
                        if (BomModelExtractRepr.ExplodedBoltsPresent())
                        {
                            // For DStV: use paritname, partmaterial in e1, e2 only if there are Exploded Bols (containing qxx naming schem in GenericParts - SACE 2042!
                            item.External[0] = oComp.m_denotation;
                            item.External[1] = "";
                            item.External[2] = "";
                            item.External[3] = "";
                        }

                        if (BomModelExtractRepr.MappingBoltsPresent())
                        {
                            // Must run before BoltTableKey is cleared below, because the mapping
                            // is looked up through the clone's key; mapping entry i applies to
                            // component i.
                            makeMappingReplacements(item, i);
                        }
                    }

                    // Remove this reference to avoid explosion of exploded bolt!
                    item.BoltTableKey = "";
                    aItems[i] = item;
                }
            }
            return aItems;
        }

        /// <summary>writes itemsdata on output stream for reports (also materials also grouped per each assembly?)</summary>
        /// <param name="writer">xml output</param>
        /// <param name="ParentInfo">LogicSummaryInfo object</param>
        public override void WriteXml(ref XmlTextWriter writer, bool isStructured, ref LogicSummaryInfo ParentInfo)
        {
            // Values are gathered in a local summary and merged into ParentInfo only at the end.
            LogicSummaryInfo logicSummaryInfo = new LogicSummaryInfo();
            writer.WriteElementString("IName", Name);
            writer.WriteElementString("IClass", ItemClass);
            writer.WriteElementString("ISet", SetName);
            writer.WriteElementString("IStandard", Standard);
            writer.WriteElementString("IScrewName", NameBolt);
            writer.WriteElementString("IDiameter", XmlConvert.ToString(Diameter));
            writer.WriteElementString("ILength", XmlConvert.ToString(BoltLength));
            writer.WriteElementString("IRadius", XmlConvert.ToString(Radius));
            writer.WriteElementString("IAnnotation", Annotation);
            writer.WriteElementString("ICommodity", Commodity);
            writer.WriteElementString("IDenotation", Denotation);
            if (!isStructured)
            {
                // The multiplication changes the field itself: 4 bolts with a main-part quantity
                // of 3 become 12 and stay 12 after the call, so a second unstructured call
                // multiplies again.
                Quantity *= GetMainpartQuantity();
            }
            m_bQuantityIsUsedAsSPQuantInModel = !isStructured;  // allow change!

            writer.WriteElementString("IQuantity", Quantity.ToString());
            // Only quantities and weights go into the summary; the text elements go only to the
            // writer.
            logicSummaryInfo.AddChildValue("IQuantity", Quantity);
            writer.WriteElementString("IIsMP", IsMainPart ? "1" : "0");

            writer.WriteElementString("IWeight", XmlConvert.ToString(UnitWeight));
            logicSummaryInfo.AddChildValue("IWeight", UnitWeight);

            writer.WriteElementString("IUnitExactWeight", XmlConvert.ToString(UnitWeight));
            logicSummaryInfo.AddChildValue("IUnitExactWeight", UnitWeight);

            writer.WriteElementString("ITotalWeight", XmlConvert.ToString(TotalWeight));
            logicSummaryInfo.AddChildValue("ITotalWeight", TotalWeight);

            writer.WriteElementString("ITotalExactWeight", XmlConvert.ToString(TotalExactWeight));
            logicSummaryInfo.AddChildValue("ITotalExactWeight", TotalExactWeight);

            writer.WriteElementString("IUnitWeight", XmlConvert.ToString(UnitWeight));
            logicSummaryInfo.AddChildValue("IUnitWeight", UnitWeight);

            writer.WriteElementString("IUnitExactWeight", XmlConvert.ToString(UnitExactWeight));
            logicSummaryInfo.AddChildValue("IUnitExactWeight", UnitExactWeight);

            writer.WriteElementString("IGlobalWeight", XmlConvert.ToString(GlobalWeight));
            logicSummaryInfo.AddChildValue("IGlobalWeight", GlobalWeight);

            writer.WriteElementString("IGlobalExactWeight", XmlConvert.ToString(GlobalExactWeight));
            logicSummaryInfo.AddChildValue("IGlobalExactWeight", GlobalExactWeight);

            writer.WriteElementString("IGlobalPaint", XmlConvert.ToString(GlobalPaint));
            logicSummaryInfo.AddChildValue("IGlobalPaint", GlobalPaint);

            writer.WriteElementString("IGlobalQuantity", GlobalQuantity.ToString());
            logicSummaryInfo.AddChildValue("IGlobalQuantity", GlobalQuantity);

            writer.WriteElementString("UpdReqUsedIds", UpdReqUsedIds);
            writer.WriteElementString("IMNumConnOnSite", ConnectedMainparts);

            ParentInfo.AddValuesFrom(logicSummaryInfo);
        }

        /// <summary>tests for eequals bolts</summary>
        /// <param name="bolt">current testing bolt</param>
        /// <returns></returns>
        public bool isEqualTo(BomBoltItem bolt)
        {
            // Checks the fields in a fixed order and stops at the first mismatch; quantity,
            // material, coating and role are not compared. When all listed fields match, a
            // site-bolt location template compares connected mainpart ids, otherwise a
            // point-to-point template compares connectedElements, and the site-bolt check wins
            // when both flags are set.
            bool res = true;

            if (this.Num != bolt.Num)
            {
                res = false;
            }
            else if (this.SetName != bolt.SetName)
            {
                res = false;
            }
            else if (this.Standard != bolt.Standard)
            {
                res = false;
            }
            else if (this.NameBolt != bolt.NameBolt)
            {
                res = false;
            }
            else if (this.Diameter != bolt.Diameter)
            {
                // Doubles are compared exactly, so 22.0 and 22.000001 count as different.
                res = false;
            }
            else if (this.Radius != bolt.Radius)
            {
                res = false;
            }
            else if (this.BoltLength != bolt.BoltLength)
            {
                res = false;
            }
            else if (this.ShopBolt != bolt.ShopBolt)
            {
                res = false;
            }
            else if (this.BoltTableKey != bolt.BoltTableKey)
            {
                res = false;
            }
            else if (this.SetKey != bolt.SetKey)
            {
                res = false;
            }
            else if (this.StandardKey != bolt.StandardKey)
            {
                res = false;
            }
            else if (this.MountLocation != bolt.MountLocation)
            {
                res = false;
            }
            else if (BomModelExtractRepr.IsSiteBoltLocationTemplate)
            {
                List<string> lThisConnMPIds = this.connectedElements.getAllMainpartIds();
                List<string> lOthConnMPIds = bolt.connectedElements.getAllMainpartIds();
                // Counts first, then sorted lists, so order does not matter but repeats do: {a, b}
                // equals {b, a}, while {a, a} differs from {a}.
                if (lOthConnMPIds.Count != lThisConnMPIds.Count)
                {
                    res = false;
                }
                else
                {
                    lThisConnMPIds.Sort();
                    lOthConnMPIds.Sort();

                    if (!lThisConnMPIds.SequenceEqual(lOthConnMPIds))
                    {
                        res = false;
                    }
                }
            }
            else if (BomModelExtractRepr.IsPointToPointBoltListTemplate)
            {
                // Here equality is whatever BomBoltConnectedElements.Equals decides, not the
                // sorted id comparison used above.
                if (!this.connectedElements.Equals(bolt.connectedElements))
                {
                    res = false;
                }
            }
            return res;
        }

        /// <summary> if mapping txt present, uses the texts insted of in proper fields</summary>
        /// <param name="bolt">bolt</param>
        /// <param name="nMappingIdx">index</param>
        private static void makeMappingReplacements(BomBoltItem bolt, int nMappingIdx)
        {
            // Uses the bolt's own BoltTableKey, so it needs a clone whose key is still set; with
            // fewer mappings than components, later components keep their names, and each mapping
            // copies its first four external names.
            BoltTableInfo info = BomModelExtractRepr.m_Table.getBoltTableInfo(bolt.BoltTableKey);

            if (info != null)
            {
                if (info.m_Mappings.Count > nMappingIdx)
                {
                    MappingItem map = (MappingItem)info.m_Mappings[nMappingIdx];

                    bolt.Name = map.name;
                    for (int j = 0; j < 4; ++j)
                    {
                        bolt.External[j] = map.externalName[j];
                    }
                }
            }
        }

        /// <summary>Gets false denotation for all model</summary>
        /// <returns></returns>
        protected static string getFalseDenotation()
        {
            // Cached in a static shared by every bolt item once a non-empty value is read; an
            // empty result is read again on the next call.
            if (string.IsNullOrEmpty(m_sFalseDenotation))
            {
                m_sFalseDenotation = Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readUPS_PRP(10235);  //SteeBOM specific setting for denoting false bolts. 
            }
            return m_sFalseDenotation;
        }

        public void setConnectedMainparts(bool includeMpOfWhichBelongs)
        {
            // Reset first, so shop bolts and bolts without connected ids end with an empty string.
            ConnectedMainparts = "";
            if (ShopBolt || connectedElements.getAllMainpartIds().Count == 0) { return; }
            ArrayList sortable = new ArrayList();

            foreach (string id in connectedElements.getAllMainpartIds())
            {
                BomMainPart mp = BomModelExtractRepr.getMainPartWithId(id);
                if (mp != null)
                {
                    // Ids whose main part is not found are skipped, so the list can be shorter
                    // than the id list.
                    sortable.Add(mp.Num);
                }
            }
            // Without includeMpOfWhichBelongs the list stays unsorted and its first entry is
            // skipped; with it the list is sorted and every entry is kept, so nums B1, A2, C3 give
            // "A2, C3" or "A2, B1, C3".
            int i = 1;
            if (includeMpOfWhichBelongs)
            {
                i = 0;
                sortable.Sort();
            }

            while (i < sortable.Count)
            {
                // A null Num appends nothing, but the separator still follows it unless it is the
                // last entry.
                ConnectedMainparts += sortable[i]?.ToString();
                if (i + 1 != sortable.Count)
                {
                    ConnectedMainparts += ", ";
                }
                ++i;
            }
        }

        /// <summary>determine number of equal bolts (for single eqw is eq bolt itself and all otheres which are kBolEqPart convert to this type
        /// sets full id. conn elems, and additl quantities</summary>
        /// <returns>List<BomBoltItem> of eqw bolts</returns>
        internal virtual List<BomBoltItem> GetAllEqualBolts()
        {
            // The first entry is this item itself, not a copy; each equal part adds a shallow
            // clone with that part's id, explicit quantity and connected elements, while Quantity
            // and every other reference are shared with this item.
            List<BomBoltItem> lstBolts = new List<BomBoltItem>();
            lstBolts.Add(this); // add itself
            foreach (BomEqualPartBoltItem equalPart in this.equalParts)
            {
                BomBoltItem pItem = (BomBoltItem)this.MemberwiseClone();
                pItem.Id = equalPart.Id;
                pItem.ExplicitQuantity = equalPart.ExplicitQuantity;
                pItem.connectedElements = equalPart.connectedElements;
                lstBolts.Add(pItem);
            }
            return lstBolts;
        }

        public override void readEqualPartsNodes(XmlNode XmlSrc)
        {
            // Appends to the existing equalParts list and keeps only equal parts whose IsValid is
            // true.
            XmlNodeList eqw = XmlSrc.SelectNodes("equalpart");
            foreach (XmlNode node in eqw)
            {
                BomEqualPartBoltItem item = new BomEqualPartBoltItem(node);
                if (item.IsValid)
                {
                    equalParts.Add(item);
                }
            }
        }

        internal void evaluateBoltAssemblyExpression(ref BomUnits bomUnits)
        {
            // Computed once: a non-empty expression returns at once, so recomputing needs the
            // field cleared first.
            if (BoltAssemblyExpression.Length > 0) { return; }
            if (isExplodable())
            {
                // Components are clones taken while this expression is still empty and with their
                // BoltTableKey cleared; each result is followed by a tab, so bolt, nut and washer
                // give "E1\tE2\tE3\t".
                BomBoltItem[] apItems = getAllFromBoltSet();
                foreach (BomBoltItem pItem in apItems)
                {
                    pItem.evaluateBoltAssemblyExpression(ref bomUnits);
                    BoltAssemblyExpression += pItem.BoltAssemblyExpression;
                    BoltAssemblyExpression += "\t";
                }
                return;
            }

            // The non-explodable path registers the field names first, then adds values,
            // formatting distances and weights through the units in bomUnits.
            IGenericString oStrW = new GenericStringClass();  //GenericString for both unit (text Bolt) and value (realvalue Diameter) type

            IStringArray oStrAr = new StringArrayClass();
            oStrAr.setLength(0);
            oStrAr.sAppend("IName");
            oStrAr.sAppend("IClass");
            oStrAr.sAppend("ISet");
            oStrAr.sAppend("IStandard");
            oStrAr.sAppend("IScrewName");
            oStrAr.sAppend("IDiameter");
            oStrAr.sAppend("ILength");
            oStrAr.sAppend("IRadius");
            oStrAr.sAppend("IQuantity");
            oStrAr.sAppend("IMaterial");
            oStrAr.sAppend("ICoating");
            oStrAr.sAppend("IAnnotation");
            oStrAr.sAppend("IWeight");
            oStrAr.sAppend("ITotalWeight");
            oStrAr.sAppend("ITotalExactWeight");
            oStrAr.sAppend("IUnitWeight");
            oStrAr.sAppend("IUnitExactWeight");
            oStrAr.sAppend("IGlobalWeight");
            oStrAr.sAppend("IGlobalExactWeight");
            oStrW.setStringsArray(oStrAr);

            String entry; String eValue;
            entry = "IName"; eValue = Name; oStrW.sAddSEntry(entry, eValue);
            entry = "IClass"; eValue = this.ItemClass; oStrW.sAddSEntry(entry, eValue);
            entry = "ISet"; eValue = SetName; oStrW.sAddSEntry(entry, eValue);
            entry = "IStandard"; eValue = Standard; oStrW.sAddSEntry(entry, eValue);
            entry = "IScrewName"; eValue = NameBolt; oStrW.sAddSEntry(entry, eValue);
            entry = "IDiameter"; eValue = bomUnits.UnitsManager.UnitOfDistance.GetDisplayString(Diameter, bomUnits.TrimLastZeros, makeDistOutOrFormula: false, useTextAlternative: false); oStrW.sAddSEntry(entry, eValue);//add text localization for messur units
            // Nuts and washers built by getAllFromBoltSet carry length -1, so they get no ILength
            // entry.
            if (this.BoltLength != -1)
            {
                entry = "ILength"; eValue = bomUnits.UnitsManager.UnitOfDistance.GetDisplayString(BoltLength, bomUnits.TrimLastZeros, makeDistOutOrFormula: false, useTextAlternative: false); oStrW.sAddSEntry(entry, eValue);//add text localization for messur units
            }
            entry = "IRadius"; eValue = bomUnits.UnitsManager.UnitOfDistance.GetDisplayString(Radius, bomUnits.TrimLastZeros, makeDistOutOrFormula: false, useTextAlternative: false); oStrW.sAddSEntry(entry, eValue);//add text localization for messur units
            entry = "IQuantity"; eValue = Quantity.ToString(); oStrW.sAddSEntry(entry, eValue);
            entry = "IMaterial"; eValue = MaterialName; oStrW.sAddSEntry(entry, eValue);
            entry = "ICoating"; eValue = CoatingName; oStrW.sAddSEntry(entry, eValue);
            entry = "IAnnotation"; eValue = Annotation; oStrW.sAddSEntry(entry, eValue);
            entry = "ICommodity"; eValue = Commodity; oStrW.sAddSEntry(entry, eValue);
            entry = "IDenotation"; eValue = Denotation; oStrW.sAddSEntry(entry, eValue);

            // Weight entries use unit weight times Quantity, except IUnitWeight and
            // IUnitExactWeight, which stay per unit.
            entry = "IWeight"; eValue = bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(UnitWeight * Quantity, bomUnits.TrimLastZeros, makeDistOutOrFormula: false, useTextAlternative: false); oStrW.sAddSEntry(entry, eValue);//add text localization for messur units
            // These use UnitWeight times Quantity rather than the stored totals; 8 bolts at 0.25
            // give 2 for IWeight, ITotalWeight and IGlobalWeight.
            entry = "ITotalWeight"; eValue = bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(UnitWeight * Quantity, bomUnits.TrimLastZeros, makeDistOutOrFormula: false, useTextAlternative: false); oStrW.sAddSEntry(entry, eValue);//add text localization for messur units
            entry = "ITotalExactWeight"; eValue = bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(UnitExactWeight * Quantity, bomUnits.TrimLastZeros, makeDistOutOrFormula: false, useTextAlternative: false); oStrW.sAddSEntry(entry, eValue);//add text localization for messur units
            entry = "IUnitWeight"; eValue = bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(UnitWeight, bomUnits.TrimLastZeros, makeDistOutOrFormula: false, useTextAlternative: false); oStrW.sAddSEntry(entry, eValue);//add text localization for messur units
            entry = "IUnitExactWeight"; eValue = bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(UnitExactWeight, bomUnits.TrimLastZeros, makeDistOutOrFormula: false, useTextAlternative: false); oStrW.sAddSEntry(entry, eValue);//add text localization for messur units
            entry = "IGlobalWeight"; eValue = bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(UnitWeight * Quantity, bomUnits.TrimLastZeros, makeDistOutOrFormula: false, useTextAlternative: false); oStrW.sAddSEntry(entry, eValue);//add text localization for messur units
            entry = "IGlobalExactWeight"; eValue = bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(UnitExactWeight * Quantity, bomUnits.TrimLastZeros, makeDistOutOrFormula: false, useTextAlternative: false); oStrW.sAddSEntry(entry, eValue);//add text localization for messur units
            StringWrap oStrWrap = new StringWrapClass();
            // The expression template text goes in through the wrapper, and create writes the
            // result back into the same wrapper.
            oStrWrap.text = BomDbAccess.C0_BoltAssemblyExpression; //Advance Steel 2d script       
            // A SystemException leaves BoltAssemblyExpression empty, so the next call tries again.
            try
            {
                oStrW.create(oStrWrap); //Advance Steel 2d script for create Bolt Assembly expression
                this.BoltAssemblyExpression = oStrWrap.text; //AST2D language, string = "[BoltAssemblyExpression]" {substring} name of AS parameter) {/substring} which remain from "[BoltAssemblyExpression]"
            }
            catch (SystemException)
            {
            }
            return;
        }
        #endregion Public methods
    }
}
