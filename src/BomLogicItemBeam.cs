using System;
using System.Xml;
using Autodesk.AdvanceSteel.Modelling;
using DSCROOTSCOMLib;

namespace Autodesk.AdvanceSteel.AstBomReport
{
    /// <summary>
    /// Implements BomLogicItem for the type BomBeamItem
    /// </summary>
    public class BomLogicItemBeam : BomLogicItem
    {
        /// <summary>
        /// Ctor. The item must be a BomBeamItem; its saw length is the cutting length.
        /// </summary>
        public BomLogicItemBeam(LogicItemType nType, BomItem bomItem)
          : base(nType, bomItem)
        {
            m_sawLength = ((BomBeamItem)bomItem).SawLength;
        }

        /// <summary>
        /// Write XML extract report: the base elements, then the beam elements.
        /// </summary>
        public override void writeXml(ref XmlTextWriter writer, ref LogicSummaryInfo ParentInfo)
        {
            base.writeXml(ref writer, ref ParentInfo);
            BomBeamItem beam = (BomBeamItem)m_myItem;

            writer.WriteElementString("IWebSawCutBitmapFilename", beam.webSawCutBitmapFilename);
            writer.WriteElementString("IFlangeSawCutBitmapFilename", beam.flageSawCutBitmapFilename);
            writer.WriteElementString("ISysLength", XmlConvert.ToString(beam.SysLength));
            writer.WriteElementString("ISawLength", XmlConvert.ToString(beam.SawLength));
            writer.WriteElementString("IAngleX1", XmlConvert.ToString(beam.AngleX1));
            writer.WriteElementString("IAngleY1", XmlConvert.ToString(beam.AngleY1));
            writer.WriteElementString("IAngleX2", XmlConvert.ToString(beam.AngleX2));
            writer.WriteElementString("IAngleY2", XmlConvert.ToString(beam.AngleY2));
            writer.WriteElementString("IRadius", XmlConvert.ToString(beam.Radius));
            writer.WriteElementString("IWeightMetre", XmlConvert.ToString(beam.MetreWeight));
            writer.WriteElementString("IPaintMetre", XmlConvert.ToString(beam.MetrePaint));
            writer.WriteElementString("IBevelledNote", beam.BevelledNote);
            writer.WriteElementString("IEf", XmlConvert.ToString(beam.Ef));
            writer.WriteElementString("IDf", XmlConvert.ToString(beam.Df));
            writer.WriteElementString("IEw", XmlConvert.ToString(beam.Ew));
            writer.WriteElementString("IDw", XmlConvert.ToString(beam.Dw));
            writer.WriteElementString("IBf", XmlConvert.ToString(beam.Bf));
            writer.WriteElementString("ICf", XmlConvert.ToString(beam.Cf));
            writer.WriteElementString("IBw", XmlConvert.ToString(beam.Bw));
            writer.WriteElementString("ICw", XmlConvert.ToString(beam.Cw));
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
                writeDstvLine(ref writer, "H", eDstvTemplatePart.kDstvTagH_Beam, thisAttrs, ref allTokens, _dstvTemplate);
                if (!String.IsNullOrEmpty(m_myItem.NCFile))
                    writeDstvLine(ref writer, "N", eDstvTemplatePart.kDstvTagN_Beam, thisAttrs, ref allTokens, _dstvTemplate);
            }
            else
            {
                writeDstvLine(ref writer, "W", eDstvTemplatePart.kDstvTagW_Beam, thisAttrs, ref allTokens, _dstvTemplate);
                if (!String.IsNullOrEmpty(m_myItem.NCFile))
                    writeDstvLine(ref writer, "N", eDstvTemplatePart.kDstvTagN_Beam, thisAttrs, ref allTokens, _dstvTemplate);
                writeDstvLine(ref writer, "A", eDstvTemplatePart.kDstvTagA_Beam, thisAttrs, ref allTokens, _dstvTemplate);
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
        /// fill attributes values connected with this item: the base ones, then the beam ones.
        /// </summary>
        public override void fillAttributes(ref BomLogicAttributeSet attrSet, ref BomUnits bomUnits)
        {
            base.fillAttributes(ref attrSet, ref bomUnits);
            BomBeamItem beam = (BomBeamItem)m_myItem;
            var units = bomUnits.UnitsManager;
            bool trim = bomUnits.TrimLastZeros;

            attrSet.AddAttr("IWebSawCutBitmapFilename", beam.webSawCutBitmapFilename);
            attrSet.AddAttr("IFlangeSawCutBitmapFilename", beam.flageSawCutBitmapFilename);
            attrSet.AddAttr("ISysLength", units.UnitOfDistance.GetDisplayString(beam.SysLength, trim));
            attrSet.AddAttr("ISawLength", units.UnitOfDistance.GetDisplayString(beam.SawLength, trim));
            attrSet.AddAttr("IAngleX1", units.UnitOfAngle.GetDisplayString(beam.AngleX1, trim));
            attrSet.AddAttr("IAngleY1", units.UnitOfAngle.GetDisplayString(beam.AngleY1, trim));
            attrSet.AddAttr("IAngleX2", units.UnitOfAngle.GetDisplayString(beam.AngleX2, trim));
            attrSet.AddAttr("IAngleY2", units.UnitOfAngle.GetDisplayString(beam.AngleY2, trim));
            attrSet.AddAttr("IRadius", units.UnitOfDistance.GetDisplayString(beam.Radius, trim));
            attrSet.AddAttr("IWeightMetre", units.UnitOfWeightPerDistance.GetDisplayString(beam.MetreWeight, trim));
            attrSet.AddAttr("IPaintMetre", units.UnitOfAreaPerDistance.GetDisplayString(beam.MetrePaint, trim));
            attrSet.AddAttr("IBevelledNote", beam.BevelledNote);
            attrSet.AddAttr("IEf", units.UnitOfDistance.GetDisplayString(beam.Ef, trim));
            attrSet.AddAttr("IDf", units.UnitOfDistance.GetDisplayString(beam.Df, trim));
            attrSet.AddAttr("IEw", units.UnitOfDistance.GetDisplayString(beam.Ew, trim));
            attrSet.AddAttr("IDw", units.UnitOfDistance.GetDisplayString(beam.Dw, trim));
            attrSet.AddAttr("IBf", units.UnitOfDistance.GetDisplayString(beam.Bf, trim));
            attrSet.AddAttr("ICf", units.UnitOfDistance.GetDisplayString(beam.Cf, trim));
            attrSet.AddAttr("IBw", units.UnitOfDistance.GetDisplayString(beam.Bw, trim));
            attrSet.AddAttr("ICw", units.UnitOfDistance.GetDisplayString(beam.Cw, trim));
        }
    }
}
