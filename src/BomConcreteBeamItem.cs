/*
 * Concrete beam report item that adds nothing to the beam item but its object type,
 * kConcreteBeamSet, set in the default and XML constructors; the copy constructor only calls the
 * base copy.
 */
using System.Xml;
using AstDb = Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess.AstCrtlDb;

namespace Autodesk.AdvanceSteel.AstBomReport
{
    /// <summary>
    /// Item for BomBuilder, concrete beam
    /// </summary>
    internal class BomConcreteBeamItem : BomBeamItem
    {
        public BomConcreteBeamItem() : base()
        {
            m_nType = eSteelObjects.kConcreteBeam;
        }

        public BomConcreteBeamItem(XmlNode XmlSrc, long mainPartQuantity, BomMainPart _MainPart) : base(XmlSrc, mainPartQuantity, _MainPart)
        {
            m_nType = eSteelObjects.kConcreteBeam;
        }

        public BomConcreteBeamItem(BomConcreteBeamItem src) : base(src)
        {
        }
    }
}
