/*
 * Builds one bill-of-materials entry for a bolt pattern from an XML element, then writes it back
 * out as a flat set of XML elements. The XML-reading constructor fills the base-class fields (ids,
 * names, material, coating, quantities, weights, user attributes, external names) and this class's
 * bolt fields. Some values are derived from others: Radius comes from Diameter, and the weights
 * come from Quantity. WriteXml emits those values, and when output is not structured it first
 * scales Quantity by the main-part quantity. A copy constructor duplicates an item via the base
 * class plus the bolt-specific fields.
 */
using System.Xml;

namespace Autodesk.AdvanceSteel.AstBomReport
{
    internal class BomConnectorPatternItem : BomItem
    {
        //extracted from xml
        public double Diameter = 0.0;
        public double Radius = 0.0;
        public double BoltLength = 0.0;
        public string StandardKey = "";
        public string Standard = "";
        public string NameBolt = "";

        /// <summary>
        /// Only sets the object type; every other field keeps its declared default.
        /// </summary>
        public BomConnectorPatternItem()
        {
            m_nType = eSteelObjects.kConnectorPattern;
        }

        public BomConnectorPatternItem(XmlNode XmlSrc, long mainPartQuantity)
        {
            //processes info from xml
            m_nType = eSteelObjects.kConnectorPattern;
            // Stored for later scaling of Quantity in WriteXml.
            m_mainPartQuantity = mainPartQuantity;
            //id
            XmlAttribute XmlAtr = BomUtils.FindAttributeByName(XmlSrc.Attributes, "id");
            if (XmlAtr != null)
            {
                Id = XmlAtr.Value;
                // The id is also recorded in UpdReqUsedIds, which WriteXml emits unchanged.
                UpdReqUsedIds = XmlAtr.Value;
            }

            //item name
            XmlAtr = BomUtils.FindAttributeByName(XmlSrc.Attributes, "name");
            if (XmlAtr != null)
                Name = XmlAtr.Value;

            //name of screw
            XmlAtr = BomUtils.FindAttributeByName(XmlSrc.Attributes, "nameBolt");
            if (XmlAtr != null)
                NameBolt = XmlAtr.InnerXml;

            //item class
            XmlAtr = BomUtils.FindAttributeByName(XmlSrc.Attributes, "class");
            if (XmlAtr != null)
                ItemClass = XmlAtr.Value;

            //item num
            XmlAtr = BomUtils.FindAttributeByName(XmlSrc.Attributes, "num");
            if (XmlAtr != null)
                Num = XmlAtr.Value;

            //item DStV name
            XmlAtr = BomUtils.FindAttributeByName(XmlSrc.Attributes, "dstvName");
            if (XmlAtr != null)
                DStV = XmlAtr.Value;

            //standard key / name
            XmlNodeList XmlData = XmlSrc.SelectNodes("standard");
            // Only the first matching child is read, here and for every other child element below;
            // any extra matches are ignored.
            if (XmlData.Count > 0)
            {
                XmlAtr = BomUtils.FindAttributeByName(XmlData.Item(0).Attributes, "key");
                if (XmlAtr != null)
                    StandardKey = XmlAtr.Value;
                XmlAtr = BomUtils.FindAttributeByName(XmlData.Item(0).Attributes, "name");
                if (XmlAtr != null)
                    Standard = XmlAtr.Value;
            }

            //annotation
            XmlData = XmlSrc.SelectNodes("annotation");
            if (XmlData.Count > 0)
                Annotation = XmlData.Item(0).InnerXml;

            //denotation
            XmlData = XmlSrc.SelectNodes("denotation");
            if (XmlData.Count > 0)
                Denotation = XmlData.Item(0).InnerText;

            //commodity
            XmlData = XmlSrc.SelectNodes("commodity");
            if (XmlData.Count > 0)
                Commodity = XmlData.Item(0).InnerText;

            //Diameter
            XmlData = XmlSrc.SelectNodes("diameter");
            if (XmlData.Count > 0)
                double.TryParse(XmlData.Item(0).InnerXml, out Diameter);

            //Radius
            Radius = Diameter / 2;

            //material key/name
            XmlData = XmlSrc.SelectNodes("material");
            if (XmlData.Count > 0)
            {
                XmlAtr = BomUtils.FindAttributeByName(XmlData.Item(0).Attributes, "key");
                if (XmlAtr != null)
                    MaterialKey = XmlAtr.Value;
                XmlAtr = BomUtils.FindAttributeByName(XmlData.Item(0).Attributes, "name");
                if (XmlAtr != null)
                    MaterialName = XmlAtr.Value;
            }

            //coating key/name
            XmlData = XmlSrc.SelectNodes("coating");
            if (XmlData.Count > 0)
            {
                XmlAtr = BomUtils.FindAttributeByName(XmlData.Item(0).Attributes, "key");
                if (XmlAtr != null)
                    CoatingKey = XmlAtr.Value;
                XmlAtr = BomUtils.FindAttributeByName(XmlData.Item(0).Attributes, "name");
                if (XmlAtr != null)
                    CoatingName = XmlAtr.Value;
            }

            //hide from output
            bHideFromOutput = false;
            XmlAtr = BomUtils.FindAttributeByName(XmlSrc.Attributes, "displayRestriction");
            if (XmlAtr != null)
                bHideFromOutput = (XmlAtr.Value == "1");

            //bolt length
            XmlData = XmlSrc.SelectNodes("boltLength");
            if (XmlData.Count > 0)
                double.TryParse(XmlData.Item(0).InnerXml, out BoltLength);

            //quantity
            XmlData = XmlSrc.SelectNodes("numBolts");
            // Must run before the explicit-quantity step and the weight totals, which both read
            // Quantity.
            if (XmlData.Count > 0)
                long.TryParse(XmlData.Item(0).InnerXml, out Quantity);


            //explicit quantity
            XmlData = XmlSrc.SelectNodes("explicitQuantity");
            if (XmlData.Count > 0)
                long.TryParse(XmlData.Item(0).InnerXml, out ExplicitQuantity);
            else
                ExplicitQuantity = Quantity;

            //weight
            XmlData = XmlSrc.SelectNodes("weight");
            if (XmlData.Count > 0)
                double.TryParse(XmlData.Item(0).InnerXml, out UnitWeight);

            //user fileds
            for (int i = 1; i <= 10; i++)
            {
                string[]? list = null;
                string sTmp = "UserAttribute";
                sTmp += i.ToString();
                XmlData = XmlSrc.SelectNodes(sTmp);
                if (XmlData.Count > 0)
                {
                    list = new string[XmlData.Count];
                    for (int y = 0; y < XmlData.Count; y++)
                    {
                        list[y] = XmlData.Item(y).InnerText;
                    }
                }
                this.m_userAttr.Add(list);
            }

            //external names
            XmlData = XmlSrc.SelectNodes("externalName");
            if (XmlData.Count > 0)
            {
                // At most the first four externalName elements are used; further ones are ignored.
                int cUsedExt = 4;
                if (XmlData.Count < cUsedExt)
                {
                    cUsedExt = XmlData.Count;
                }

                for (int iExt = 0; iExt < cUsedExt; ++iExt)
                {
                    XmlAtr = BomUtils.FindAttributeByName(XmlData[iExt].Attributes, "name");
                    string sExtName = "";
                    // An externalName element without a name attribute stores an empty string in
                    // its slot.
                    if (XmlAtr != null)
                        sExtName = XmlAtr.Value;
                    External[iExt] = sExtName;
                }
            }
            else
            {
                // With no externalName elements and a DStV template active, slot 0 falls back to
                // the DStV name, or to Name when DStV is empty.
                if (BomModelExtractRepr.IsDstvTemplate())
                {
                    if (!string.IsNullOrEmpty(DStV))
                        External[0] = DStV;
                    else
                        External[0] = Name;
                }
            }

            // Uses numBolts (Quantity), not ExplicitQuantity: 8 bolts at a unit weight of 0.25
            // give 2.0, which also becomes the global weight.
            TotalWeight = Quantity * UnitWeight;
            GlobalWeight = TotalWeight;

            //exact weights
            this.UnitExactWeight = this.UnitWeight;
            this.TotalExactWeight = TotalWeight;
            this.GlobalExactWeight = GlobalWeight;
        }

