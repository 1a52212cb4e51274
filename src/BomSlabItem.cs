/*
 * Slab entry that reuses all plate parsing, copying and XML output, and differs only in the object
 * type it sets.
 */
using System;

namespace Autodesk.AdvanceSteel.AstBomReport
{
  [Serializable]
  class BomSlabItem : BomPlateItem
  {
    public BomSlabItem()
    {
      m_nType = eSteelObjects.kSlab;
    }

    public BomSlabItem(System.Xml.XmlNode XmlSrc, long mainPartQuantity, BomMainPart _MainPart) : base(XmlSrc, mainPartQuantity, _MainPart)
    {
      m_nType = eSteelObjects.kSlab;
    }

    public BomSlabItem(BomSlabItem src) : base(src)
    {
    }
  };
}
