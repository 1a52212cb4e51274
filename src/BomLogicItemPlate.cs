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
        /// Write Dstv extract report with the plate tag slots.
        /// </summary>
        public override void writeDstv(ref string writer, BomLogicAttributeSet parentAttrs, ref BomUnits bomUnits, ref BomDstvTemplate _dstvTemplate)
        {
            BomLogicItemBeam.writeDstvLines(this, ref writer, parentAttrs, ref bomUnits, _dstvTemplate,
                eDstvTemplatePart.kDstvTagH_Plate, eDstvTemplatePart.kDstvTagW_Plate, eDstvTemplatePart.kDstvTagA_Plate);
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
