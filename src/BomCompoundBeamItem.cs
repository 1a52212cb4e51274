/*
 * Compound-beam report item: reads the behavior attribute of the first part child on top of the
 * beam fields, decides whether it is listed according to which object kinds are present, and adds
 * a behavior element to the written XML.
 */
using System.Xml;

namespace Autodesk.AdvanceSteel.AstBomReport
{
    /// <summary>
    /// Item for BomBuilder, compound beam
    /// </summary>
    public class BomCompoundBeamItem : BomBeamItem
    {
        /// <summary>behavior of part</summary>
        public string behavior;

        public BomCompoundBeamItem() : base()
        {
            m_nType = eSteelObjects.kCompoundBeam;
        }

        public BomCompoundBeamItem(XmlNode XmlSrc, long mainPartQuantity, BomMainPart _MainPart) : base(XmlSrc, mainPartQuantity, _MainPart)
        {
            m_nType = eSteelObjects.kCompoundBeam;
            XmlNodeList assembly = XmlSrc.SelectNodes("part");
            if (assembly.Count > 0)
            {
                XmlAttribute attrib = BomUtils.FindAttributeByName(assembly.Item(0).Attributes, "behavior");
                if (attrib != null)
                {
                    behavior = attrib.Value;
                }
            }

        }

        public BomCompoundBeamItem(BomCompoundBeamItem src) : base(src)
        {
            this.behavior = src.behavior;
        }

        /// <summary>
        /// When compound beams are not present, a Separated one is dropped if beams are present and
        /// any other one, including a null behavior, if plates are present; with both present every
        /// compound beam is dropped. A hidden item stays hidden.
        /// </summary>
        public override bool usedForList()
        {
            bool bDisplay = !bHideFromOutput;

            // discard compound beams if beams/plates are preset instead, SACE -2061
            if (!BomModelExtractRepr.IsItemPresent(eSteelObjects.kCompoundBeam))
            {
                if (BomModelExtractRepr.IsItemPresent(eSteelObjects.kBeam))
                {
                    if (behavior == "Separated")
                    {
                        bDisplay = false; // Discard
                    }
                }
                if (BomModelExtractRepr.IsItemPresent(eSteelObjects.kPlate))
                {
                    if (behavior != "Separated")
                    {
                        bDisplay = false; // Discard
                    }
                }
            }
            return bDisplay;
        }

        public override void WriteXml(ref XmlTextWriter writer, bool isStructured, ref LogicSummaryInfo ParentInfo)
        {
            LogicSummaryInfo logicSummaryInfo = new LogicSummaryInfo();
            // The base writes into a local summary, which is merged into ParentInfo only after
            // behavior is written.
            base.WriteXml(ref writer, isStructured, ref logicSummaryInfo);
            writer.WriteElementString("behavior", this.behavior);
            ParentInfo.AddValuesFrom(logicSummaryInfo);
        }
    }
}
