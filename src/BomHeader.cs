/*
 * Collects project header data from the extract XML and writes it back out as the report's
 * "header" element. The constructor looks up each field with "//" paths that search the whole
 * owning document and stores the text found. It also takes the extract file name from the given
 * path and places the drawing number in the static BomDbAccess.DSTVDrawingNo instead of in this
 * object. Weights, amounts, counts and the template fields are not read here. Callers assign them
 * before calling WriteXml, which emits the elements in a fixed order together with the current
 * date and time.
 */
using System.Xml;
using System.Data.Common;

namespace Autodesk.AdvanceSteel.AstBomReport
{
  ///////////////////////////////////////////////
  /// BomHeader
  ///////////////////////////////////////////////
  public class BomHeader
  {
    public string ModelFilename;
    public string ExtractId;          // OBSOLETE 
    public string UpdateIndexId;      // OBSOLETE
    public string Extract;
    public string Template;
    /// <summary>
    /// This field and the totals and counters below are not set by the constructor, so they stay
    /// zero or null until a caller assigns them.
    /// </summary>
    public long TemplateType;
    public string Update;
    public string Name;
    public string Number;
    public string Client;
    public string Building;
    public string BuildingLocation;
    public string Contractor;
    public string UserProjAttr1;
    public string UserProjAttr2;
    public string UserProjAttr3;
    public string UserProjAttr4;
    public string UserProjAttr5;
    public string DateOrder;
    public string Designer;
    public string DateConstruction;
    public string Detailer;
    public double Weight;
    public double ExactWeight;
    public double Paint;
    public double Amount;
    public double MainAmount;
    public long AmountBolts;
    public int NumberOfDrawings;
    public int NumberOfDetails;
    public int NumberOfMPs;
    public int NumberOfSPs;
    public int NumberOfOverviews;

    public BomHeader(XmlNode header, string modelExtractFullPathName)
    {
      // These four are set to empty strings even when header is null. Every other string field
      // stays null unless its element is found.
      ExtractId = string.Empty;
      UpdateIndexId = string.Empty;
      Extract = string.Empty;
      Detailer = string.Empty;
      if (header != null)
      {
        XmlNode node;
        // A leading "//" searches from the document root, so a match can come from anywhere in the
        // owning document, not only from below header. The first match in document order wins.
        node = header.SelectSingleNode("//modelFilename");
        if (node != null)
        {
          ModelFilename = node.InnerText;
        }
        node = header.SelectSingleNode("//DrawingNumber");
        if (node != null)
        {
          // This writes a static member, so every BomHeader constructed shares one value and the
          // last header read sets it.
          BomDbAccess.DSTVDrawingNo = node.InnerText;
        }
        node = header.SelectSingleNode("//updateIndex");
        if (node != null)
        {
          // Update stays null when either the updateIndex element or its id attribute is missing.
          XmlAttribute xAttrUpdateIndex = BomUtils.FindAttributeByName(node.Attributes, "id");
          if (xAttrUpdateIndex != null)
          {
            Update = xAttrUpdateIndex.Value;
          }
        }
        node = header.SelectSingleNode("//project/name");
        if (node != null)
        {
          Name = node.InnerText;
        }
        node = header.SelectSingleNode("//project/number");
        if (node != null)
        {
          Number = node.InnerText;
        }
        node = header.SelectSingleNode("//project/client");
        if (node != null)
        {
          Client = node.InnerText;
        }
        node = header.SelectSingleNode("//project/building");
        if (node != null)
        {
          Building = node.InnerText;
        }
        node = header.SelectSingleNode("//project/buildingLocation");
        if (node != null)
        {
          BuildingLocation = node.InnerText;
        }
        node = header.SelectSingleNode("//project/contractor");
        if (node != null)
        {
          Contractor = node.InnerText;
        }
        node = header.SelectSingleNode("//project/dateOrder");
        if (node != null)
        {
          DateOrder = node.InnerText;
        }
        node = header.SelectSingleNode("//project/designer");
        if (node != null)
        {
          Designer = node.InnerText;
        }
        node = header.SelectSingleNode("//project/dateConstruction");
        if (node != null)
        {
          DateConstruction = node.InnerText;
        }
        node = header.SelectSingleNode("//project/detailer");
        if (node != null)
        {
          Detailer = node.InnerText;
        }
        node = header.SelectSingleNode("//project/UserProjAttr1");
        if (node != null)
        {
          UserProjAttr1 = node.InnerText;
        }
        node = header.SelectSingleNode("//project/UserProjAttr2");
        if (node != null)
        {
          UserProjAttr2 = node.InnerText;
        }
        node = header.SelectSingleNode("//project/UserProjAttr3");
        if (node != null)
        {
          UserProjAttr3 = node.InnerText;
        }
        node = header.SelectSingleNode("//project/UserProjAttr4");
        if (node != null)
        {
          UserProjAttr4 = node.InnerText;
        }
        node = header.SelectSingleNode("//project/UserProjAttr5");
        if (node != null)
        {
          UserProjAttr5 = node.InnerText;
        }
        // Only the backslash counts as a separator. For example, "C:\\Models\\job.xml" gives
        // "job.xml", while a path that uses only '/' is kept whole. The path is read only when
        // header is non-null.
        int iPos = modelExtractFullPathName.LastIndexOf('\\');
        if (iPos == -1)
        {
          Extract = modelExtractFullPathName;
        }
        else
        {
          Extract = modelExtractFullPathName.Substring(iPos + 1);
        }
      }
    }

