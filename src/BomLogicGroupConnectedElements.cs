/*
 * Group listing the bolts of one bolted connection. setConnection must be called first:
 * generateItems turns each bolt of the connection into a child item, evaluateExpressions computes
 * each bolt's assembly expression, and writeXml writes the connection's header followed by every
 * visible bolt with that expression. Items are also compared by their single part number, and
 * quantities are left as the items hold them.
 */
using System.Xml;


namespace Autodesk.AdvanceSteel.AstBomReport
{
    internal class BomLogicGroupConnectedElements : BomLogicGroup
    {
        private PhysicalBoltedConnection connection;
        public BomLogicGroupConnectedElements(LogicGroupType nType) 
            : base(nType) { }

        internal void generateItems()
        {
            // Without a connection no items are created, and writeXml later skips the group
            // because it is empty.
            if (this.connection == null) return;
            foreach (BomBoltItem bolt in this.connection.Bolts)
            {
                BomLogicItem item = BomLogicItem.createLogicItem(bolt);
                this.AddItem(item);
            }
        }

        public override void evaluateExpressions(ref BomUnits bomUnits)
        {
            // Every child item is cast to a bolt item, so only items created by generateItems
            // belong in this group.
            foreach (BomLogicItem item in childItems)
            {
                ((BomBoltItem)item.m_myItem).evaluateBoltAssemblyExpression(ref bomUnits);
            }
        }

        public override void writeGroupAttributes(  ref XmlTextWriter writer
                                                  , ref LogicSummaryInfo ParentInfo)
        {
            var ownerMainpart = this.connection.GetOwnerMainpart();
            writer.WriteElementString("MQuantity", this.connection.Quantity.ToString());

            // MGroup is the first main part id followed by the connection quantity, e.g. id A5 and
            // quantity 4 give A54.
            writer.WriteElementString("MGroup", this.connection.ConnectedPieces.getFirstMainpartId() + this.connection.Quantity.ToString());
            // The owner fields are left out entirely when the connection has no owning main part.
            if (ownerMainpart != null)
            {
                writer.WriteElementString("MName", ownerMainpart.BasePartName);
                writer.WriteElementString("MNum", ownerMainpart.Num);
                writer.WriteElementString("MAssembly", ownerMainpart.AssemblyName);
                writer.WriteElementString("MClass", ownerMainpart.BasePartType);
                writer.WriteElementString("IClass", ownerMainpart.BasePartType);
            }
        }

        public override void writeXml(  ref XmlTextWriter writer
                                      , ref LogicSummaryInfo ParentInfo)
        {
            if ((this.childGroups.Count == 0) && (this.childItems.Count == 0))
                return;

            writer.WriteStartElement(m_strNameForXml);
            writeGroupAttributes(ref writer, ref ParentInfo);

            for (int i = 0; i < childItems.Count; i++)
            {
                BomLogicItem item = (BomLogicItem)childItems[i];
                if (!item.m_myItem.bHideFromOutput)
                {
                    writer.WriteStartElement("item");
                    item.writeXml(ref writer, ref ParentInfo);
                    // The expression set by evaluateExpressions is appended inside each item
                    // element after the item's own fields.
                    writer.WriteElementString("IBoltAssemblyExpression", ((BomBoltItem)item.m_myItem).BoltAssemblyExpression);
                    writer.WriteEndElement();
                }
            }
            for (int i = 0; i < childGroups.Count; i++)
            {
                ((BomLogicGroup)childGroups[i]).writeXml(ref writer, ref ParentInfo);
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Empty override: the base quantity calculation is skipped, so items keep their
        /// quantities.
        /// </summary>
        public override void calculateQuantitiesForItems() { }

        internal void setConnection(PhysicalBoltedConnection conn)
        {
            this.connection = conn;
        }

        public override bool getAdditionalPositionNumberToTestIfEqual(  BomLogicItem item
                                                                      , out string posNum)
        {
            // Always compares the single part number as an additional key.
            posNum = item.m_myItem.Num;
            return true;
        }
    }
}
