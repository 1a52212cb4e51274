using System.Collections.Generic;

namespace Autodesk.AdvanceSteel.AstBomReport
{
    //this is a key-value pair. I wish I could use KeyValuePair<TKey,TValue> 
    //from System.Colection.Generic anywhere instead
    public class BomDbKeyNamePair
    {
        /// <summary>
        /// A numeric id paired with a display name; both fields stay public and writable.
        /// </summary>
        public int id;
        public string Name;
        public BomDbKeyNamePair(int idC, string NameC)
        {
            id = idC;
            Name = NameC;
        }
    }
}