    public void WriteXml(ref XmlTextWriter writer)
    {
      writer.WriteStartElement("header");

      writer.WriteElementString("File", ModelFilename);
      writer.WriteElementString("TemplateName", Template);
      writer.WriteElementString("TemplateType", XmlConvert.ToString(TemplateType));
      writer.WriteElementString("Update", Update);
      writer.WriteElementString("Weight", XmlConvert.ToString(Weight));
      writer.WriteElementString("ExactWeight", XmlConvert.ToString(ExactWeight));
      writer.WriteElementString("Paint", XmlConvert.ToString(Paint));
      writer.WriteElementString("Amount", XmlConvert.ToString(Amount));
      writer.WriteElementString("AmountBolts", XmlConvert.ToString(AmountBolts));
      writer.WriteElementString("MainAmount", XmlConvert.ToString(MainAmount));

      // Extract and Date are left out when BomUtils.AutomaticTests is set. Time and ShortDate are
      // still written on every call.
      if (!BomUtils.AutomaticTests)
        writer.WriteElementString("Extract", Extract);

      writer.WriteElementString("ExtractID", ExtractId);
      writer.WriteElementString("Name", Name);
      writer.WriteElementString("Number", Number);
      writer.WriteElementString("Client", Client);
      writer.WriteElementString("Building", Building);
      writer.WriteElementString("BuildingLocation", BuildingLocation);
      writer.WriteElementString("Contractor", Contractor);
      writer.WriteElementString("OrderDate", DateOrder);
      writer.WriteElementString("Designer", Designer);
      writer.WriteElementString("ConstructionDate", DateConstruction);
      writer.WriteElementString("Detailer", Detailer);

      if (!BomUtils.AutomaticTests)
        writer.WriteElementString("Date", System.DateTime.Today.ToShortDateString());

      // The time follows the current culture's short time pattern.
      writer.WriteElementString("Time", System.DateTime.Now.ToShortTimeString());
      // Day, month and year are joined as unpadded integers with no separator. Day 1 of month 12
      // and day 11 of month 2 therefore both begin with "112".
      writer.WriteElementString("ShortDate", string.Format("{0:d}{1:d}{2:d}", 
        System.DateTime.Today.Day, System.DateTime.Today.Month, System.DateTime.Today.Year));
      // DrawingNo is always the literal "??", not the value stored in BomDbAccess.DSTVDrawingNo.
      writer.WriteElementString("DrawingNo", "??");

      writer.WriteElementString("NumberOfDrawings", XmlConvert.ToString(NumberOfDrawings));
      writer.WriteElementString("NumberOfDetails", XmlConvert.ToString(NumberOfDetails));
      writer.WriteElementString("NumberOfMPs", XmlConvert.ToString(NumberOfMPs));
      writer.WriteElementString("NumberOfSPs", XmlConvert.ToString(NumberOfSPs));
      writer.WriteElementString("NumberOfOverviews", XmlConvert.ToString(NumberOfOverviews));
      // This closes the "header" element opened at the start of the method, leaving the writer at
      // the same nesting level as before the call.
      writer.WriteEndElement();
    }
  }
}
