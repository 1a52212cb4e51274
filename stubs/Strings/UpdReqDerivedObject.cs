// Stand-in for the host's COM dependency record of a derived document (DSCROOTSCOMLib.UpdReqDerivedObject, UpdReqUsedObj).
using System.Collections.Generic;

namespace DSCROOTSCOMLib
{
    public interface UpdReqUsedObj
    {
        string ObjectId { get; set; }
        int HasGeometryTokens { get; set; }
        void addToken(string token);
        // Read by the host.
        List<string> Tokens { get; }
    }

    public class UpdReqUsedObjClass : UpdReqUsedObj
    {
        public string ObjectId { get; set; }
        public int HasGeometryTokens { get; set; }
        public List<string> Tokens { get; } = new List<string>();

        public void addToken(string token)
        {
            Tokens.Add(token);
        }
    }

    public interface UpdReqDerivedObject
    {
        int TemplateKey { get; set; }
        int TemplateLocation { get; set; }
        void AddSelectionObj(string objectId);
        void AddUsedObj(UpdReqUsedObj usedObj);
        // Read by the host.
        List<string> SelectionObjs { get; }
        List<UpdReqUsedObj> UsedObjs { get; }
    }

    public class UpdReqDerivedObjectClass : UpdReqDerivedObject
    {
        public int TemplateKey { get; set; }
        public int TemplateLocation { get; set; }
        public List<string> SelectionObjs { get; } = new List<string>();
        public List<UpdReqUsedObj> UsedObjs { get; } = new List<UpdReqUsedObj>();

        public void AddSelectionObj(string objectId)
        {
            SelectionObjs.Add(objectId);
        }

        public void AddUsedObj(UpdReqUsedObj usedObj)
        {
            UsedObjs.Add(usedObj);
        }
    }
}
