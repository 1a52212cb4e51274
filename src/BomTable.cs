/*
 * Parses a report's tables XML into lookups keyed by the "key" attribute. Profile sections give
 * weight and paint area per meter. Bolt sets and anchor sets give a list of merged components with
 * quantities, per-class weight totals, an explodable flag and name mappings. All parsing happens
 * in the BomTable constructor, and afterwards the table is only read through its getters. These
 * return null or 0.0 for unknown keys.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Windows.Forms;

using Autodesk.AdvanceSteel.AstBomReport;

using Autodesk.AdvanceSteel.DotNetRoots;
using Autodesk.AdvanceSteel.DotNetRoots.Units;

namespace Autodesk.AdvanceSteel.AstBomReport
{
  /// <summary>
  /// One kind of item in a bolt or anchor set. Quantity counts how many equal items were merged
  /// into this entry, starting at 1.
  /// </summary>
  class BoltSetComponent
  {
    public string m_denotation;
    public double m_weight;
    public string m_class;
    public string m_materialKey;
    public string m_materialName;
    public string m_standardKey;
    public string m_standardName;
    public int Quantity;

    public BoltSetComponent()
    {
      m_denotation = "";
      m_class = "";
      Quantity = 1;
      m_weight = 0.0;
    }

    /// <summary>
    /// Equality compares standard key, material key, class and denotation only. Two items that
    /// differ just in weight or names are therefore merged, and the first one's weight and names
    /// are kept.
    /// </summary>
    internal bool isEquals(BoltSetComponent other)
    {
      if ((m_standardKey == other.m_standardKey) && (m_materialKey == other.m_materialKey) && (m_class == other.m_class) && (m_denotation == other.m_denotation))
      {
        return true;
      }

      return false;
    }
  }

  /// <summary>
  /// Slots 0 to 3 of externalName are filled from externalName elements with index 1 to 4. Slots
  /// that are never given stay null, while name stays empty.
  /// </summary>
  public class MappingItem
  {
    public string name;
    public string[] externalName; // the max number of external names is 4

    public MappingItem()
    {
      name = "";
      externalName = new string[4];
    }
  }

  /// <summary>
  /// Shared by bolt sets and anchor sets. For an anchor set, m_dfBoltWeight holds the summed weight
  /// of Anchor items. m_components holds BoltSetComponent objects and m_Mappings holds MappingItem
  /// objects.
  /// </summary>
  class BoltTableInfo
  {
    bool bExplodable;

    public double m_dfBoltWeight;
    public double m_dfWasherWeight;
    public double m_dfNutWeight;
    public ArrayList m_components;

    public ArrayList m_Mappings;

    public BoltTableInfo()
    {
      m_components = new ArrayList();
      m_Mappings = new ArrayList();
    }

    public bool explodable
    {
      set { bExplodable = value; }
      get { return bExplodable; }
    }
  };

  /// <summary>
  /// Per-meter values for one profile section key. profileTypeClass is empty when the section has
  /// no sectionClass attribute.
  /// </summary>
  class BeamTableInfo
  {
    public double m_dfWeightPerMeter;
    public double m_dfPaintAreaPerMeter;

    public string profileTypeClass;
    
    public BeamTableInfo() 
    { 
      profileTypeClass = string.Empty; 
    }


  };

  class BomTable
  {
    /// <summary>
    /// Each dictionary is filled with Add, so two sections of the same kind with the same key make
    /// Dictionary.Add throw ArgumentException and end construction.
    /// </summary>
    Dictionary<string, BoltTableInfo> m_BoltInfo;
    Dictionary<string, BoltTableInfo> m_AnchorInfo;

    Dictionary<string, BeamTableInfo> m_BeamInfo;

    public BomTable(XmlNode tables)
    {
      // The dictionaries are created before the null check, so every getter also works on a table
      // built without tables data.
      m_BoltInfo = new Dictionary<string, BoltTableInfo>();
      m_AnchorInfo = new Dictionary<string, BoltTableInfo>();

      m_BeamInfo = new Dictionary<string, BeamTableInfo>();

      // if no tables information is provided in report the do not retrieve anithing
      if (null == tables)
      {
        return;
      }
      
      XmlNodeList nodes;

      // A profile section without a key is skipped. A section is stored only when both
      // weightPerMeter and paintAreaPerMeter exist, and unparsable numbers are stored as 0.
      nodes = tables.SelectNodes("profileSection");
      foreach (XmlNode node in nodes)
      {
        string groupKey;
        XmlAttribute tmpAttr;
        tmpAttr = BomUtils.FindAttributeByName(node.Attributes, "key");
        //beams
        if (null != tmpAttr)
        {
          groupKey = tmpAttr.InnerXml;
          string profileTypeClass = string.Empty;
          tmpAttr = BomUtils.FindAttributeByName(node.Attributes, "sectionClass");
          if (null != tmpAttr)
          {
            profileTypeClass = tmpAttr.InnerXml;
          }

          BeamTableInfo bmInfo = new BeamTableInfo();
          bmInfo.profileTypeClass = profileTypeClass;

          XmlNode nodeWeight = node.SelectSingleNode("weightPerMeter");
          XmlNode nodePaint = node.SelectSingleNode("paintAreaPerMeter");

          if ((null != nodeWeight) && (null != nodePaint))
          {
            double.TryParse(nodeWeight.InnerXml, out bmInfo.m_dfWeightPerMeter);
            double.TryParse(nodePaint.InnerXml, out bmInfo.m_dfPaintAreaPerMeter);

            m_BeamInfo.Add(groupKey, bmInfo);
          }
        }
      }

      nodes = tables.SelectNodes("boltSet");
      foreach (XmlNode node in nodes)
      {
        string groupKey;

        XmlAttribute tmpAttr;
        tmpAttr = BomUtils.FindAttributeByName(node.Attributes, "key");
        if (null != tmpAttr)
        {
          groupKey = tmpAttr.InnerXml;
          bool explodable = false;
          XmlNode explodeNode = node.SelectSingleNode("explodeAble");
          // A set is explodable only when the explodeAble text is exactly "1". A missing node or
          // any other text gives false.
          explodable = ((null != explodeNode) && ("1" == explodeNode.InnerXml));

          XmlNodeList components = node.SelectNodes("item");

          BoltTableInfo info = new BoltTableInfo();
          info.explodable = explodable;

          foreach (XmlNode comp in components)
          {
            // An item without a class attribute is ignored completely. It adds no weight and no
            // component.
            tmpAttr = BomUtils.FindAttributeByName(comp.Attributes, "class");
            if (null != tmpAttr)
            {
              BoltSetComponent bsComponent = new BoltSetComponent();
              bsComponent.m_class = tmpAttr.Value;
              XmlNode weightNode = comp.SelectSingleNode("weight");
              if (null != weightNode)
              {
                double.TryParse(weightNode.InnerXml, out bsComponent.m_weight);
              }
              XmlNode denotationNode = comp.SelectSingleNode("denotation");
              if (null != denotationNode)
              {
                bsComponent.m_denotation = denotationNode.InnerText;
              }

              XmlNode materialNode = comp.SelectSingleNode("material");
              if (null != materialNode)
              {
                tmpAttr = BomUtils.FindAttributeByName(materialNode.Attributes, "key");
                if (null != tmpAttr)
                {
                  bsComponent.m_materialKey = tmpAttr.Value;
                }

                tmpAttr = BomUtils.FindAttributeByName(materialNode.Attributes, "name");
                if (null != tmpAttr)
                {
                  bsComponent.m_materialName = tmpAttr.Value;
                }
              }

              XmlNode standardNode = comp.SelectSingleNode("standard");
              if (null != standardNode)
              {
                // The standard name defaults to the key and is replaced when a name attribute is
                // present.
                tmpAttr = BomUtils.FindAttributeByName(standardNode.Attributes, "key");
                if (null != tmpAttr)
                {
                  bsComponent.m_standardKey = tmpAttr.Value;
                  bsComponent.m_standardName = tmpAttr.Value;
                }

                tmpAttr = BomUtils.FindAttributeByName(standardNode.Attributes, "name");
                if (null != tmpAttr)
                {
                  bsComponent.m_standardName = tmpAttr.Value;
                }
              }

              // add item weigth
              if ("Bolt" == bsComponent.m_class)
              {
                info.m_dfBoltWeight += bsComponent.m_weight;
              }
              else if ("Washer" == bsComponent.m_class)
              {
                info.m_dfWasherWeight += bsComponent.m_weight;
              }
              else if ("Nut" == bsComponent.m_class)
              {
                info.m_dfNutWeight += bsComponent.m_weight;
              }

              // add item 
              bool bItemFound = false;
              foreach (BoltSetComponent item in info.m_components)
              {
                if (item.isEquals(bsComponent))
                {
                  item.Quantity++;
                  bItemFound = true;
                  break;
                }
              }

              if (false == bItemFound)
              {
                info.m_components.Add(bsComponent);
              }
            }
          }

          // add mapping item
          XmlNodeList nodeListMapping = node.SelectNodes("MappingItem");
          foreach (XmlNode nodeMapping in nodeListMapping)
          {
            MappingItem mapItem = new MappingItem();
            XmlAttribute attribute;

            attribute = BomUtils.FindAttributeByName(nodeMapping.Attributes, "name");
            if (null != attribute)
            {
              mapItem.name = attribute.InnerXml;
            }

            XmlNodeList nodesExternal = nodeMapping.SelectNodes("externalName");
            foreach(XmlNode nodeExternname in nodesExternal)
            {
              string extName = "";
              // The index starts at -1, and a failed parse sets it to 0, so both are rejected by
              // the 1 to 4 range check. An index of 2 fills slot 1.
              int index = -1;
              attribute = BomUtils.FindAttributeByName(nodeExternname.Attributes, "index");
              if (null != attribute)
              {
                int.TryParse(attribute.InnerXml, out index);
              }
              attribute = BomUtils.FindAttributeByName(nodeExternname.Attributes, "name");
              if (null != attribute)
              {
                extName = attribute.InnerXml;
              }

              if (0 < index && index < 5)
              {
                mapItem.externalName[index-1] = extName;
              }
            }

            // Each MappingItem element adds one entry, even one with no name or no valid external
            // names.
            info.m_Mappings.Add(mapItem);
          }

          m_BoltInfo.Add(groupKey, info);
        }
      }

      // Anchor sets are parsed the same way as bolt sets, except that the Anchor class, not Bolt,
      // feeds m_dfBoltWeight.
      nodes = tables.SelectNodes("anchorSet");
      foreach (XmlNode node in nodes)
      {
        string groupKey;

        XmlAttribute tmpAttr;
        tmpAttr = BomUtils.FindAttributeByName(node.Attributes, "key");
        if (null != tmpAttr)
        {
          groupKey = tmpAttr.InnerXml;
          bool explodable = false;
          XmlNode explodeNode = node.SelectSingleNode("explodeAble");
          explodable = ((null != explodeNode) && ("1" == explodeNode.InnerXml));

          XmlNodeList components = node.SelectNodes("item");

          BoltTableInfo info = new BoltTableInfo();
          info.explodable = explodable;

          foreach (XmlNode comp in components)
          {
            tmpAttr = BomUtils.FindAttributeByName(comp.Attributes, "class");
            if (null != tmpAttr)
            {
              BoltSetComponent bsComponent = new BoltSetComponent();
              bsComponent.m_class = tmpAttr.Value;
              XmlNode weightNode = comp.SelectSingleNode("weight");
              if (null != weightNode)
              {
                double.TryParse(weightNode.InnerXml, out bsComponent.m_weight);
              }
              XmlNode denotationNode = comp.SelectSingleNode("denotation");
              if (null != denotationNode)
              {
                bsComponent.m_denotation = denotationNode.InnerText;
              }

              XmlNode materialNode = comp.SelectSingleNode("material");
              if (null != materialNode)
              {
                tmpAttr = BomUtils.FindAttributeByName(materialNode.Attributes, "key");
                if (null != tmpAttr)
                {
                  bsComponent.m_materialKey = tmpAttr.Value;
                }

                tmpAttr = BomUtils.FindAttributeByName(materialNode.Attributes, "name");
                if (null != tmpAttr)
                {
                  bsComponent.m_materialName = tmpAttr.Value;
                }
              }

              XmlNode standardNode = comp.SelectSingleNode("standard");
              if (null != standardNode)
              {
                tmpAttr = BomUtils.FindAttributeByName(standardNode.Attributes, "key");
                if (null != tmpAttr)
                {
                  bsComponent.m_standardKey = tmpAttr.Value;
                  bsComponent.m_standardName = tmpAttr.Value;
                }

                tmpAttr = BomUtils.FindAttributeByName(standardNode.Attributes, "name");
                if (null != tmpAttr)
                {
                  bsComponent.m_standardName = tmpAttr.Value;
                }
              }

              // add item weigth
              if ("Anchor" == bsComponent.m_class)
              {
                info.m_dfBoltWeight += bsComponent.m_weight;
              }
              else if ("Washer" == bsComponent.m_class)
              {
                info.m_dfWasherWeight += bsComponent.m_weight;
              }
              else if ("Nut" == bsComponent.m_class)
              {
                info.m_dfNutWeight += bsComponent.m_weight;
              }


              // add item 
              bool bItemFound = false;
              foreach (BoltSetComponent item in info.m_components)
              {
                if (item.isEquals(bsComponent))
                {
                  item.Quantity++;
                  bItemFound = true;
                  break;
                }
              }

              if (false == bItemFound)
              {
                info.m_components.Add(bsComponent);
              }
            }
          }


          // add mapping item
          XmlNodeList nodeListMapping = node.SelectNodes("MappingItem");
          foreach (XmlNode nodeMapping in nodeListMapping)
          {
            MappingItem mapItem = new MappingItem();
            XmlAttribute attribute;

            attribute = BomUtils.FindAttributeByName(nodeMapping.Attributes, "name");
            if (null != attribute)
            {
              mapItem.name = attribute.InnerXml;
            }

            XmlNodeList nodesExternal = nodeMapping.SelectNodes("externalName");
            foreach(XmlNode nodeExternname in nodesExternal)
            {
              string extName = "";
              int index = -1;
              attribute = BomUtils.FindAttributeByName(nodeExternname.Attributes, "index");
              if (null != attribute)
              {
                int.TryParse(attribute.InnerXml, out index);
              }
              attribute = BomUtils.FindAttributeByName(nodeExternname.Attributes, "name");
              if (null != attribute)
              {
                extName = attribute.InnerXml;
              }

              if (0 < index && index < 5)
              {
                mapItem.externalName[index-1] = extName;
              }
            }

            info.m_Mappings.Add(mapItem);
          }

          m_AnchorInfo.Add(groupKey, info);
        }
      }
    }

    /// <summary>
    /// TryGetValue leaves value null when the key is unknown, so callers must check for null.
    /// </summary>
    public BeamTableInfo getBeamTableInfo(string strKey)
    {
      BeamTableInfo value;
      m_BeamInfo.TryGetValue(strKey, out value);

      return value;
    }

    public BoltTableInfo getBoltTableInfo(string strKey)
    {
      BoltTableInfo value;
      m_BoltInfo.TryGetValue(strKey, out value);

      return value;
    }

    public BoltTableInfo getAnchorTableInfo(string strKey)
    {
      BoltTableInfo value;
      m_AnchorInfo.TryGetValue(strKey, out value);

      return value;
    }

    /// <summary>
    /// Returns the bolt, nut and washer totals added together. For example, 0.3 + 0.05 + 0.02 gives
    /// 0.37. An unknown key returns 0.0, the same as a set with no weighted items.
    /// </summary>
    public double getBoltSetWeight(string strKey)
    {
      double value = 0.0;
      BoltTableInfo group;

      if (m_BoltInfo.TryGetValue(strKey, out group))
      {
        value = group.m_dfBoltWeight + group.m_dfNutWeight + group.m_dfWasherWeight;
      }

      return value;
    }

    /// <summary>
    /// Returns anchor, nut and washer weight. The anchor part is read from m_dfBoltWeight, where
    /// anchor set parsing stores it.
    /// </summary>
    public double getAnchorSetWeight(string strKey)
    {
      double value = 0.0;
      BoltTableInfo group;

      if (m_AnchorInfo.TryGetValue(strKey, out group))
      {
        value = group.m_dfBoltWeight + group.m_dfNutWeight + group.m_dfWasherWeight;
      }

      return value;
    }

  }
}
