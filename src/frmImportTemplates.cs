/*
 * Lets the user pick templates from an XML export file and import them into one of three template
 * locations. On load, the file named at construction is parsed. Its Template elements fill a
 * checked list, and the matching XML nodes go into a parallel list at the same index. On OK, each
 * checked template is looked up by name in the chosen location. A free name is always created; a
 * taken name is skipped, overwritten or created under a new name, as decided by the question
 * dialog or by the default radio choice.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using BomStrings_NS;

namespace Autodesk.AdvanceSteel.AstBomReport
{
	public class frmImportTemplates : System.Windows.Forms.Form
	{
		private System.Windows.Forms.CheckedListBox TemplatesList;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.GroupBox groupAction;
		private System.Windows.Forms.RadioButton radioOverwrite;
		private System.Windows.Forms.RadioButton radioCreateNew;
		private System.Windows.Forms.RadioButton radioSkip;
		/// <summary>
		/// When checked, a question is shown for every checked template whose name already exists
		/// in the target location.
		/// </summary>
		private System.Windows.Forms.CheckBox ckAskForEach;
		private System.Windows.Forms.GroupBox groupImport;
		private System.Windows.Forms.RadioButton radioProject;
		private System.Windows.Forms.RadioButton radioUser;
		private System.Windows.Forms.Label labelSelection;
		private System.Windows.Forms.RadioButton radioAdvance;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Path of the XML export file; it is only read when the form loads.
		/// </summary>
		private string m_strFileName;
		/// <summary>
		/// Template nodes in the same order as the list items; btnOk_Click reads node idx for list
		/// item idx, so both lists must always be filled together.
		/// </summary>
		private System.Collections.Generic.List<XmlNode> m_TemplateXmlList = new System.Collections.Generic.List<XmlNode>();

		public frmImportTemplates(string strFileName)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.Icon = System.Drawing.Icon.ExtractAssociatedIcon(Application.ExecutablePath);
			LocalizeGui();
			// Stored for the Load handler, which runs after the constructor returns.
			this.m_strFileName = strFileName;
		}

		private void LocalizeGui()
		{
			// Every caption is replaced by a localized string looked up by its id.
			this.Text = AstCrtlDb.Instance.readGUI_PRP((int)BomStrings.kImportTemplatesTitle);
			this.radioAdvance.Text = AstCrtlDb.Instance.readGUI_PRP((int)BomStrings.kCurRadioAdvance);
			this.radioUser.Text = AstCrtlDb.Instance.readGUI_PRP((int)BomStrings.kCurRadioUser);
			this.radioProject.Text = AstCrtlDb.Instance.readGUI_PRP((int)BomStrings.kCurRadioProject);
			this.labelSelection.Text = AstCrtlDb.Instance.readGUI_PRP((int)BomStrings.kCurLabelSelection);
			groupAction.Text = AstCrtlDb.Instance.readGUI_PRP((int)BomStrings.kImportTemplatesActGrp);
			this.ckAskForEach.Text = AstCrtlDb.Instance.readGUI_PRP((int)BomStrings.kCurAsk);
			this.radioSkip.Text = AstCrtlDb.Instance.readGUI_PRP((int)BomStrings.kCurSkip);
			this.radioCreateNew.Text = AstCrtlDb.Instance.readGUI_PRP((int)BomStrings.kCurCreateNew);
			this.radioOverwrite.Text = AstCrtlDb.Instance.readGUI_PRP((int)BomStrings.kImportTemplatesRadOver);
			btnOk.Text = AstCrtlDb.Instance.readGUI_PRP((int)BomStrings.kButtonOk);
			btnCancel.Text = AstCrtlDb.Instance.readGUI_PRP((int)BomStrings.kButtonCancel);
			groupImport.Text = AstCrtlDb.Instance.readGUI_PRP((int)BomStrings.kImportTemplatesImportGrp);
		}

		/// <summary>
		/// With asking on, each existing name is settled by the dialog, so the default action
		/// radios are disabled.
		/// </summary>
		private void ckAskForEach_CheckedChanged(object sender, System.EventArgs e)
		{
			this.radioSkip.Enabled = !this.ckAskForEach.Checked;
			this.radioCreateNew.Enabled = !this.ckAskForEach.Checked;
			this.radioOverwrite.Enabled = !this.ckAskForEach.Checked;
		}

		private void btnOk_Click(object sender, System.EventArgs e)
		{
			// Project is the fallback location; User and Advance override it, so with neither
			// checked the import goes to the project location.
			eReportLocation location = eReportLocation.kProject;
			if (this.radioUser.Checked)
			{
				location = eReportLocation.kUser;
			}
			if (this.radioAdvance.Checked)
			{
				location = eReportLocation.kAdvance;
			}
			bool bAsk = this.ckAskForEach.Checked;
			// Skip is the default unless Create new or Overwrite is checked; the value is read
			// even while those radios are disabled, and a conflicting template falls back to it
			// only when asking is off.
			eBehaviour behaviour = eBehaviour.kSkipImport;
			if (this.radioCreateNew.Checked)
			{
				behaviour = eBehaviour.kCreateNew;
			}
			if (this.radioOverwrite.Checked)
			{
				behaviour = eBehaviour.kOverwriteOld;
			}
			eBehaviour defaultBehaviour = behaviour; //Default decision based on user's selection.
			eBehaviour localBehaviour = behaviour; //local decision for a specific entry.
			for (int idx = 0; idx < this.TemplatesList.Items.Count; ++idx)
			{
				//Reset behaviod to default at the beginning of each element.
				localBehaviour = defaultBehaviour;
				//Apply.
				if (this.TemplatesList.GetItemCheckState(idx) == CheckState.Checked)
				{
					string strTemplate = (string)TemplatesList.Items[idx];
					string strTemplateToCreate = strTemplate;
					// -1 means no template of this name exists in the chosen location; any other
					// value is the id of the existing template.
					int idTemplate = BomDbAccess.templateNameExists(location, strTemplate);
					// A missing attribute leaves -1, or "?" for the type name; an attribute that
					// does not parse becomes 0, because TryParse sets its out value to zero on
					// failure.
					int type = -1; //-1 is Notdefined.
					string typeName = "?";
					int category = -1;
					XmlAttribute attr = BomUtils.FindAttributeByName(m_TemplateXmlList[idx].Attributes, "type");
					if (null != attr) Int32.TryParse(attr.InnerXml, out type);
					attr = BomUtils.FindAttributeByName(m_TemplateXmlList[idx].Attributes, "typeName");
					if (null != attr) typeName = attr.InnerXml;
					attr = BomUtils.FindAttributeByName(m_TemplateXmlList[idx].Attributes, "Category");
					if (null != attr) Int32.TryParse(attr.InnerXml, out category);

					if (-1 != idTemplate)
					{
						
						if (bAsk)
						{
							// Find Copy (i) that does not exist
							var orig = (string)TemplatesList.Items[idx];
							// Proposes the first free name of the form "Copy n name": for "Beams"
							// with "Copy 1 Beams" taken, the loop settles on "Copy 2 Beams" if
							// that one is free.
							int num = 1;
							strTemplateToCreate = "Copy " + num.ToString() + " " + orig;
							while (-1 != BomDbAccess.templateNameExists(location, strTemplateToCreate))
							{
								num++;
								strTemplateToCreate = "Copy " + num.ToString() + " " + orig;
							}
							// Keep showing the dialog until it is answered.
							bool shouldRepeat = false;
							// The dialog is shown again only when OK returns a name that already
							// exists in the location; No skips, Yes overwrites, and Cancel closes
							// this form and stops, leaving templates already saved by this loop in
							// place.
							while (!shouldRepeat)
							{
								shouldRepeat = true;
								var frm = new frmQuestion1(strTemplate, strTemplateToCreate);
								frm.ShowDialog();
								switch (frm.ExitResult)
								{
								case DialogResult.Cancel:
									frm.Dispose();
									this.Close();
									return; //stop.
								case DialogResult.No:
									localBehaviour = eBehaviour.kSkipImport;
									break;
								case DialogResult.Yes:
									localBehaviour = eBehaviour.kOverwriteOld;
									break;
								case DialogResult.OK:
									localBehaviour = eBehaviour.kCreateNew;
									//Check that the suggested name is still available.
									if (-1 != BomDbAccess.templateNameExists(location, frm.SuggestedName))
									{
										//Already exists, do not accept this name.
										shouldRepeat = false;
									}
									else
									{
										// Only a free name is accepted, so a new template never
										// takes over an existing name.
										strTemplateToCreate = frm.SuggestedName;
									}
									break;
								}
								frm.Dispose();
							}
						}
						else
						{
							//Do not Ask
							if (eBehaviour.kCreateNew == localBehaviour)
							{
								// Find Copy (i) that does not exist
								var orig = (string)TemplatesList.Items[idx];
								// Same free-name search as in the asking branch, run only when the
								// default action is Create new.
								int num = 1;
								strTemplateToCreate = "Copy " + num.ToString() + " " + orig;
								while (-1 != BomDbAccess.templateNameExists(location, strTemplateToCreate))
								{
									num++;
									strTemplateToCreate = "Copy " + num.ToString() + " " + orig;
								}
							}
						}
					}
					else
					{
						//Template does not exist already, so nothing to ask/overwrite.
						localBehaviour = eBehaviour.kCreateNew;
					}
					// The node's inner XML gets an XML declaration prepended before saving; a Skip
					// decision saves nothing.
					string xml = "<?xml version=\"1.0\" encoding=\"utf-16\"?>" + m_TemplateXmlList[idx].InnerXml;
					int language = 0;
					string version = "";
					string reserved = "";
					// A new template first gets a new report type built from the attributes read
					// above, and -1 is passed where an overwrite passes the existing template id.
					if (localBehaviour == eBehaviour.kCreateNew)
					{
						int idReportType = BomDbAccess.CreateReportType(location, type, typeName, category);
						BomDbAccess.SaveTemplate(location, xml, idReportType, strTemplateToCreate, -1, language, version, reserved);
					}
					else if (localBehaviour == eBehaviour.kOverwriteOld)
					{
						//Typename, category and type are already done: the template keeps its report type.
						BomDbAccess.SaveTemplate(location, xml, BomDbAccess.getTypeOfTemplate(location, idTemplate).id, (string)TemplatesList.Items[idx], idTemplate, language, version, reserved);
					}
				}
			}
		}

		private void frmImportTemplates_Load(object sender, System.EventArgs e)
		{
			//Load Templates!
			LoadAvailableTemplates();
			// Each location radio is enabled only when that location is available.
			this.radioAdvance.Enabled = BomDbAccess.DSCMode;
			this.radioProject.Enabled = BomDbAccess.IsProjectDbAvailable;
		}

		private void LoadAvailableTemplates()
		{
			string strErrorMessage = AstCrtlDb.Instance.readGUI_PRP((int)BomStrings.kErrorOpeningXML);

			XmlDocument doc = new XmlDocument();
			// With no resolver, external resources referenced by the file are not fetched.
			doc.XmlResolver = null;
			XmlAttribute tagVersion;
			try
			{
				// A malformed file shows the localized error with the parser message and closes
				// the form.
				doc.Load(m_strFileName);
			}
			catch (XmlException except)
			{
				System.Windows.Forms.MessageBox.Show(strErrorMessage + " - " + except.Message);
				this.Close();
				return;
			}
			// The first Export element in the document must have a Type attribute with one of the
			// two accepted values; otherwise the error is shown and the form closes.
			XmlNodeList root = doc.SelectNodes("//Export");
			if (root.Count == 0)
			{
				System.Windows.Forms.MessageBox.Show(strErrorMessage);
				this.Close();
				return;
			}
			tagVersion = BomUtils.FindAttributeByName(root[0].Attributes, "Type");
			if (tagVersion == null)
			{
				System.Windows.Forms.MessageBox.Show(strErrorMessage);
				this.Close();
				return;
			}
			if (tagVersion.Value != "Welvidex" && tagVersion.Value != "Autodesk")
			{
				System.Windows.Forms.MessageBox.Show(strErrorMessage);
				this.Close();
				return;
			}
			TemplatesList.Items.Clear();
			// Reads every Template element in the document, not only those under the first
			// Export. Only the listed ones are kept, so node idx is the one of item idx.
			foreach (XmlNode node in doc.SelectNodes("//Template"))
			{
				// Templates without a name attribute, and later ones repeating a name already
				// listed, are left out; each one kept is added already checked.
				tagVersion = BomUtils.FindAttributeByName(node.Attributes, "name");
				if (tagVersion != null && !TemplatesList.Items.Contains(tagVersion.InnerText))
				{
					TemplatesList.Items.Add(tagVersion.InnerText, true);
					m_TemplateXmlList.Add(node);
				}
			}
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
		/// Defaults are the User location, the Skip action and asking for each template; btnOk has
		/// the OK dialog result, so a modal form closes once btnOk_Click returns.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmImportTemplates));
			this.TemplatesList = new System.Windows.Forms.CheckedListBox();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOk = new System.Windows.Forms.Button();
			this.groupAction = new System.Windows.Forms.GroupBox();
			this.radioOverwrite = new System.Windows.Forms.RadioButton();
			this.radioCreateNew = new System.Windows.Forms.RadioButton();
			this.radioSkip = new System.Windows.Forms.RadioButton();
			this.ckAskForEach = new System.Windows.Forms.CheckBox();
			this.groupImport = new System.Windows.Forms.GroupBox();
			this.radioAdvance = new System.Windows.Forms.RadioButton();
			this.radioProject = new System.Windows.Forms.RadioButton();
			this.radioUser = new System.Windows.Forms.RadioButton();
			this.labelSelection = new System.Windows.Forms.Label();
			this.groupAction.SuspendLayout();
			this.groupImport.SuspendLayout();
			this.SuspendLayout();
			// TemplatesList
			this.TemplatesList.FormattingEnabled = true;
			resources.ApplyResources(this.TemplatesList, "TemplatesList");
			this.TemplatesList.Name = "TemplatesList";
			// btnCancel
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// btnOk
			this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this.btnOk, "btnOk");
			this.btnOk.Name = "btnOk";
			this.btnOk.UseVisualStyleBackColor = true;
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// groupAction
			this.groupAction.Controls.Add(this.radioOverwrite);
			this.groupAction.Controls.Add(this.radioCreateNew);
			this.groupAction.Controls.Add(this.radioSkip);
			this.groupAction.Controls.Add(this.ckAskForEach);
			resources.ApplyResources(this.groupAction, "groupAction");
			this.groupAction.Name = "groupAction";
			this.groupAction.TabStop = false;
			// radioOverwrite
			resources.ApplyResources(this.radioOverwrite, "radioOverwrite");
			this.radioOverwrite.Name = "radioOverwrite";
			this.radioOverwrite.UseVisualStyleBackColor = true;
			// radioCreateNew
			resources.ApplyResources(this.radioCreateNew, "radioCreateNew");
			this.radioCreateNew.Name = "radioCreateNew";
			this.radioCreateNew.UseVisualStyleBackColor = true;
			// radioSkip
			resources.ApplyResources(this.radioSkip, "radioSkip");
			this.radioSkip.Checked = true;
			this.radioSkip.Name = "radioSkip";
			this.radioSkip.TabStop = true;
			this.radioSkip.UseVisualStyleBackColor = true;
			// ckAskForEach
			resources.ApplyResources(this.ckAskForEach, "ckAskForEach");
			this.ckAskForEach.Checked = true;
			this.ckAskForEach.CheckState = System.Windows.Forms.CheckState.Checked;
			this.ckAskForEach.Name = "ckAskForEach";
			this.ckAskForEach.UseVisualStyleBackColor = true;
			this.ckAskForEach.CheckedChanged += new System.EventHandler(this.ckAskForEach_CheckedChanged);
			// groupImport
			this.groupImport.Controls.Add(this.radioAdvance);
			this.groupImport.Controls.Add(this.radioProject);
			this.groupImport.Controls.Add(this.radioUser);
			resources.ApplyResources(this.groupImport, "groupImport");
			this.groupImport.Name = "groupImport";
			this.groupImport.TabStop = false;
			// radioAdvance
			resources.ApplyResources(this.radioAdvance, "radioAdvance");
			this.radioAdvance.Name = "radioAdvance";
			this.radioAdvance.UseVisualStyleBackColor = true;
			// radioProject
			resources.ApplyResources(this.radioProject, "radioProject");
			this.radioProject.Name = "radioProject";
			this.radioProject.TabStop = true;
			this.radioProject.UseVisualStyleBackColor = true;
			// radioUser
			resources.ApplyResources(this.radioUser, "radioUser");
			this.radioUser.Checked = true;
			this.radioUser.Name = "radioUser";
			this.radioUser.TabStop = true;
			this.radioUser.UseVisualStyleBackColor = true;
			// labelSelection
			resources.ApplyResources(this.labelSelection, "labelSelection");
			this.labelSelection.Name = "labelSelection";
			// frmImportTemplates
			this.AcceptButton = this.btnOk;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.Controls.Add(this.labelSelection);
			this.Controls.Add(this.groupImport);
			this.Controls.Add(this.groupAction);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.TemplatesList);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmImportTemplates";
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.frmImportTemplates_Load);
			this.groupAction.ResumeLayout(false);
			this.groupAction.PerformLayout();
			this.groupImport.ResumeLayout(false);
			this.groupImport.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
