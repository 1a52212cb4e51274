/*
 * Builds the bill-of-materials tree nodes that turn a main part and the report header into XML and
 * DSTV text. A BomLogicGroupMp wraps one BomMainPart with its quantity, identifiers and assembly;
 * evaluateTokens fills its mapping-attribute set and then walks its children, and writeXml emits
 * the group's own fields before its visible child items and child groups. The root
 * BomLogicGroupTop owns a BomLogicHeader: setHeader must run before calculateValues, which copies
 * the totals gathered by the base class into the header for both outputs. The DSTV path writes
 * numbered header records, then per-group Z records and item records in a fixed order.
 */
using System;
using System.Xml;
using Autodesk.AdvanceSteel.DotNetRoots.Units;
using Autodesk.AdvanceSteel.Modelling;
using DSCROOTSCOMLib;

namespace Autodesk.AdvanceSteel.AstBomReport;

/// <summary>
/// A group node for one main part. MainPart must be set before any attribute or output method runs,
/// since they all read fields of m_myItem.
/// </summary>
internal class BomLogicGroupMp : BomLogicGroup
{
    private long m_quantity;

    private BomMainPart m_myItem;

    private string m_strBasePart = "";

    private string m_strBasePartName = "";

    private string m_id = "";
    private string m_num = "";

    private string m_assembly = "";

    private string m_NCFile = "";

    /// <summary>
    /// Filled by evaluateTokens and read by writeGroupAttributes, so tokens must be evaluated
    /// before writeXml for these extra elements to appear.
    /// </summary>
    private BomLogicAttributeSet m_EvaluatedMappingAttrs;

    /// <summary>
    /// The string fields are already initialised by their declarations, so the assignments here
    /// only repeat that; only the attribute set needs creating.
    /// </summary>
    public BomLogicGroupMp(LogicGroupType nType)
        : base(nType)
    {
        this.m_EvaluatedMappingAttrs = new BomLogicAttributeSet();
        this.m_strBasePart = "";
        this.m_strBasePartName = "";
        this.m_id = "";
        this.m_num = "";
        this.m_assembly = "";
    }

    public BomMainPart MainPart
    {
        get
        {
            return this.m_myItem;
        }
        set
        {
            this.m_myItem = value;
        }
    }

    public long Quantity
    {
        get
        {
            return this.m_quantity;
        }
        // Sets the inherited m_mainAmount too, so the two always hold the same value once Quantity
        // has been assigned.
        set
        {
            this.m_quantity = value;
            this.m_mainAmount = value;
        }
    }

    public string Assembly
    {
        get
        {
            return this.m_assembly;
        }
        set
        {
            this.m_assembly = value;
        }
    }

    public string Num
    {
        get
        {
            return this.m_num;
        }
        set
        {
            this.m_num = value;
        }
    }

    public string BasePart
    {
        get
        {
            return this.m_strBasePart;
        }
        set
        {
            this.m_strBasePart = value;
        }
    }

    public string Id
    {
        get
        {
            return this.m_id;
        }
        set
        {
            this.m_id = value;
        }
    }

    public string NCFile
    {
        get
        {
            return m_NCFile;
        }

        set
        {
            m_NCFile = value;
        }
    }

    public string BasePartName
    {
        get
        {
            return m_strBasePartName;
        }

        set
        {
            m_strBasePartName = value;
        }
    }

    /// <summary>
    /// A group with neither child items nor child groups writes nothing at all, not even an empty
    /// element. Otherwise its own fields come first, then each visible item wrapped in an element,
    /// then each child group writing its own element.
    /// </summary>
    public override void writeXml(ref XmlTextWriter writer, ref LogicSummaryInfo ParentInfo)
    {
        if ((this.childGroups.Count == 0) && (this.childItems.Count == 0))
        {
            return;
        }
        writer.WriteStartElement(this.m_strNameForXml);
        this.writeGroupAttributes(ref writer, ref ParentInfo);
        for (int n = 0; n < this.childItems.Count; n++)
        {
            BomLogicItem item = (BomLogicItem)this.childItems[n];
            // Hidden items are left out of the XML, but they still count toward the emptiness test
            // above.
            if (item.m_myItem.bHideFromOutput) continue;
            // Structured templates expect item elements named "SItem"; all other templates get
            // "item".
            if (BomModelExtractRepr.isTemplateStructured())
                writer.WriteStartElement("SItem");
            else
                writer.WriteStartElement("item");
            item.writeXml(ref writer, ref ParentInfo);
            writer.WriteEndElement();
        }
        for (int m = 0; m < this.childGroups.Count; m++)
        {
            ((BomLogicGroup)this.childGroups[m]).writeXml(ref writer, ref ParentInfo);
        }
        writer.WriteEndElement();
    }

