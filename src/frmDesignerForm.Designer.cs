using System.ComponentModel;
using System.Windows.Forms;

namespace Autodesk.AdvanceSteel.AstBomReport
{
  partial class frmDesignerForm
  {
    BomTemplate m_BomTemplate;
    int m_nKeyToUse;
    ContextMenuStrip cntxtMenu;
    bool m_bTemplateWasChanged;
    bool isContextMenuOpen;
    string strCurrentSelectionLocalized;
    string strNoSelectionLocalized;

    /// <summary>
    ///  Required designer variable.
    /// </summary>
    private IContainer components = null;

    /// <summary>
    ///  Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    ///  Required method for Designer support - do not modify
    ///  the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDesignerForm));
      this.arPropertyGrid = new System.Windows.Forms.PropertyGrid();
      this.arReportExplorer = new System.Windows.Forms.TreeView();
      this.imgLayout = new System.Windows.Forms.ImageList(this.components);
      this.statusStrip1 = new System.Windows.Forms.StatusStrip();
      this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
      this.toolStripStatusLabel2 = new System.Windows.Forms.ToolStripStatusLabel();
      this.splitContainerProperties = new System.Windows.Forms.SplitContainer();
      this.splitContainerToolbox = new System.Windows.Forms.SplitContainer();
      this.arToolbox = new Autodesk.AdvanceSteel.ReportControls.Toolbox();
      this.splitContainerDesigner = new System.Windows.Forms.SplitContainer();
      this.commandButtonsPanel = new System.Windows.Forms.Panel();
      this.btnOk = new System.Windows.Forms.Button();
      this.btnCancel = new System.Windows.Forms.Button();
      this.btnUse = new System.Windows.Forms.Button();
      this.arDesigner = new Autodesk.AdvanceSteel.ReportControls.Designer();
      this.listTemplates = new System.Windows.Forms.ListView();
      this.name = new System.Windows.Forms.ColumnHeader();
      this.key = new System.Windows.Forms.ColumnHeader();
      this.frmDstvControl = new Autodesk.AdvanceSteel.AstBomReport.frmDstvControl();
      this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
      this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
      this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.renameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this.importToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.exportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
      this.unitsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
      this.pageSetupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
      this.contentsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
      this.XslToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
      this.propertiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.mnusaveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.saveToolStripItem = new System.Windows.Forms.ToolStripButton();
      this.mnuimportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.importToolStripItem = new System.Windows.Forms.ToolStripButton();
      this.mnuexportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.exportToolStripItem = new System.Windows.Forms.ToolStripButton();
      this.statusStrip1.SuspendLayout();
      this.splitContainerProperties.Panel1.SuspendLayout();
      this.splitContainerProperties.Panel2.SuspendLayout();
      this.splitContainerProperties.SuspendLayout();
      this.splitContainerToolbox.Panel1.SuspendLayout();
      this.splitContainerToolbox.Panel2.SuspendLayout();
      this.splitContainerToolbox.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.arToolbox)).BeginInit();
      this.splitContainerDesigner.Panel1.SuspendLayout();
      this.splitContainerDesigner.Panel2.SuspendLayout();
      this.splitContainerDesigner.SuspendLayout();
      this.toolStripContainer1.ContentPanel.SuspendLayout();
      this.toolStripContainer1.SuspendLayout();
      this.contextMenuStrip1.SuspendLayout();
      this.SuspendLayout();
      // 
      // arPropertyGrid
      // 
      this.arPropertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
      this.arPropertyGrid.LineColor = System.Drawing.SystemColors.ScrollBar;
      this.arPropertyGrid.Location = new System.Drawing.Point(0, 0);
      this.arPropertyGrid.Name = "arPropertyGrid";
      this.arPropertyGrid.Size = new System.Drawing.Size(194, 244);
      this.arPropertyGrid.TabIndex = 3;
      // 
      // arReportExplorer
      // 
      this.arReportExplorer.Dock = System.Windows.Forms.DockStyle.Fill;
      this.arReportExplorer.HideSelection = false;
      this.arReportExplorer.ImageIndex = 0;
      this.arReportExplorer.ImageList = this.imgLayout;
      this.arReportExplorer.Location = new System.Drawing.Point(0, 0);
      this.arReportExplorer.Name = "arReportExplorer";
      this.arReportExplorer.SelectedImageIndex = 0;
      this.arReportExplorer.Size = new System.Drawing.Size(194, 264);
      this.arReportExplorer.TabIndex = 1;
      this.arReportExplorer.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.arReportExplorer_NodeMouseClick);
      this.arReportExplorer.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.arReportExplorer_BeforeSelect);
      // 
      // imgLayout
      // 
      this.imgLayout.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgLayout.ImageStream")));
      this.imgLayout.TransparentColor = System.Drawing.Color.Transparent;
      this.imgLayout.Images.SetKeyName(0, "folder.png");
      this.imgLayout.Images.SetKeyName(1, "FileRpx.ico");
      this.imgLayout.Images.SetKeyName(2, "OK.png");
      this.imgLayout.Images.SetKeyName(3, "empty.png");
      this.imgLayout.Images.SetKeyName(4, "");
      this.imgLayout.Images.SetKeyName(5, "reportContents.png");
      this.imgLayout.Images.SetKeyName(6, "copy.png");
      this.imgLayout.Images.SetKeyName(7, "export.png");
      this.imgLayout.Images.SetKeyName(8, "import.png");
      this.imgLayout.Images.SetKeyName(9, "print.png");
      this.imgLayout.Images.SetKeyName(10, "save.png");
      this.imgLayout.Images.SetKeyName(11, "units.png");
      this.imgLayout.Images.SetKeyName(12, "content.png");
      this.imgLayout.Images.SetKeyName(13, "delete.png");
      this.imgLayout.Images.SetKeyName(14, "xsl.png");
      this.imgLayout.Images.SetKeyName(15, "arrow.ico");
      this.imgLayout.Images.SetKeyName(16, "Beams.ico");
      this.imgLayout.Images.SetKeyName(17, "Plates.ico");
      this.imgLayout.Images.SetKeyName(18, "Bolts.ico");
      this.imgLayout.Images.SetKeyName(19, "BoltsOnSite.ico");
      this.imgLayout.Images.SetKeyName(20, "ExplodedBolts.ico");
      this.imgLayout.Images.SetKeyName(21, "Connectors.ico");
      this.imgLayout.Images.SetKeyName(22, "Unselect.ico");
      this.imgLayout.Images.SetKeyName(23, "Select.ico");
      this.imgLayout.Images.SetKeyName(24, "borders.png");
      this.imgLayout.Images.SetKeyName(25, "bringtofront.png");
      this.imgLayout.Images.SetKeyName(26, "sendtoback.png");
      this.imgLayout.Images.SetKeyName(27, "cut.png");
      this.imgLayout.Images.SetKeyName(28, "paste.png");
      this.imgLayout.Images.SetKeyName(29, "properties.png");
      this.imgLayout.Images.SetKeyName(30, "reorder.png");
      // 
      // statusStrip1
      // 
      this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1,
            this.toolStripStatusLabel2});
      this.statusStrip1.Location = new System.Drawing.Point(0, 537);
      this.statusStrip1.Name = "statusStrip1";
      this.statusStrip1.Size = new System.Drawing.Size(792, 24);
      this.statusStrip1.TabIndex = 10;
      this.statusStrip1.Text = "statusStrip1";
      // 
      // toolStripStatusLabel1
      // 
      this.toolStripStatusLabel1.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenOuter;
      this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
      this.toolStripStatusLabel1.Size = new System.Drawing.Size(388, 19);
      this.toolStripStatusLabel1.Spring = true;
      // 
      // toolStripStatusLabel2
      // 
      this.toolStripStatusLabel2.BorderSides = ((System.Windows.Forms.ToolStripStatusLabelBorderSides)((((System.Windows.Forms.ToolStripStatusLabelBorderSides.Left | System.Windows.Forms.ToolStripStatusLabelBorderSides.Top) 
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Right) 
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Bottom)));
      this.toolStripStatusLabel2.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenOuter;
      this.toolStripStatusLabel2.Name = "toolStripStatusLabel2";
      this.toolStripStatusLabel2.Size = new System.Drawing.Size(388, 19);
      this.toolStripStatusLabel2.Spring = true;
      this.toolStripStatusLabel2.Text = "statusLabel2";
      this.toolStripStatusLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // splitContainerProperties
      // 
      this.splitContainerProperties.Dock = System.Windows.Forms.DockStyle.Fill;
      this.splitContainerProperties.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
      this.splitContainerProperties.Location = new System.Drawing.Point(0, 0);
      this.splitContainerProperties.Name = "splitContainerProperties";
      this.splitContainerProperties.Orientation = System.Windows.Forms.Orientation.Horizontal;
      // 
      // splitContainerProperties.Panel1
      // 
      this.splitContainerProperties.Panel1.Controls.Add(this.arReportExplorer);
      // 
      // splitContainerProperties.Panel2
      // 
      this.splitContainerProperties.Panel2.Controls.Add(this.arPropertyGrid);
      this.splitContainerProperties.Size = new System.Drawing.Size(194, 512);
      this.splitContainerProperties.SplitterDistance = 264;
      this.splitContainerProperties.TabIndex = 0;
      // 
      // splitContainerToolbox
      // 
      this.splitContainerToolbox.Dock = System.Windows.Forms.DockStyle.Fill;
      this.splitContainerToolbox.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
      this.splitContainerToolbox.Location = new System.Drawing.Point(0, 0);
      this.splitContainerToolbox.Name = "splitContainerToolbox";
      // 
      // splitContainerToolbox.Panel1
      // 
      this.splitContainerToolbox.Panel1.Controls.Add(this.arToolbox);
      // 
      // splitContainerToolbox.Panel2
      // 
      this.splitContainerToolbox.Panel2.Controls.Add(this.splitContainerDesigner);
      this.splitContainerToolbox.Size = new System.Drawing.Size(792, 512);
      this.splitContainerToolbox.SplitterDistance = 130;
      this.splitContainerToolbox.TabIndex = 0;
      // 
      // arToolbox
      // 
      this.arToolbox.Dock = System.Windows.Forms.DockStyle.Fill;
      this.arToolbox.Location = new System.Drawing.Point(0, 0);
      this.arToolbox.Name = "arToolbox";
      this.arToolbox.Size = new System.Drawing.Size(130, 512);
      this.arToolbox.TabIndex = 1;
      // 
      // splitContainerDesigner
      // 
      this.splitContainerDesigner.Dock = System.Windows.Forms.DockStyle.Fill;
      this.splitContainerDesigner.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
      this.splitContainerDesigner.Location = new System.Drawing.Point(0, 0);
      this.splitContainerDesigner.Name = "splitContainerDesigner";
      // 
      // splitContainerDesigner.Panel1
      // 
      this.splitContainerDesigner.Panel1.Controls.Add(this.arDesigner);
      this.splitContainerDesigner.Panel1.Controls.Add(this.listTemplates);
      this.splitContainerDesigner.Panel1.Controls.Add(this.frmDstvControl);
      this.splitContainerDesigner.Panel1.Controls.Add(this.commandButtonsPanel);
      this.splitContainerDesigner.Panel1.SizeChanged += new System.EventHandler(this.splitContainerDesigner_Panel1_SizeChanged);
      // 
      // splitContainerDesigner.Panel2
      // 
      this.splitContainerDesigner.Panel2.Controls.Add(this.splitContainerProperties);
      this.splitContainerDesigner.Size = new System.Drawing.Size(658, 512);
      this.splitContainerDesigner.SplitterDistance = 460;
      this.splitContainerDesigner.TabIndex = 0;
      // 
      // commandButtonsPanel
      // 
      this.commandButtonsPanel.Controls.Add(this.btnOk);
      this.commandButtonsPanel.Controls.Add(this.btnCancel);
      this.commandButtonsPanel.Controls.Add(this.btnUse);
      this.commandButtonsPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.commandButtonsPanel.Size = new System.Drawing.Size(460, 28);
      // 
      // btnOk
      // 
      this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.btnOk.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.btnOk.Location = new System.Drawing.Point(322, 0);
      this.btnOk.Name = "btnOk";
      this.btnOk.Size = new System.Drawing.Size(68, 20);
      this.btnOk.TabIndex = 28;
      this.btnOk.Text = "&OK";
      this.btnOk.UseVisualStyleBackColor = true;
      this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
      // 
      // btnCancel
      // 
      this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.btnCancel.Location = new System.Drawing.Point(392, 0);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(68, 20);
      this.btnCancel.TabIndex = 29;
      this.btnCancel.Text = "&Cancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      // 
      // btnUse
      // 
      this.btnUse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnUse.DialogResult = System.Windows.Forms.DialogResult.Yes;
      this.btnUse.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.btnUse.Location = new System.Drawing.Point(252, 0);
      this.btnUse.Name = "btnUse";
      this.btnUse.Size = new System.Drawing.Size(68, 20);
      this.btnUse.TabIndex = 27;
      this.btnUse.Text = "&Use";
      this.btnUse.UseVisualStyleBackColor = true;
      this.btnUse.Click += new System.EventHandler(this.btnUse_Click);
      // 
      // arDesigner
      // 
      this.arDesigner.EnableScripting = false;
      this.arDesigner.DrawGrid = false;
      this.arDesigner.IsDirty = false;
      this.arDesigner.Dock = System.Windows.Forms.DockStyle.Fill;
      this.arDesigner.LockControls = false;
      this.arDesigner.Location = new System.Drawing.Point(0, 0);
      this.arDesigner.ShowDataSourceIcon = false;
      this.arDesigner.Name = "arDesigner";
      this.arDesigner.PropertyGrid = this.arPropertyGrid;
      this.arDesigner.ReportTabsVisible = true;
      this.arDesigner.Size = new System.Drawing.Size(460, 512);
      this.arDesigner.TabIndex = 3;
      this.arDesigner.Toolbox = null;
      this.arDesigner.DesignerLoad += new System.EventHandler(this.arDesigner_Load);
      this.arDesigner.SelectionChanged += new System.EventHandler(this.arDesigner_SelectionChanged);
      this.arDesigner.DesignerMouseDown += new System.Windows.Forms.MouseEventHandler(this.arDesigner_MouseDown);
      this.arDesigner.ContextMenuOpen += new Autodesk.AdvanceSteel.ReportControls.ContextMenuOpenEventHandler(this.arDesigner_ContextMenuOpen);
      this.arDesigner.LayoutChanged += new System.EventHandler(this.arDesigner_LayoutChanged);
      this.arDesigner.EditModeExit += new System.EventHandler(this.arDesigner_EditModeExit);
      // 
      // listTemplates
      // 
      this.listTemplates.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.name,
            this.key});
      this.listTemplates.Dock = System.Windows.Forms.DockStyle.Fill;
      this.listTemplates.FullRowSelect = true;
      this.listTemplates.Location = new System.Drawing.Point(0, 0);
      this.listTemplates.MultiSelect = false;
      this.listTemplates.Name = "listTemplates";
      this.listTemplates.Size = new System.Drawing.Size(460, 512);
      this.listTemplates.SmallImageList = this.imgLayout;
      this.listTemplates.TabIndex = 30;
      this.listTemplates.UseCompatibleStateImageBehavior = false;
      this.listTemplates.View = System.Windows.Forms.View.Details;
      this.listTemplates.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listTemplates_MouseDoubleClick);
      this.listTemplates.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.listTemplates_ItemChecked);
      this.listTemplates.SelectedIndexChanged += new System.EventHandler(this.listTemplates_SelectedIndexChanged);
      this.listTemplates.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.listTemplates_ItemCheck);
      this.listTemplates.MouseUp += new System.Windows.Forms.MouseEventHandler(this.listTemplates_MouseUp);
      this.listTemplates.MouseDown += new System.Windows.Forms.MouseEventHandler(this.listTemplates_MouseDown);
      // 
      // name
      // 
      this.name.Width = 200;
      // 
      // key
      // 
      this.key.Width = 200;
      // 
      // frmDstvControl
      // 
      this.frmDstvControl.AutoScroll = true;
      this.frmDstvControl.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.frmDstvControl.CurrentDisplay = Autodesk.AdvanceSteel.AstBomReport.eDstvDisplayContent.kDstvTemplateSettings;
      this.frmDstvControl.CurrentDsn = Autodesk.AdvanceSteel.AstBomReport.eReportLocation.kAdvance;
      this.frmDstvControl.CurrentNode = null;
      this.frmDstvControl.Dock = System.Windows.Forms.DockStyle.Fill;
      this.frmDstvControl.DstvTemplate = null;
      this.frmDstvControl.IsReadOnly = false;
      this.frmDstvControl.Location = new System.Drawing.Point(0, 0);
      this.frmDstvControl.Name = "frmDstvControl";
      this.frmDstvControl.Size = new System.Drawing.Size(460, 512);
      this.frmDstvControl.TabIndex = 31;
      // 
      // toolStripContainer1
      // 
      this.toolStripContainer1.ContentPanel.Controls.Add(this.splitContainerToolbox);
      this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(792, 512);
      this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.toolStripContainer1.Location = new System.Drawing.Point(0, 0);
      this.toolStripContainer1.Name = "toolStripContainer1";
      this.toolStripContainer1.Size = new System.Drawing.Size(792, 537);
      this.toolStripContainer1.TabIndex = 9;
      this.toolStripContainer1.Text = "toolStripContainer1";
      // 
      // contextMenuStrip1
      // 
      this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveToolStripMenuItem,
            this.toolStripSeparator7,
            this.copyToolStripMenuItem,
            this.renameToolStripMenuItem,
            this.deleteToolStripMenuItem,
            this.toolStripSeparator1,
            this.importToolStripMenuItem,
            this.exportToolStripMenuItem,
            this.toolStripSeparator2,
            this.unitsToolStripMenuItem,
            this.toolStripSeparator3,
            this.pageSetupToolStripMenuItem,
            this.toolStripSeparator4,
            this.contentsToolStripMenuItem,
            this.toolStripSeparator5,
            this.XslToolStripMenuItem,
            this.toolStripSeparator6,
            this.propertiesToolStripMenuItem});
      this.contextMenuStrip1.Name = "contextMenuStrip1";
      this.contextMenuStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
      this.contextMenuStrip1.Size = new System.Drawing.Size(159, 288);
      // 
      // saveToolStripMenuItem
      // 
      this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
      this.saveToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
      this.saveToolStripMenuItem.Size = new System.Drawing.Size(158, 22);
      this.saveToolStripMenuItem.Text = "&Save";
      this.saveToolStripMenuItem.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
      // 
      // toolStripSeparator7
      // 
      this.toolStripSeparator7.Name = "toolStripSeparator7";
      this.toolStripSeparator7.Size = new System.Drawing.Size(155, 6);
      // 
      // copyToolStripMenuItem
      // 
      this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
      this.copyToolStripMenuItem.Size = new System.Drawing.Size(158, 22);
      this.copyToolStripMenuItem.Text = "Copy";
      this.copyToolStripMenuItem.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
      // 
      // renameToolStripMenuItem
      // 
      this.renameToolStripMenuItem.Name = "renameToolStripMenuItem";
      this.renameToolStripMenuItem.Size = new System.Drawing.Size(158, 22);
      this.renameToolStripMenuItem.Text = "Rename";
      this.renameToolStripMenuItem.Click += new System.EventHandler(this.renameToolStripMenuItem_Click);
      // 
      // deleteToolStripMenuItem
      // 
      this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
      this.deleteToolStripMenuItem.Size = new System.Drawing.Size(158, 22);
      this.deleteToolStripMenuItem.Text = "Delete";
      this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
      // 
      // toolStripSeparator1
      // 
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      this.toolStripSeparator1.Size = new System.Drawing.Size(155, 6);
      // 
      // importToolStripMenuItem
      // 
      this.importToolStripMenuItem.Name = "importToolStripMenuItem";
      this.importToolStripMenuItem.Size = new System.Drawing.Size(158, 22);
      this.importToolStripMenuItem.Text = "Import";
      this.importToolStripMenuItem.Click += new System.EventHandler(this.importToolStripMenuItem_Click);
      // 
      // exportToolStripMenuItem
      // 
      this.exportToolStripMenuItem.Name = "exportToolStripMenuItem";
      this.exportToolStripMenuItem.Size = new System.Drawing.Size(158, 22);
      this.exportToolStripMenuItem.Text = "Export";
      this.exportToolStripMenuItem.Click += new System.EventHandler(this.exportToolStripMenuItem_Click);
      // 
      // toolStripSeparator2
      // 
      this.toolStripSeparator2.Name = "toolStripSeparator2";
      this.toolStripSeparator2.Size = new System.Drawing.Size(155, 6);
      // 
      // unitsToolStripMenuItem
      // 
      this.unitsToolStripMenuItem.Name = "unitsToolStripMenuItem";
      this.unitsToolStripMenuItem.Size = new System.Drawing.Size(158, 22);
      this.unitsToolStripMenuItem.Text = "Units";
      this.unitsToolStripMenuItem.Click += new System.EventHandler(this.unitsToolStripMenuItem_Click);
      // 
      // toolStripSeparator3
      // 
      this.toolStripSeparator3.Name = "toolStripSeparator3";
      this.toolStripSeparator3.Size = new System.Drawing.Size(155, 6);
      // 
      // pageSetupToolStripMenuItem
      // 
      this.pageSetupToolStripMenuItem.Name = "pageSetupToolStripMenuItem";
      this.pageSetupToolStripMenuItem.Size = new System.Drawing.Size(158, 22);
      this.pageSetupToolStripMenuItem.Text = "Page setup";
      this.pageSetupToolStripMenuItem.Click += new System.EventHandler(this.SettingsMenu_Click);
      // 
      // toolStripSeparator4
      // 
      this.toolStripSeparator4.Name = "toolStripSeparator4";
      this.toolStripSeparator4.Size = new System.Drawing.Size(155, 6);
      // 
      // contentsToolStripMenuItem
      // 
      this.contentsToolStripMenuItem.Name = "contentsToolStripMenuItem";
      this.contentsToolStripMenuItem.Size = new System.Drawing.Size(158, 22);
      this.contentsToolStripMenuItem.Text = "Report contents";
      this.contentsToolStripMenuItem.Click += new System.EventHandler(this.contentsToolStripMenuItem_Click);
      // 
      // toolStripSeparator5
      // 
      this.toolStripSeparator5.Name = "toolStripSeparator5";
      this.toolStripSeparator5.Size = new System.Drawing.Size(155, 6);
      // 
      // XslToolStripMenuItem
      // 
      this.XslToolStripMenuItem.Name = "XslToolStripMenuItem";
      this.XslToolStripMenuItem.Size = new System.Drawing.Size(158, 22);
      this.XslToolStripMenuItem.Text = "XSL";
      this.XslToolStripMenuItem.Click += new System.EventHandler(this.XslToolStripMenuItem_Click);
      // 
      // toolStripSeparator6
      // 
      this.toolStripSeparator6.Name = "toolStripSeparator6";
      this.toolStripSeparator6.Size = new System.Drawing.Size(155, 6);
      // 
      // propertiesToolStripMenuItem
      // 
      this.propertiesToolStripMenuItem.Name = "propertiesToolStripMenuItem";
      this.propertiesToolStripMenuItem.Size = new System.Drawing.Size(158, 22);
      this.propertiesToolStripMenuItem.Text = "Properties";
      this.propertiesToolStripMenuItem.Click += new System.EventHandler(this.propertiesToolStripMenuItem_Click);
      // 
      // mnusaveToolStripMenuItem
      // 
      this.mnusaveToolStripMenuItem.Name = "mnusaveToolStripMenuItem";
      this.mnusaveToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
      this.mnusaveToolStripMenuItem.Size = new System.Drawing.Size(32, 19);
      this.mnusaveToolStripMenuItem.Text = "&Save";
      this.mnusaveToolStripMenuItem.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
      // 
      // saveToolStripItem
      // 
      this.saveToolStripItem.Name = "saveToolStripItem";
      this.saveToolStripItem.Size = new System.Drawing.Size(23, 23);
      this.saveToolStripItem.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
      // 
      // mnuimportToolStripMenuItem
      // 
      this.mnuimportToolStripMenuItem.Name = "mnuimportToolStripMenuItem";
      this.mnuimportToolStripMenuItem.Size = new System.Drawing.Size(32, 19);
      this.mnuimportToolStripMenuItem.Text = "Import";
      this.mnuimportToolStripMenuItem.Click += new System.EventHandler(this.importToolStripMenuItem_Click);
      // 
      // importToolStripItem
      // 
      this.importToolStripItem.Name = "importToolStripItem";
      this.importToolStripItem.Size = new System.Drawing.Size(23, 23);
      this.importToolStripItem.Click += new System.EventHandler(this.importToolStripMenuItem_Click);
      // 
      // mnuexportToolStripMenuItem
      // 
      this.mnuexportToolStripMenuItem.Name = "mnuexportToolStripMenuItem";
      this.mnuexportToolStripMenuItem.Size = new System.Drawing.Size(32, 19);
      this.mnuexportToolStripMenuItem.Text = "Export";
      this.mnuexportToolStripMenuItem.Click += new System.EventHandler(this.exportToolStripMenuItem_Click);
      // 
      // exportToolStripItem
      // 
      this.exportToolStripItem.Name = "exportToolStripItem";
      this.exportToolStripItem.Size = new System.Drawing.Size(23, 23);
      this.exportToolStripItem.Click += new System.EventHandler(this.exportToolStripMenuItem_Click);
      // 
      // frmDesignerForm
      // 
      this.AcceptButton = this.btnOk;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.btnCancel;
      this.ClientSize = new System.Drawing.Size(792, 561);
      this.Controls.Add(this.toolStripContainer1);
      this.Controls.Add(this.statusStrip1);
      this.Name = "frmDesignerForm";
      this.Text = "GrapeCity ActiveReports 17 Report Designer";
      this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
      this.Load += new System.EventHandler(this.frmDesignerForm_Load);
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmDesignerForm_FormClosing);
      this.statusStrip1.ResumeLayout(false);
      this.statusStrip1.PerformLayout();
      this.splitContainerProperties.Panel1.ResumeLayout(false);
      this.splitContainerProperties.Panel2.ResumeLayout(false);
      this.splitContainerProperties.ResumeLayout(false);
      this.splitContainerToolbox.Panel1.ResumeLayout(false);
      this.splitContainerToolbox.Panel2.ResumeLayout(false);
      this.splitContainerToolbox.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.arToolbox)).EndInit();
      this.splitContainerDesigner.Panel1.ResumeLayout(false);
      this.splitContainerDesigner.Panel2.ResumeLayout(false);
      this.splitContainerDesigner.ResumeLayout(false);
      this.toolStripContainer1.ContentPanel.ResumeLayout(false);
      this.toolStripContainer1.ResumeLayout(false);
      this.toolStripContainer1.PerformLayout();
      this.contextMenuStrip1.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    private SplitContainer splitContainerProperties;
    private TreeView arReportExplorer;
    private PropertyGrid arPropertyGrid;
    private StatusStrip statusStrip1;
    private ToolStripStatusLabel toolStripStatusLabel1;
    private ToolStripStatusLabel toolStripStatusLabel2;
    private SplitContainer splitContainerToolbox;
    private Autodesk.AdvanceSteel.ReportControls.Toolbox arToolbox;
    private SplitContainer splitContainerDesigner;
    private Autodesk.AdvanceSteel.ReportControls.Designer arDesigner;
    private Panel commandButtonsPanel;
    private ListView listTemplates;
    private ColumnHeader name;
    private ColumnHeader key;
    private frmDstvControl frmDstvControl;
    private ToolStripContainer toolStripContainer1;
    private Button btnOk;
    private Button btnCancel;
    private Button btnUse;
    private ImageList imgLayout;
    private ContextMenuStrip contextMenuStrip1;
    private ToolStripMenuItem saveToolStripMenuItem;
    private ToolStripMenuItem mnusaveToolStripMenuItem;
    private ToolStripButton saveToolStripItem;
    private ToolStripSeparator toolStripSeparator7;
    private ToolStripMenuItem copyToolStripMenuItem;
    private ToolStripMenuItem renameToolStripMenuItem;
    private ToolStripMenuItem deleteToolStripMenuItem;
    private ToolStripSeparator toolStripSeparator1;
    private ToolStripMenuItem importToolStripMenuItem;
    private ToolStripMenuItem mnuimportToolStripMenuItem;
    private ToolStripButton importToolStripItem;
    private ToolStripMenuItem exportToolStripMenuItem;
    private ToolStripMenuItem mnuexportToolStripMenuItem;
    private ToolStripButton exportToolStripItem;
    private ToolStripSeparator toolStripSeparator2;
    private ToolStripMenuItem unitsToolStripMenuItem;
    private ToolStripSeparator toolStripSeparator3;
    private ToolStripMenuItem pageSetupToolStripMenuItem;
    private ToolStripSeparator toolStripSeparator4;
    private ToolStripMenuItem contentsToolStripMenuItem;
    private ToolStripSeparator toolStripSeparator5;
    private ToolStripMenuItem XslToolStripMenuItem;
    private ToolStripSeparator toolStripSeparator6;
    private ToolStripMenuItem propertiesToolStripMenuItem;
  }
}
