/*
 * Presents a beam part to the report in three forms: XML extract elements, display attributes and
 * DSTV lines. The constructor caches the beam's saw length. writeXml and fillAttributes each run
 * the base version first and then append the same set of beam fields. writeXml writes raw numbers,
 * while fillAttributes writes unit-formatted strings. writeDstv hands its beam tag slots to the
 * shared static writeDstvLines, which plates also call with their own slots. That method fills a
 * fresh attribute set through the item's virtual fillAttributes, evaluates each tag of each slot
 * into the output string, and then passes the evaluated tokens to BomUpdReqUsedObjDataTracker.
 * Every cast assumes the item is a BomBeamItem, and any other type throws InvalidCastException.
 */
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
            // The base constructor runs first. This cast throws InvalidCastException when bomItem
            // is not a BomBeamItem.
            m_sawLength = ((BomBeamItem)bomItem).SawLength;
        }

        /// <summary>
        /// Write XML extract report: the base elements, then the beam elements.
        /// </summary>
        public override void writeXml(ref XmlTextWriter writer, ref LogicSummaryInfo ParentInfo)
        {
            // The base elements are written first, so in the extract every beam element follows
            // the common ones.
            base.writeXml(ref writer, ref ParentInfo);
            BomBeamItem beam = (BomBeamItem)m_myItem;

            writer.WriteElementString("IWebSawCutBitmapFilename", beam.webSawCutBitmapFilename);
            writer.WriteElementString("IFlangeSawCutBitmapFilename", beam.flageSawCutBitmapFilename);
            // XmlConvert writes numbers in culture-independent form, for example 1234.5 rather
            // than "1234,5". fillAttributes formats the same values through display units instead.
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
            // The values Ef to Cw are written raw here. fillAttributes formats the same names as
            // distances.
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
        /// Write Dstv extract report with the beam tag slots.
        /// </summary>
        public override void writeDstv(ref string writer, BomLogicAttributeSet parentAttrs, ref BomUnits bomUnits, ref BomDstvTemplate _dstvTemplate)
        {
            // The beam slots are H_Beam, W_Beam and A_Beam. The N line uses kDstvTagN_Beam for
            // every item, whatever slots are passed.
            writeDstvLines(this, ref writer, parentAttrs, ref bomUnits, _dstvTemplate,
                eDstvTemplatePart.kDstvTagH_Beam, eDstvTemplatePart.kDstvTagW_Beam, eDstvTemplatePart.kDstvTagA_Beam);
        }

        /// <summary>
        /// Writes the DSTV lines of a part: a main part writes H (and N), any other part W, N and A.
        /// Each line is its letter, then each tag value of its slot after the separator.
        /// </summary>
        internal static void writeDstvLines(BomLogicItem item, ref string writer, BomLogicAttributeSet parentAttrs, ref BomUnits bomUnits, BomDstvTemplate _dstvTemplate,
            eDstvTemplatePart h, eDstvTemplatePart w, eDstvTemplatePart a)
        {
            // fillAttributes is virtual, so the concrete item's override adds its own entries,
            // whether beam, plate or a subclass such as grating.
            BomLogicAttributeSet thisAttrs = new BomLogicAttributeSet(parentAttrs);
            item.fillAttributes(ref thisAttrs, ref bomUnits);
            GenericString allTokens;
            // The token list is filled once and reused for every tag of every line written below.
            thisAttrs.FillTokens(out allTokens);

            // A main part that comes from an immaterial main part is treated as an ordinary part
            // and gets W, N and A lines instead of H and N.
            bool isMainPart = item.m_myItem.IsMainPart && !item.isFromImmaterialMainpart();
            // For example, a main part with NCFile "p.nc" gives an H line and then an N line. A
            // non-main part with an empty NCFile gives only a W line and an A line.
            string letters = isMainPart ? "HN" : "WNA";
            foreach (char letter in letters)
            {
                // The N line is skipped when NCFile is null or empty, for main and other parts
                // alike.
                if (letter == 'N' && String.IsNullOrEmpty(item.m_myItem.NCFile))
                    continue;
                eDstvTemplatePart part = letter == 'H' ? h : letter == 'W' ? w : letter == 'A' ? a : eDstvTemplatePart.kDstvTagN_Beam;
                DstvTag[] tags = _dstvTemplate.getDstvTagAt(part);
                // Each line, the first included, starts with a newline and then its letter. With
                // separator ";" and tag values "A" and "B" this gives "\nH;A;B", and a slot with
                // no tags gives just "\nH".
                writer += "\n" + letter;
                for (int i = 0; i < tags.Length; i++)
                {
                    // PutSpaceForEmptyValues from the template is passed to every tag evaluation.
                    string evalString = thisAttrs.EvaluateDstvTagItem(ref allTokens, ref tags[i], _dstvTemplate.PutSpaceForEmptyValues);
                    writer += _dstvTemplate.Separator + evalString;
                }
            }

            // The evaluated DSTV tokens are recorded once per item, after all of its lines are
            // written.
            BomUpdReqUsedObjDataTracker.addTokensFromItem(item.m_myItem, thisAttrs.EvaluatedDstvTokens);
        }

        /// <summary>
        /// fill attributes values connected with this item: the base ones, then the beam ones.
        /// </summary>
        public override void fillAttributes(ref BomLogicAttributeSet attrSet, ref BomUnits bomUnits)
        {
            // The base attributes are added before the beam ones, in the same order that writeXml
            // uses.
            base.fillAttributes(ref attrSet, ref bomUnits);
            BomBeamItem beam = (BomBeamItem)m_myItem;
            var units = bomUnits.UnitsManager;
            bool trim = bomUnits.TrimLastZeros;

            attrSet.AddAttr("IWebSawCutBitmapFilename", beam.webSawCutBitmapFilename);
            attrSet.AddAttr("IFlangeSawCutBitmapFilename", beam.flageSawCutBitmapFilename);
            // Each value is formatted with the unit of its own quantity: distances, angles, weight
            // per distance and area per distance. The trim flag is applied to every call.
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