    /// <summary>
    /// Builds the token set used for mapping evaluation and DSTV output. Unlike
    /// writeGroupAttributes, weights, paint and coordinates here are unit-formatted display strings
    /// taken from the main part, not raw numbers.
    /// </summary>
    private void addAttributes(ref BomLogicAttributeSet attrSet, ref BomUnits bomUnits, bool bUseDstvSpecialUnit)
    {
        attrSet.AddAttr("MName", m_strBasePartName);
        attrSet.AddAttr("MNote", "");
        attrSet.AddAttr("MAttachedParts", m_myItem.getAttachedPartsString());
        attrSet.AddAttr("MId", m_id);
        // The group token is the id followed by the assembly with no separator, e.g. id "12" and
        // assembly "A" give "12A".
        attrSet.AddAttr("MGroup", m_id + m_assembly);
        // Takes the number from the main part itself, whereas the XML MNum element uses this
        // group's own m_num.
        attrSet.AddAttr("MNum", m_myItem.Num);
        attrSet.AddAttr("MQuantity", m_quantity);
        attrSet.AddAttr("MUnitWeight", bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(m_myItem.UnitWeight, bomUnits.TrimLastZeros));
        attrSet.AddAttr("MUnitPaint", bomUnits.UnitsManager.UnitOfArea.GetDisplayString(m_myItem.UnitPaint, bomUnits.TrimLastZeros));
        attrSet.AddAttr("MUnitAmount", m_myItem.UnitAmount);
        attrSet.AddAttr("MTotalWeight", bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(m_myItem.TotalWeight, bomUnits.TrimLastZeros));
        attrSet.AddAttr("MTotalExactWeight", bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(m_myItem.TotalExactWeight, bomUnits.TrimLastZeros));
        attrSet.AddAttr("MTotalPaint", bomUnits.UnitsManager.UnitOfArea.GetDisplayString(m_myItem.TotalPaint, bomUnits.TrimLastZeros));
        attrSet.AddAttr("MTotalAmount", m_myItem.TotalAmount);
        // The denotation token is added only for immaterial main parts; otherwise it is absent
        // from the set.
        if (m_myItem.IsImmaterial)
            attrSet.AddAttr("IDenotation", m_myItem.denotation);


        // It is an old situation here:
        // in DSTV features dimentions should be in mm, but they are in user units. To workaround the problem one have to use this special units getter:
        if (bUseDstvSpecialUnit)
        {
            attrSet.AddAttr("MX", bomUnits.UnitsManager.UnitOfDistanceGUI.GetDisplayString(m_myItem.xCollision, bomUnits.TrimLastZeros));
            attrSet.AddAttr("MY", bomUnits.UnitsManager.UnitOfDistanceGUI.GetDisplayString(m_myItem.yCollision, bomUnits.TrimLastZeros));
            attrSet.AddAttr("MZ", bomUnits.UnitsManager.UnitOfDistanceGUI.GetDisplayString(m_myItem.zCollision, bomUnits.TrimLastZeros));
        }
        else // !bUseDstvSpecialUnit
        {
            attrSet.AddAttr("MX", bomUnits.UnitsManager.UnitOfDistance.GetDisplayString(m_myItem.xCollision, bomUnits.TrimLastZeros));
            attrSet.AddAttr("MY", bomUnits.UnitsManager.UnitOfDistance.GetDisplayString(m_myItem.yCollision, bomUnits.TrimLastZeros));
            attrSet.AddAttr("MZ", bomUnits.UnitsManager.UnitOfDistance.GetDisplayString(m_myItem.zCollision, bomUnits.TrimLastZeros));
        } // !bUseDstvSpecialUnit
        attrSet.AddAttr("MAssembly", m_myItem.AssemblyName);
        attrSet.AddAttr("MApprovalStatus", m_myItem.ApprovalStatus);
        attrSet.AddAttr("MApprovalStatusCode", m_myItem.ApprovalStatusCode);
        attrSet.AddAttr("MApprovalComment", m_myItem.ApprovalComment);
        attrSet.AddAttr("MLoadNumber", m_myItem.LoadNumber);
        attrSet.AddAttr("MCarrier", m_myItem.Carrier);
        attrSet.AddAttr("MShippedDate", m_myItem.ShippedDate);
        attrSet.AddAttr("MDeliveryDate", m_myItem.DeliveryDate);
        attrSet.AddAttr("MGalvanizingConstructionClass", m_myItem.GalvanizingConstructionClass);
        attrSet.AddAttr("MGalvanizingDetailClass", m_myItem.GalvanizingDetailClass);
        attrSet.AddAttr("MGalvanizingConfidence", m_myItem.GalvanizingConfidence);
    }

