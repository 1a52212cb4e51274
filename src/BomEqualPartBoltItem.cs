using System.Xml;

namespace Autodesk.AdvanceSteel.AstBomReport
{
  ///////////////////////////////////////////////
  /// BomEqualPartBoltItem - Bolt with children from equal parts xml node
  ///////////////////////////////////////////////
  public class BomEqualPartBoltItem : BomEqualPartItem
  {
    /// <summary>
    /// Id text of all the parts to which the bolt is connected
    /// </summary>
    public string ConnectedPartsIds { get; private set; }
    public BomBoltConnectedElements connectedElements; 

    /// <summary>
    /// Never leaves ConnectedPartsIds null, so BomBoltConnectedElements always receives a string,
    /// empty when the node is absent.
    /// </summary>
    public BomEqualPartBoltItem(XmlNode equalPartNode) : base(equalPartNode)
    {
      // Get ConnectedPartsIds
      XmlNodeList nodeSet;
      nodeSet = equalPartNode.SelectNodes("ConnectedPartsIds");
      if (nodeSet.Count > 0)
      {
        // InnerXml keeps any markup inside the node; only the first matching child is used.
        ConnectedPartsIds = nodeSet[0].InnerXml;
      }
      else
      {
        ConnectedPartsIds = string.Empty;
      }
      connectedElements = new BomBoltConnectedElements(ConnectedPartsIds);
    }
  }
}
