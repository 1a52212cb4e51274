// Stand-in for the host's report engine: the designer's toolbox, an empty panel.
using System.ComponentModel;
using System.Windows.Forms;

namespace Autodesk.AdvanceSteel.ReportControls
{
    public class Toolbox : Control, ISupportInitialize
    {
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        public void Reorder(Designer designer)
        {
        }

        public void EnsureCategories()
        {
        }
    }
}
