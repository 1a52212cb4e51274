/*
 * Records, for each object ID, which tokens a BOM item uses, in a static dictionary that lasts
 * until resetAll clears it together with the header token list. addTokensFromItem splits the
 * item's comma-separated UpdReqUsedIds and adds one record per ID, copying the main part ID and
 * the quantity flag.
 */
using System.Collections.Generic;
using System.Collections;

namespace Autodesk.AdvanceSteel.AstBomReport
{
    public class UpdReqUsedObjData
    {
        public UpdReqUsedObjData()
        {
            id = "";
            MainPartId = "";
            tokens = new ArrayList();
        }
        public string  id;
        public string MainPartId;
        public ArrayList tokens;
        public bool m_bQuantityIsUsedAsSPQuantInModel;
        public bool m_bHasGeometryTokens;
    }
    public static class BomUpdReqUsedObjDataTracker
    {
        public static Dictionary<string, UpdReqUsedObjData> m_ObjsInfo = new Dictionary<string, UpdReqUsedObjData>();
        public static ArrayList m_UsedHeaderTokens = new ArrayList();
        
        static public void addTokensFromItem(BomItem _item, ArrayList _tokens)
        {
            string[] objID = _item.UpdReqUsedIds.Split(',');
            foreach (string id in objID)
            {
                UpdReqUsedObjData objData = new UpdReqUsedObjData();
                objData.id = id;
                objData.MainPartId = _item.MainPartId;
                objData.m_bQuantityIsUsedAsSPQuantInModel = _item.m_bQuantityIsUsedAsSPQuantInModel;
                // Every ID from one call shares the same _tokens list object, so a later change to
                // that list shows in all of their records.
                objData.tokens = _tokens;
                // An ID already present keeps its first record. IDs are not trimmed, so "7, 8"
                // stores "7" and " 8".
                if(m_ObjsInfo.ContainsKey(id) == false)
                    m_ObjsInfo.Add(id, objData);
            }
        }
        static public void resetAll()
        {
            m_ObjsInfo.Clear();
            m_UsedHeaderTokens.Clear();
        }
    }
}
