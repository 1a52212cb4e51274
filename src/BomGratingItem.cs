/*
 * Extends the plate item with grating data read from elements under a "part" child of the source
 * node. The base constructor loads the plate data first, then each grating element overwrites its
 * field only when present. Numeric text goes through TryParse, so a missing element keeps the
 * field's default and unparsable text sets it to 0. WriteXml writes the grating elements after the
 * base plate output. It then folds the summary that the base collected into the caller's summary.
 */
using System.Xml;

namespace Autodesk.AdvanceSteel.AstBomReport
{
  ///////////////////////////////////////////////
  /// BomGratingItem
  ///////////////////////////////////////////////
  class BomGratingItem : BomPlateItem
  {
    /// <summary>
    /// String fields stay null when their element is missing from the source XML.
    /// </summary>
    public string BarGratingSeries;
    public string BearingBarThicknessName;
    public string BearingBarWidthName;
    public string CrossBarName;
    public string ProductName;
    public string ConnectorName;
    public double EDValue;
    public double WidthExtensionLeft;
    public double WidthExtensionRight;
    public double BarSpacing;
    public double CrossBarSpacing;
    public int BarQuantity;
    public int CrossBarQuantity;
    public double ExactPaintArea;

    /// <summary>
    /// Only the type tag is set here, so every grating field keeps its default value.
    /// </summary>
    public BomGratingItem() : base()
    {
      m_nType = eSteelObjects.kGrating;
    }

    /// <summary>
    /// XmlSrc points to "part" node
    /// expects Length for "dim" argument
    /// expects XDir, YDir, ZDir of globalCoordinateSystem
    /// </summary>
    /// <param name="XmlSrc"></param>
    /// <param name="mainPartQuantity"></param>
    /// <param name="_MainPart"></param>
    public BomGratingItem(XmlNode XmlSrc, long mainPartQuantity, BomMainPart _MainPart)
        : base(XmlSrc, mainPartQuantity, _MainPart)
    {
      // The type tag is set after the base constructor has run, so the grating type replaces any
      // type the base assigned.
      m_nType = eSteelObjects.kGrating;

      XmlNodeList nodeSet;

      // BarGratingSeries
      nodeSet = XmlSrc.SelectNodes("part" + "/" + "BarGratingSeries");
      // The relative path matches elements under a "part" child of XmlSrc, and only the first
      // match is used.
      if (nodeSet.Count > 0)
      {
        BarGratingSeries = nodeSet.Item(0).InnerText;
      }
      // BearingBarThicknessName
      nodeSet = XmlSrc.SelectNodes("part" + "/" + "BearingBarThicknessName");
      if (nodeSet.Count > 0)
      {
        BearingBarThicknessName = nodeSet.Item(0).InnerText;
      }
      // BearingBarWidthName
      nodeSet = XmlSrc.SelectNodes("part" + "/" + "BearingBarWidthName");
      if (nodeSet.Count > 0)
      {
        BearingBarWidthName = nodeSet.Item(0).InnerText;
      }
      // CrossBarName
      nodeSet = XmlSrc.SelectNodes("part" + "/" + "CrossBarName");
      if (nodeSet.Count > 0)
      {
        CrossBarName = nodeSet.Item(0).InnerText;
      }
      // ProductName
      nodeSet = XmlSrc.SelectNodes("part" + "/" + "ProductName");
      if (nodeSet.Count > 0)
      {
        ProductName = nodeSet.Item(0).InnerText;
      }
      // ConnectorName
      nodeSet = XmlSrc.SelectNodes("part" + "/" + "ConnectorName");
      if (nodeSet.Count > 0)
      {
        ConnectorName = nodeSet.Item(0).InnerText;
      }
      // IGratingWidth (Width)
      nodeSet = XmlSrc.SelectNodes("part" + "/" + "width");
      if (nodeSet.Count > 0)
      {
        // Width is inherited from the plate base. A grating "width" element replaces what the base
        // loaded, and because TryParse writes 0 on failure, unparsable text zeroes Width instead
        // of keeping the base value.
        double.TryParse(nodeSet.Item(0).InnerText, out Width);
      }
      // EDValue
      nodeSet = XmlSrc.SelectNodes("part" + "/" + "EDValue");
      if (nodeSet.Count > 0)
      {
        // TryParse uses the current culture's number format, while WriteXml writes these values in
        // XmlConvert's culture-independent form, so input and output formats can differ.
        double.TryParse(nodeSet.Item(0).InnerText, out EDValue);
      }
      // WidthExtensionLeft
      nodeSet = XmlSrc.SelectNodes("part" + "/" + "WidthExtensionLeft");
      if (nodeSet.Count > 0)
      {
        double.TryParse(nodeSet.Item(0).InnerText, out WidthExtensionLeft);
      }
      // WidthExtensionRight
      nodeSet = XmlSrc.SelectNodes("part" + "/" + "WidthExtensionRight");
      if (nodeSet.Count > 0)
      {
        double.TryParse(nodeSet.Item(0).InnerText, out WidthExtensionRight);
      }
      // BarSpacing
      nodeSet = XmlSrc.SelectNodes("part" + "/" + "BarSpacing");
      if (nodeSet.Count > 0)
      {
        double.TryParse(nodeSet.Item(0).InnerText, out BarSpacing);
      }
      // CrossBarSpacing
      nodeSet = XmlSrc.SelectNodes("part" + "/" + "CrossBarSpacing");
      if (nodeSet.Count > 0)
      {
        double.TryParse(nodeSet.Item(0).InnerText, out CrossBarSpacing);
      }
      // BarQuantity
      nodeSet = XmlSrc.SelectNodes("part" + "/" + "BarQuantity");
      if (nodeSet.Count > 0)
      {
        // int.TryParse accepts whole numbers only, so text such as "12.0" leaves BarQuantity at 0.
        int.TryParse(nodeSet.Item(0).InnerText, out BarQuantity);
      }
      // CrossBarQuantity
      nodeSet = XmlSrc.SelectNodes("part" + "/" + "CrossBarQuantity");
      if (nodeSet.Count > 0)
      {
        int.TryParse(nodeSet.Item(0).InnerText, out CrossBarQuantity);
      }
      // ExactPaintArea
      nodeSet = XmlSrc.SelectNodes("part" + "/" + "ExactPaintArea");
      if (nodeSet.Count > 0)
      {
        double.TryParse(nodeSet.Item(0).InnerText, out ExactPaintArea);
      }
    }