    /// <summary>
    /// Plain attribute fill with normal distance units; the header's version passes true to
    /// FillEmptyTokens where this one passes false.
    /// </summary>
    public virtual void fillAttributes(ref BomLogicAttributeSet attrSet, ref BomUnits bomUnits)
    {
        addAttributes(ref attrSet, ref bomUnits, false);
        BomDbAccess.FillEmptyTokens(ref attrSet, false);
    }

    /// <summary>
    /// A null mapping list stops here without visiting children, so no node below this one gets
    /// evaluated either.
    /// </summary>
    public override void evaluateTokens(string[] mappingList, ref BomUnits bomUnits)
    {
        if (null == mappingList)
            return;
        BomLogicAttributeSet attrSet = new BomLogicAttributeSet();
        fillAttributes(ref attrSet, ref bomUnits);
        GenericString theGenericString;
        // The token set is turned into a template object once and reused for every mapping name
        // below.
        attrSet.FillTokens(out theGenericString);
        int n;
        for (n = 0; n < mappingList.Length; n++)
        {
            int flagOk = 0;
            object theValue = null;

            // Mappings with no template value are skipped and add nothing to the evaluated set.
            string mapping = TemplateMapping.FindMappingValue(mappingList[n], 0);
            if (mapping != null)
            {
                // The template text goes into a COM string wrapper; create rewrites the wrapper's
                // text in place, so the evaluated result is read back from the same object.
                StringWrap sw = new StringWrapClass();
                sw.text = mapping;
                try
                {
                    theGenericString.create(sw);
                    theValue = sw.text;
                    flagOk = 1;
                }
                catch (System.SystemException)
                {
                }
            }

            if (1 == flagOk)
                m_EvaluatedMappingAttrs.AddAttr(mappingList[n], theValue);
        }
        // Children get the same mapping list and units, so every node of the subtree evaluates its
        // own tokens.
        for (n = 0; n < childItems.Count; n++)
        {
            ((BomLogicItem)childItems[n]).evaluateTokens(mappingList, ref bomUnits);
        }
        for (n = 0; n < childGroups.Count; n++)
        {
            ((BomLogicGroup)childGroups[n]).evaluateTokens(mappingList, ref bomUnits);
        }
    }

