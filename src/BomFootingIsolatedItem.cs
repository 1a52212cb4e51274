using System.Xml;

namespace Autodesk.AdvanceSteel.AstBomReport
{
  ///////////////////////////////////////////////
  /// BomFootingIsolatedItem
  ///////////////////////////////////////////////
  class BomFootingIsolatedItem : BomPlateItem
  {
    /// <summary>
    /// Only the type tag differs from the plate item; all geometry and quantity data come from the
    /// BomPlateItem base.
    /// </summary>
    public BomFootingIsolatedItem() : base()
    {
      m_nType = eSteelObjects.kFootingIsolated;
    }

    /// <summary>
    /// XmlSrc points to "part" node
    /// expects LengthY for dim arg
    /// expects XDir, YDir, ZDir of globalCoordinateSystem
    /// </summary>
    /// <param name="XmlSrc"></param>
    /// <param name="mainPartQuantity"></param>
    /// <param name="_MainPart"></param>
    public BomFootingIsolatedItem(XmlNode XmlSrc, long mainPartQuantity, BomMainPart _MainPart) : base(XmlSrc, mainPartQuantity, _MainPart)
    {
      // Set after the base constructor runs, so it overrides whatever type the plate base
      // assigned.
      m_nType = eSteelObjects.kFootingIsolated;
    }

    /// <summary>
    /// Copy constructor
    /// </summary>
    /// <param name="src"></param>
    public BomFootingIsolatedItem(BomFootingIsolatedItem src) : base((BomPlateItem)src)
    {

    }
  }
}
