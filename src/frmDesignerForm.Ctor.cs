// The designer form's constructor: it joins the parts the form's members use (menu and tool strips, context menu, event handlers).
using System;
using System.Windows.Forms;

namespace Autodesk.AdvanceSteel.AstBomReport
{
    public partial class frmDesignerForm
    {
        /// <summary>
        /// bomTemplate is the template shown first; its model directory and name are carried over
        /// to every template the tree loads.
        /// </summary>
        public frmDesignerForm(BomTemplate bomTemplate)
        {
            m_BomTemplate = bomTemplate;
            InitializeComponent();

            // The designer's right-click menu; cntxtMenu_Create fills it on DesignerLoad.
            cntxtMenu = new ContextMenuStrip(components);

            // Main menu: File with save, import, export and exit.
            var exitToolStripMenuItem = new ToolStripMenuItem("E&xit");
            exitToolStripMenuItem.Click += new EventHandler(OnExit);
            var fileToolStripMenuItem = new ToolStripMenuItem("&File");
            fileToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                mnusaveToolStripMenuItem,
                mnuimportToolStripMenuItem,
                mnuexportToolStripMenuItem,
                new ToolStripSeparator(),
                exitToolStripMenuItem});
            var mainMenu = new MenuStrip();
            mainMenu.Items.Add(fileToolStripMenuItem);
            MainMenuStrip = mainMenu;

            // Tool bar with the same three commands.
            var toolBar = new ToolStrip();
            toolBar.Items.AddRange(new ToolStripItem[] { saveToolStripItem, importToolStripItem, exportToolStripItem });

            LocalizeGui();
            AppendToolStrips(0, new ToolStrip[] { mainMenu });
            AppendToolStrips(1, new ToolStrip[] { toolBar });

            frmDstvControl.TemplateWasChanged += new DstvTemplateChangedEventHandler(frmDstvControl_TemplateWasChanged);
            arPropertyGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(frmDesignerForm_PropertyValueChanged);
            ResetButtonsLocation = true;
        }
    }
}