    public override void writeGroupAttributes(ref XmlTextWriter writer, ref LogicSummaryInfo ParentInfo)
    {
        string dstvPOsNr = "";
        for (int i = 0; i < childItems.Count; i++)
        {
            dstvPOsNr += ((BomLogicItem)childItems[i]).m_myItem.Num;
            if (i < childItems.Count - 1)
                dstvPOsNr += ",";
        }
        // Table-of-contents text is number, hyphen, base-part name, e.g. "1002" and "Column" give
        // "1002-Column".
        string szTempTOC = m_num;
        szTempTOC += "-";
        szTempTOC += m_strBasePartName;

        writer.WriteElementString("MName", m_strBasePartName);
        writer.WriteElementString("MNote", "");
        writer.WriteElementString("MAttachedParts", m_myItem.getAttachedPartsString());
        writer.WriteElementString("MId", m_id);
        writer.WriteElementString("MGroup", m_id + m_assembly);
        writer.WriteElementString("MClass", m_strBasePartName);
        writer.WriteElementString("MTOC", szTempTOC);
        writer.WriteElementString("MNum", m_num);
        // XML values are raw numbers written with XmlConvert, so they use invariant formatting and
        // no unit conversion.
        writer.WriteElementString("MQuantity", m_quantity.ToString());
        writer.WriteElementString("MUnitWeight", XmlConvert.ToString(m_dfUnitWeight));
        writer.WriteElementString("MUnitExactWeight", XmlConvert.ToString(m_dfUnitExactWeight));
        writer.WriteElementString("MUnitPaint", XmlConvert.ToString(m_dfUnitPaint));
        writer.WriteElementString("MUnitAmount", m_nUnitAmount.ToString());
        writer.WriteElementString("MTotalWeight", XmlConvert.ToString(m_dfTotalWeight));
        writer.WriteElementString("MTotalExactWeight", XmlConvert.ToString(m_dfTotalExactWeight));
        writer.WriteElementString("MTotalPaint", XmlConvert.ToString(m_dfTotalPaint));
        writer.WriteElementString("MTotalAmount", m_nTotalAmount.ToString());
        writer.WriteElementString("MX", XmlConvert.ToString(m_myItem.xCollision));
        writer.WriteElementString("MY", XmlConvert.ToString(m_myItem.yCollision));
        writer.WriteElementString("MZ", XmlConvert.ToString(m_myItem.zCollision));
        writer.WriteElementString("MAssembly", m_assembly);

        // The MA elements come from the parent group's unit values, so this node must have a
        // parent when written.
        writer.WriteElementString("MAWeight", XmlConvert.ToString(parent.m_dfUnitWeight));
        writer.WriteElementString("MAExactWeight", XmlConvert.ToString(parent.m_dfUnitExactWeight));
        writer.WriteElementString("MAPaint", XmlConvert.ToString(parent.m_dfUnitPaint));
        writer.WriteElementString("MAAmount", parent.m_nUnitAmount.ToString());
        if (m_myItem.IsImmaterial)
            writer.WriteElementString("IDenotation", m_myItem.denotation);
        writer.WriteElementString("MApprovalStatus", m_myItem.ApprovalStatus);
        writer.WriteElementString("MApprovalStatusCode", m_myItem.ApprovalStatusCode);
        writer.WriteElementString("MApprovalComment", m_myItem.ApprovalComment);
        writer.WriteElementString("MLoadNumber", m_myItem.LoadNumber);
        writer.WriteElementString("MCarrier", m_myItem.Carrier);
        writer.WriteElementString("MShippedDate", m_myItem.ShippedDate);
        writer.WriteElementString("MDeliveryDate", m_myItem.DeliveryDate);
        writer.WriteElementString("MGalvanizingConstructionClass", m_myItem.GalvanizingConstructionClass);
        writer.WriteElementString("MGalvanizingDetailClass", m_myItem.GalvanizingDetailClass);
        writer.WriteElementString("MGalvanizingConfidence", m_myItem.GalvanizingConfidence);
        // Mapping names may contain '#', which is not allowed in an XML element name, so each one
        // is replaced with "XXX", e.g. "#Weight" becomes "XXXWeight".
        foreach (var attrEntry in m_EvaluatedMappingAttrs.getDictionary())
        {
            string nameXML = attrEntry.Key.Replace("#", "XXX");
            writer.WriteElementString(nameXML, attrEntry.Value.ToString());
        }
    }