        public BomConnectorPatternItem(BomConnectorPatternItem src) : base(src)
        {
            // Only these bolt fields are copied here; the rest is handled by the base copy
            // constructor.
            StandardKey = src.StandardKey;
            NameBolt = src.NameBolt;
            Diameter = src.Diameter;
            Radius = src.Radius;
            BoltLength = src.BoltLength;
        }

        public override void WriteXml(ref XmlTextWriter writer, bool isStructured, ref LogicSummaryInfo ParentInfo)
        {
            // Nothing is added to thisInfo before it is merged into ParentInfo at the end.
            LogicSummaryInfo thisInfo = new LogicSummaryInfo();

            writer.WriteElementString("id", Id);
            writer.WriteElementString("IName", Name);
            writer.WriteElementString("IClass", ItemClass);
            writer.WriteElementString("IDStV", DStV);
            writer.WriteElementString("IStandard", StandardKey);
            writer.WriteElementString("IScrewName", NameBolt);
            // XmlConvert formats numbers culture-invariantly, so the decimal separator is always a
            // dot.
            writer.WriteElementString("IDiameter", XmlConvert.ToString(Diameter));
            writer.WriteElementString("ILength", XmlConvert.ToString(BoltLength));
            writer.WriteElementString("IRadius", XmlConvert.ToString(Radius));
            writer.WriteElementString("IAnnotation", Annotation);
            writer.WriteElementString("ICommodity", Commodity);
            writer.WriteElementString("IDenotation", Denotation);
            if (!isStructured)
            {
                // Changes the Quantity field itself, e.g. 8 bolts and a main-part quantity of 3
                // write 24. A second non-structured call would multiply the already scaled value
                // again.
                Quantity *= GetMainpartQuantity();
            }
            // Records whether Quantity now holds the scaled value.
            m_bQuantityIsUsedAsSPQuantInModel = !isStructured;
            writer.WriteElementString("IQuantity", Quantity.ToString());
            writer.WriteElementString("IIsMP", IsMainPart ? "1" : "0");
            // The weights are written as computed in the constructor; the quantity scaling above
            // does not change them.
            writer.WriteElementString("IWeight", XmlConvert.ToString(UnitWeight));
            writer.WriteElementString("IExactWeight", XmlConvert.ToString(UnitExactWeight));
            writer.WriteElementString("ITotalWeight", XmlConvert.ToString(TotalWeight));
            writer.WriteElementString("ITotalExactWeight", XmlConvert.ToString(TotalExactWeight));
            writer.WriteElementString("IUnitWeight", XmlConvert.ToString(UnitWeight));
            writer.WriteElementString("IUnitExactWeight", XmlConvert.ToString(UnitExactWeight));
            writer.WriteElementString("IGlobalWeight", XmlConvert.ToString(GlobalWeight));
            writer.WriteElementString("IGlobalExactWeight", XmlConvert.ToString(GlobalExactWeight));
            writer.WriteElementString("IGlobalPaint", XmlConvert.ToString(GlobalPaint));
            writer.WriteElementString("IGlobalQuantity", GlobalQuantity.ToString());
            writer.WriteElementString("IMaterial", MaterialName);
            writer.WriteElementString("ICoating", CoatingName);
            writer.WriteElementString("UpdReqUsedIds", UpdReqUsedIds);

            ParentInfo.AddValuesFrom(thisInfo);
        }

    }
}
