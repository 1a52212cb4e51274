// The dialog that edits the sort keys of a template.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using Autodesk.AdvanceSteel.ReportControls;

namespace Autodesk.AdvanceSteel.AstBomReport
{
    /// <summary>
    /// Edits the Sort entries (key, dir) that BomSorting reads from the template definition: the
    /// Sorting list for a Detail section (single parts), the MPSorting list for a group header
    /// (main parts). OK writes the list back into the definition.
    /// </summary>
    public partial class frmSorting : Form
    {
        /// <summary>
        /// The parsed template definition, shared with the caller; the constructor only reads it,
        /// and btnOk_Click is the only code here that changes it, so closing any other way leaves
        /// it as it was.
        /// </summary>
        private XmlDocument m_ReportDefinition;
        private string m_strListName;
        /// <summary>
        /// m_Keys and m_Down are parallel lists in which index i of both describes the same Sort
        /// entry, so every edit adds, removes or moves both together.
        /// </summary>
        private List<string> m_Keys = new List<string>();
        private List<bool> m_Down = new List<bool>();

        public frmSorting(Section section, XmlDocument reportDefinition)
        {
            InitializeComponent();
            Text = AstCrtlDb.Instance.readGUI_PRP(27012); // sorting
            btnOk.Text = AstCrtlDb.Instance.readGUI_PRP(27005);
            btnCancel.Text = AstCrtlDb.Instance.readGUI_PRP(27006);

            m_ReportDefinition = reportDefinition;
            // A group header edits the main-part list, while any other section type edits the
            // single-part list.
            m_strListName = SectionType.GroupHeader == section.Type ? "MPSorting" : "Sorting";

            // The section's fields are offered as keys, by their last path segment.
            foreach (string strToken in BomTemplate.getTokensFromSection(section))
            {
                // LastIndexOf gives -1 when there is no slash, so the whole token is kept;
                // "Part/Length" becomes "Length". A segment already offered is skipped.
                string strKey = strToken.Substring(strToken.LastIndexOf("/") + 1);
                if (!cboKey.Items.Contains(strKey))
                    cboKey.Items.Add(strKey);
            }

            // The "//" path collects Sort children of every element with this name anywhere in the
            // document, not only the first one.
            foreach (XmlNode sort in m_ReportDefinition.SelectNodes("//" + m_strListName + "/Sort"))
            {
                XmlAttribute key = BomUtils.FindAttributeByName(sort.Attributes, "key");
                XmlAttribute dir = BomUtils.FindAttributeByName(sort.Attributes, "dir");
                // A Sort without a key is kept as an empty key. A dir of "down" in any letter case
                // means descending, and a missing or other dir means ascending.
                m_Keys.Add(null != key ? key.Value : "");
                m_Down.Add(null != dir && dir.Value.ToUpper() == "DOWN");
            }
            FillList(0);
        }

        private void FillList(int nSelected)
        {
            lstSort.Items.Clear();
            for (int i = 0; i < m_Keys.Count; i++)
                lstSort.Items.Add(m_Keys[i] + (m_Down[i] ? " (down)" : " (up)"));
            // An index past the end, such as 0 for an empty list, leaves nothing selected.
            // UpdateButtons then runs with index -1 and disables the per-entry controls.
            if (nSelected < lstSort.Items.Count)
                lstSort.SelectedIndex = nSelected;
            UpdateButtons();
        }

        private void UpdateButtons()
        {
            int i = lstSort.SelectedIndex;
            btnRemove.Enabled = i >= 0;
            btnUp.Enabled = i > 0;
            btnDown.Enabled = i >= 0 && i < m_Keys.Count - 1;
            ckDescending.Enabled = i >= 0;
            // The i >= 0 test short-circuits, so m_Down is never indexed with -1.
            ckDescending.Checked = i >= 0 && m_Down[i];
        }

        /// <summary>
        /// Removing and then inserting at nTo swaps neighbours: with [A,B,C], moving 2 to 1 removes
        /// C to give [A,B], then inserts it at 1 to give [A,C,B].
        /// </summary>
        private void MoveEntry(int nFrom, int nTo)
        {
            string strKey = m_Keys[nFrom];
            bool bDown = m_Down[nFrom];
            m_Keys.RemoveAt(nFrom);
            m_Down.RemoveAt(nFrom);
            m_Keys.Insert(nTo, strKey);
            m_Down.Insert(nTo, bDown);
            FillList(nTo);
        }

        private void lstSort_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateButtons();
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            // Blank or whitespace-only text is ignored. Duplicate keys are accepted, and a new
            // entry starts ascending and is selected.
            string strKey = cboKey.Text.Trim();
            if (strKey.Length == 0)
                return;
            m_Keys.Add(strKey);
            m_Down.Add(false);
            FillList(m_Keys.Count - 1);
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            // Only reached with a selection, because UpdateButtons disables this button when
            // nothing is selected. The entry before the removed one is then selected, or the new
            // first entry when index 0 was removed.
            int i = lstSort.SelectedIndex;
            m_Keys.RemoveAt(i);
            m_Down.RemoveAt(i);
            FillList(Math.Max(0, i - 1));
        }

        private void btnUp_Click(object sender, EventArgs e)
        {
            MoveEntry(lstSort.SelectedIndex, lstSort.SelectedIndex - 1);
        }

        private void btnDown_Click(object sender, EventArgs e)
        {
            MoveEntry(lstSort.SelectedIndex, lstSort.SelectedIndex + 1);
        }

        private void ckDescending_Click(object sender, EventArgs e)
        {
            int i = lstSort.SelectedIndex;
            if (i < 0)
                return;
            // When the user clicks, Checked already holds its new state. FillList then redraws the
            // "(up)"/"(down)" text and keeps the same entry selected.
            m_Down[i] = ckDescending.Checked;
            FillList(i);
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // The list goes into the first element of that name, or a new one under ReportType.
            XmlNode list = m_ReportDefinition.SelectSingleNode("//" + m_strListName);
            if (null == list)
            {
                list = m_ReportDefinition.CreateElement(m_strListName);
                m_ReportDefinition.SelectSingleNode("//ActiveReportsLayout/ReportType").AppendChild(list);
            }
            // Every existing Sort child is replaced, so the written list matches the dialog
            // exactly, in list order. It is written in lowercase, which the constructor reads back
            // case-insensitively.
            foreach (XmlNode sort in list.SelectNodes("Sort"))
                list.RemoveChild(sort);
            for (int i = 0; i < m_Keys.Count; i++)
            {
                XmlElement sort = m_ReportDefinition.CreateElement("Sort");
                sort.SetAttribute("key", m_Keys[i]);
                sort.SetAttribute("dir", m_Down[i] ? "down" : "up");
                list.AppendChild(sort);
            }
        }
    }
}
