// The other part of frmDataBase, which nothing opens.
using System.Windows;
using System.Windows.Forms;

namespace Autodesk.AdvanceSteel.AstBomReport
{
    public partial class frmDataBase
    {
        private ListBox lbFormats = new ListBox();

        /// <summary>
        /// Keys of the known formats; their texts come from a ResourceDictionary. Nothing fills it.
        /// </summary>
        private string[] MatrixFormat = new string[0];

        /// <summary>
        /// True when strFormat equals, ignoring case, the text that nls holds for strKey (the key
        /// itself when nls has no such entry). nIndex is the key's position in MatrixFormat.
        /// </summary>
        private bool FormatMatches(int nIndex, string strFormat, string strKey, ResourceDictionary nls)
        {
            string strText = nls.Contains(strKey) ? nls[strKey] as string : strKey;
            return string.Compare(strFormat, strText, true) == 0;
        }
    }
}
