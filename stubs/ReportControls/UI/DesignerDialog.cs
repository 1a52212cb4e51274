// Stand-in for the host's report engine: the small dialogs of the designer's page setup, border and group order commands.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.AdvanceSteel.ReportControls
{
    /// <summary>A dialog of rows, each a label (or other control) and an editor, above OK and Cancel.</summary>
    internal class DesignerDialog : Form
    {
        private readonly TableLayoutPanel table = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, MinimumSize = new Size(200, 0), Dock = DockStyle.Fill, Padding = new Padding(8) };

        public DesignerDialog(string title)
        {
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            Controls.Add(table);
            AcceptButton = new Button { Text = "OK", DialogResult = DialogResult.OK };
            CancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
        }

        /// <summary>OK and Cancel go below the rows added by then.</summary>
        protected override void OnLoad(EventArgs e)
        {
            FlowLayoutPanel buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Dock = DockStyle.Fill };
            buttons.Controls.Add((Button)CancelButton);
            buttons.Controls.Add((Button)AcceptButton);
            table.Controls.Add(buttons);
            table.SetColumnSpan(buttons, 2);
            base.OnLoad(e);
        }

        public T AddRow<T>(string label, T editor) where T : Control
        {
            return AddRow(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left }, editor);
        }

        public T AddRow<T>(Control left, T editor) where T : Control
        {
            table.Controls.Add(left);
            table.Controls.Add(editor);
            return editor;
        }

        /// <summary>A list whose selected item the Up and Down buttons beside it move.</summary>
        public ListBox AddOrderList(object[] items)
        {
            ListBox list = new ListBox { Height = 100 };
            list.Items.AddRange(items);
            if (items.Length > 0)
                list.SelectedIndex = 0;
            FlowLayoutPanel buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true };
            buttons.Controls.Add(Mover(list, "Up", -1));
            buttons.Controls.Add(Mover(list, "Down", 1));
            return AddRow(buttons, list);
        }

        private static Button Mover(ListBox list, string text, int step)
        {
            Button button = new Button { Text = text, Name = text };
            button.Click += (sender, e) =>
            {
                int from = list.SelectedIndex;
                int to = from + step;
                if (from < 0 || to < 0 || to >= list.Items.Count)
                    return;
                object item = list.Items[from];
                list.Items.RemoveAt(from);
                list.Items.Insert(to, item);
                list.SelectedIndex = to;
            };
            return button;
        }
    }
}