    /// <summary>
    /// Copy constructor
    /// </summary>
    /// <param name="src"></param>
    public BomGratingItem(BomGratingItem src) : base((BomPlateItem)src)
    {
      // Only ConnectorName and the numeric values are copied on top of the base copy.
      // BarGratingSeries, BearingBarThicknessName, BearingBarWidthName, CrossBarName and
      // ProductName stay null in the new item.
      ConnectorName = src.ConnectorName;
      EDValue = src.EDValue;
      WidthExtensionLeft = src.WidthExtensionLeft;
      WidthExtensionRight = src.WidthExtensionRight;
      BarSpacing = src.BarSpacing;
      CrossBarSpacing = src.CrossBarSpacing;
      BarQuantity = src.BarQuantity;
      CrossBarQuantity = src.CrossBarQuantity;
      ExactPaintArea = src.ExactPaintArea;
    }

    /// <summary>
    /// A fresh summary collects what the base writer reports, and it is merged into ParentInfo only
    /// after all grating elements have been written.
    /// </summary>
    public override void WriteXml(ref XmlTextWriter writer, bool isStructured, ref LogicSummaryInfo ParentInfo)
    {
      LogicSummaryInfo ownInfo = new LogicSummaryInfo();

      // Call base method
      base.WriteXml(ref writer, isStructured, ref ownInfo);

      writer.WriteElementString("IGratingConnectorName", ConnectorName);
      // totalNumberOfGratingConnectors is inherited and is not set anywhere in this class.
      writer.WriteElementString("IGratingConnectorQuantity", totalNumberOfGratingConnectors.ToString());
      // XmlConvert writes a value such as 1.5 as "1.5" whatever the current culture is.
      writer.WriteElementString("IEDValue", XmlConvert.ToString(EDValue));
      writer.WriteElementString("IWidthExtensionLeft", XmlConvert.ToString(WidthExtensionLeft));
      writer.WriteElementString("IWidthExtensionRight", XmlConvert.ToString(WidthExtensionRight));
      writer.WriteElementString("IBarSpacing", XmlConvert.ToString(BarSpacing));
      writer.WriteElementString("ICrossBarSpacing", XmlConvert.ToString(CrossBarSpacing));
      writer.WriteElementString("IBarQuantity", XmlConvert.ToString(BarQuantity));
      writer.WriteElementString("ICrossBarQuantity", XmlConvert.ToString(CrossBarQuantity));
      writer.WriteElementString("IExactPaintArea", XmlConvert.ToString(ExactPaintArea));

      ParentInfo.AddValuesFrom(ownInfo);
    }
  }
}
