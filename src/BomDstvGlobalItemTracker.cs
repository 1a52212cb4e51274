/*
 * Holds process-wide static state for numbering bolts, site bolts, connectors and anchors in a
 * DSTV export, plus a running order counter. Callers look an item up with the Is...Used methods,
 * which return the stored number of the first matching record or -1, and record new items with the
 * Add... methods. The tracker never assigns or advances the base numbers itself; callers read and
 * write them through the properties. resetAll restores every counter to its start value and
 * empties all four lists, so data from an earlier run carries over until it is called.
 */
using System;
using System.Collections;

namespace Autodesk.AdvanceSteel.AstBomReport
{
    public class BomDstvGlobalItemTracker
    {
        /// <summary>
        /// Private constructor, so the type is used only through its static members.
        /// </summary>
        private BomDstvGlobalItemTracker()
        {
        }

        static int m_nOrder = 1;
        /// <summary>
        /// Start values of each numbering range; resetAll restores these same values, so changing
        /// one here needs the same change there.
        /// </summary>
        static long m_nBoltNumber = 500000;
        static long m_nBoltSiteNumber = 600000;
        static long m_nConnectorNumber = 550000;
        static long m_nAnchorNumber = 700000;
        static public Int32 Order
        {
            get
            {
                return m_nOrder;
            }
            set
            {
                m_nOrder = value;
            }
        }
        static public Int64 BoltNumber
        {
            get
            {
                return m_nBoltNumber;
            }
            set
            {
                m_nBoltNumber = value;
            }
        }
        static public Int64 BoltSiteNumber
        {
            get
            {
                return m_nBoltSiteNumber;
            }
            set
            {
                m_nBoltSiteNumber = value;
            }
        }
        static public Int64 ConnectorNumber
        {
            get
            {
                return m_nConnectorNumber;
            }
            set
            {
                m_nConnectorNumber = value;
            }
        }
        static public Int64 AnchorNumber
        {
            get
            {
                return m_nAnchorNumber;
            }
            set
            {
                m_nAnchorNumber = value;
            }
        }
        /// <summary>
        /// The ArrayLists hold boxed copies of the structs passed to Add..., so later changes to
        /// the caller's variable do not alter a stored entry.
        /// </summary>
        static ArrayList m_BoltTraker = new ArrayList();
        static ArrayList m_BoltSiteTraker = new ArrayList();
        static ArrayList m_ConnectorTraker = new ArrayList();
        static ArrayList m_AnchorTraker = new ArrayList();

        /// <summary>
        /// Fields match by exact string and double equality, and nNumber is ignored: two records
        /// differing only in number are equal, while lengths 20.0 and 20.0000001 are not.
        /// </summary>
        static private bool IsEqual_BoltData(BoltData bd1, BoltData bd2)
        {
            bool bRet = false;
            if ((bd1.sStandard == bd2.sStandard) &&
                (bd1.sSetName == bd2.sSetName) &&
                (bd1.dBoltLength == bd2.dBoltLength) &&
                (bd1.dDiameter == bd2.dDiameter) &&
                (bd1.sExternal1 == bd2.sExternal1) &&
                (bd1.sExternal3 == bd2.sExternal3))
            {
                bRet = true;
            }
            return bRet;
        }

        static private bool IsEqual_ConnectorData(ConnectorData cd1, ConnectorData cd2)
        {
            bool bRet = false;
            if ((cd1.sStandard == cd2.sStandard) &&
                (cd1.dDiameter == cd2.dDiameter) &&
                (cd1.dLength == cd2.dLength))
            {
                bRet = true;
            }
            return bRet;
        }

        /// <summary>
        /// Same fields as bolt matching plus dUnfoldedLength.
        /// </summary>
        static private bool IsEqual_AnchorData(AnchorData ad1, AnchorData ad2)
        {
            bool bRet = false;
            if ((ad1.sStandard == ad2.sStandard) &&
                (ad1.sSetName == ad2.sSetName) &&
                (ad1.dBoltLength == ad2.dBoltLength) &&
                (ad1.dDiameter == ad2.dDiameter) &&
                (ad1.sExternal1 == ad2.sExternal1) &&
                (ad1.sExternal3 == ad2.sExternal3) &&
                (ad1.dUnfoldedLength == ad2.dUnfoldedLength))
            {
                bRet = true;
            }
            return bRet;
        }

