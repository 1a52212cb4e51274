// The dialog that picks the object kinds a report lists.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;

namespace Autodesk.AdvanceSteel.AstBomReport
{
    /// <summary>
    /// One check box per named object kind of BomDbAccess.SteelObjectNames. The index of a name is
    /// its eSteelObjects value and the bit (1 << value) in the mask; bits without a named kind are
    /// kept as they are.
    /// </summary>
    public partial class frmReportContent : Form
    {
        private int m_nPresentItemMask;
        // The eSteelObjects value of each list entry, in list order.
        private List<int> m_ObjectBits = new List<int>();

        public frmReportContent(int nPresentItemMask, bool bReadOnly)
        {
            InitializeComponent();
            Text = AstCrtlDb.Instance.readGUI_PRP(27064); // report contents
            btnOk.Text = AstCrtlDb.Instance.readGUI_PRP(27005);
            btnCancel.Text = AstCrtlDb.Instance.readGUI_PRP(27006);

            m_nPresentItemMask = nPresentItemMask;
            for (int i = 0; i < BomDbAccess.SteelObjectNames.Length; i++)
            {
                string strName = BomDbAccess.SteelObjectNames[i];
                if (string.IsNullOrEmpty(strName))
                    continue;
                lstObjects.Items.Add(strName, BomUtils.IsItemPresent(nPresentItemMask, i));
                m_ObjectBits.Add(i);
            }

            lstObjects.Enabled = !bReadOnly;
            btnOk.Enabled = !bReadOnly;
        }

        public int PresentItemMask
        {
            get { return m_nPresentItemMask; }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < m_ObjectBits.Count; i++)
            {
                int nBit = 1 << m_ObjectBits[i];
                if (lstObjects.GetItemChecked(i))
                    m_nPresentItemMask |= nBit;
                else
                    m_nPresentItemMask &= ~nBit;
            }
        }
    }
}