    /// <summary>
    /// Writes this group's DSTV records into the shared text: an optional Z record, then the
    /// in-range visible main part, then the other in-range visible items.
    /// </summary>
    public override void writeDstv(ref string writer, BomLogicAttributeSet parentAttrs, ref BomUnits bomUnits, ref BomDstvTemplate _dstvTemplate)
    {
        // && binds tighter than ||, so a group counts as having no part either when it is the
        // unconnected-parts group numbered "60000", or whenever the main part is immaterial.
        bool itemHasNoPart = BasePartName == "Unconnected parts" && Num == "60000"
            || MainPart.IsImmaterial;

        // Only the "60000" case is renamed to the template's Z-part name; the setter changes the
        // group itself, so later output of this group also shows the new name.
        if (itemHasNoPart && Num == "60000")
            BasePartName = _dstvTemplate.ZPart;

        // Copies the parent's attributes and adds this group's, using the DSTV distance units, so
        // items see both levels of tokens.
        BomLogicAttributeSet tmpAttrs = new BomLogicAttributeSet(parentAttrs);
        addAttributes(ref tmpAttrs, ref bomUnits, true);

        if (itemHasNoPart)
        {
            GenericString theGSTemplate;
            tmpAttrs.FillTokens(out theGSTemplate);
            // The Z record starts on a new line; each header tag is then appended after the
            // template separator.
            writer += "\nZ";
            DstvTag[] tags = _dstvTemplate.getDstvTagAt(eDstvTemplatePart.kDstvTagZ_Header);
            for (int n = 0; n < tags.Length; n++)
            {
                string evaluatedField = tmpAttrs.EvaluateDstvTagItem(ref theGSTemplate, ref tags[n], _dstvTemplate.PutSpaceForEmptyValues);
                writer += _dstvTemplate.Separator + evaluatedField;
            }
        }

        // filling fields for all (sub)Items
        BomDstvGlobalItemTracker.resetOrder();

        for (int i = 0; i < childItems.Count; i++)
        {
            BomLogicItem item = (BomLogicItem)childItems[i];
            if (item.m_myItem.IsMainPart && !item.m_myItem.bHideFromOutput 
                && _dstvTemplate.IsInRange(item.m_myItem.Num))
            {
                // Each written item takes the next order number after the reset above, so the main
                // part gets its number before any other item.
                item.m_nDstvItemOrder = BomDstvGlobalItemTracker.getNextOrder();
                item.writeDstv(ref writer, tmpAttrs, ref bomUnits, ref _dstvTemplate);
                // Stops at the first match, so at most one main part is written even if several
                // qualify.
                break; // only one main part
            }
        }

        for (int i = 0; i < childItems.Count; i++)
        {
            BomLogicItem item = (BomLogicItem)childItems[i];
            if (!item.m_myItem.IsMainPart && !item.m_myItem.bHideFromOutput
                && _dstvTemplate.IsInRange(item.m_myItem.Num))
            {
                item.m_nDstvItemOrder = BomDstvGlobalItemTracker.getNextOrder();
                item.writeDstv(ref writer, tmpAttrs, ref bomUnits, ref _dstvTemplate);
            }
        }
    }

    /// <summary>
    /// Items are compared on NumP together with the main-part flag, e.g. "1001True" versus
    /// "1001False", so a main part and another item with the same NumP stay apart. It always
    /// reports that an extra key was produced.
    /// </summary>
    public override bool getAdditionalPositionNumberToTestIfEqual(BomLogicItem item, out string posNum)
    {
        posNum = item.m_myItem.NumP + item.m_myItem.IsMainPart.ToString(); // Instance 1 and Instance1.0 have the same number but are different
        return true;
    }
}

/// <summary>
/// Root group of the report. setHeader must be called before calculateValues or any write method,
/// as each uses m_MyHeader.
/// </summary>
public class BomLogicGroupTop : BomLogicGroup
{

    private BomLogicHeader m_MyHeader;

    public BomLogicGroupTop(LogicGroupType nType)
        : base(nType)
    {
    }
    public void setHeader(BomHeader header)
    {
        this.m_MyHeader = new BomLogicHeader(header);
    }

