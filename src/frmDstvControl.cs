/*
 * Lets the user edit one BomDstvTemplate at the level of the tree node currently selected, showing
 * one of three group boxes: general settings, a list of child nodes, or a grid of the tags of one
 * template part. Assigning DstvTemplate or CurrentNode refills the controls through
 * setDefaultValues, which suppresses change notifications while it does so. Every user edit is
 * then written straight into the template and announced through TemplateWasChanged, unless the
 * control is read-only. A static token list is loaded once from BomDbAccess and shared by all
 * instances. The grid uses it to offer choices, to build example text and to map a value back to a
 * choice.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using System.Data;

namespace Autodesk.AdvanceSteel.AstBomReport
{
    public partial class frmDstvControl : UserControl
    {
        /// <summary>
        /// Setting it refills the controls, but only once CurrentNode is also set, because
        /// setDefaultValues returns early while either is null. The two can therefore be assigned
        /// in either order; the second assignment triggers the fill.
        /// </summary>
        public BomDstvTemplate DstvTemplate
        {
            get
            {
                return m_DstvTemplate;
            }
            set
            {
                m_DstvTemplate = value;
                setDefaultValues();
            }
        }
        /// <summary>
        /// Setting it shows the matching group box and hides the others. setDefaultValues assigns
        /// it from the node depth, so callers rarely set it directly.
        /// </summary>
        public eDstvDisplayContent CurrentDisplay
        {
            get
            {
                return m_CurrentDisplay;
            }
            set
            {
                m_CurrentDisplay = value;
                showHideControls();
            }
        }
        /// <summary>
        /// A plain stored value; assigning it does not refresh any control.
        /// </summary>
        public eReportLocation CurrentDsn
        {
            get
            {
                return m_CurrentDsn;
            }
            set
            {
                m_CurrentDsn = value;
            }
        }
        /// <summary>
        /// Its Level chooses the view and its Tag, cast to eDstvTemplatePart, chooses the tags and
        /// token group for the grid view. Its child nodes fill the list view.
        /// </summary>
        public TreeNode CurrentNode
        {
            get
            {
                return m_CurrentTreeNode;
            }
            set
            {
                m_CurrentTreeNode = value;
                setDefaultValues();
            }
        }
        /// <summary>
        /// Takes visual effect only when showHideControls runs, that is when CurrentDisplay is set
        /// or on Load. It should therefore be set before CurrentNode or CurrentDisplay.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return m_bIsReadOnly;
            }
            set
            {
                m_bIsReadOnly = value;
            }
        }
        public event DstvTemplateChangedEventHandler? TemplateWasChanged;

        /// <summary>
        /// Drops the notification in read-only mode and while setDefaultValues is loading values.
        /// Without the second check, the TextChanged and CheckedChanged handlers would report every
        /// programmatic load as a user change.
        /// </summary>
        protected virtual void OnTemplateWasChanged(EventArgs? e)
        {
            if (IsReadOnly || m_bSuspendFireTemplateChangedEvent) return;

            if (TemplateWasChanged != null)
                TemplateWasChanged!(this, e!);
        }

        /// <summary>
        /// Localization and token loading wait for the Load event, not the constructor.
        /// </summary>
        public frmDstvControl()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Replaces the designer texts with strings read by id from AstCrtlDb. _noneLabel is read
        /// first because fillCombo_ValueSettings and findComboCellText compare against it.
        /// </summary>
        private void LocalizeGui()
        {
            _noneLabel = AstCrtlDb.Instance.readGUI_PRP(27139);

            gbDstvTemplateSettings.Text = AstCrtlDb.Instance.readGUI_PRP(27170);
            gbMainSettings.Text = AstCrtlDb.Instance.readGUI_PRP(27171);

            gbDstvTemplateChildList.Text = "";
            gbDstvTemplatePart.Text = "";

            lblSeparator.Text = AstCrtlDb.Instance.readGUI_PRP(27172);
            lblExtension.Text = AstCrtlDb.Instance.readGUI_PRP(27173);
            lblZPart.Text = AstCrtlDb.Instance.readGUI_PRP(27174);
            lblUseExplodedBoltAssemblies.Text = AstCrtlDb.Instance.readGUI_PRP(27176);
            chkAddSpaces.Text = AstCrtlDb.Instance.readGUI_PRP(27175);
            chkUseAllItems.Text = AstCrtlDb.Instance.readGUI_PRP(27183);
            lblAssembliesRangeMin.Text = AstCrtlDb.Instance.readGUI_PRP(27184);
            lblAssembliesRangeMax.Text = AstCrtlDb.Instance.readGUI_PRP(27185);

            // The designer items are cleared before adding localized ones. The position of each
            // item matters, not its text, because SelectedIndex is stored as the template's
            // UseExplodedBoltAssemblies value.
            cbUseExplodedBoltAssemblies.Items.Clear();
            cbUseExplodedBoltAssemblies.Items.Add(AstCrtlDb.Instance.readGUI_PRP(27177));
            cbUseExplodedBoltAssemblies.Items.Add(AstCrtlDb.Instance.readGUI_PRP(27179));
            cbUseExplodedBoltAssemblies.Items.Add(AstCrtlDb.Instance.readGUI_PRP(27178));

            listTemplates.Columns[0].Text = AstCrtlDb.Instance.readGUI_PRP(27130);
            // Makes the only column fill the list's width at load time, minus a few pixels.
            listTemplates.Columns[0].Width = listTemplates.Width - 5;

            dataGrid.Columns[0].HeaderText = AstCrtlDb.Instance.readGUI_PRP(27130);
            dataGrid.Columns[1].HeaderText = AstCrtlDb.Instance.readGUI_PRP(27180);
            dataGrid.Columns[2].HeaderText = AstCrtlDb.Instance.readGUI_PRP(27181);
            dataGrid.Columns[3].HeaderText = AstCrtlDb.Instance.readGUI_PRP(27182);

            // Fills the shared token list here, so the grid views depend on Load having run first.
            readTokens();
        }
        /// <summary>
        /// Exactly one group box is visible for each of the three display values; any other value
        /// hides all three.
        /// </summary>
        private void showHideControls()
        {
            gbDstvTemplateSettings.Visible = (CurrentDisplay == eDstvDisplayContent.kDstvTemplateSettings);
            gbDstvTemplateChildList.Visible = (CurrentDisplay == eDstvDisplayContent.kDstvTemplateChildList);
            gbDstvTemplatePart.Visible = (CurrentDisplay == eDstvDisplayContent.kDstvTemplatePart);

            // The child list is not disabled in read-only mode, so double-click navigation still
            // works there.
            gbDstvTemplateSettings.Enabled = !IsReadOnly;
            gbDstvTemplatePart.Enabled = !IsReadOnly;

            // The gray colour is only ever set here, never reset, so a control switched back from
            // read-only keeps gray text.
            if (IsReadOnly)
                dataGrid.DefaultCellStyle.ForeColor = Color.Gray;
        }
        /// <summary>
        /// Both DstvTemplate and CurrentNode are needed, so this is a no-op until both are
        /// assigned.
        /// </summary>
        private void setDefaultValues()
        {
            if (DstvTemplate == null || CurrentNode == null)
                return;

            // Held true only for the duration of the fill below, so handlers fired by setting
            // control values do not raise TemplateWasChanged.
            m_bSuspendFireTemplateChangedEvent = true;
            
            // The enum member with value Level - 3 is picked; for example a node at Level 4 gives
            // the member with value 1. The three views thus match three consecutive depths of the
            // tree. The assignment also runs showHideControls.
            CurrentDisplay = (eDstvDisplayContent)(CurrentNode.Level - 3);

            switch (CurrentDisplay)
            {
                case eDstvDisplayContent.kDstvTemplateSettings:
                    setDstvTemplateSettings();
                    break;

                case eDstvDisplayContent.kDstvTemplateChildList:
                    setDstvTemplateChildList();
                    break;

                case eDstvDisplayContent.kDstvTemplatePart:
                    setDstvTemplatePart();
                    break;
            }

            m_bSuspendFireTemplateChangedEvent = false;
        }
        private void frmDstvControl_Load(object sender, EventArgs e)
        {
                LocalizeGui();
                showHideControls();
        }
        /// <summary>
        /// Each assignment fires its control's change handler, which writes the same value back
        /// into the template. SelectedIndex must be 0, 1 or 2, or the ComboBox throws.
        /// </summary>
        private void setDstvTemplateSettings()
        {
            if (DstvTemplate == null || CurrentNode == null)
                return;

            tbSeparator.Text = DstvTemplate.Separator;
            tbExtension.Text = DstvTemplate.Extension;
            tbZPart.Text = DstvTemplate.ZPart;
            chkAddSpaces.Checked = DstvTemplate.PutSpaceForEmptyValues;
            cbUseExplodedBoltAssemblies.SelectedIndex = DstvTemplate.UseExplodedBoltAssemblies;
            // Only the exact string "All" checks the box; any other stored Range shows as a range.
            chkUseAllItems.Checked = (DstvTemplate.Range == "All");
            // The range text boxes re-parse these strings in their TextChanged handlers.
            tbAssembliesRangeMin.Text = DstvTemplate.Min.ToString();
            tbAssembliesRangeMax.Text = DstvTemplate.Max.ToString();
        }
        /// <summary>
        /// One row is added per child node. The Tag keeps the TreeNode itself, so a double-click
        /// can navigate to it.
        /// </summary>
        private void setDstvTemplateChildList()
        {
            if (DstvTemplate == null || CurrentNode == null)
                return;

            listTemplates.Items.Clear();

            Int32 indx = 0;
            foreach (TreeNode tn in CurrentNode.Nodes)
            {
                ListViewItem lvItem = listTemplates.Items.Add(tn.Text);
                lvItem.Tag = tn;
                
                // The post-increment compares the old index, so the first item (0) is white, the
                // second (1) beige, and so on.
                if (indx++ % 2 == 1)
                    lvItem.BackColor = Color.Beige;
                else
                    lvItem.BackColor = Color.White;
            }
        }
        /// <summary>
        /// Rows come from the template's tags for the node's part. When there are none, the grid
        /// stays empty and the combo column items are not refreshed.
        /// </summary>
        private void setDstvTemplatePart()
        {
            if (DstvTemplate == null || CurrentNode == null)
                return;

            dataGrid.Rows.Clear();
            
            DstvTag[] dstvTags = DstvTemplate.getDstvTagAt((eDstvTemplatePart)CurrentNode.Tag);

            if (dstvTags.Length == 0) return;

            // The combo column items must be filled before any cell value is assigned, because a
            // combo cell whose value is not in its Items list raises DataError when shown.
            fillCombo_ValueSettings();
            foreach (DstvTag dstvTag in dstvTags)
            {
                int rowIndex = dataGrid.Rows.Add();

                dataGrid.Rows[rowIndex].Cells[0].Value = dstvTag.RunName;
                dataGrid.Rows[rowIndex].Cells[1].Value = findComboCellText(dstvTag.Value);
                dataGrid.Rows[rowIndex].Cells[2].Value = dstvTag.Value;

                // Empty values leave the Example cell unset rather than blank text.
                if (string.IsNullOrEmpty(dstvTag.Value) == false)
                    dataGrid.Rows[rowIndex].Cells[3].Value = getExampleFromValue(dstvTag.Value);

                // Non-editable tags become read-only rows. They are grayed here only in editable
                // mode, because read-only mode already grays the whole grid.
                dataGrid.Rows[rowIndex].ReadOnly = !dstvTag.isEditable;

                if (IsReadOnly == false)
                {
                    if (dstvTag.isEditable == false)
                        dataGrid.Rows[rowIndex].DefaultCellStyle.ForeColor = Color.Gray;
                    else
                        dataGrid.Rows[rowIndex].DefaultCellStyle.ForeColor = Color.Black;
                }

                dataGrid.Rows[rowIndex].Cells[0].Style.ForeColor = Color.Gray;
                dataGrid.Rows[rowIndex].Cells[3].Style.ForeColor = Color.Gray;
            }
        }
        /// <summary>
        /// Returns the RunName of the first token in the node's group whose kernel appears anywhere
        /// in the value, in list order. If none appears, it returns the none label. For example, a
        /// value holding both kernel K1 and kernel K2 maps to whichever of the two was loaded
        /// first.
        /// </summary>
        private string findComboCellText(string strValue)
        {
            string strRetVal = _noneLabel;

            eDstvTemplatePart eTemplPart = getTokenEquivalentCurrentNodeTag();

            for (int i = 0; i < DstvTokens.Count; i++)
            {
                TokenData td = (TokenData)DstvTokens[i];
                if (td.eTemplPart != eTemplPart) continue;
                if (strValue.Contains(td.sKernel) == true)
                {
                    strRetVal = td.sRunName;
                    break;
                }
            }

            return strRetVal;
        }
        /// <summary>
        /// The items belong to the whole column, so every row offers the same list: the none label
        /// first, then each run name of the node's token group.
        /// </summary>
        private void fillCombo_ValueSettings()
        {
            if (DstvTemplate == null || CurrentNode == null)
                return;

            eDstvTemplatePart eTemplPart = getTokenEquivalentCurrentNodeTag();

            DataGridViewComboBoxColumn cbGridCol = (DataGridViewComboBoxColumn)dataGrid.Columns[1];
            cbGridCol.Items.Clear();

            cbGridCol.Items.Add(_noneLabel);

            for (int i = 0; i < DstvTokens.Count; i++)
            {
                if (((TokenData)DstvTokens[i]).eTemplPart != eTemplPart) continue;
                cbGridCol.Items.Add(((TokenData)DstvTokens[i]).sRunName);
            }
        }
        /// <summary>
        /// Folds the node's part into one of the two groups readTokens creates. Header and Z header
        /// map to the header group; every other part, plates and unknown tags included, maps to the
        /// beam group used for detail tokens.
        /// </summary>
        private eDstvTemplatePart getTokenEquivalentCurrentNodeTag()
        {
            eDstvTemplatePart eRetVal;
            switch ((eDstvTemplatePart)CurrentNode.Tag)
            {
                case eDstvTemplatePart.kDstvTag_Header:
                case eDstvTemplatePart.kDstvTagZ_Header:
                    eRetVal = eDstvTemplatePart.kDstvTag_Header;
                    break;

                case eDstvTemplatePart.kDstvTagH_Beam:
                case eDstvTemplatePart.kDstvTagW_Beam:
                case eDstvTemplatePart.kDstvTagN_Beam:
                case eDstvTemplatePart.kDstvTagA_Beam:
                    eRetVal = eDstvTemplatePart.kDstvTagH_Beam;
                    break;

                case eDstvTemplatePart.kDstvTagH_Plate:
                case eDstvTemplatePart.kDstvTagW_Plate:
                case eDstvTemplatePart.kDstvTagA_Plate:
                    eRetVal = eDstvTemplatePart.kDstvTagH_Beam;
                    break;

                default:
                    eRetVal = eDstvTemplatePart.kDstvTagH_Beam;
                    break;
            }
            return eRetVal;
        }
        /// <summary>
        /// Static, so it runs its query once per process and shares the result across instances. If
        /// no usable row comes back, Count stays 0 and the next call queries again.
        /// </summary>
        static void readTokens()
        {
            if (DstvTokens.Count != 0) return;

            DataRow[] detailRows = BomDbAccess.GetTokens(eTokenType.kDstVDetail);
            foreach (DataRow dr in detailRows)
            {
                // Rows missing Kernel or RunName are skipped, because both are cast directly to
                // string. Description may be null through the as cast.
                if ((dr["Kernel"] is DBNull) || (dr["RunName"] is DBNull))
                    continue;

                TokenData td;
                // Detail tokens are all filed under the beam group and header tokens under the
                // header group, matching what getTokenEquivalentCurrentNodeTag looks up.
                td.eTemplPart = eDstvTemplatePart.kDstvTagH_Beam;
                td.sRunName = (string)dr["RunName"];
                td.sKernel = (string)dr["Kernel"];
                td.sDescription = dr["Description"] as string;
                DstvTokens.Add(td);
            }
            DataRow[] headerRows = BomDbAccess.GetTokens(eTokenType.kDstVHeader);
            foreach (DataRow dr in headerRows)
            {
                if ((dr["Kernel"] is DBNull) || (dr["RunName"] is DBNull))
                    continue;

                TokenData td;
                td.eTemplPart = eDstvTemplatePart.kDstvTag_Header;
                td.sRunName = (string)dr["RunName"];
                td.sKernel = (string)dr["Kernel"];
                td.sDescription = dr["Description"] as string;
                DstvTokens.Add(td);
            }
        }
        /// <summary>
        /// Replaces every occurrence of each kernel in the node's group with its description, in
        /// list order. Later tokens therefore act on text already rewritten by earlier ones. For
        /// example, "K1-K2" with K1→"100" and K2→"HEA" becomes "100-HEA". A null description
        /// removes the kernel from the text.
        /// </summary>
        private string getExampleFromValue(string strValue)
        {
            string strRetVal = strValue;

            eDstvTemplatePart eTemplPart = getTokenEquivalentCurrentNodeTag();

            for (int i = 0; i < DstvTokens.Count; i++)
            {
                TokenData td = (TokenData)DstvTokens[i];
                if (td.eTemplPart != eTemplPart) continue;
                strRetVal = strRetVal.Replace(td.sKernel, td.sDescription);
            }

            return strRetVal;
        }
        /// <summary>
        /// The template, whose settings this and the next handlers write one to one, may be null
        /// before the host assigns it; each handler then does nothing.
        /// </summary>
        private void cbUseExplodedBoltAssemblies_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (DstvTemplate == null) return;

            DstvTemplate.UseExplodedBoltAssemblies = cbUseExplodedBoltAssemblies.SelectedIndex;
            OnTemplateWasChanged(EventArgs.Empty);
        }
        private void tbSeparator_TextChanged(object sender, EventArgs e)
        {
            if (DstvTemplate == null) return;

            DstvTemplate.Separator = tbSeparator.Text;
            OnTemplateWasChanged(EventArgs.Empty);
        }
        private void tbExtension_TextChanged(object sender, EventArgs e)
        {
            if (DstvTemplate == null) return;

            DstvTemplate.Extension = tbExtension.Text;
            OnTemplateWasChanged(EventArgs.Empty);
        }
        private void tbZPart_TextChanged(object sender, EventArgs e)
        {
            if (DstvTemplate == null) return;

            DstvTemplate.ZPart = tbZPart.Text;
            OnTemplateWasChanged(EventArgs.Empty);
        }
        private void chkAddSpaces_CheckedChanged(object sender, EventArgs e)
        {
            if (DstvTemplate == null) return;

            DstvTemplate.PutSpaceForEmptyValues = chkAddSpaces.Checked;
            OnTemplateWasChanged(EventArgs.Empty);
        }
        /// <summary>
        /// Sets CurrentNode, which refills this control for the child, and then selects the same
        /// node in its TreeView to keep the tree in step.
        /// </summary>
        private void listTemplates_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (sender != null && listTemplates.SelectedItems[0] != null)
            {
                CurrentNode = (TreeNode)listTemplates.SelectedItems[0].Tag;
                CurrentNode.TreeView.SelectedNode = CurrentNode;
            }
        }
        /// <summary>
        /// The grid reuses one editing ComboBox across cells. Removing the handler before adding it
        /// keeps exactly one subscription, so a selection is not handled twice.
        /// </summary>
        private void dataGrid_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            var cb = e.Control as ComboBox;
            if (cb == null) return;

            cb.SelectionChangeCommitted -= ComboBox_SelectionChangeCommitted;
            cb.SelectionChangeCommitted += ComboBox_SelectionChangeCommitted;
        }
        /// <summary>
        /// Acts only on the "Setting of value" column. A chosen token replaces the whole value with
        /// that token's kernel, dropping any other text. The change is written into the DstvTag
        /// whose RunName matches the row's Name cell.
        /// </summary>
        private void ComboBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (dataGrid.CurrentCell == null)
                return;
            if (dataGrid.CurrentCell.ColumnIndex != 1)
                return;

            if (((ComboBox)sender).SelectedItem == null)
                return;

            eDstvTemplatePart eTemplPart = getTokenEquivalentCurrentNodeTag();

            string strSelectedItem = ((ComboBox)sender).SelectedItem.ToString();

            // Value and example are cleared first, so choosing the none label leaves both empty.
            dataGrid.Rows[dataGrid.CurrentCell.RowIndex].Cells[2].Value = "";
            dataGrid.Rows[dataGrid.CurrentCell.RowIndex].Cells[3].Value = "";

            if (string.Compare(strSelectedItem, _noneLabel) == 0)
            {
                // Listeners are notified before the tag's Value is written below.
                OnTemplateWasChanged(EventArgs.Empty);

                DstvTag[] dstvTags = DstvTemplate.getDstvTagAt((eDstvTemplatePart)CurrentNode.Tag);
                foreach (DstvTag dstvTag in dstvTags)
                {
                    if (dstvTag.RunName == dataGrid.Rows[dataGrid.CurrentCell.RowIndex].Cells[0].Value.ToString())
                    {
                        dstvTag.Value = dataGrid.Rows[dataGrid.CurrentCell.RowIndex].Cells[2].Value.ToString();
                        break;
                    }
                }

                return;
            }

            // Looks only within the node's token group, because run names are compared alone.
            for (int i = 0; i < DstvTokens.Count; i++)
            {
                TokenData td = (TokenData)DstvTokens[i];
                if (td.eTemplPart != eTemplPart) continue;
                if (td.sRunName == strSelectedItem)
                {
                    // The kernel goes into the Value cell and the description straight into
                    // Example, without running getExampleFromValue.
                    dataGrid.Rows[dataGrid.CurrentCell.RowIndex].Cells[2].Value = td.sKernel;
                    dataGrid.Rows[dataGrid.CurrentCell.RowIndex].Cells[3].Value = td.sDescription;
                    OnTemplateWasChanged(EventArgs.Empty);
                    
                    DstvTag[] dstvTags = DstvTemplate.getDstvTagAt((eDstvTemplatePart)CurrentNode.Tag);
                    if (dstvTags.Length == 0)
                        break;

                    foreach (DstvTag dstvTag in dstvTags)
                    {
                        if (dstvTag.RunName == dataGrid.Rows[dataGrid.CurrentCell.RowIndex].Cells[0].Value.ToString())
                        {
                            dstvTag.Value = dataGrid.Rows[dataGrid.CurrentCell.RowIndex].Cells[2].Value.ToString();
                            break;
                        }
                    }

                    break;
                }
            }
        }
        /// <summary>
        /// Handles free typing in the Value column. It recomputes the example and the matching
        /// combo choice from the text. An emptied cell gives an empty value, a blank example and
        /// the none label.
        /// </summary>
        private void dataGrid_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (dataGrid.CurrentCell == null)
                return;

            if (dataGrid.CurrentCell.ColumnIndex != 2)
                return;

            string strExample = "";
            string strValue = "";

            if (dataGrid.CurrentCell.Value != null)
            {
                strValue = dataGrid.CurrentCell.Value.ToString();
                strExample = getExampleFromValue(strValue);
            }

            dataGrid.Rows[dataGrid.CurrentCell.RowIndex].Cells[3].Value = strExample;
            dataGrid.Rows[dataGrid.CurrentCell.RowIndex].Cells[1].Value = findComboCellText(strValue);
            
            OnTemplateWasChanged(EventArgs.Empty);

            DstvTag[] dstvTags = DstvTemplate.getDstvTagAt((eDstvTemplatePart)CurrentNode.Tag);
            
            if (dstvTags.Length == 0)
                return;

            // The tag is matched by RunName against the row's Name cell, as in the combo handler.
            foreach (DstvTag dstvTag in dstvTags)
            {
                if (dstvTag.RunName == dataGrid.Rows[dataGrid.CurrentCell.RowIndex].Cells[0].Value.ToString())
                {
                    dstvTag.Value = strValue;
                    break;
                }
            }
        }

        /// <summary>
        /// Stores Range as the literal "All" or "Range", and disables the min and max inputs while
        /// all items are used.
        /// </summary>
        private void chkUseAllItems_CheckedChanged(object sender, EventArgs e)
        {
            if (DstvTemplate == null) return;

            if (chkUseAllItems.Checked)
                DstvTemplate.Range = "All";
            else
                DstvTemplate.Range = "Range";

            OnTemplateWasChanged(EventArgs.Empty);

            if (chkUseAllItems.Checked)
            {
                lblAssembliesRangeMin.Enabled = false;
                lblAssembliesRangeMax.Enabled = false;
                tbAssembliesRangeMin.Enabled = false;
                tbAssembliesRangeMax.Enabled = false;
            } 
            else
            {
                lblAssembliesRangeMin.Enabled = true;
                lblAssembliesRangeMax.Enabled = true;
                tbAssembliesRangeMin.Enabled = true;
                tbAssembliesRangeMax.Enabled = true;
            }
        }

        /// <summary>
        /// Text that does not parse as an Int64, such as an empty box, a lone "-" or an overflow,
        /// leaves Min unchanged and raises no event. No check against Max is made.
        /// </summary>
        private void tbAssembliesRangeMin_TextChanged(object sender, EventArgs e)
        {
            if (DstvTemplate == null) return;

            long longValue = 0;
            if (Int64.TryParse(tbAssembliesRangeMin.Text, out longValue))
            {
                DstvTemplate.Min = longValue;
                OnTemplateWasChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Same parsing rule as the minimum: unparsable text keeps the previous Max.
        /// </summary>
        private void tbAssembliesRangeMax_TextChanged(object sender, EventArgs e)
        {
            if (DstvTemplate == null) return;

            long longValue = 0;
            if (Int64.TryParse(tbAssembliesRangeMax.Text, out longValue))
            {
                DstvTemplate.Max = longValue;
                OnTemplateWasChanged(EventArgs.Empty);
            }
        }

        private BomDstvTemplate m_DstvTemplate;
        private eDstvDisplayContent m_CurrentDisplay;
        /// <summary>
        /// Set only inside setDefaultValues; checked by OnTemplateWasChanged.
        /// </summary>
        private bool m_bSuspendFireTemplateChangedEvent;
        private eReportLocation m_CurrentDsn;
        private TreeNode m_CurrentTreeNode;
        private bool m_bIsReadOnly;
        /// <summary>
        /// Holds "None" until LocalizeGui replaces it with the localized text. Selections are
        /// compared against it to detect the empty choice.
        /// </summary>
        string _noneLabel = "None";

        /// <summary>
        /// Holds boxed TokenData values, which is why each read casts back to TokenData.
        /// </summary>
        private static System.Collections.ArrayList DstvTokens = new System.Collections.ArrayList();

        /// <summary>
        /// A token as loaded from the database. eTemplPart is its group, sRunName the combo text,
        /// sKernel the text inserted into a value, and sDescription the example text that replaces
        /// the kernel.
        /// </summary>
        private struct TokenData
        {
            public eDstvTemplatePart eTemplPart;
            public string sRunName;
            public string sKernel;
            public string sDescription;
        }

    }
}
