// Stand-in for the host's token text box (ASControls.ASStringEdit).
using System.Windows.Forms;

namespace ASControls
{
    /// <summary>
    /// A text box whose context menu lists the tokens by group; choosing one inserts its data
    /// field at the caret.
    /// </summary>
    public class ASStringEdit : TextBox
    {
        public ASStringEdit()
        {
            ContextMenuStrip = new ContextMenuStrip();
        }

        public void EnableControl(bool enable)
        {
            Enabled = enable;
        }

        public void ResetTokenList()
        {
            ContextMenuStrip.Items.Clear();
        }

        public void AddToken(string dataField, string runName, string group)
        {
            ToolStripMenuItem groupItem = null;
            foreach (ToolStripItem item in ContextMenuStrip.Items)
            {
                if (item.Text == group)
                    groupItem = (ToolStripMenuItem)item;
            }
            if (groupItem == null)
            {
                groupItem = new ToolStripMenuItem(group);
                ContextMenuStrip.Items.Add(groupItem);
            }

            ToolStripMenuItem tokenItem = new ToolStripMenuItem(runName);
            tokenItem.Click += (sender, e) =>
            {
                SelectedText = dataField;
                Focus();
            };
            groupItem.DropDownItems.Add(tokenItem);
        }
    }
}