    /// <summary>
    /// The base calculation runs first so the totals it fills in are the ones passed to the header.
    /// </summary>
    public override void calculateValues()
    {
        base.calculateValues();
        this.m_MyHeader.setValues(this.m_dfTotalWeight, this.m_dfTotalExactWeight, this.m_nTotalAmount, this.m_dfTotalPaint, this.m_mainAmount, this.m_nAmountBolts);
    }

    /// <summary>
    /// At the root, the header element takes the place of the group fields written by the other
    /// group types.
    /// </summary>
    public override void writeGroupAttributes(ref XmlTextWriter writer, ref LogicSummaryInfo ParentInfo)
    {
        this.m_MyHeader.writeXml(ref writer, ref ParentInfo);
    }

    public override void writeGroupAttributesDstv(ref string writer, ref BomUnits bomUnits, ref BomDstvTemplate _dstvTemplate)
    {
        this.m_MyHeader.writeDstv(ref writer, ref bomUnits, ref _dstvTemplate);
    }
}


/// <summary>
/// Holds the report header plus the totals copied from the root group, and writes them as an XML
/// header element or as numbered DSTV header records.
/// </summary>
public class BomLogicHeader
{
    private BomHeader m_myHeader;
    public double m_amount;
    public double m_weight;
    public double m_exactWeight;
    public double m_paint;
    public double m_mainAmount;

    public BomLogicHeader(BomHeader header)
    {
        this.m_myHeader = header;
    }

    /// <summary>
    /// Integer totals are stored as doubles here; the bolt count goes into the shared BomHeader
    /// object rather than a field of this class.
    /// </summary>
    public void setValues(double weight, double exactWeight, long amount, double paint, long mainAmount, long amountBolts)
    {
        this.m_amount = amount;
        this.m_exactWeight = exactWeight;
        this.m_weight = weight;
        this.m_paint = paint;
        this.m_mainAmount = mainAmount;
        this.m_myHeader.AmountBolts = amountBolts;
    }

    public virtual void writeXml(ref XmlTextWriter writer, ref LogicSummaryInfo ParentInfo)
    {
        writer.WriteStartElement("header");

        writer.WriteElementString("MainAmount", XmlConvert.ToString(this.m_mainAmount));
        writer.WriteElementString("File", this.m_myHeader.ModelFilename);
        writer.WriteElementString("TemplateName", m_myHeader.Template);
        writer.WriteElementString("TemplateType", XmlConvert.ToString(m_myHeader.TemplateType));
        writer.WriteElementString("Update", this.m_myHeader.Update);
        writer.WriteElementString("AmountBolts", XmlConvert.ToString(this.m_myHeader.AmountBolts));
        // When automatic tests are flagged, Extract and Date are left out of the output; Time is
        // still written.
        if (!BomUtils.AutomaticTests)
            writer.WriteElementString("Extract", this.m_myHeader.Extract);
        writer.WriteElementString("ExtractID", this.m_myHeader.ExtractId);
        writer.WriteElementString("Name", this.m_myHeader.Name);
        writer.WriteElementString("Number", this.m_myHeader.Number);
        writer.WriteElementString("Client", this.m_myHeader.Client);
        writer.WriteElementString("Building", this.m_myHeader.Building);
        writer.WriteElementString("BuildingLocation", this.m_myHeader.BuildingLocation);
        writer.WriteElementString("Contractor", this.m_myHeader.Contractor);
        writer.WriteElementString("UserProjAttr1", this.m_myHeader.UserProjAttr1);
        writer.WriteElementString("UserProjAttr2", this.m_myHeader.UserProjAttr2);
        writer.WriteElementString("UserProjAttr3", this.m_myHeader.UserProjAttr3);
        writer.WriteElementString("UserProjAttr4", this.m_myHeader.UserProjAttr4);
        writer.WriteElementString("UserProjAttr5", this.m_myHeader.UserProjAttr5);
        writer.WriteElementString("OrderDate", this.m_myHeader.DateOrder);
        writer.WriteElementString("Designer", this.m_myHeader.Designer);
        writer.WriteElementString("ConstructionDate", this.m_myHeader.DateConstruction);
        writer.WriteElementString("Detailer", this.m_myHeader.Detailer);
        if (!BomUtils.AutomaticTests)
            writer.WriteElementString("Date", DateTime.Today.ToShortDateString());

        // ShortDate is day, month and year minus 2000, each zero-padded to at least two digits,
        // with no separators.
        int year = DateTime.Today.Year - 2000;
        writer.WriteElementString("Time", DateTime.Now.ToShortTimeString());
        writer.WriteElementString("ShortDate", $"{DateTime.Today.Day:d02}{DateTime.Today.Month:d02}{year:d02}");
        // The XML always gets the literal "??" here, while the DSTV token set takes the drawing
        // number from BomDbAccess.
        writer.WriteElementString("DrawingNo", "??");
        writer.WriteElementString("NumberOfDrawings", XmlConvert.ToString(this.m_myHeader.NumberOfDrawings));
        writer.WriteElementString("NumberOfDetails", XmlConvert.ToString(this.m_myHeader.NumberOfDetails));
        writer.WriteElementString("NumberOfMPs", XmlConvert.ToString(this.m_myHeader.NumberOfMPs));
        writer.WriteElementString("NumberOfSPs", XmlConvert.ToString(this.m_myHeader.NumberOfSPs));
        writer.WriteElementString("NumberOfOverviews", XmlConvert.ToString(this.m_myHeader.NumberOfOverviews));
        writer.WriteElementString("Weight", XmlConvert.ToString(this.m_weight));
        writer.WriteElementString("ExactWeight", XmlConvert.ToString(this.m_exactWeight));
        writer.WriteElementString("Paint", XmlConvert.ToString(this.m_paint));
        writer.WriteElementString("Amount", XmlConvert.ToString(this.m_amount));

        writer.WriteEndElement();
    }

