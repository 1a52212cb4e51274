using Autodesk.AdvanceSteel.Modelling;
using System.Collections.Generic;


namespace Autodesk.AdvanceSteel.AstBomReport
{
    // Logic container for bolt connections that live on the same physical connection group
    // If there are different bolt types, the find will return null.
    // Internal connected objects are comprised of the actual bolts on the connection plus the related element record for the connection
    public class PhysicalBoltedConnection
    {
        /// <summary>
        /// Resolved once in the constructor from the first mainpart of the connected pieces. It
        /// stays null when there are no connected pieces or no mainpart is found.
        /// </summary>
        private BomMainPart ownerMainpart = null;
        private BomBoltConnectedElements connectedPieces = null;    // Connected part for all the bolts in the list

        /// <summary>
        /// Counts how many similar physical connections were merged into this one, through
        /// IncrementQuantity. It is not a count of bolts; each bolt item keeps its own Quantity.
        /// </summary>
        public int Quantity { get; private set; }

        public BomBoltConnectedElements ConnectedPieces
        {
            get { return connectedPieces; }
        }

 
        public List<BomBoltItem> Bolts
        {
            get { return bolts; }
        }

        private List<BomBoltItem> bolts = new List<BomBoltItem>();
    
        public PhysicalBoltedConnection(BomBoltItem bolt)
        {
            Quantity = 1; 

            // Every bolt added later is assumed to share these connected pieces; AppendBolt does
            // not check this.
            this.connectedPieces = bolt.connectedElements;
            bolts.Add(bolt);

            ownerMainpart = GetOwnerMainpart();
        }

        // Searches for a similar bolt in the connection and in case of success it increments the quantity of a bolt type.
        // If the search is fail it will append a new bolt type to the connection.
        public void AppendBolt(BomBoltItem bolt)
        {
      //NO-NLS-BEGIN
            var similarBolt = FindBolt(bolt);
            if (null != similarBolt)
                similarBolt.Quantity += bolt.Quantity;
            else
                bolts.Add(bolt);
      //NO-NLS-END
    }

        /// <summary>
        /// Returns null when there are no connected pieces or the id does not resolve to a
        /// mainpart.
        /// </summary>
        public BomMainPart GetOwnerMainpart()
        {
            BomMainPart part = null;
            if (null != connectedPieces)
                part = BomModelExtractRepr.getMainPartWithId(connectedPieces.getFirstMainpartId());
            return part;
        }

        // Used for sorting connections in the printing list:
        // 1. First criteria to sort are the mainpart so all connections on the same mainpart are grouped
        // 2. The second criteria are the quantities of the physical connections
        public static int CompareConnections(PhysicalBoltedConnection conn1, PhysicalBoltedConnection conn2)
        {
            int res = 0;
            // If either connection has no owner mainpart the result is 0, so those connections
            // keep no defined order against the others.
            if (null != conn1.ownerMainpart && null != conn2.ownerMainpart)
            {
                res = conn1.ownerMainpart.Num.CompareTo(conn2.ownerMainpart.Num);

                // Ties on mainpart number are broken by ascending connection quantity, for example
                // 2 before 5.
                if( res == 0)
                    res = conn1.Quantity.CompareTo(conn2.Quantity);
            }
            return res;
        }
        #region private

        // Find if another equal bolt exists in the list
        private BomBoltItem FindBolt(BomBoltItem boltToSearch)
        {
            BomBoltItem foundItem = null;
            foreach (var item in bolts)
            {
                if (item.isEqualTo(boltToSearch))
                {
                    foundItem = item;
                    break;
                }
            }
            return foundItem;
        }
        #endregion  // private

      //NO-NLS-BEGIN
        internal bool isSimilarWith(PhysicalBoltedConnection otherConnection)
        {
            // Element lists are compared by position, so the same elements in a different order
            // count as not similar.
            bool result = connectedPieces.Elements.Count == otherConnection.connectedPieces.Elements.Count;
            for ( int i = 0; result && i < connectedPieces.Elements.Count; i++)
            {
                BomBoltConnectedElement connEl = connectedPieces.Elements[i];
                BomBoltConnectedElement otherConnEl = otherConnection.connectedPieces.Elements[i];
                // Elements match when they have the same SpId and either the same MpId or two
                // mainparts that resolve to the same Num.
                if (connEl.SpId == otherConnEl.SpId)
                {
                    if (connEl.MpId == otherConnEl.MpId)
                        continue;

                    //Slave mainpart -> search for master and compare numbers of the two masters
                    BomMainPart mainpart1 = BomModelExtractRepr.getMainPartWithId(connEl.MpId);
                    BomMainPart mainpart2 = BomModelExtractRepr.getMainPartWithId(otherConnEl.MpId);
                    if (mainpart1 != null && mainpart2 != null && mainpart1.Num == mainpart2.Num)
                    {
                        continue;
                    }
                }
                result = false;
            }

            return result;
        }
      //NO-NLS-END

        internal void IncrementQuantity()
        {
            Quantity++;
        }
    }
}
