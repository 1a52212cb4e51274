/*
 * Lets the user browse report templates kept in the Advance, User and (when available) Project
 * databases, edit layout templates in the report designer or DSTV templates in a separate control,
 * and choose one to use. Load fills the tree, and each tree selection goes through
 * arReportExplorer_BeforeSelect, which first offers to save pending edits, then loads a
 * BomTemplate for nodes at level 3 or deeper, or fills the list view with the children of higher
 * nodes. m_BomTemplate holds the current template and must already hold a template object before
 * the first selection, because BeforeSelect reads its model directory and name. Edits only set
 * m_bTemplateWasChanged through setChanged; writing to the database happens on save, on the prompt
 * in SaveTemplateIfModified, or on OK. Use encodes the chosen template key and its location into
 * KeyToUse.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Autodesk.AdvanceSteel.AstBomReport.Properties;
using Autodesk.AdvanceSteel.ReportControls;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;

namespace Autodesk.AdvanceSteel.AstBomReport
{
  public partial class frmDesignerForm : Form
  {
    /// <summary>
    /// Encoded choice from btnUse_Click, template key times 16 plus the numeric location; read it
    /// after the dialog has closed with DialogResult.Yes.
    /// </summary>
    public int KeyToUse
    {
      get
      {
        return m_nKeyToUse;
      }

      set
      {
        m_nKeyToUse = value;
      }
    }

    /// <summary>
    /// Set while the list view is being refilled so that ItemChecked does not write the
    /// programmatic check states back to the database.
    /// </summary>
    bool SuspendFireingEventsForListView { get; set; }
    /// <summary>
    /// When true, the panel size handler right-aligns the three command buttons.
    /// </summary>
    bool ResetButtonsLocation { get; set; }

    #region  window inits
    /// <summary>
    /// Replaces the designer-time texts with localized strings looked up by numeric id and attaches
    /// icons.
    /// </summary>
    void LocalizeGui()
    {
      // set text for main window
      Text = AstCrtlDb.Instance.readGUI_PRP(27007);

      // report list
      listTemplates.Columns[0].Text = AstCrtlDb.Instance.readGUI_PRP(27130); // name
      listTemplates.Columns[1].Text = AstCrtlDb.Instance.readGUI_PRP(27129); // key

      // command buttons
      btnUse.Text = AstCrtlDb.Instance.readGUI_PRP(27023);
      btnCancel.Text = AstCrtlDb.Instance.readGUI_PRP(27024);
      btnOk.Text = AstCrtlDb.Instance.readGUI_PRP(27122);

      // toolbar
      saveToolStripMenuItem.Text = AstCrtlDb.Instance.readGUI_PRP(27060);
      // Image indices are positions in imgLayout, so reordering that list changes every icon set
      // here.
      saveToolStripMenuItem.Image = imgLayout.Images[10];
      // The context-menu entry, the toolbar button and the main-menu entry for Save share one text
      // and image, so the three entry points stay identical; Import and Export below follow the
      // same pattern.
      saveToolStripItem.ToolTipText = saveToolStripMenuItem.Text;
      saveToolStripItem.Image = saveToolStripMenuItem.Image;
      mnusaveToolStripMenuItem.Text = saveToolStripMenuItem.Text;
      mnusaveToolStripMenuItem.Image = saveToolStripMenuItem.Image;
      copyToolStripMenuItem.Text = AstCrtlDb.Instance.readGUI_PRP(27061);
      copyToolStripMenuItem.Image = imgLayout.Images[6];
      renameToolStripMenuItem.Text = AstCrtlDb.Instance.readGUI_PRP(27135);
      deleteToolStripMenuItem.Text = AstCrtlDb.Instance.readGUI_PRP(27121);
      deleteToolStripMenuItem.Image = imgLayout.Images[13];
      importToolStripMenuItem.Text = AstCrtlDb.Instance.readGUI_PRP(27065);
      importToolStripMenuItem.Image = imgLayout.Images[8];
      mnuimportToolStripMenuItem.Text = importToolStripMenuItem.Text;
      mnuimportToolStripMenuItem.Image = importToolStripMenuItem.Image;
      importToolStripItem.ToolTipText = importToolStripMenuItem.Text;
      importToolStripItem.Image = importToolStripMenuItem.Image;
      exportToolStripMenuItem.Text = AstCrtlDb.Instance.readGUI_PRP(27066);
      exportToolStripMenuItem.Image = imgLayout.Images[7];
      exportToolStripItem.ToolTipText = exportToolStripMenuItem.Text;
      exportToolStripItem.Image = exportToolStripMenuItem.Image;
      mnuexportToolStripMenuItem.Text = exportToolStripMenuItem.Text;
      mnuexportToolStripMenuItem.Image = exportToolStripMenuItem.Image;
      unitsToolStripMenuItem.Text = AstCrtlDb.Instance.readGUI_PRP(27062);
      unitsToolStripMenuItem.Image = imgLayout.Images[11];
      pageSetupToolStripMenuItem.Text = AstCrtlDb.Instance.readGUI_PRP(27063);
      pageSetupToolStripMenuItem.Image = imgLayout.Images[9];
      contentsToolStripMenuItem.Text = AstCrtlDb.Instance.readGUI_PRP(27064);
      contentsToolStripMenuItem.Image = imgLayout.Images[5];
      XslToolStripMenuItem.Text = AstCrtlDb.Instance.readGUI_PRP(27138);
      XslToolStripMenuItem.Image = imgLayout.Images[14];
      propertiesToolStripMenuItem.Text = AstCrtlDb.Instance.readGUI_PRP(35105);
      propertiesToolStripMenuItem.Image = imgLayout.Images[29];

      // Status strip
      strCurrentSelectionLocalized = AstCrtlDb.Instance.readGUI_PRP(27038);
      // Cached for arDesigner_SelectionChanged so the status bar text is not looked up on every
      // selection change.
      strNoSelectionLocalized      = AstCrtlDb.Instance.readGUI_PRP(27039);
    }

    /// <summary>
    /// Joins the given tool strips into the top panel of the tool strip container in the given row;
    /// an empty list changes nothing.
    /// </summary>
    void AppendToolStrips(int row, IList<ToolStrip> toolStrips)
    {
      // always append at row 2 - under main menu
      var toolStripPanel = toolStripContainer1.TopToolStripPanel;
      
      // we must reverse order as bottom one must be appended first
      var i = toolStrips.Count;
      while (--i >= 0)
      {
        toolStripPanel.Join(toolStrips[i], row);
      }
    }
    #endregion

    /// <summary>
    /// Closing the form runs frmDesignerForm_FormClosing, so the save prompt still appears.
    /// </summary>
    private void OnExit(object sender, EventArgs e)
    {
      Close();
    }

    /// <summary>
    /// Shows the selection in the second status label; for two selected items named TextBox1 and
    /// Label2 the text becomes the localized prefix, then ": TextBox1, Label2".
    /// </summary>
    void arDesigner_SelectionChanged(object sender, EventArgs e)
    {
      // display selected items
      var selectionItems = arDesigner.SelectionItems;
      if (selectionItems.Count > 0)
        toolStripStatusLabel2.Text = strCurrentSelectionLocalized + ": " + string.Join(", ", selectionItems.ToArray());
      else
        toolStripStatusLabel2.Text = strNoSelectionLocalized;
    }

    /// <summary>
    /// Keeps the toolbox in step with the report layout after each layout change and marks the
    /// template changed only when the designer itself reports unsaved edits.
    /// </summary>
    void arDesigner_LayoutChanged(object sender, EventArgs e)
    {
      arToolbox.Reorder(arDesigner);
      arToolbox.EnsureCategories();
      arToolbox.Refresh();
      // BeforeSelect resets IsDirty after loading, so loading a report does not count as a change
      // here.
      if (arDesigner.IsDirty)
        setChanged();
    }
    
    /// <summary>
    /// Catches edits finished in in-place edit mode, which may not raise a layout change.
    /// </summary>
    private void arDesigner_EditModeExit(object sender, EventArgs e)
    {
      if (arDesigner.IsDirty)
        setChanged();
    }

    /// <summary>
    /// Opens the template context menu only for a right-click on the template node that is already
    /// selected, so the menu always acts on the template loaded by that selection; other clicks do
    /// nothing here.
    /// </summary>
    private void arReportExplorer_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
    {
      if (e.Button == MouseButtons.Right &&
          e.Node.Level == 3              &&
          arReportExplorer.SelectedNode == e.Node &&
          m_BomTemplate.isValid )
      {
        // Read-only templates can be copied but not deleted or renamed; DSTV templates have no
        // page setup, XSL, contents or units.
        deleteToolStripMenuItem.Enabled = !m_BomTemplate.IsReadOnly;
        renameToolStripMenuItem.Enabled = !m_BomTemplate.IsReadOnly;
        pageSetupToolStripMenuItem.Enabled = !m_BomTemplate.IsDstvTemplate;
        XslToolStripMenuItem.Enabled = !m_BomTemplate.IsDstvTemplate;
        contentsToolStripMenuItem.Enabled = !m_BomTemplate.IsDstvTemplate;
        unitsToolStripMenuItem.Enabled = !m_BomTemplate.IsDstvTemplate;
        // Shown at the mouse position in tree coordinates.
        contextMenuStrip1.Show(arReportExplorer, e.Location);
      }
    }

    /// <summary>
    /// Central switch of the form: runs before every tree selection, including those made in code
    /// by FillReportList, list-view double-clicks and deletes. Tree levels are 0 database, 1
    /// category, 2 report type, 3 template, and for DSTV templates 4 and 5 for parts and objects.
    /// </summary>
    void arReportExplorer_BeforeSelect(object sender, TreeViewCancelEventArgs e)
    {
      bool bRefresh = true;
      TreeNode NewNode = e.Node;
      // Every node at level 3 or deeper carries the template key in its Name, so the location plus
      // Name identify a template from any of its DSTV sub-nodes.
      var loc = getDsnForNode(ref NewNode);
      if (arReportExplorer.SelectedNode != null)
      {
        TreeNode SelNode = arReportExplorer.SelectedNode;
        var locSel = getDsnForNode(ref SelNode);
        // Moving between nodes of the same template in the same database, for example from a DSTV
        // object node to its H part, keeps the loaded template instead of reading it again.
        if (loc == locSel && SelNode.Level >= 3 && NewNode.Level >= 3 && NewNode.Name == SelNode.Name)
        {
          bRefresh = false;
        }
      }

      // check for last changes
      SaveTemplateIfModified();

      // read new report
      if (bRefresh && NewNode.Level >= 3 )
      {
        // Parses the new node's Name, which FillReportListByDbLevel sets to the template id for
        // template and DSTV nodes alike.
        int nKey = int.Parse(e.Node.Name);
        // The model directory and name are carried over from the previous template object, which
        // is why m_BomTemplate must never be null here.
        m_BomTemplate = new BomTemplate(nKey, loc, -1, m_BomTemplate.ModelDirectory, m_BomTemplate.ModelName);
        // Invalid templates and DSTV templates leave the designer untouched; the DSTV control is
        // filled further down.
        if (m_BomTemplate.isValid && !m_BomTemplate.IsDstvTemplate)
        {
          var xmlStream = m_BomTemplate.ReportStream;
          try
          {
            // Starts from an empty report so sections of the previous template do not remain when
            // loading fails.
            arDesigner.NewReport();
            //Read the document from xml
            using (var xmlReader = XmlReader.Create(xmlStream))
            {
              arDesigner.LoadReport(xmlReader, DesignerReportType.Section);
            }

            // saving Process.XML in a common location for all teplates
            var strOutputExtract = BomDbAccess.saveExtractExample();
            // Writes a sample model extract and lets the template process it, so the designer
            // preview has data shaped like the real output.
            m_BomTemplate.ProcessModelExtract(strOutputExtract);

            // generating reports
            var strOutput = BomUtils.GetProcessXMLFullPath();

            // The preview reads the processed XML file, with the template's recordset pattern
            // selecting the repeating records.
            XMLDataSource dataSource = new XMLDataSource();
            dataSource.FileURL = strOutput;
            dataSource.RecordsetPattern = m_BomTemplate.RecordsetPattern;

            arDesigner.Report.DataSource = dataSource;
            arDesigner.EnablePreview = false;
            arDesigner.EnablePreview = true;
            // Loading is not an edit, so both change markers are cleared after the report is
            // bound.
            m_bTemplateWasChanged = false;
            arDesigner.IsDirty = false;
          }
          catch(Exception ex)
          {
            // Only report exceptions are reported and leave an empty report; anything else
            // propagates.
            if (ExceptionChecker.IsReportException(ex))
            {
              MessageBox.Show(ex.Message);
              arDesigner.Report.Sections.Clear();
            }
            else
              throw;
          }
          
        }
      }
      // Panels and commands are switched for every selection, even when the template was not
      // reloaded, so they match the node type.
      if (NewNode.Level >= 3)
      {
        arDesigner.Visible = !m_BomTemplate.IsDstvTemplate;
        arDesigner.Enabled = !m_BomTemplate.IsDstvTemplate;
        frmDstvControl.Visible = m_BomTemplate.IsDstvTemplate;
        saveToolStripMenuItem.Enabled = !m_BomTemplate.IsReadOnly;
        mnusaveToolStripMenuItem.Enabled = saveToolStripMenuItem.Enabled;
        saveToolStripItem.Enabled = saveToolStripMenuItem.Enabled;
        // The property grid and toolbox stay disabled for DSTV and read-only templates, so the
        // layout cannot be edited there.
        arPropertyGrid.Enabled = !m_BomTemplate.IsDstvTemplate && !m_BomTemplate.IsReadOnly;
        arToolbox.Enabled = arPropertyGrid.Enabled;
        listTemplates.Visible = false;
        // allow to select report types that have no templates available for current model
        btnUse.Enabled = BomDbAccess.IsProjectDbAvailable;
      }
      else
      {
        // Above template level there is no template to edit: the designer, DSTV control and save
        // commands are hidden or disabled and the list view takes their place.
        arDesigner.Visible = false;
        arDesigner.Enabled = false;
        frmDstvControl.Visible = false;
        saveToolStripMenuItem.Enabled = false;
        mnusaveToolStripMenuItem.Enabled = false;
        saveToolStripItem.Enabled = false;
        arPropertyGrid.Enabled = false;
        arToolbox.Enabled = arPropertyGrid.Enabled;
        listTemplates.Visible = true;
        btnUse.Enabled = false;
      }

      // Only template nodes (level 3 and deeper) reach the DSTV control; above them the loaded
      // template is still the previous one.
      if (m_BomTemplate.IsDstvTemplate && NewNode.Level >= 3)
      {
        if (bRefresh)
          // report exists therefore it is DSTV -> read DSTV XML
          frmDstvControl.DstvTemplate = m_BomTemplate.m_DstvTemplate;

        // Read-only state and current node are passed even when the template was not reloaded, so
        // the control shows the part belonging to the newly selected node.
        frmDstvControl.IsReadOnly = m_BomTemplate.IsReadOnly;
        frmDstvControl.CurrentNode = NewNode;
        // The display is chosen from the depth below the template node: the template node gives 0,
        // a part group or object node gives 1, and a part node gives 2.
        frmDstvControl.CurrentDisplay = (eDstvDisplayContent) NewNode.Level - 3;
      }

      // if report list node is selected then fill in templates listview
      if (NewNode.Level  < 3 )
      {
        // The list is rebuilt while events are suppressed; without the flag, setting Checked below
        // would fire ItemChecked and save every template again.
        SuspendFireingEventsForListView = true;
        listTemplates.BeginUpdate();
        listTemplates.CheckBoxes = false;
        listTemplates.Items.Clear();
        // Keeps only the name column, so a key column added for an earlier report type is not
        // duplicated.
        if (listTemplates.Columns.Count > 1)
          listTemplates.Columns.RemoveAt(1);
        // Only a report type node lists templates; those rows get checkboxes for the
        // quick-document flag and an extra key column.
        if (2 == NewNode.Level)
        {
          listTemplates.CheckBoxes = true;
          ColumnHeader columnHeader = new ColumnHeader();
          columnHeader.Text = "Key";
          listTemplates.Columns.Add(columnHeader);
        }

        // One row per child node, with the tree node in Tag so double-click and Use can find the
        // node again.
        foreach (TreeNode subNode in NewNode.Nodes)
        {
          ListViewItem item = listTemplates.Items.Add(subNode.Text, subNode.ImageIndex);
          item.Tag = subNode;
          // Nodes without their own image show image 0 of imgLayout.
          item.ImageIndex = -1 == subNode.ImageIndex ? 0 : subNode.ImageIndex ;
          if (2 == NewNode.Level)
          {
            // The key sub-item also marks the row as a template for the SelectedIndexChanged and
            // MouseDown handlers, which check for more than one sub-item.
            item.SubItems.Add(subNode.Name);
            int nTemplateKey;
            // On a non-numeric Name TryParse leaves the key 0.
            int.TryParse(subNode.Name, out nTemplateKey);
            string strRunName;
            int nRTKey;
            string strReportDefinition;
            int nisDSTV;
            int nQuickDoc;
            string strExamplePicture;
            string strHelpText;
            BomDbAccess.loadTemplate(loc, nTemplateKey, out strRunName, out nRTKey, out strReportDefinition, out nisDSTV, out nQuickDoc, out strExamplePicture, out strHelpText);
            // The checkbox shows whether the stored template is available in the quick document
            // manager; any non-zero value counts as checked.
            item.Checked = (nQuickDoc != 0);
          }
        }
        listTemplates.EndUpdate();
        SuspendFireingEventsForListView = false;
      }

      // The title reflects the template now held, which above template level is still the previous
      // one.
      UpdateMainWindowName();

      // Undo history is cleared so undo never crosses from one template into another.
      arDesigner.UndoManagerClear();
    }

    /// <summary>
    /// Opening a row by double-click selects the matching tree node, which runs BeforeSelect as if
    /// the node were clicked in the tree.
    /// </summary>
    void listTemplates_MouseDoubleClick(object sender, MouseEventArgs e)
    {
      // listTemplates.SelectedItems.Count is not set, avoid exception
      if (listTemplates.SelectedItems.Count == 0 || SuspendFireingEventsForListView)
        return;

      TreeNode newNode = (TreeNode)listTemplates.SelectedItems[0].Tag;
      arReportExplorer.SelectedNode = newNode; // calls c'tor
    }

    /// <summary>
    /// Works with MouseDown and MouseUp: during a double-click on a template row the check change
    /// is undone, so opening a template does not toggle its quick-document flag. This relies on
    /// ItemCheck arriving between MouseDown and MouseUp.
    /// </summary>
    void listTemplates_ItemCheck(object sender, ItemCheckEventArgs e)
    {
      if (MouseDblClick)
        e.NewValue = e.CurrentValue;
    }

    /// <summary>
    /// Persists a checkbox change made by the user: the stored template is read again, only its
    /// quick-document flag is replaced, and it is saved back.
    /// </summary>
    void listTemplates_ItemChecked(object sender, ItemCheckedEventArgs e)
    {
      TreeNode tn_templatesList = (TreeNode)e.Item.Tag;

      // do not run infinite loop
      if (SuspendFireingEventsForListView)
        return;

      // The database is found from the tree node of the row, not from the current template,
      // because the list shows templates of the selected report type.
      int srcDsnForNode = (int)getDsnForNode(ref tn_templatesList);

      int nTemplateKey;
      int.TryParse(tn_templatesList.Name, out nTemplateKey);

      string strRunName;
      int nRTKey;
      string strReportDefinition;
      int nisDSTV;
      int nQuickDoc;
      string strExamplePicture;
      string strHelpText;
      BomDbAccess.loadTemplate((eReportLocation) srcDsnForNode, nTemplateKey, out strRunName, out nRTKey, out strReportDefinition, out nisDSTV, out nQuickDoc, out strExamplePicture, out strHelpText);
      // Checked becomes 1 and unchecked 0; every other stored field is written back unchanged.
      nQuickDoc = e.Item.Checked ? 1 : 0;

      // A template without a stored definition is not written.
      if (strReportDefinition.Length > 0)
        BomDbAccess.SaveTemplate((eReportLocation) srcDsnForNode, strReportDefinition, nRTKey, strRunName, nTemplateKey, nQuickDoc, strExamplePicture, strHelpText);

    }

    void listTemplates_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Rows without a key sub-item are categories or report types; for those the button state is
      // left unchanged. With no row selected there is nothing to use.
      if (listTemplates.SelectedItems.Count > 0 && listTemplates.SelectedItems[0].SubItems.Count > 1)
        // allow button Use only for valid templates (template has a key in the database)
        btnUse.Enabled = BomDbAccess.IsProjectDbAvailable;
      else if (listTemplates.SelectedItems.Count == 0)
        btnUse.Enabled = false;
    }

    /// <summary>
    /// Set by a double-click on a template row and cleared on the next mouse up; read by ItemCheck.
    /// </summary>
    public bool MouseDblClick { get; set; }

    void listTemplates_MouseUp(object sender, MouseEventArgs e)
    {
      if (MouseDblClick)
        MouseDblClick = false;
    }

    /// <summary>
    /// Only double-clicks on rows that carry a key sub-item, that is template rows, arm the flag.
    /// </summary>
    void listTemplates_MouseDown(object sender, MouseEventArgs e)
    {
      if (e.Clicks == 2 && 
          listTemplates.SelectedItems.Count > 0 && listTemplates.SelectedItems[0].SubItems.Count > 1)
          MouseDblClick = true;
    }

    /// <summary>
    /// Runs before the dialog closes with DialogResult.Yes, which btnUse carries; pending edits are
    /// offered for saving first.
    /// </summary>
    private void btnUse_Click(object sender, EventArgs e)
    {
      SaveTemplateIfModified();

      // set selected template
      m_nKeyToUse = -1;
      int nDstvItem = 0;
      // When the list view is visible the chosen template is the selected row; otherwise it is the
      // template loaded in the designer or DSTV control.
      if (listTemplates.Visible)
      {
        TreeNode tn_templatesList = (TreeNode)listTemplates.SelectedItems[0].Tag;
        nDstvItem = (int)getDsnForNode(ref tn_templatesList);
        // On a failed parse TryParse leaves 0, so the result holds only the location.
        int.TryParse(tn_templatesList.Name, out m_nKeyToUse);
      }
      else
      {
        // take the template of the report viewer
        m_nKeyToUse = m_BomTemplate.TemplateKey;
        nDstvItem = (int)m_BomTemplate.Location;
      }
      
      // 0..3 reserved for custom report types
      m_nKeyToUse *= 16;          
      // Together with the multiplication by 16 the value packs key and location: key 42 in a
      // location with numeric value 2 gives 42 * 16 + 2 = 674, and a reader can split it again by
      // division and remainder by 16 as long as the location value stays below 16.
      m_nKeyToUse += nDstvItem;   // location of template
    }

    /// <summary>
    /// The dialog closes with DialogResult.OK afterwards; only template nodes can have pending
    /// edits. FormClosing calls SaveTemplateIfModified again, but the flag is already cleared by
    /// then, so the user is asked once.
    /// </summary>
    void btnOk_Click(object sender, EventArgs e)
    {
      if (arReportExplorer.SelectedNode != null &&
          arReportExplorer.SelectedNode.Level >= 3)
        // it may be that the user deletes a template from Report Explorer
        SaveTemplateIfModified();
    }

    /// <summary>
    /// Writes the current template back to its own database: DSTV templates store the DSTV
    /// control's XML, layout templates store the serialized designer report enriched with the
    /// template's report type data.
    /// </summary>
    void writeTemplateToDatabase()
    {
      if (m_BomTemplate.IsReadOnly)
        return;  // no writing in read_only database

      // is DSTV read out text box
      if (m_BomTemplate.IsDstvTemplate)
      {
        // Only the definition text differs from the layout branch; key, report type, name and
        // properties come from m_BomTemplate.
        BomDbAccess.SaveTemplate(m_BomTemplate.Location, m_BomTemplate.m_DstvTemplate.XML, m_BomTemplate.ReportTypeKey, m_BomTemplate.TemplateRunName, m_BomTemplate.TemplateKey, m_BomTemplate.AvailableInQuickDocMan, m_BomTemplate.ExamplePicture, m_BomTemplate.HelpText);
        return;
      }

      // is ActiveReport
      UnicodeEncoding ue = new UnicodeEncoding(false, false);
      // UTF-16 without a byte-order mark, so the decoded string begins with the XML itself and can
      // be parsed by LoadXml below.
      string sReportDefinition = "";
      using  (MemoryStream ms = new MemoryStream())
      {
        try
        {
          XmlWriterSettings xmlWriterSettings = new XmlWriterSettings { Encoding = ue };
          using (XmlWriter xmlWriter = XmlWriter.Create(ms, xmlWriterSettings))
          {
            arDesigner.SaveReport(xmlWriter);
          }
          // The bytes are decoded with the same encoding the writer used.
          sReportDefinition = ue.GetString(ms.ToArray());
        }
        catch (Exception e)
        {
          // A failed serialization is reported and nothing is written to the database.
          MessageBox.Show(e.Message);
          return;
        }
      }

      if (sReportDefinition.Length > 0)
      {
        XmlDocument xml = new XmlDocument();
        xml.LoadXml(sReportDefinition);

        // update ReportType node
        XmlNode xnReportType = xml.CreateNode("element", "ReportType", "");
        // Copies the template's ReportType content into a new element appended under the
        // document's last child, so the stored definition carries the report type data along with
        // the layout.
        xnReportType.InnerXml = m_BomTemplate.ReportTypeNode.InnerXml;
        xml.LastChild.AppendChild(xnReportType);

        // update invalid nodes that can produce error (e.g. nodes under DataSources are not recognized correctly)
        if (xml.SelectNodes("//DataSources").Count > 0)
          xml.SelectNodes("//DataSources").Item(0).RemoveAll();

        // loop for keys used in sections
        XmlNode newNode = xml.SelectSingleNode("//ReportType//NodesD");
        // The NodesD list is rebuilt from the layout: it ends up with one Key element per data
        // field bound in a detail section. For a detail section with text boxes bound to Name and
        // Weight and a label without a field, NodesD becomes Key Name and Key Weight.
        if (newNode != null)
        {
          newNode.RemoveAll();
          foreach (Section section in arDesigner.Report.Sections)
          {
            if (SectionType.Detail == section.Type)
              foreach (ARControl control in section.Controls)
              {
                if (control.DataField != null && control.DataField.Length > 0)
                {
                  XmlNode xn = xml.CreateNode("element", "Key", "");
                  xn.InnerText = control.DataField;
                  newNode.AppendChild(xn);
                }
              }
          }
        }
        // The in-memory definition is updated as well, so copy, rename and sorting work on the
        // saved layout.
        m_BomTemplate.ReportDefinitionXml.InnerXml = xml.InnerXml;
        BomDbAccess.SaveTemplate(m_BomTemplate.Location, m_BomTemplate.ReportDefinitionXml.InnerXml, m_BomTemplate.ReportTypeKey, m_BomTemplate.TemplateRunName, m_BomTemplate.TemplateKey, m_BomTemplate.AvailableInQuickDocMan, m_BomTemplate.ExamplePicture, m_BomTemplate.HelpText);
      }
    }

    /// <summary>
    /// Rebuilds the whole tree from the databases, one root per database in the order Advance,
    /// User, Project; getDsnForNode depends on that order.
    /// </summary>
    void FillReportList()
    {
      arReportExplorer.Nodes.Clear();
      string strNodeLabel = AstCrtlDb.Instance.readGUI_PRP(27017); // "Advance Steel";
      TreeNode advSteelNode = arReportExplorer.Nodes.Add(strNodeLabel);
      advSteelNode.Tag = ((int) eReportLocation.kAdvance).ToString();
      FillReportListByDbLevel(eReportLocation.kAdvance, ref advSteelNode);
      strNodeLabel = AstCrtlDb.Instance.readGUI_PRP(27018); // "User Reports";
      TreeNode userNode = arReportExplorer.Nodes.Add(strNodeLabel);
      userNode.Tag = ((int) eReportLocation.kUser).ToString();
      FillReportListByDbLevel(eReportLocation.kUser, ref userNode);

      // The Project root exists only when a project database is available.
      if (BomDbAccess.IsProjectDbAvailable)
      {
        strNodeLabel = AstCrtlDb.Instance.readGUI_PRP(27019);
        TreeNode prjNode = arReportExplorer.Nodes.Add(strNodeLabel);
        prjNode.Tag = ((int)eReportLocation.kProject).ToString();
        FillReportListByDbLevel(eReportLocation.kProject, ref prjNode);
      }

      // FillReportListByDbLevel selects the node of the current template when it finds it;
      // otherwise the Advance root is selected. Either assignment runs BeforeSelect.
      if (arReportExplorer.SelectedNode == null)
        arReportExplorer.SelectedNode = advSteelNode;

      // A rebuilt tree starts without pending changes.
      m_bTemplateWasChanged = false;
    }

    /// <summary>
    /// Adds categories, report types and templates of one database under the given root. Each
    /// node's Name and Tag hold its database id, which later handlers parse.
    /// </summary>
    void FillReportListByDbLevel(eReportLocation currLevel, ref TreeNode node)
    {
      foreach(var category in BomDbAccess.GetReportCategories(currLevel))
      {
        //Report Category
        TreeNode catNode = node.Nodes.Add(category.id.ToString(), category.Name);
        catNode.Tag = category.id.ToString();
        foreach(var rtype in BomDbAccess.GetReportTypesByCategory(currLevel, category.id))
        {
          //Report type
          TreeNode rtypeNode = catNode.Nodes.Add(rtype.id.ToString(), rtype.Name);
          rtypeNode.Tag = rtype.id.ToString();
          foreach (var template in BomDbAccess.GetTemplatesByType(currLevel, rtype.id))
          {
            // Report template
            TreeNode templNode = rtypeNode.Nodes.Add(template.id.ToString(), template.Name, 1, 1);
            templNode.Tag = template.id.ToString();
            // Templates under category id 2 are treated as DSTV templates and receive part and
            // object sub-nodes; every sub-node carries the template id as Name and a part
            // identifier in Tag.
            if (2 == category.id)
            {
              // DSTV report
              string strParts = AstCrtlDb.Instance.readGUI_PRP(27141);
              TreeNode dstvPart = templNode.Nodes.Add(template.id.ToString(), strParts, 15, 15);

              dstvPart.Nodes.Add(template.id.ToString(), BomDbAccess.getDstvPartName(eDstvPart.kHeader), 22, 23).Tag = eDstvTemplatePart.kDstvTag_Header;
              dstvPart.Nodes.Add(template.id.ToString(), BomDbAccess.getDstvPartName(eDstvPart.kZ), 22, 23).Tag = eDstvTemplatePart.kDstvTagZ_Header;

              // One node per DSTV object type; each recognised type gets its own icon and the DSTV
              // parts valid for it, while an unrecognised type gets a node without children.
              foreach (DataRow dr in BomDbAccess.DstvObjects)
              {
                // add each type of objects
                TreeNode nodeObject = templNode.Nodes.Add(template.id.ToString(), dr["RunName"].ToString());
                switch (dr["NameObject"].ToString())
                {
                  case "PolyBeam":
                  case "Beam":
                    nodeObject.SelectedImageIndex = 16;
                    nodeObject.ImageIndex = 16;
                    nodeObject.Nodes.Add(template.id.ToString(), BomDbAccess.getDstvPartName(eDstvPart.kH), 22, 23).Tag = eDstvTemplatePart.kDstvTagH_Beam;
                    nodeObject.Nodes.Add(template.id.ToString(), BomDbAccess.getDstvPartName(eDstvPart.kW), 22, 23).Tag = eDstvTemplatePart.kDstvTagW_Beam;
                    nodeObject.Nodes.Add(template.id.ToString(), BomDbAccess.getDstvPartName(eDstvPart.kN), 22, 23).Tag = eDstvTemplatePart.kDstvTagN_Beam;
                    nodeObject.Nodes.Add(template.id.ToString(), BomDbAccess.getDstvPartName(eDstvPart.kA), 22, 23).Tag = eDstvTemplatePart.kDstvTagA_Beam;
                    break;
                  case "Plate":
                    nodeObject.SelectedImageIndex = 17;
                    nodeObject.ImageIndex = 17;
                    nodeObject.Nodes.Add(template.id.ToString(), BomDbAccess.getDstvPartName(eDstvPart.kH), 22, 23).Tag = eDstvTemplatePart.kDstvTagH_Plate;
                    nodeObject.Nodes.Add(template.id.ToString(), BomDbAccess.getDstvPartName(eDstvPart.kW), 22, 23).Tag = eDstvTemplatePart.kDstvTagW_Plate;
                    nodeObject.Nodes.Add(template.id.ToString(), BomDbAccess.getDstvPartName(eDstvPart.kA), 22, 23).Tag = eDstvTemplatePart.kDstvTagA_Plate;
                    break;
                  case "BoltPattern":
                    nodeObject.SelectedImageIndex = 18;
                    nodeObject.ImageIndex = 18;
                    nodeObject.Nodes.Add(template.id.ToString(), BomDbAccess.getDstvPartName(eDstvPart.kS), 22, 23).Tag = eDstvTemplatePart.kDstvTagS_Bolt;
                    nodeObject.Nodes.Add(template.id.ToString(), BomDbAccess.getDstvPartName(eDstvPart.kA), 22, 23).Tag = eDstvTemplatePart.kDstvTagA_Bolt;
                    break;
                  case "BoltPatternOnSite":
                    nodeObject.SelectedImageIndex = 19;
                    nodeObject.ImageIndex = 19;
                    nodeObject.Nodes.Add(template.id.ToString(), BomDbAccess.getDstvPartName(eDstvPart.kS), 22, 23).Tag = eDstvTemplatePart.kDstvTagS_BoltS;
                    nodeObject.Nodes.Add(template.id.ToString(), BomDbAccess.getDstvPartName(eDstvPart.kA), 22, 23).Tag = eDstvTemplatePart.kDstvTagA_BoltS;
                    break;
                  case "ExplodedBolt":
                    nodeObject.SelectedImageIndex = 20;
                    nodeObject.ImageIndex = 20;
                    nodeObject.Nodes.Add(template.id.ToString(), BomDbAccess.getDstvPartName(eDstvPart.kS), 22, 23).Tag = eDstvTemplatePart.kDstvTagS_BoltE;
                    nodeObject.Nodes.Add(template.id.ToString(), BomDbAccess.getDstvPartName(eDstvPart.kA), 22, 23).Tag = eDstvTemplatePart.kDstvTagA_BoltE;
                    break;
                  case "Connector":
                    nodeObject.SelectedImageIndex = 21;
                    nodeObject.ImageIndex = 21;
                    nodeObject.Nodes.Add(template.id.ToString(), BomDbAccess.getDstvPartName(eDstvPart.kS), 22, 23).Tag = eDstvTemplatePart.kDstvTagS_Other;
                    nodeObject.Nodes.Add(template.id.ToString(), BomDbAccess.getDstvPartName(eDstvPart.kA), 22, 23).Tag = eDstvTemplatePart.kDstvTagA_Other;
                    break;
                }
              }
            }
            // Reselects the template held before the rebuild, for example the new copy after
            // copyToolStripMenuItem_Click; this selection runs BeforeSelect while the tree is
            // still being filled.
            if (m_BomTemplate.isValid && 
                m_BomTemplate.TemplateKey == template.id &&
                m_BomTemplate.Location == currLevel)
            {
              arReportExplorer.SelectedNode = templNode;
            }
          }
        }
      }
    }

    private void frmDesignerForm_Load(object sender, EventArgs e)
    {
      FillReportList();
    }

    /// <summary>
    /// Title is the localized base text, followed by " : RunName - Key" when a valid template is
    /// loaded, for example " : Parts list - 42".
    /// </summary>
    private void UpdateMainWindowName()
    {
      string strWindowName = AstCrtlDb.Instance.readGUI_PRP(27007);
      if (m_BomTemplate.isValid)
        strWindowName += " : " + m_BomTemplate.TemplateRunName + " - " + m_BomTemplate.TemplateKey.ToString();

      Text = strWindowName;
    }

    /// <summary>
    /// Finds the database of a node from its root: the root's position among the top-level nodes is
    /// compared with the numeric values of kUser and kProject, and any other position gives
    /// kAdvance.
    /// </summary>
    static eReportLocation getDsnForNode(ref TreeNode node)
    {
      eReportLocation dsn = eReportLocation.kAdvance;
      TreeNode nodeParent = node.Parent;
      TreeNode parentReportType = node;
      while (nodeParent != null)
      {
        parentReportType = nodeParent;
        nodeParent = nodeParent.Parent;
      }
      switch (parentReportType.Index)
      {
        case (int) eReportLocation.kUser: dsn = eReportLocation.kUser;
        break;
        case (int) eReportLocation.kProject: dsn = eReportLocation.kProject;
        break;
      }
      return dsn;
    }
    #region  toolstrip handlers
    /// <summary>
    /// Copies the current template, under a name the user confirms with a default prefix, into a
    /// chosen database; pending edits are offered for saving first so the copy gets the saved
    /// definition.
    /// </summary>
    private void copyToolStripMenuItem_Click(object sender, EventArgs e)
    {
      if (m_BomTemplate.isValid)
      {
        frmCloneTemplate ctdialog = new frmCloneTemplate(AstorSettings.Instance.GetDefaultString(0, "RunNameFirstPrefix") + m_BomTemplate.TemplateRunName, BomDbAccess.DSCMode);
        if (ctdialog.ShowDialog() == DialogResult.OK)
        {
          SaveTemplateIfModified();
          int nKey = m_BomTemplate.ReportTypeKey;
          // A copy into another database first needs the report type there; the key returned
          // replaces the source report type key.
          if (ctdialog.getDestinationDSN() != m_BomTemplate.Location)
          {
            // add report type to new db
            nKey = BomDbAccess.CreateReportType(ctdialog.getDestinationDSN(), m_BomTemplate.ReportTypeKey,
              getReportTypeName(), m_BomTemplate.ReportCategory);
          }
          // Key -1 asks for a new template; a returned -1 means the save failed and the tree is
          // left as it is.
          int nTemplateKey = BomDbAccess.SaveTemplate(ctdialog.getDestinationDSN(), m_BomTemplate.ReportDefinitionXml.InnerXml, nKey, ctdialog.getTemplateName(), -1, m_BomTemplate.AvailableInQuickDocMan, m_BomTemplate.ExamplePicture, m_BomTemplate.HelpText);
          if (-1 != nTemplateKey)
          {
            // Switching m_BomTemplate to the copy makes the rebuilt tree select the new node.
            m_BomTemplate = new BomTemplate(nTemplateKey, ctdialog.getDestinationDSN(), -1, m_BomTemplate.ModelDirectory, m_BomTemplate.ModelName);
            FillReportList();
          }
        }
      }
    }

    /// <summary>
    /// Returns the text of the report type node above the selection. It is reached through the
    /// template context menu, which opens only on a selected level-3 node, so the walk meets level
    /// 2 before the root.
    /// </summary>
    private string getReportTypeName()
    {
      string strReportType = string.Empty;

      TreeNode tn = arReportExplorer.SelectedNode;
      while (tn != null)
      {
        tn = tn.Parent;
        if (tn.Level == 2)
        {
          strReportType = tn.Text;
          break;
        }
      }

      return strReportType;
    }

    /// <summary>
    /// Renames by saving the template under its existing key with the new run name and the stored
    /// definition, then rebuilds the tree.
    /// </summary>
    private void renameToolStripMenuItem_Click(object sender, EventArgs e)
    {
      if (!m_BomTemplate.IsReadOnly && m_BomTemplate.isValid)
      {
        frmRenameTemplate frmRenameTemplate = new frmRenameTemplate(m_BomTemplate.Location, m_BomTemplate.TemplateRunName);
        if (frmRenameTemplate.ShowDialog() == DialogResult.OK)
        {
          int nTemplateKey = BomDbAccess.SaveTemplate(m_BomTemplate.Location, m_BomTemplate.ReportDefinitionXml.InnerXml,
              m_BomTemplate.ReportTypeKey, frmRenameTemplate.RunName, m_BomTemplate.TemplateKey, m_BomTemplate.AvailableInQuickDocMan, m_BomTemplate.ExamplePicture, m_BomTemplate.HelpText);
          if (-1 != nTemplateKey)
          {
            FillReportList();
          }
        }
      }
    }

    /// <summary>
    /// Asks with No as default button, deletes the template from its database and, on success,
    /// selects the report type node before removing the template node, so the list view shows the
    /// remaining templates.
    /// </summary>
    private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
    {
      if (!m_BomTemplate.IsReadOnly && m_BomTemplate.isValid)
      {
        TreeNode tn = arReportExplorer.SelectedNode;
        string strText = AstCrtlDb.Instance.readGUI_PRP(27107);  // "Delete template "
        strText = strText + " " + m_BomTemplate.TemplateKey.ToString() + " " + m_BomTemplate.TemplateRunName + " ?";
        DialogResult res = MessageBox.Show(strText, m_BomTemplate.TemplateRunName, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
        if (res == DialogResult.Yes)
        {
          // Delete selected template
          int nReportTypeKey = -1;
          int.TryParse((string)tn.Tag, out nReportTypeKey);
          int nTemplateKey = m_BomTemplate.TemplateKey;
          if (BomDbAccess.RemoveTemplateFromDatabase(m_BomTemplate.Location, nTemplateKey))
          {
            // This selection runs BeforeSelect, which may still prompt to save the template being
            // deleted.
            arReportExplorer.SelectedNode = tn.Parent;
            tn.Remove();
          }
        }
      }
    }

    //! Show open dialog and start import
    private void importToolStripMenuItem_Click(object sender, EventArgs e)
    {
      OpenFileDialog dlg = new OpenFileDialog();
      // The dialog starts at the path stored in the application settings.
      dlg.FileName = Properties.Settings.Default.PathImport;
      dlg.Filter = AstCrtlDb.Instance.readGUI_PRP(27191);
      // Show open dialog
      if (dlg.ShowDialog() == DialogResult.OK)
      {
        frmImportTemplates im = new frmImportTemplates(dlg.FileName);
        if (im.ShowDialog() == DialogResult.OK)
        {
          // The tree is rebuilt only when the import dialog reports success.
          FillReportList();
        }
      }
    }

    private void exportToolStripMenuItem_Click(object sender, EventArgs e)
    {
      // The export dialog gets the whole tree and image list, so it can offer templates of every
      // database.
      frmExportTemplates frmExportTemplates = new frmExportTemplates(m_BomTemplate.ModelDirectory, m_BomTemplate.ModelName, arReportExplorer.Nodes, imgLayout);
      frmExportTemplates.ShowDialog();
    }

    /// <summary>
    /// Unit, content, XSL and property edits change m_BomTemplate only; they reach the database on
    /// the next save.
    /// </summary>
    private void unitsToolStripMenuItem_Click(object sender, EventArgs e)
    {
      if (m_BomTemplate.isValid)
      {
        m_BomTemplate.EditUnits();
        setChanged();
      }
    }

    private void contentsToolStripMenuItem_Click(object sender, EventArgs e)
    {
      if (m_BomTemplate.isValid)
      {
        frmReportContent frmReportContent = new frmReportContent(m_BomTemplate.PresentItemMask, m_BomTemplate.IsReadOnly);
        if (DialogResult.OK == frmReportContent.ShowDialog())
         if (frmReportContent.PresentItemMask != m_BomTemplate.PresentItemMask)
         {
           m_BomTemplate.PresentItemMask = frmReportContent.PresentItemMask;
           setChanged();
         }
      }
    }

    private void XslToolStripMenuItem_Click(object sender, EventArgs e)
    {
      if (m_BomTemplate.isValid)
      {
        frmSelectXSLFile userControl = new frmSelectXSLFile(m_BomTemplate.XSLFileName, !m_BomTemplate.IsReadOnly);
        if (DialogResult.OK == userControl.ShowDialog())
          if (userControl.XSLFileName != m_BomTemplate.XSLFileName)
          {
            m_BomTemplate.setNewXSLFile(userControl.XSLFileName);
            setChanged();
          }
      }
    }
    private void propertiesToolStripMenuItem_Click(object sender, EventArgs e)
    {
      if (m_BomTemplate.isValid)
      {
        // edit properties of selected template
        frmTemplateProperties frm = new frmTemplateProperties();
        // The stored quick-document value is an int; any non-zero value counts as available, and
        // it is written back as 1 or 0.
        frm.AvailableInQuickDocMan = m_BomTemplate.AvailableInQuickDocMan != 0 ? true : false;
        frm.ReportExample = m_BomTemplate.ExamplePicture;
        frm.HelpText = m_BomTemplate.HelpText;
        if (DialogResult.OK == frm.ShowDialog())
        {
          m_BomTemplate.AvailableInQuickDocMan = frm.AvailableInQuickDocMan ? 1 : 0;
          m_BomTemplate.ExamplePicture = frm.ReportExample;
          m_BomTemplate.HelpText = frm.HelpText;
          setChanged();
        }
      }
    }

    /// <summary>
    /// The change flag is cleared even for read-only templates, where nothing is written.
    /// </summary>
    private void saveToolStripMenuItem_Click(object sender, EventArgs e)
    {
      if (!m_BomTemplate.IsReadOnly)
        writeTemplateToDatabase();
      m_bTemplateWasChanged = false;
    }
    #endregion

    #region right-click context menu handlers
    void arDesigner_Load(object sender, EventArgs e)
    {
      cntxtMenu_Create();
    }

    /// <summary>
    /// Builds the designer's custom context menu. arDesigner_MouseDown relies on the insert submenu
    /// being Items[0] with report, page and group header at DropDownItems 0 to 2, and on the Name
    /// keys given here, including "SentToBack".
    /// </summary>
    void cntxtMenu_Create()
    {
      string strLocalizedItem = AstCrtlDb.Instance.readGUI_PRP(27026);
      ToolStripMenuItem insertCntxtMenu = new ToolStripMenuItem(strLocalizedItem);
      strLocalizedItem = AstCrtlDb.Instance.readGUI_PRP(27027);
      insertCntxtMenu.DropDownItems.Add(strLocalizedItem);
      insertCntxtMenu.DropDownItems[0].Click += new EventHandler(InsRHFMenu_Click);

      strLocalizedItem = AstCrtlDb.Instance.readGUI_PRP(27028);
      insertCntxtMenu.DropDownItems.Add(strLocalizedItem);
      insertCntxtMenu.DropDownItems[1].Click += new EventHandler(InsPHFMenu_Click);

      strLocalizedItem = AstCrtlDb.Instance.readGUI_PRP(27029);
      insertCntxtMenu.DropDownItems.Add(strLocalizedItem);
      insertCntxtMenu.DropDownItems[2].Click += new EventHandler(InsGHFMenu_Click);

      cntxtMenu.Items.Add(insertCntxtMenu);

      strLocalizedItem = AstCrtlDb.Instance.readGUI_PRP(27030);
      cntxtMenu.Items.Add(strLocalizedItem, imgLayout.Images[30]);
      cntxtMenu.Items[cntxtMenu.Items.Count - 1].Name = "GroupReOrder";
      cntxtMenu.Items.Add(new ToolStripSeparator());

      strLocalizedItem = AstCrtlDb.Instance.readGUI_PRP(27031);
      cntxtMenu.Items.Add(strLocalizedItem, imgLayout.Images[6]);
      cntxtMenu.Items[cntxtMenu.Items.Count - 1].Name = "Copy";
      strLocalizedItem = AstCrtlDb.Instance.readGUI_PRP(27032);
      cntxtMenu.Items.Add(strLocalizedItem, imgLayout.Images[28]);
      cntxtMenu.Items[cntxtMenu.Items.Count - 1].Name = "Paste";
      strLocalizedItem = AstCrtlDb.Instance.readGUI_PRP(27033);
      cntxtMenu.Items.Add(strLocalizedItem, imgLayout.Images[27]);
      cntxtMenu.Items[cntxtMenu.Items.Count - 1].Name = "Cut";
      strLocalizedItem = AstCrtlDb.Instance.readGUI_PRP(27034);
      cntxtMenu.Items.Add(strLocalizedItem, imgLayout.Images[13]);
      cntxtMenu.Items[cntxtMenu.Items.Count - 1].Name = "Delete";

      cntxtMenu.Items.Add(new ToolStripSeparator());
      cntxtMenu.Items[cntxtMenu.Items.Count - 1].Name = "hideableseparator";

      strLocalizedItem = AstCrtlDb.Instance.readGUI_PRP(27035);
      cntxtMenu.Items.Add(strLocalizedItem, imgLayout.Images[25]);
      cntxtMenu.Items[cntxtMenu.Items.Count - 1].Name = "BringToFront";
      strLocalizedItem = AstCrtlDb.Instance.readGUI_PRP(27036);
      cntxtMenu.Items.Add(strLocalizedItem, imgLayout.Images[26]);
      cntxtMenu.Items[cntxtMenu.Items.Count - 1].Name = "SentToBack";
      strLocalizedItem = AstCrtlDb.Instance.readGUI_PRP(27037);
      cntxtMenu.Items.Add(strLocalizedItem, imgLayout.Images[24]);
      cntxtMenu.Items[cntxtMenu.Items.Count - 1].Name = "FormatBorder";

      cntxtMenu.Items.Add(new ToolStripSeparator());
      cntxtMenu.Items[cntxtMenu.Items.Count - 1].Name = "formatborderseparator";

      strLocalizedItem = AstCrtlDb.Instance.readGUI_PRP(27059);
      cntxtMenu.Items.Add(strLocalizedItem, imgLayout.Images[12]);
      cntxtMenu.Items[cntxtMenu.Items.Count - 1].Name = "FieldContent";

      cntxtMenu.Items.Add(new ToolStripSeparator());
      cntxtMenu.Items[cntxtMenu.Items.Count - 1].Name = "fieldcontentseparator";

      strLocalizedItem = AstCrtlDb.Instance.readGUI_PRP(27012); // Sorting...
      cntxtMenu.Items.Add(strLocalizedItem);
      cntxtMenu.Items[cntxtMenu.Items.Count - 1].Name = "Sorting";

      // Handlers are attached by name, so renaming a key above requires the same change here and
      // in arDesigner_MouseDown.
      cntxtMenu.Items["GroupReOrder"].Click += new EventHandler(GroupReOrderMenu_Click);  
      cntxtMenu.Items["Copy"].Click += new EventHandler(CopyMenu_Click);
      cntxtMenu.Items["Paste"].Click += new EventHandler(PasteMenu_Click);
      cntxtMenu.Items["Cut"].Click += new EventHandler(CutMenu_Click);
      cntxtMenu.Items["Delete"].Click += new EventHandler(DeleteMenu_Click);
      cntxtMenu.Items["BringToFront"].Click += new EventHandler(BringToFrontMenu_Click);
      cntxtMenu.Items["SentToBack"].Click += new EventHandler(SentToBackMenu_Click);
      cntxtMenu.Items["FormatBorder"].Click += new EventHandler(FormatBorderMenu_Click);
      cntxtMenu.Items["FieldContent"].Click += new EventHandler(FieldContentMenu_Click);
      cntxtMenu.Items["Sorting"].Click += new EventHandler(SortingMenu_Click);

      cntxtMenu.Items.Add(new ToolStripSeparator());

      cntxtMenu.Items.Add(AstCrtlDb.Instance.readGUI_PRP(27063), imgLayout.Images[9]);
      cntxtMenu.Items[cntxtMenu.Items.Count - 1].Name = "pageSetup";

      cntxtMenu.Items["pageSetup"].Click += new EventHandler(SettingsMenu_Click);
    }

    /// <summary>
    /// The first request cancels the designer's own menu and shows the custom one at the cursor,
    /// given in form coordinates. The next request after that is ignored without being cancelled
    /// and resets the flag, so the following right-click again shows the custom menu.
    /// </summary>
    void arDesigner_ContextMenuOpen(object sender, ContextMenuOpenArgs e)
    {
      // prevent duplicate opening for designer
      if (isContextMenuOpen == true)
      {
        isContextMenuOpen = false;
        return;
      }

      e.Cancel = true;
      if (m_BomTemplate.isValid)
      {
        arDesigner.ContextMenuStrip = cntxtMenu;
        arDesigner.ContextMenuStrip.Show(this, PointToClient(Cursor.Position));
        isContextMenuOpen = true;
      }
    }

    /// <summary>
    /// Each designer action is run only when the designer reports it enabled, and every action that
    /// changes the layout marks the template changed.
    /// </summary>
    void InsRHFMenu_Click(object sender, EventArgs e)
    {
      if (arDesigner.QueryActionEnabled(DesignerAction.InsertReportHeader))
      {
        arDesigner.ExecuteAction(DesignerAction.InsertReportHeader);
        setChanged();
      }
    }

    void InsPHFMenu_Click(object sender, EventArgs e)
    {
      if (arDesigner.QueryActionEnabled(DesignerAction.InsertPageHeader))
      {
        arDesigner.ExecuteAction(DesignerAction.InsertPageHeader);
        setChanged();
      }
    }

    void InsGHFMenu_Click(object sender, EventArgs e)
    {
      if (arDesigner.QueryActionEnabled(DesignerAction.InsertGroupHeader))
      {
        arDesigner.ExecuteAction(DesignerAction.InsertGroupHeader);
        setChanged();
      }
    }

    void GroupReOrderMenu_Click(object sender, EventArgs e)
    {
      if (arDesigner.QueryActionEnabled(DesignerAction.InsertGroupOrder))
      {
        arDesigner.ExecuteAction(DesignerAction.InsertGroupOrder);
        setChanged();
      }
    }

    void BringToFrontMenu_Click(object sender, EventArgs e)
    {
      if (arDesigner.QueryActionEnabled(DesignerAction.BringToFront))
      {
        arDesigner.ExecuteAction(DesignerAction.BringToFront); ;
        setChanged();
      }
    }

    void SentToBackMenu_Click(object sender, EventArgs e)
    {
      if (arDesigner.QueryActionEnabled(DesignerAction.SendToBack))
      {
        arDesigner.ExecuteAction(DesignerAction.SendToBack); ;
        setChanged();
      }
    }

    void FormatBorderMenu_Click(object sender, EventArgs e)
    {
      if (arDesigner.QueryActionEnabled(DesignerAction.FormatBorders))
      {
        arDesigner.ExecuteAction(DesignerAction.FormatBorders); ;
        setChanged();
      }
    }

    /// <summary>
    /// Copying does not alter the layout, so the template is not marked changed.
    /// </summary>
    void CopyMenu_Click(object sender, EventArgs e)
    {
      if (arDesigner.QueryActionEnabled(DesignerAction.Copy))
        arDesigner.ExecuteAction(DesignerAction.Copy);
    }

    void PasteMenu_Click(object sender, EventArgs e)
    {
      if (arDesigner.QueryActionEnabled(DesignerAction.Paste))
      {
        arDesigner.ExecuteAction(DesignerAction.Paste);
        setChanged();
      }
    }

    void CutMenu_Click(object sender, EventArgs e)
    {
      if (arDesigner.QueryActionEnabled(DesignerAction.Cut))
      {
        arDesigner.ExecuteAction(DesignerAction.Cut);
        setChanged();
      }
    }

    void DeleteMenu_Click(object sender, EventArgs e)
    {
      if (arDesigner.QueryActionEnabled(DesignerAction.Delete))
      {
        arDesigner.ExecuteAction(DesignerAction.Delete);
        setChanged();
      }
    }

    /// <summary>
    /// Edits the content of the first selected control; the menu entry is enabled only when that
    /// control is a text box or picture.
    /// </summary>
    void FieldContentMenu_Click(object sender, EventArgs e)
    {
      ARControl control = ARControl.TryCast(arDesigner.Selection[0]);
      ARControlWrapper controlW = new ARControlWrapper(control);
      frmFieldContent frmFldContent = new frmFieldContent(controlW, m_BomTemplate.IsReadOnly);
      if (DialogResult.OK == frmFldContent.ShowDialog(this))
      {
        // update formula suffix
        if (eARControlRole.kFormula == controlW.Role)
        {
          // A control that becomes a formula gets the first free formula number appended to its
          // field, while one that was already a formula keeps its old key so existing references
          // stay valid.
          if (controlW.InitialRole != eARControlRole.kFormula)
          {
            int index = getValidFormulaIndex();
            controlW.DataField += index.ToString();
          }
          else
            // keep the old key
            controlW.DataField = control.DataField;
        }
        controlW.UpdateControl();
        arPropertyGrid.Refresh();
        arDesigner.Refresh();
        setChanged();
      }
    }

    /// <summary>
    /// Returns the smallest n from 1 to 99 for which "IFormula" followed by n is not used by any
    /// section; with IFormula1 and IFormula3 in use it returns 2, and with all 99 in use it returns
    /// 100. Matching is exact, so IFormula10 does not block 1.
    /// </summary>
    int getValidFormulaIndex()
    {
      int i = 1;
      List<string> tokenList = new List<string>(5);
      foreach (Section section in arDesigner.Report.Sections)
        tokenList.AddRange(BomTemplate.getTokensFromSection(section).FindAll(SearchFormulaFields));
      for (; i < 100; ++i)
      {
        string strFormula = "IFormula"+i.ToString();
        if (!tokenList.Contains(strFormula))
          break;
      }
      return i;
    }

    bool SearchFormulaFields(string obj)
    {
      return obj.StartsWith("IFormula");
    }

    /// <summary>
    /// Page setup runs only for a selected template node at level 3, not for tree levels above it
    /// or for DSTV sub-nodes.
    /// </summary>
    void SettingsMenu_Click(object sender, EventArgs e)
    {
      // by default only the properties of the current report are set
      // For Settings - Advance Steel was changed to behave like the properties of each item - always common

      if (arReportExplorer.SelectedNode == null || arReportExplorer.SelectedNode.Level != 3 )
        return;

      if (arDesigner.QueryActionEnabled(DesignerAction.Settings))
      {
        arDesigner.ExecuteAction(DesignerAction.Settings);
        setChanged();
      }
    }

    /// <summary>
    /// Refreshes the custom menu before a right-click opens it: each entry is enabled or shown
    /// according to whether the designer allows the matching action for the current selection.
    /// </summary>
    void arDesigner_MouseDown(object sender, MouseEventArgs e)
    {
      if (e.Button == MouseButtons.Right)
      {
        if (arDesigner.QueryActionEnabled(DesignerAction.InsertReportHeader))
          ((ToolStripMenuItem)cntxtMenu.Items[0]).DropDownItems[0].Enabled = true;
        else
          ((ToolStripMenuItem)cntxtMenu.Items[0]).DropDownItems[0].Enabled = false;

        if (arDesigner.QueryActionEnabled(DesignerAction.InsertPageHeader))
          ((ToolStripMenuItem)cntxtMenu.Items[0]).DropDownItems[1].Enabled = true;
        else
          ((ToolStripMenuItem)cntxtMenu.Items[0]).DropDownItems[1].Enabled = false;

        if (arDesigner.QueryActionEnabled(DesignerAction.InsertGroupHeader))
          ((ToolStripMenuItem)cntxtMenu.Items[0]).DropDownItems[2].Enabled = true;
        else
          ((ToolStripMenuItem)cntxtMenu.Items[0]).DropDownItems[2].Enabled = false;

        if (arDesigner.QueryActionEnabled(DesignerAction.InsertGroupOrder))
          cntxtMenu.Items["GroupReOrder"].Enabled = true;
        else
          cntxtMenu.Items["GroupReOrder"].Enabled = false;

        if (arDesigner.QueryActionEnabled(DesignerAction.BringToFront))
          cntxtMenu.Items["BringToFront"].Enabled = true;
        else
          cntxtMenu.Items["BringToFront"].Enabled = false;

        if (arDesigner.QueryActionEnabled(DesignerAction.SendToBack))
          cntxtMenu.Items["SentToBack"].Enabled = true;
        else
          cntxtMenu.Items["SentToBack"].Enabled = false;

        if (arDesigner.QueryActionEnabled(DesignerAction.FormatBorders))
          cntxtMenu.Items["FormatBorder"].Enabled = true;
        else
          cntxtMenu.Items["FormatBorder"].Enabled = false;

        // When Copy is allowed a control is selected, so control commands are shown and group
        // reordering is hidden; otherwise the reverse.
        if (arDesigner.QueryActionEnabled(DesignerAction.Copy))
        {
          cntxtMenu.Items["Copy"].Visible = true;
          cntxtMenu.Items["GroupReOrder"].Visible = false;
          cntxtMenu.Items["BringToFront"].Visible = true;
          cntxtMenu.Items["SentToBack"].Visible = true;
          cntxtMenu.Items["FormatBorder"].Visible = true;
          cntxtMenu.Items["hideableseparator"].Visible = true;
        }
        else
        {
          cntxtMenu.Items["Copy"].Visible = false;
          cntxtMenu.Items["GroupReOrder"].Visible = true;
          cntxtMenu.Items["BringToFront"].Visible = false;
          cntxtMenu.Items["SentToBack"].Visible = false;
          cntxtMenu.Items["FormatBorder"].Visible = false;
          cntxtMenu.Items["hideableseparator"].Visible = false;
        }

        if (arDesigner.QueryActionEnabled(DesignerAction.Paste))
          cntxtMenu.Items["Paste"].Enabled = true;
        else
          cntxtMenu.Items["Paste"].Enabled = false;

        if (arDesigner.QueryActionEnabled(DesignerAction.Cut))
          cntxtMenu.Items["Cut"].Visible = true;
        else
          cntxtMenu.Items["Cut"].Visible = false;

        if (arDesigner.QueryActionEnabled(DesignerAction.Delete))
          cntxtMenu.Items["Delete"].Enabled = true;
        else
          cntxtMenu.Items["Delete"].Enabled = false;

        // Field content is offered only when borders can be formatted and the first selected item
        // is a text box or a picture.
        if (arDesigner.QueryActionEnabled(DesignerAction.FormatBorders) && arDesigner.Selection.Count > 0)
        {
          ReportControls.TextBox tb = ReportControls.TextBox.TryCast(arDesigner.Selection[0]);
          Picture pic = Picture.TryCast(arDesigner.Selection[0]);
          if ((null != tb) || (null != pic))
            cntxtMenu.Items["FieldContent"].Enabled = true;
          else
            cntxtMenu.Items["FieldContent"].Enabled = false;
        }
        else
          cntxtMenu.Items["FieldContent"].Enabled = false;

        if (arDesigner.Selection.Count > 0)
        {
          // Sorting applies to detail and group header sections only; selecting a control disables
          // it.
          Section sect = Section.TryCast(arDesigner.Selection[0]);
          if (sect != null)
          {
            SectionType sectType = sect.Type;
            if (SectionType.Detail == sectType || SectionType.GroupHeader == sectType)
              cntxtMenu.Items["Sorting"].Enabled = true;
            else
              cntxtMenu.Items["Sorting"].Enabled = false;
          }
          else
            cntxtMenu.Items["Sorting"].Enabled = false;
        }
      }
    }
    /// <summary>
    /// The sorting dialog gets the selected section and the in-memory definition; an OK result
    /// marks the template changed.
    /// </summary>
    private void SortingMenu_Click(object sender, EventArgs e)
    {
      frmSorting frm = new frmSorting(Section.TryCast(arDesigner.Selection[0]), m_BomTemplate.ReportDefinitionXml);

      if (DialogResult.OK == frm.ShowDialog())
        setChanged();
    }

    #endregion

    /// <summary>
    /// Pending edits are offered for saving, then the last template is stored as location value,
    /// slash and key, for example "2/57" for key 57 in a location with numeric value 2.
    /// </summary>
    private void frmDesignerForm_FormClosing(object sender, FormClosingEventArgs e)
    {
      SaveTemplateIfModified();

      // we must save the last opened report so it will restore when we open again
      Autodesk.AdvanceSteel.ASSettings.ASSettingsUtils.BOM_LastOpenTemplate = 
        ((int)m_BomTemplate.Location).ToString() + "/" + m_BomTemplate.TemplateKey.ToString();
    }

    /// <summary>
    /// Right-aligns Cancel, OK and Use with 3-pixel gaps, all sized like Cancel. For a 460 by 28
    /// panel and 68 by 20 buttons, Cancel goes to x 389, OK to 318, Use to 247, all at y 5.
    /// </summary>
    private void splitContainerDesigner_Panel1_SizeChanged(object sender, EventArgs e)
    {
      if(ResetButtonsLocation)
      {
        var rendererSize = commandButtonsPanel.ClientSize;
        btnCancel.Location = new Point(rendererSize.Width - (btnCancel.Width + 3), rendererSize.Height - (btnCancel.Height + 3));
        btnOk.Location = new Point(rendererSize.Width - 2 * (btnCancel.Width + 3), rendererSize.Height - (btnCancel.Height + 3));
        btnUse.Location = new Point(rendererSize.Width - 3 * (btnCancel.Width + 3), rendererSize.Height - (btnCancel.Height + 3));
      }
    }

    /// <summary>
    /// Asks whether to save pending edits and writes them on Yes. The flag is cleared whatever the
    /// answer, so declining drops the pending state and the user is not asked again for the same
    /// edits.
    /// </summary>
    bool SaveTemplateIfModified()
    {
      bool bContinue = true;
      if (m_bTemplateWasChanged)
      {
        DialogResult result = MessageBox.Show(AstCrtlDb.Instance.readGUI_PRP(27016) +  " '" + m_BomTemplate.TemplateRunName + "' ?",
            Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        switch (result)
        {
          case DialogResult.Yes: writeTemplateToDatabase();
                                 bContinue = true;
                                 break;
          case DialogResult.No:  bContinue = true;
                                 break;
          case DialogResult.Cancel: bContinue = false;
                                    break;
        }
        m_bTemplateWasChanged = false;
      }
      return bContinue;
    }

    /// <summary>
    /// Read-only templates are never marked changed, so no save prompt appears for them.
    /// </summary>
    void setChanged()
    {
      if (m_BomTemplate.IsReadOnly)
        return;

      m_bTemplateWasChanged = true;
    }

    /// <summary>
    /// DSTV edits reported by the control feed the same change flag, so the save prompt covers DSTV
    /// templates as well.
    /// </summary>
    private void frmDstvControl_TemplateWasChanged(object sender, EventArgs e)
    {
      setChanged();
    }

    private void frmDesignerForm_PropertyValueChanged(object sender, PropertyValueChangedEventArgs e)
    {
      setChanged();
    }
  }
}