    /// <summary>
    /// Token names differ from the XML elements in places, e.g. "LocationBuilding" here and
    /// "BuildingLocation" there, and Update uses the update index id.
    /// </summary>
    public virtual void fillAttributes(ref BomLogicAttributeSet attrSet, ref BomUnits bomUnits)
    {
        attrSet.AddAttr("File", m_myHeader.ModelFilename);
        attrSet.AddAttr("Extract", m_myHeader.Extract);
        attrSet.AddAttr("Update", m_myHeader.UpdateIndexId);
        attrSet.AddAttr("Name", m_myHeader.Name);
        attrSet.AddAttr("Number", m_myHeader.Number);
        attrSet.AddAttr("Client", m_myHeader.Client);
        attrSet.AddAttr("Building", m_myHeader.Building);
        attrSet.AddAttr("LocationBuilding", m_myHeader.BuildingLocation);
        attrSet.AddAttr("Contractor", m_myHeader.Contractor);
        attrSet.AddAttr("OrderDate", m_myHeader.DateOrder);
        attrSet.AddAttr("Designer", m_myHeader.Designer);
        attrSet.AddAttr("ConstructionDate", m_myHeader.DateConstruction);
        attrSet.AddAttr("Detailer", m_myHeader.Detailer);

        // The month abbreviation and the text of Amount and MainAmount below follow the current
        // culture, not the invariant one.
        attrSet.AddAttr("Date", DateTime.Today.ToString("dd-MMM-yyyy"));
        int year = DateTime.Today.Year - 2000;
        attrSet.AddAttr("Time", DateTime.Now.ToShortTimeString());
        attrSet.AddAttr("ShortDate", $"{DateTime.Today.Day:d02}{DateTime.Today.Month:d02}{year:d02}");
        attrSet.AddAttr("DrawingNo", BomDbAccess.DSTVDrawingNo);
        attrSet.AddAttr("Weight", bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(m_weight, bomUnits.TrimLastZeros));
        attrSet.AddAttr("Paint", bomUnits.UnitsManager.UnitOfArea.GetDisplayString(m_paint, bomUnits.TrimLastZeros));
        attrSet.AddAttr("Amount", "" + m_amount);
        attrSet.AddAttr("MainAmount", "" + m_mainAmount);
        attrSet.AddAttr("UserProjAttr1", m_myHeader.UserProjAttr1);
        attrSet.AddAttr("UserProjAttr2", m_myHeader.UserProjAttr2);
        attrSet.AddAttr("UserProjAttr3", m_myHeader.UserProjAttr3);
        attrSet.AddAttr("UserProjAttr4", m_myHeader.UserProjAttr4);
        attrSet.AddAttr("UserProjAttr5", m_myHeader.UserProjAttr5);

        // Passes true where the main-part fill passes false, so header tokens are filled with the
        // header setting.
        BomDbAccess.FillEmptyTokens(ref attrSet, true);
    }

