using Autodesk.AdvanceSteel.DotNetRoots.Units;

namespace Autodesk.AdvanceSteel.AstBomReport
{
	/// <summary>
	/// A row used for storing timber beam properties.
	/// </summary>
	class BomTimberBeamItem : BomBeamItem
	{
		/// <summary>
		/// Initializes a new instance of <see cref="BomTimberBeamItem"/>.
		/// </summary>
		public BomTimberBeamItem()
		{
			// The parameterless constructor sets the object type itself, so a timber row never
			// reports the plain beam type.
			m_nType = eSteelObjects.kTimberBeam;

		}
		/// <summary>
		/// Initializes a new instance of <see cref="BomTimberBeamItem"/> .
		/// </summary>
		/// <param name="XmlSrc"></param>
		public BomTimberBeamItem(System.Xml.XmlNode XmlSrc, long mainPartQuantity,BomMainPart _MainPart)
			: base(XmlSrc, mainPartQuantity,_MainPart)
		{
			// Set after the base constructor has read the XML, so it overrides any type the base
			// class assigned from the source node.
			m_nType = eSteelObjects.kTimberBeam;
		}
		/// <summary>
		/// Initializes a new instance of <see cref="BomTimberBeamItem"/> .
		/// </summary>
		/// <param name="src"></param>
		public BomTimberBeamItem(BomTimberBeamItem src)
			: base(src)
		{
		}
	}
}
