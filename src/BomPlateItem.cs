/*
 * Holds a plate entry of the bill-of-materials report: thickness, width, area, contour length and
 * an unwindable flag. The XML constructor reads these from "part" child elements of the source
 * node after the base class has read its own fields, and the copy constructor copies them.
 * WriteXml writes them as report elements after the base output.
 */
using System;
using System.Xml;

namespace Autodesk.AdvanceSteel.AstBomReport
{
  [Serializable]
  class BomPlateItem : BomItem
  {
    public double Thickness;

    public double Width;

    public double Area1;

    public double ContourLength;

    public bool Unwindable;

    public bool isUnwindable { get { return Unwindable; } }

    public BomPlateItem()
    {
      m_nType = eSteelObjects.kPlate;
    }

    /// <summary>
    /// Only the first matching node is used for each value. A missing node leaves the field at 0 or
    /// false, and unparsable text makes TryParse set it to 0. Any isUnwidable text other than
    /// exactly "0" counts as unwindable, so "1", "no" and an empty string all give true.
    /// </summary>
    public BomPlateItem(XmlNode XmlSrc, long mainPartQuantity, BomMainPart _MainPart) : base(XmlSrc, mainPartQuantity, _MainPart)
    {
      m_nType = eSteelObjects.kPlate;
      XmlNodeList tmpList = XmlSrc.SelectNodes("part/thickness");
      if (tmpList.Count > 0)
      {
        double.TryParse(tmpList.Item(0).InnerText, out Thickness);
      }

      tmpList = XmlSrc.SelectNodes("part/width");
      if (tmpList.Count > 0)
      {
        double.TryParse(tmpList.Item(0).InnerText, out Width);
      }

      tmpList = XmlSrc.SelectNodes("part/area1");
      if (tmpList.Count > 0)
      {
        double.TryParse(tmpList.Item(0).InnerText, out Area1);
      }

      tmpList = XmlSrc.SelectNodes("part/contourLength");
      if (tmpList.Count > 0)
      {
        double.TryParse(tmpList.Item(0).InnerText, out ContourLength);
      }

      tmpList = XmlSrc.SelectNodes("part/isUnwidable");
      if (tmpList.Count > 0)
      {
        Unwindable = tmpList.Item(0).InnerText != "0";
      }
    }

    public BomPlateItem(BomPlateItem src) : base(src)
    {
      Thickness = src.Thickness;
      Width = src.Width;
      Area1 = src.Area1;
      ContourLength = src.ContourLength;
      Unwindable = src.Unwindable;
    }

    public override void WriteXml(ref XmlTextWriter writer, bool isStructured, ref LogicSummaryInfo ParentInfo)
    {
      // The base part writes into a fresh summary, and that summary is merged into ParentInfo only
      // after the plate elements have been written.
      LogicSummaryInfo tmpInfo = new LogicSummaryInfo();
      base.WriteXml(ref writer, isStructured, ref tmpInfo);

      // Thickness and contour length are each written under two element names, in invariant
      // XmlConvert format.
      writer.WriteElementString("IThick", XmlConvert.ToString(Thickness));
      writer.WriteElementString("IThickness", XmlConvert.ToString(Thickness));
      writer.WriteElementString("IWidth", XmlConvert.ToString(Width));
      writer.WriteElementString("IArea1", XmlConvert.ToString(Area1));
      writer.WriteElementString("IContour", XmlConvert.ToString(ContourLength));
      writer.WriteElementString("IContourLength", XmlConvert.ToString(ContourLength));

      ParentInfo.AddValuesFrom(tmpInfo);
    }
  };
}