    public virtual void writeDstv(ref string writer, ref BomUnits bomUnits, ref BomDstvTemplate _dstvTemplate)
    { // the only difference is: header items are prepended by their numbers (0-9) which are sent directly to writer string
        BomLogicAttributeSet tmpAttrs = new BomLogicAttributeSet();
        fillAttributes(ref tmpAttrs, ref bomUnits);

        GenericString theGSTemplate;
        tmpAttrs.FillTokens(out theGSTemplate);
        int i = 0;

        // The tags are used in a fixed sequence: record 0 takes tag 0, record 1 tag 1, record 2
        // tag 2, record 3 tags 3 to 7, record 4 tags 8 and 9, record 5 tag 10, and record 9 tags
        // 11 to 21. The array therefore needs at least 22 entries, or indexing past its end
        // throws.
        DstvTag[] tags = _dstvTemplate.getDstvTagAt(eDstvTemplatePart.kDstvTag_Header);
        string evaluatedField;

        evaluatedField = tmpAttrs.EvaluateDstvTagItem(ref theGSTemplate, ref tags[i], _dstvTemplate.PutSpaceForEmptyValues);

        writer += i.ToString() + _dstvTemplate.Separator + evaluatedField + "\n";

        i++;// first item
        evaluatedField = tmpAttrs.EvaluateDstvTagItem(ref theGSTemplate, ref tags[i], _dstvTemplate.PutSpaceForEmptyValues);
        writer += "1" + _dstvTemplate.Separator + evaluatedField + "\n";
        i++;// second item
        evaluatedField = tmpAttrs.EvaluateDstvTagItem(ref theGSTemplate, ref tags[i], _dstvTemplate.PutSpaceForEmptyValues);
        writer += "2" + _dstvTemplate.Separator + evaluatedField + "\n";

        // Multi-field records write their number once, then a separator before every field.
        writer += "3";
        for (int n = 0; n < 5; n++)
        {
            i++;
            evaluatedField = tmpAttrs.EvaluateDstvTagItem(ref theGSTemplate, ref tags[i], _dstvTemplate.PutSpaceForEmptyValues);
            writer = writer + _dstvTemplate.Separator + evaluatedField;
        }
        writer += "\n";

        writer += "4";
        for (int n = 0; n < 2; n++)
        {
            i++;
            evaluatedField = tmpAttrs.EvaluateDstvTagItem(ref theGSTemplate, ref tags[i], _dstvTemplate.PutSpaceForEmptyValues);
            writer = writer + _dstvTemplate.Separator + evaluatedField;
        }
        writer += "\n";
        i++;
        evaluatedField = tmpAttrs.EvaluateDstvTagItem(ref theGSTemplate, ref tags[i], _dstvTemplate.PutSpaceForEmptyValues);
        writer += "5" + _dstvTemplate.Separator + evaluatedField + "\n";

        // Record 9 ends without a newline, unlike the records before it.
        writer += "9";
        for (int n = 0; n < 11; n++)
        {
            i++;
            evaluatedField = tmpAttrs.EvaluateDstvTagItem(ref theGSTemplate, ref tags[i], _dstvTemplate.PutSpaceForEmptyValues);
            writer = writer + _dstvTemplate.Separator + evaluatedField;
        }
        // Stores the header tokens that were evaluated in a static tracker field, replacing
        // whatever an earlier call stored there.
        BomUpdReqUsedObjDataTracker.m_UsedHeaderTokens = tmpAttrs.EvaluatedDstvTokens;

    }
}
