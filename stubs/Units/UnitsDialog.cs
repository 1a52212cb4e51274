// Stand-in for the host's units dialog (DotNetRoots.Units.UnitsDialog).
using System;
using System.Windows.Forms;

namespace Autodesk.AdvanceSteel.DotNetRoots.Units
{
    /// <summary>
    /// One row per unit the report writes: its type and representation keys and its number of
    /// decimals. OK writes the rows back into the set.
    /// </summary>
    public class UnitsDialog : Form
    {
        private readonly UnitsSet m_UnitsSet;
        private readonly Unit.eUnitType[] m_Types =
        {
            Unit.eUnitType.kDistance, Unit.eUnitType.kWeight, Unit.eUnitType.kArea, Unit.eUnitType.kAngle,
            Unit.eUnitType.kDensity, Unit.eUnitType.kWeightPerDistance, Unit.eUnitType.kAreaPerDistance
        };
        private readonly string[] m_Names = { "Distance", "Weight", "Area", "Angle", "Density", "Weight per distance", "Area per distance" };
        private readonly NumericUpDown[] m_TypeBoxes;
        private readonly NumericUpDown[] m_ReprBoxes;
        private readonly NumericUpDown[] m_DecimalBoxes;
        private readonly int[] m_PrecBases;

        public UnitsDialog(UnitsSet unitsSet)
        {
            m_UnitsSet = unitsSet;
            Unit[] units =
            {
                unitsSet.UnitOfDistance, unitsSet.UnitOfWeight, unitsSet.UnitOfArea, unitsSet.UnitOfAngle,
                unitsSet.UnitOfDensity, unitsSet.UnitOfWeightPerDistance, unitsSet.UnitOfAreaPerDistance
            };

            Text = "Units";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            TableLayoutPanel table = new TableLayoutPanel { ColumnCount = 4, AutoSize = true, Dock = DockStyle.Fill, Padding = new Padding(8) };
            table.Controls.Add(new Label { Text = "Unit", AutoSize = true }, 0, 0);
            table.Controls.Add(new Label { Text = "Type", AutoSize = true }, 1, 0);
            table.Controls.Add(new Label { Text = "Representation", AutoSize = true }, 2, 0);
            table.Controls.Add(new Label { Text = "Decimals", AutoSize = true }, 3, 0);

            m_TypeBoxes = new NumericUpDown[units.Length];
            m_ReprBoxes = new NumericUpDown[units.Length];
            m_DecimalBoxes = new NumericUpDown[units.Length];
            m_PrecBases = new int[units.Length];
            for (int i = 0; i < units.Length; i++)
            {
                int type, repr, prec;
                units[i].getKeys(out type, out repr, out prec);
                // The precision key keeps its tens; only its last digit (the decimals) is edited.
                m_PrecBases[i] = prec - units[i].Decimals;
                m_TypeBoxes[i] = new NumericUpDown { Maximum = 99999, Value = type, Width = 70 };
                m_ReprBoxes[i] = new NumericUpDown { Maximum = 99999, Value = repr, Width = 70 };
                m_DecimalBoxes[i] = new NumericUpDown { Maximum = 9, Value = units[i].Decimals, Width = 50 };
                table.Controls.Add(new Label { Text = m_Names[i], AutoSize = true, Anchor = AnchorStyles.Left }, 0, i + 1);
                table.Controls.Add(m_TypeBoxes[i], 1, i + 1);
                table.Controls.Add(m_ReprBoxes[i], 2, i + 1);
                table.Controls.Add(m_DecimalBoxes[i], 3, i + 1);
            }

            Button btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK };
            Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            btnOK.Click += btnOK_Click;
            FlowLayoutPanel buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Dock = DockStyle.Fill };
            buttons.Controls.Add(btnCancel);
            buttons.Controls.Add(btnOK);
            table.Controls.Add(buttons, 0, units.Length + 1);
            table.SetColumnSpan(buttons, 4);

            Controls.Add(table);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < m_Types.Length; i++)
            {
                m_UnitsSet.SetUnit(m_Types[i], (int)m_TypeBoxes[i].Value, (int)m_ReprBoxes[i].Value,
                    m_PrecBases[i] + (int)m_DecimalBoxes[i].Value);
            }
        }
    }
}
