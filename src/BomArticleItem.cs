/*
 * Article BOM item that only fixes its type to kArticle and otherwise relies on the base item's
 * constructors.
 */
using System.Xml;

namespace Autodesk.AdvanceSteel.AstBomReport
{
	class BomArticleItem : BomItem
	{
		public BomArticleItem()
		{
			m_nType = eSteelObjects.kArticle;
		}

		public BomArticleItem(XmlNode XmlSrc, long mainPartQuantity, BomMainPart _MainPart)
			: base(XmlSrc, mainPartQuantity, _MainPart)
		{
			m_nType = eSteelObjects.kArticle;
		}

		public BomArticleItem(BomArticleItem src)
			: base(src)
		{ }

	}
}
