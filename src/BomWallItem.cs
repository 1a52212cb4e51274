/*
 * Specializes the plate item so that its default and XML-reading constructors tag the object as a
 * wall, while the copy constructor delegates entirely to the base copy.
 */
using System.Xml;

namespace Autodesk.AdvanceSteel.AstBomReport
{
    class BomWallItem : BomPlateItem
    {
        public BomWallItem()
        {
            m_nType = eSteelObjects.kWall;
        }

        public BomWallItem(XmlNode XmlSrc, long mainPartQuantity, BomMainPart _MainPart)
            : base(XmlSrc, mainPartQuantity, _MainPart)
        {
            // This runs after the base constructor body, so it overrides any type the base set
            // while reading the XML.
            m_nType = eSteelObjects.kWall;
        }

        public BomWallItem(BomWallItem src)
            : base(src)
        { }
    }
}
