using System;
using System.Xml;
using Autodesk.AdvanceSteel.Modelling;
using DSCROOTSCOMLib;

namespace Autodesk.AdvanceSteel.AstBomReport
{
    /// <summary>
    /// Implements BomLogicItem for the type BomPlateItem
    /// </summary>
    public class BomLogicItemPlate : BomLogicItem
    {
        /// <summary>
        /// Ctor. The item must be a BomPlateItem; its area is the plate area.
        /// </summary>
        public BomLogicItemPlate(LogicItemType nType, BomItem bomItem)
          : base(nType, bomItem)
        {
            m_area = ((BomPlateItem)bomItem).Area1;
        }

        /// <summary>
        /// Write XML extract report: the base elements, then the plate elements.
        /// </summary>
        public override void writeXml(ref XmlTextWriter writer, ref LogicSummaryInfo ParentInfo)
        {
            base.writeXml(ref writer, ref ParentInfo);
            BomPlateItem plate = (BomPlateItem)m_myItem;

            writer.WriteElementString("IThick", XmlConvert.ToString(plate.Thickness));
            writer.WriteElementString("IThickness", XmlConvert.ToString(plate.Thickness));
            writer.WriteElementString("IWidth", XmlConvert.ToString(plate.Width));
            writer.WriteElementString("IArea1", XmlConvert.ToString(plate.Area1));
            writer.WriteElementString("IContour", XmlConvert.ToString(plate.ContourLength));
            writer.WriteElementString("IContourLength", XmlConvert.ToString(plate.ContourLength));
        }

        /// <summary>
        /// Write Dstv extract report: a main part writes H (and N), any other part W, N and A.
        /// </summary>
        public override void writeDstv(ref string writer, BomLogicAttributeSet parentAttrs, ref BomUnits bomUnits, ref BomDstvTemplate _dstvTemplate)
        {
            BomLogicAttributeSet thisAttrs = new BomLogicAttributeSet(parentAttrs);
            fillAttributes(ref thisAttrs, ref bomUnits);
            GenericString allTokens;
            thisAttrs.FillTokens(out allTokens);

            if (m_myItem.IsMainPart && !isFromImmaterialMainpart())
            {
                writeDstvLine(ref writer, "H", eDstvTemplatePart.kDstvTagH_Plate, thisAttrs, ref allTokens, _dstvTemplate);
                if (!String.IsNullOrEmpty(m_myItem.NCFile))
                    writeDstvLine(ref writer, "N", eDstvTemplatePart.kDstvTagN_Beam, thisAttrs, ref allTokens, _dstvTemplate);
            }
            else
            {
                writeDstvLine(ref writer, "W", eDstvTemplatePart.kDstvTagW_Plate, thisAttrs, ref allTokens, _dstvTemplate);
                if (!String.IsNullOrEmpty(m_myItem.NCFile))
                    writeDstvLine(ref writer, "N", eDstvTemplatePart.kDstvTagN_Beam, thisAttrs, ref allTokens, _dstvTemplate);
                writeDstvLine(ref writer, "A", eDstvTemplatePart.kDstvTagA_Plate, thisAttrs, ref allTokens, _dstvTemplate);
            }

            BomUpdReqUsedObjDataTracker.addTokensFromItem(m_myItem, thisAttrs.EvaluatedDstvTokens);
        }

        /// <summary>
        /// Appends one DSTV line: a newline, its letter, then each tag value after the separator.
        /// </summary>
        private static void writeDstvLine(ref string writer, string letter, eDstvTemplatePart part, BomLogicAttributeSet attrs, ref GenericString allTokens, BomDstvTemplate _dstvTemplate)
        {
            DstvTag[] tags = _dstvTemplate.getDstvTagAt(part);
            writer += "\n" + letter;
            for (int i = 0; i < tags.Length; i++)
            {
                string evalString = attrs.EvaluateDstvTagItem(ref allTokens, ref tags[i], _dstvTemplate.PutSpaceForEmptyValues);
                writer += _dstvTemplate.Separator + evalString;
            }
        }

        /// <summary>
        /// fill attributes values connected with this item: the base ones, then the plate ones.
        /// </summary>
        public override void fillAttributes(ref BomLogicAttributeSet attrSet, ref BomUnits bomUnits)
        {
            base.fillAttributes(ref attrSet, ref bomUnits);
            BomPlateItem plate = (BomPlateItem)m_myItem;
            var units = bomUnits.UnitsManager;
            bool trim = bomUnits.TrimLastZeros;

            attrSet.AddAttr("IThick", units.UnitOfDistance.GetDisplayString(plate.Thickness, trim));
            attrSet.AddAttr("IThickness", units.UnitOfDistance.GetDisplayString(plate.Thickness, trim));
            attrSet.AddAttr("IWidth", units.UnitOfDistance.GetDisplayString(plate.Width, trim));
            attrSet.AddAttr("IArea1", units.UnitOfArea.GetDisplayString(plate.Area1, trim));
            attrSet.AddAttr("IContour", units.UnitOfDistance.GetDisplayString(plate.ContourLength, trim));
            attrSet.AddAttr("IContourLength", units.UnitOfDistance.GetDisplayString(plate.ContourLength, trim));
        }
    }
}
