/*
 * Represents an anchor set as a BOM item built on the bolt item. It reads the unfolded length from
 * its XML node and takes its weight from the anchor table through BoltTableKey. For explodable
 * sets, getAllFromAnchorSet expands it into one item per set component (anchor, nut, washer), each
 * with its own quantity, weight, material and type. WriteXml adds the unfolded length after the
 * base fields.
 */
using System;
using System.Xml;

namespace Autodesk.AdvanceSteel.AstBomReport
{
    public class BomAnchorItem : BomBoltItem
    {
        public double UnfoldedLength;

        public BomAnchorItem()
        {
            m_nType = eSteelObjects.kAnchorPatternOnSite;
        }

        public BomAnchorItem(XmlNode XmlSrc, long mainPartQuantity)
            : base(XmlSrc, mainPartQuantity)
        {
            m_nType = eSteelObjects.kAnchorPatternOnSite;
            // Anchors default to shop bolts; only an element named anchorPatternOnSite is marked
            // as on-site. The type is the same in both cases.
            ShopBolt = true;
            if (XmlSrc.Name == "anchorPatternOnSite")
            {
                m_nType = eSteelObjects.kAnchorPatternOnSite;
                ShopBolt = false;
            }
            XmlNodeList lsttmp = XmlSrc.SelectNodes("unfoldedLength");
            if (lsttmp.Count > 0)
                double.TryParse(lsttmp.Item(0).InnerXml, out UnfoldedLength);

            UnitWeight = BomModelExtractRepr.m_Table.getAnchorSetWeight(BoltTableKey);
            // Total weight is quantity times unit weight, for example 4 × 2.5 = 10, and the global
            // and exact weights are copies of these values.
            TotalWeight = Quantity * UnitWeight;
            GlobalWeight = TotalWeight;
            UnitExactWeight = UnitWeight;
            TotalExactWeight = TotalWeight;
            GlobalExactWeight = GlobalWeight;

        }


        public BomAnchorItem(BomAnchorItem src)
            : base(src)
        {
            UnfoldedLength = src.UnfoldedLength;
        }

        /// <summary>
        /// A key with no table entry counts as not explodable.
        /// </summary>
        public override bool isExplodable()
        {
            BoltTableInfo sett = BomModelExtractRepr.m_Table.getAnchorTableInfo(BoltTableKey);
            if (sett == null)
                return false;
            return sett.explodable;
        }

        public BomAnchorItem[] getAllFromAnchorSet()
        {
            BoltTableInfo sett = BomModelExtractRepr.m_Table.getAnchorTableInfo(BoltTableKey);

            int iCompNum = sett.m_components.Count;
            BomAnchorItem[] retObj = new BomAnchorItem[iCompNum];

            for (int i = 0; i < iCompNum; i++)
            {
                BoltSetComponent comp = (BoltSetComponent)sett.m_components[i];
                // MemberwiseClone is shallow, so the External array is rebuilt below to keep each
                // clone from sharing it with this item.
                BomAnchorItem b = (BomAnchorItem)this.MemberwiseClone();
                // Quantities multiply: a set quantity of 4 and a component quantity of 2 give 8.
                b.Quantity = b.Quantity * comp.Quantity;
                // The component's denotation replaces the name, except for an explodable set whose
                // component denotation equals the false denotation.
                if (!b.isExplodable() || comp.m_denotation != BomBoltItem.getFalseDenotation())
                    b.Name = comp.m_denotation;
                b.UnitWeight = comp.m_weight;

                b.TotalWeight = b.Quantity * b.UnitWeight;
                b.GlobalWeight = b.TotalWeight;
                b.UnitExactWeight = b.UnitWeight;
                b.TotalExactWeight = b.TotalWeight;
                b.GlobalExactWeight = b.GlobalWeight;
                b.External = new string[4];
                b.External[0] = External[0];
                b.External[1] = External[1];
                b.External[2] = External[2];
                b.External[3] = External[3];
                b.SetKey = string.Empty;
                b.SetName = string.Empty;
                b.Num = string.Empty;
                // A component class other than Anchor, Nut or Washer keeps the type and standard
                // copied from the set.
                if (comp.m_class == "Anchor")
                {
                    b.m_nType = eSteelObjects.kAnchor;
                    b.BoltLength = BoltLength;
                    b.StandardKey = StandardKey;
                    b.Standard = Standard;
                }
                else if (comp.m_class == "Nut")
                {
                    b.m_nType = eSteelObjects.kNut;
                    b.BoltLength = -1;
                    b.StandardKey = null;
                    b.Standard = null;

                }
                else if (comp.m_class == "Washer")
                {
                    b.m_nType = eSteelObjects.kWasher;
                    b.BoltLength = -1;
                    b.StandardKey = null;
                    b.Standard = null;
                }
                // Material and standard from the component, when present, override the values
                // copied from the set.
                if (!string.IsNullOrEmpty(comp.m_materialKey))
                {
                    b.MaterialKey = comp.m_materialKey;
                    b.MaterialName = comp.m_materialName;
                }
                if (!string.IsNullOrEmpty(comp.m_standardKey))
                {
                    b.StandardKey = comp.m_standardKey;
                    b.Standard = comp.m_standardName;
                }

                if (!BomModelExtractRepr.IsDstvTemplate())
                    b.External[0] = comp.m_denotation;

                // For DSTV templates, the denotation goes into the first external field and the
                // other three are cleared, but only when the set is explodable and exploded bolts
                // exist.
                if (BomModelExtractRepr.IsDstvTemplate() && b.isExplodable() && BomModelExtractRepr.ExplodedBoltsPresent())
                {
                    b.External[0] = comp.m_denotation;
                    b.External[1] = "";
                    b.External[2] = "";
                    b.External[3] = "";

                }
                retObj[i] = b;
            }//for components 

            return retObj;

        }

        public override void WriteXml(ref XmlTextWriter writer, bool isStructured, ref LogicSummaryInfo ParentInfo)
        {
            base.WriteXml(ref writer, isStructured, ref ParentInfo);
            // XmlConvert formats the length culture-independently.
            writer.WriteElementString("IUnfoldedLength", XmlConvert.ToString(UnfoldedLength));

        }

        /// <summary>
        /// Lengths within 0.01 compare as equal, so 1000.004 matches 1000.0.
        /// </summary>
        public bool isEqualTo(BomAnchorItem anchor)
        {
            return base.isEqualTo(anchor) &&
                Math.Abs(anchor.UnfoldedLength - UnfoldedLength) < 0.01;
        }

    }
}
