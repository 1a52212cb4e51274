/*
 * Reads one equal-part XML node into an id and a quantity. The "id" attribute becomes Id, or an
 * empty string when it is absent, and the first explicitQuantity child, if there is one, replaces
 * the default quantity of 1.
 */
using System;
using System.Xml;

namespace Autodesk.AdvanceSteel.AstBomReport
{
  ///////////////////////////////////////////////
  /// BomEqualPartItem - Equivalent part item of singular "part" item
  ///////////////////////////////////////////////
  public class BomEqualPartItem
  {
    public string Id { get; private set; }
    /// <summary>
    /// An item counts as valid only when the id attribute was found and its value holds
    /// non-whitespace text.
    /// </summary>
    public bool IsValid => !string.IsNullOrWhiteSpace(Id);

    public long ExplicitQuantity { get; private set; }
    
    public BomEqualPartItem(XmlNode equalPartNode)
    {
      // Get Id
      XmlAttribute xAttrId = BomUtils.FindAttributeByName(equalPartNode.Attributes, "id");
      if (xAttrId != null)
      {
        Id = xAttrId.Value;
      }
      else
      {
        Id = string.Empty;
      }

      // Get explicitQuantity
      XmlNodeList nodeSet;
      nodeSet = equalPartNode.SelectNodes("explicitQuantity");
      ExplicitQuantity = 1;
      if (nodeSet.Count > 0)
      {
        // Int64.Parse throws on non-numeric or out-of-range text, so a malformed explicitQuantity
        // aborts construction instead of leaving the default of 1.
        ExplicitQuantity = Int64.Parse(nodeSet[0].InnerXml);
      }
    }
  }
}
