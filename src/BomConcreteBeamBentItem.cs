/*
 * Concrete bent-beam report item that adds nothing to the bent-beam item but its object type,
 * kConcreteBeamBent, set in the default and XML constructors; the copy constructor only calls the
 * base copy.
 */
using AstDb = Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess.AstCrtlDb;
using System.Xml;

namespace Autodesk.AdvanceSteel.AstBomReport
{
    internal class BomConcreteBeamBentItem : BomBentBeamItem
    {
        public BomConcreteBeamBentItem() : base()
        {
            m_nType = eSteelObjects.kConcreteBeamBent;
        }

        public BomConcreteBeamBentItem(XmlNode XmlSrc, long mainPartQuantity, BomMainPart _MainPart) : base(XmlSrc, mainPartQuantity, _MainPart)
        {
            m_nType = eSteelObjects.kConcreteBeamBent;
        }

        public BomConcreteBeamBentItem(BomConcreteBeamBentItem src) : base(src)
        {
        }
    }
}
