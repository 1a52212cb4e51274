/*
 * Plain Windows Forms window; its constructor only calls InitializeComponent.
 */
using System.Windows.Forms;

namespace Autodesk.AdvanceSteel.AstBomReport
{
    public partial class frmManual : System.Windows.Forms.Form
    {

        public frmManual()
        {
            InitializeComponent();
        }
    }
}
