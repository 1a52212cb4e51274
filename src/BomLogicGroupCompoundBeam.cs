/*
 * Group for one compound beam whose child items are its parts. calculateQuantitiesForItems scales
 * each part's main part quantity by the beam's explicit quantity before the base calculation,
 * addChildrenValues derives per-beam unit values and totals from the parts, and
 * writeGroupAttributes writes them with the beam's identifiers. The CompoundBeam property must be
 * set before any of these run, since all three read it.
 */
using System.Xml;


namespace Autodesk.AdvanceSteel.AstBomReport
{
    public class BomLogicGroupCompoundBeam : BomLogicGroup
    {
        private BomCompoundBeamItem m_myItem;

	public BomLogicGroupCompoundBeam(LogicGroupType nType)
	: base(nType) { }

	public BomCompoundBeamItem CompoundBeam
	{
        	get
           	{
            		return m_myItem;
           	}

        	set
           	{
            		m_myItem = value;
           	}
	}

        /// <summary>
        /// Unit values are per single compound beam: a part with total weight 120 in a beam of
        /// explicit quantity 3 adds 40. Totals, amount, length, area and saw length add the parts'
        /// group figures unchanged.
        /// </summary>
        public override void addChildrenValues()
        {

          for (int i=0; i<childItems.Count; i++)
          {
            BomLogicItem item = (BomLogicItem) childItems[i];

            m_dfUnitWeight       +=  item.m_dfTotalWeight
                                   / m_myItem.ExplicitQuantity;
            m_dfUnitExactWeight  +=  item.m_dfTotalExactWeight
                                   / m_myItem.ExplicitQuantity;
            m_dfUnitPaint        +=  item.m_dfTotalPaint
                                   / m_myItem.ExplicitQuantity;
            m_nUnitAmount        +=  item.m_nQuantity;

	      m_dfTotalWeight      +=  item.m_dfGroupWeight;
	      m_dfTotalExactWeight +=  item.m_dfGroupExactWeight;
	      m_dfTotalPaint       +=  item.m_dfGroupPaint;
            m_nTotalAmount       +=  item.m_nGroupQuantity;

            m_SLength            +=  item.m_GroupLength;
            m_SArea              +=  item.m_GroupArea;
            m_SSawLength         +=  item.m_GroupSawLength;

          } 


      }

          public override void calculateQuantitiesForItems()
          {
              for (int i = 0; i < childItems.Count; i++)
              {
                  BomLogicItem item = (BomLogicItem)childItems[i];
                  // Scaling runs before the base calculation so that it already sees the
                  // multiplied value; example: main part quantity 2 in a beam of explicit quantity
                  // 3 becomes 6.
                  item.m_nMainPartQuantity *= m_myItem.ExplicitQuantity;
              }
              base.calculateQuantitiesForItems();
          } 

          /// <summary>
          /// Overridden with an empty body, so no child items are removed from this group.
          /// </summary>
          public override void removeUnnecessaryItems()
          {
          }

        public override void writeGroupAttributes(  ref XmlTextWriter writer
                                                  , ref LogicSummaryInfo ParentInfo)
        {

            writer.WriteElementString("MName", m_strClassName);
            writer.WriteElementString("MNote", "");
            writer.WriteElementString("MId", m_myItem.MainPartId);
            writer.WriteElementString("MGroup", m_myItem.Id);
            writer.WriteElementString("MClass", m_strClassName);

            string strTOCString;
            // MTOC joins the beam number and class name with a hyphen, e.g. 12 and Beam give
            // 12-Beam.
            strTOCString = m_myItem.Num;
            strTOCString += "-";
            strTOCString += m_strClassName;

            writer.WriteElementString("MTOC", strTOCString);
            writer.WriteElementString("MNum", m_myItem.Num);
            // Example: explicit quantity 3 and main part quantity 2 report MQuantity 6.
            long quantity = m_myItem.ExplicitQuantity * m_myItem.m_mainPartQuantity;

            writer.WriteElementString("MQuantity", quantity.ToString());
            writer.WriteElementString("MUnitWeight", XmlConvert.ToString(m_dfUnitWeight));
            writer.WriteElementString("MUnitExactWeight", XmlConvert.ToString(m_dfUnitExactWeight));
            writer.WriteElementString("MUnitPaint", XmlConvert.ToString(m_dfUnitPaint));
            writer.WriteElementString("MUnitAmount", m_nUnitAmount.ToString());

            writer.WriteElementString("MTotalWeight", XmlConvert.ToString(m_dfTotalWeight));
            writer.WriteElementString("MTotalExactWeight", XmlConvert.ToString(m_dfTotalExactWeight));
            writer.WriteElementString("MTotalPaint", XmlConvert.ToString(m_dfTotalPaint));
            writer.WriteElementString("MTotalAmount", m_nTotalAmount.ToString());

        }

    };

}
