/*
 * Lets the user choose one model extract of the current project, or delete extracts, through a
 * three-level tree: the model at the root, one node per application, and extract nodes under their
 * application. The tree is built from the project's model extracts table, joined by key with its
 * applications table. Selecting a node refills the detail list beside the tree and enables OK and
 * Delete only for extract nodes. The chosen extract's key stays in a field that callers read
 * through getModelExtractKey.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using BomStrings_NS;

namespace Autodesk.AdvanceSteel.AstBomReport
{
	public class frmModelExtractSelection : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOk;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private TreeView treeView1;
		private SplitContainer splitContainer1;
		private ListView listView1;
		private ColumnHeader runName;
		private ColumnHeader Details;
		/// <summary>
		/// After fillTreeView this holds the key of the last extract added, or 0 when none was
		/// added; btnOk_Click replaces it with the selected extract's key.
		/// </summary>
		private int m_lModelExtractKey;
		/// <summary>
		/// Model file name; shown as the root node and used to build the extracts folder path on
		/// delete.
		/// </summary>
		private string m_sModelName;
		private Button btnDelete;

		public frmModelExtractSelection(string strModelName)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.Icon = System.Drawing.Icon.ExtractAssociatedIcon(Application.ExecutablePath);
			LocalizeGui();
			m_sModelName = strModelName;
			// fillTreeView reads m_sModelName, so the name has to be stored first.
			fillTreeView();
		}

		private void LocalizeGui()
		{
			this.Text = AstCrtlDb.Instance.readGUI_PRP((int)BomStrings.kSelectModelExtractTitle);
			btnOk.Text = AstCrtlDb.Instance.readGUI_PRP((int)BomStrings.kButtonOk);
			btnCancel.Text = AstCrtlDb.Instance.readGUI_PRP((int)BomStrings.kButtonCancel);
			this.btnDelete.Text = AstCrtlDb.Instance.readGUI_PRP((int)BomStrings.kCurDelExtract);

		}

		/// <summary>
		/// Rebuilds the detail list for the selected node. It always shows the model row, adds the
		/// application row for levels 1 and 2, and adds extract name and date for level 2, with
		/// blank rows between groups. Level 1 nodes carry the application name in Tag, and level 2
		/// nodes carry the extract key, which is looked up again in both tables. When a lookup
		/// finds nothing, the application value stays empty or the extract rows are left out.
		/// </summary>
		private void fillListView()
		{
			listView1.BeginUpdate();
			listView1.Clear();
			ColumnHeader concept = new ColumnHeader();
			concept.Text = "";
			// Clear also removed the columns, so two are added back, splitting the width about one
			// third to two thirds: a 300-pixel list gives 100 and 195.
			concept.Width = listView1.Width / 3;
			ColumnHeader value = new ColumnHeader();
			value.Text = "";
			value.Width = 2 * listView1.Width / 3 - 5;
			listView1.View = View.Details;
			listView1.LabelEdit = false;
			listView1.AllowColumnReorder = false;
			listView1.CheckBoxes = false;
			listView1.Alignment = ListViewAlignment.Left;
			listView1.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
			listView1.Columns.Add(concept);
			listView1.Columns.Add(value);
			ListViewItem infoModel = new ListViewItem(new string[] { AstCrtlDb.Instance.readGUI_PRP((int)BomStrings.kCurModelTag), m_sModelName });
			infoModel.BackColor = System.Drawing.Color.Beige;
			listView1.Items.Add(infoModel);
			listView1.Items.Add(new ListViewItem());
			// Only called from AfterSelect, so a node is selected here.
			int nodelevel = this.treeView1.SelectedNode.Level;
			if (nodelevel != 0)
			{
				string selApp = "";
				if (nodelevel == 1)
				{
					selApp = (string)this.treeView1.SelectedNode.Tag;
				}
				else
				{
					int selExtractKey = (int)this.treeView1.SelectedNode.Tag;
					DataTable tblModExt = AstorCurrentProject.Instance.getModelExtractsTable();
					// Filter expression for DataTable.Select: key 7 gives "[Key]=7".
					string res = "[Key]=" + selExtractKey.ToString();
					DataRow[] rows = tblModExt.Select(res);
					if (rows.Length != 0)
					{
						string strName = (string)rows[0][(int)BomTablesStruc.ModelExtracts.kName];
						int selApplicationKey = (int)rows[0][(int)BomTablesStruc.ModelExtracts.kApplication];
						DataTable tblModExtApp = AstorCurrentProject.Instance.getModelSelectionApplicationsTable();
						res = "[Key]=" + selApplicationKey.ToString();
						rows = tblModExtApp.Select(res);
						if (rows.Length != 0)
						{
							selApp = (string)rows[0][(int)BomTablesStruc.ModelSelectionApplications.kName];
						}
					}
				}
				ListViewItem app = new ListViewItem(new string[] { AstCrtlDb.Instance.readGUI_PRP((int)BomStrings.kCurAppName), selApp });
				app.BackColor = System.Drawing.Color.Beige;
				listView1.Items.Add(app);
				listView1.Items.Add(new ListViewItem());
				if (nodelevel == 2)
				{
					int selExtractKey = (int)this.treeView1.SelectedNode.Tag;
					DataTable tblModExt = AstorCurrentProject.Instance.getModelExtractsTable();
					string res = "[Key]=" + selExtractKey.ToString();
					DataRow[] rows = tblModExt.Select(res);
					if (rows.Length != 0)
					{
						ListViewItem item = new ListViewItem(new string[] { AstCrtlDb.Instance.readGUI_PRP((int)BomStrings.kCurExtractTag), (string)rows[0][(int)BomTablesStruc.ModelExtracts.kName] });
						item.BackColor = System.Drawing.Color.Beige;
						listView1.Items.Add(item);
						listView1.Items.Add(new ListViewItem());
						// The creation date column is read by its name, not through the column
						// index enumeration.
						item = new ListViewItem(new string[] { AstCrtlDb.Instance.readGUI_PRP((int)BomStrings.kCurCreationDateTag), rows[0]["Date"].ToString() });
						item.BackColor = System.Drawing.Color.Beige;
						listView1.Items.Add(item);
					}
				}
			}
			listView1.EndUpdate();
		}

		/// <summary>
		/// Rebuilds the tree from scratch and leaves the last extract added selected, or the root
		/// when no row has a known application. Rows whose application key has no match in the
		/// applications table are left out. When no extract was added, m_lModelExtractKey stays 0
		/// and OK and Delete are disabled.
		/// </summary>
		private void fillTreeView()
		{
			this.treeView1.BeginUpdate();
			treeView1.Nodes.Clear();
			m_lModelExtractKey = 0;
			// The root node is keyed and labelled with the model name and uses image 0 both
			// selected and unselected.
			treeView1.Nodes.Add(m_sModelName, m_sModelName, 0, 0);
			// Setting SelectedNode raises AfterSelect, which refills the detail list and sets the
			// buttons.
			this.treeView1.SelectedNode = this.treeView1.Nodes[0];

			DataTable tblModExtracts = AstorCurrentProject.Instance.getModelExtractsTable();
			DataTable tblModExtApp = AstorCurrentProject.Instance.getModelSelectionApplicationsTable();

			// Take each line of data in the table.
			foreach (DataRow row in tblModExtracts.Rows)
			{
				string strName = (string)row[(int)BomTablesStruc.ModelExtracts.kName];
				int id = (int)row[(int)BomTablesStruc.ModelExtracts.kKey];
				int applicationID = (int)row[(int)BomTablesStruc.ModelExtracts.kApplication];
				string res = "[Key]=" + applicationID.ToString();
				DataRow[] dataRows = tblModExtApp.Select(res);
				if (dataRows.Length != 0)
				{
					string application = (string)dataRows[0][(int)BomTablesStruc.ModelSelectionApplications.kName];
					TreeNode nodeApp;
					// The search matches on Name among the application nodes only, which are named
					// after the application; extract nodes below them may carry the same name.
					TreeNode[] nodesFind = treeView1.Nodes[0].Nodes.Find(application, false);
					if (nodesFind.Length != 0)
					{
						nodeApp = nodesFind[0];
					}
					else
					{
						nodeApp = new TreeNode(application);
						nodeApp.Name = application;
						nodeApp.Tag = application;
						treeView1.Nodes[0].Nodes.Add(nodeApp);
					}
					TreeNode node = new TreeNode(strName);
					node.Name = strName;
					node.Tag = id;
					nodeApp.Nodes.Add(node);
					// Each new extract node becomes the selection, so the last row processed ends
					// up selected.
					this.treeView1.SelectedNode = node;
					m_lModelExtractKey = id;
				}
			}
			this.treeView1.ExpandAll();
			this.treeView1.EndUpdate();
			if (m_lModelExtractKey == 0)
			{
				this.btnOk.Enabled = false;
				this.btnDelete.Enabled = false;
			}
			else
			{
				this.btnDelete.Enabled = true;
			}
		}

		private void btnOk_Click(object sender, System.EventArgs e)
		{
			// Only an extract node replaces the key; otherwise the value left by fillTreeView
			// stays.
			if (this.treeView1.SelectedNode != null && this.treeView1.SelectedNode.Level == 2)
			{
				m_lModelExtractKey = (int)this.treeView1.SelectedNode.Tag;
			}
			this.Close();
		}

		private void btnDelete_Click(object sender, System.EventArgs e)
		{
			if (null != this.treeView1.SelectedNode && this.treeView1.SelectedNode.Level == 2)
			{
				int selExtractKey;
				selExtractKey = (int)this.treeView1.SelectedNode.Tag;
				// The extract file is expected in an Extracts folder beside the model, named after
				// the model without its extension: C:\p\Model.x with extract E gives
				// C:\p\Model\Extracts\E.
				string strExtension = Path.GetExtension(m_sModelName);
				string strSubfolder = m_sModelName.Substring(0, m_sModelName.Length - strExtension.Length);
				strSubfolder = strSubfolder + @"\" + @"Extracts" + @"\" + this.treeView1.SelectedNode.Name;
				try
				{
					// The project row is deleted only when the file is gone afterwards;
					// File.Delete does not throw for a missing file whose folder exists, so the
					// row is then still removed. Any exception is shown and the row is kept.
					File.Delete(strSubfolder);
					if (!File.Exists(strSubfolder))
					{
						AstorCurrentProject.Instance.deleteModelExtract(selExtractKey);
						this.btnDelete.Enabled = false;
						// Rebuilding the tree resets the selection and the button states.
						this.fillTreeView();
					}
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message);
				}
			}
		}

		private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
		{
			this.fillListView();
			// Only extract nodes, at level 2, can be chosen or deleted.
			if (this.treeView1.SelectedNode.Level == 2)
			{
				this.btnDelete.Enabled = true;
				this.btnOk.Enabled = true;
			}
			else
			{
				this.btnDelete.Enabled = false;
				this.btnOk.Enabled = false;
			}
		}

		public int getModelExtractKey()
		{
			// Returns the key held at the time of the call, whichever button closed the form.
			return m_lModelExtractKey;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// The AfterSelect handler is attached here, before the constructor fills the tree, so the
		/// first selection already updates the detail list.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmModelExtractSelection));
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOk = new System.Windows.Forms.Button();
			this.treeView1 = new System.Windows.Forms.TreeView();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.listView1 = new System.Windows.Forms.ListView();
			this.runName = new System.Windows.Forms.ColumnHeader();
			this.Details = new System.Windows.Forms.ColumnHeader();
			this.btnDelete = new System.Windows.Forms.Button();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.SuspendLayout();
			// btnCancel
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// btnOk
			resources.ApplyResources(this.btnOk, "btnOk");
			this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOk.Name = "btnOk";
			this.btnOk.UseVisualStyleBackColor = true;
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// treeView1
			resources.ApplyResources(this.treeView1, "treeView1");
			this.treeView1.HideSelection = false;
			this.treeView1.Name = "treeView1";
			this.treeView1.ShowNodeToolTips = true;
			this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
			// splitContainer1
			resources.ApplyResources(this.splitContainer1, "splitContainer1");
			this.splitContainer1.Name = "splitContainer1";
			this.splitContainer1.Panel1.Controls.Add(this.treeView1);
			this.splitContainer1.Panel2.Controls.Add(this.listView1);
			// listView1
			this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.runName,
			this.Details});
			resources.ApplyResources(this.listView1, "listView1");
			this.listView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.listView1.MultiSelect = false;
			this.listView1.Name = "listView1";
			this.listView1.UseCompatibleStateImageBehavior = false;
			this.listView1.View = System.Windows.Forms.View.Details;
			// runName
			resources.ApplyResources(this.runName, "runName");
			// Details
			resources.ApplyResources(this.Details, "Details");
			// btnDelete
			resources.ApplyResources(this.btnDelete, "btnDelete");
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.UseVisualStyleBackColor = true;
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			// frmModelExtractSelection
			this.AcceptButton = this.btnOk;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.Controls.Add(this.btnDelete);
			this.Controls.Add(this.splitContainer1);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOk);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmModelExtractSelection";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