        static public void resetOrder()
        {
            m_nOrder = 1;
        }
        /// <summary>
        /// Post-increment returns the current value and then advances, so after resetOrder the
        /// calls give 1, 2, 3.
        /// </summary>
        static public int getNextOrder()
        {
            return m_nOrder++;
        }

        /// <summary>
        /// Linear search returning the first match's nNumber; -1 means not yet tracked. Only the
        /// earliest of several equal records is ever returned.
        /// </summary>
        static public long IsConnectorUsed(ConnectorData cd)
        {
            long bRet = -1;
            foreach (ConnectorData iData in m_ConnectorTraker)
            {
                if (IsEqual_ConnectorData(iData, cd))
                {
                    bRet = iData.nNumber;
                    break;
                }
            }
            return bRet;
        }

        /// <summary>
        /// Appends with no duplicate check; callers wanting one entry per item test with
        /// IsConnectorUsed first.
        /// </summary>
        static public void AddUsedConnector(ConnectorData cd)
        {
            m_ConnectorTraker.Add(cd);
        }

        static public long IsBoltUsed(BoltData bd)
        {
            long bRet = -1;
            foreach (BoltData iData in m_BoltTraker)
            {
                if (IsEqual_BoltData(iData, bd))
                {
                    bRet = iData.nNumber;
                    break;
                }
            }
            return bRet;
        }

        static public void AddUsedBolt(BoltData bd)
        {
            m_BoltTraker.Add(bd);
        }

        static public long IsAnchorUsed(AnchorData bd)
        {
            long bRet = -1;
            foreach (AnchorData iData in m_AnchorTraker)
            {
                if (IsEqual_AnchorData(iData, bd))
                {
                    bRet = iData.nNumber;
                    break;
                }
            }
            return bRet;
        }

        static public void AddUsedAnchor(AnchorData bd)
        {
            m_AnchorTraker.Add(bd);
        }

        /// <summary>
        /// Site bolts have their own list, so the same BoltData can carry different numbers as a
        /// site bolt and as a regular bolt.
        /// </summary>
        static public long IsBoltSiteUsed(BoltData bd)
        {
            long bRet = -1;
            foreach (BoltData iData in m_BoltSiteTraker)
            {
                if (IsEqual_BoltData(iData, bd))
                {
                    bRet = iData.nNumber;
                    break;
                }
            }
            return bRet;
        }

        static public void AddUsedBoltSite(BoltData bd)
        {
            m_BoltSiteTraker.Add(bd);
        }

        static public void resetAll()
        {
            m_nOrder = 1;
            m_nBoltNumber = 500000;
            m_nBoltSiteNumber = 600000;
            m_nConnectorNumber = 550000;
            m_nAnchorNumber = 700000;
            // Fresh lists replace the old ones, leaving any list a caller still holds untouched.
            m_BoltTraker = new ArrayList();
            m_BoltSiteTraker = new ArrayList();
            m_ConnectorTraker = new ArrayList();
            m_AnchorTraker = new ArrayList();
        }

        /// <summary>
        /// nNumber is the number returned by lookups; the other fields form the identity compared
        /// by IsEqual_BoltData.
        /// </summary>
        public struct BoltData
        {
            public long nNumber;
            public string sStandard;
            public string sSetName;
            public double dBoltLength;
            public double dDiameter;
            public string sExternal1;
            public string sExternal3;
        }

        public struct ConnectorData
        {
            public long nNumber;
            public string sStandard;
            public double dDiameter;
            public double dLength;
        }

        public struct AnchorData
        {
            public long nNumber;
            public string sStandard;
            public string sSetName;
            public double dBoltLength;
            public double dDiameter;
            public string sExternal1;
            public string sExternal3;
            public double dUnfoldedLength;
        }
    }
}
