/*
 * Reports a grating as a plate with extra fields. Because the class derives from
 * BomLogicItemPlate, the constructor stores Area1 as the area and DSTV output uses the plate tag
 * slots. writeXml and fillAttributes each run the plate version first, which in turn runs
 * BomLogicItem's. They then append the grating fields under the same names, raw in the XML and
 * unit-formatted in the attributes. The casts assume the item is a BomGratingItem.
 */
using System.Xml;
using Autodesk.AdvanceSteel.Modelling;

namespace Autodesk.AdvanceSteel.AstBomReport
{
    /// <summary>
    /// Implements BomLogicItem for the type BomGratingItem
    /// </summary>
    public class BomLogicItemGrating : BomLogicItemPlate
    {
        /// <summary>
        /// Ctor. The item must be a BomGratingItem.
        /// </summary>
        public BomLogicItemGrating(LogicItemType nType, BomItem bomItem)
          : base(nType, bomItem)
        { }

        /// <summary>
        /// Write XML extract report: the plate elements, then the grating elements.
        /// </summary>
        public override void writeXml(ref XmlTextWriter writer, ref LogicSummaryInfo ParentInfo)
        {
            // The XML element order is base elements, then plate elements, then grating elements.
            base.writeXml(ref writer, ref ParentInfo);
            BomGratingItem grating = (BomGratingItem)m_myItem;

            writer.WriteElementString("IGratingConnectorName", grating.ConnectorName);
            writer.WriteElementString("IGratingConnectorQuantity", grating.totalNumberOfGratingConnectors.ToString());
            writer.WriteElementString("IEDValue", XmlConvert.ToString(grating.EDValue));
            writer.WriteElementString("IWidthExtensionLeft", XmlConvert.ToString(grating.WidthExtensionLeft));
            writer.WriteElementString("IWidthExtensionRight", XmlConvert.ToString(grating.WidthExtensionRight));
            writer.WriteElementString("IBarSpacing", XmlConvert.ToString(grating.BarSpacing));
            writer.WriteElementString("ICrossBarSpacing", XmlConvert.ToString(grating.CrossBarSpacing));
            // The bar counts go through XmlConvert in the extract. fillAttributes passes them
            // unformatted.
            writer.WriteElementString("IBarQuantity", XmlConvert.ToString(grating.BarQuantity));
            writer.WriteElementString("ICrossBarQuantity", XmlConvert.ToString(grating.CrossBarQuantity));
            writer.WriteElementString("IExactPaintArea", XmlConvert.ToString(grating.ExactPaintArea));
        }

        /// <summary>
        /// fill attributes values connected with this item: the plate ones, then the grating ones.
        /// </summary>
        public override void fillAttributes(ref BomLogicAttributeSet attrSet, ref BomUnits bomUnits)
        {
            // The plate attributes, including thickness, width, area and contour, come before the
            // grating ones.
            base.fillAttributes(ref attrSet, ref bomUnits);
            BomGratingItem grating = (BomGratingItem)m_myItem;
            var units = bomUnits.UnitsManager;
            bool trim = bomUnits.TrimLastZeros;

            attrSet.AddAttr("IGratingConnectorName", grating.ConnectorName);
            // The counts (connectors, bars and cross bars) are added as raw values, with no unit
            // conversion. The spacings, extensions and ED value are formatted as distances.
            attrSet.AddAttr("IGratingConnectorQuantity", grating.totalNumberOfGratingConnectors);
            attrSet.AddAttr("IEDValue", units.UnitOfDistance.GetDisplayString(grating.EDValue, trim));
            attrSet.AddAttr("IWidthExtensionLeft", units.UnitOfDistance.GetDisplayString(grating.WidthExtensionLeft, trim));
            attrSet.AddAttr("IWidthExtensionRight", units.UnitOfDistance.GetDisplayString(grating.WidthExtensionRight, trim));
            attrSet.AddAttr("IBarSpacing", units.UnitOfDistance.GetDisplayString(grating.BarSpacing, trim));
            attrSet.AddAttr("ICrossBarSpacing", units.UnitOfDistance.GetDisplayString(grating.CrossBarSpacing, trim));
            attrSet.AddAttr("IBarQuantity", grating.BarQuantity);
            attrSet.AddAttr("ICrossBarQuantity", grating.CrossBarQuantity);
            // The exact paint area uses the area unit, not the distance unit that the values above
            // use.
            attrSet.AddAttr("IExactPaintArea", units.UnitOfArea.GetDisplayString(grating.ExactPaintArea, trim));
        }
    }
}
