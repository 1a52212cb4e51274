/*
 * Dialog that sets what a single report control, wrapped in ARControlWrapper, shows. Load fills
 * TokenList with run names of header or body tokens and mapping fields for a text control, or of
 * picture tokens for a picture control, preselects the entry matching the control's current text
 * or data field, and saves the full list in allTokens for filtering. Every selection change writes
 * Role, DataField and Text straight into the wrapped control and shows a description or picture,
 * enabling the string editor for formulas and user text. OK then copies the editor's text into the
 * control and adds the header path prefix to header data fields.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.Drawing;

using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using Autodesk.AdvanceSteel.AstBomReport.Properties;

namespace Autodesk.AdvanceSteel.AstBomReport
{
    public partial class frmFieldContent : Form
    {
        /// <summary>
        /// Full, unfiltered run-name list captured at the end of Load; txtFilter_TextChanged
        /// rebuilds TokenList from it, so entries hidden by a filter come back when the filter is
        /// cleared.
        /// </summary>
        private List<string> allTokens = new List<string>();
        public frmFieldContent(ARControlWrapper fldContent, bool bReadOnly)
        {
            InitializeComponent();
            this.Icon = System.Drawing.Icon.ExtractAssociatedIcon(Application.ExecutablePath);

            LocalizeGui();

            _ctrl = fldContent;

            this.btnOK.Enabled = !bReadOnly;
            _bReadOnly = bReadOnly;

            // The string editor is created here rather than in the designer, placed at the group
            // box's left edge near the top, and starts disabled until a formula or user-text token
            // is chosen.
            txtStringEdit1 = new ASControls.ASStringEdit();
            txtStringEdit1.Name = "txtStringEdit1";
            txtStringEdit1.Visible = true;
            txtStringEdit1.Location = new System.Drawing.Point(groupBox1.Location.X, 9);
            txtStringEdit1.Size = new Size(300, 20);
            Controls.Add(txtStringEdit1);
            txtStringEdit1.EnableControl(false);
        }

        private void LocalizeGui()
        {
            this.Text = AstCrtlDb.Instance.readGUI_PRP(27010); // value
            this.btnOK.Text = AstCrtlDb.Instance.readGUI_PRP(27005); // ok
            this.btnCancel.Text = AstCrtlDb.Instance.readGUI_PRP(27006);
            this.label1.Text = AstCrtlDb.Instance.readGUI_PRP(35127) + ":"; // "Filter:"
            this.groupBox1.Text = AstCrtlDb.Instance.readGUI_PRP(2185);
        }

        private void frmFieldContent_Load(object sender, EventArgs e)
        {
            bool isMappedField = false;
            string dataField = "";
            if (_ctrl.IsTextBoxControl)
            {
                // Texts longer than 4 characters can hold the mapped form "_ name _", whose bare
                // frame "_ " plus " _" is already 4 characters; formulas are checked whatever
                // their text length. The data field is cut to its part after the last slash, so
                // "//report/header/Weight" becomes "Weight", to compare with token fields cut the
                // same way.
                if (_ctrl.Text.Length > 4 || _ctrl.Role == eARControlRole.kFormula)
                {
                    if (!string.IsNullOrEmpty(_ctrl.DataField))
                    {
                        if (_ctrl.DataField.LastIndexOf("/") > -1)
                            dataField = _ctrl.DataField.Substring(_ctrl.DataField.LastIndexOf("/") + 1);
                        else
                            dataField = _ctrl.DataField;
                    }

                    // The "_ name _" framing is what standard-token and mapping selections write
                    // into the control's text, so it marks a control bound to a field.
                    if ((_ctrl.Text.StartsWith("_ ") && _ctrl.Text.EndsWith(" _")))
                        isMappedField = true;
                }


				// A user-text control not in mapped form gets a UserText token preselected.
				bool bSelectUserDefinedField = _ctrl.Role == eARControlRole.kUserText && !isMappedField;

				DataRow[] rows = BomDbAccess.GetTokens((_ctrl.IsFromHeader ? eTokenType.kHeaderToken : eTokenType.kToken));

				// Setting SelectedIndex raises TokenList_SelectedIndexChanged, so each
				// preselection below already rewrites the control's Role, DataField and Text; when
				// several rows match, the last one stays selected.
				foreach (DataRow row in rows)
                {
                    string strRunName = row["RunName"].ToString();
                    string strDataField = row["DataField"].ToString();

                    string strFormulaToken = "";
                    if (strDataField.LastIndexOf("/") > -1)
                        strFormulaToken = strDataField.Substring(strDataField.LastIndexOf("/") + 1);
                    else
                        strFormulaToken = strDataField;

                    int iIndex = TokenList.Items.Add(strRunName);
					string strToken = row["TokenName"].ToString();
					// Checked in this order: the same field for mapped text, page number or page
					// count for header controls, any UserText token for user text, and for
					// formulas a token whose field is a prefix of the stored one; the Length guard
					// matters because every string starts with an empty string.
					if (isMappedField && dataField == strFormulaToken)
                        TokenList.SelectedIndex = iIndex;
                    else if (_ctrl.IsFromHeader && _ctrl.Role == eARControlRole.kCurrentPageNumber && strToken == "PageNumber")
                        TokenList.SelectedIndex = iIndex;
                    else if (_ctrl.IsFromHeader && _ctrl.Role == eARControlRole.kNumberOfPages && strToken == "PageCount")
                        TokenList.SelectedIndex = iIndex;
                    else if (bSelectUserDefinedField && strToken.StartsWith("UserText"))
						TokenList.SelectedIndex = iIndex;
                    else if (_ctrl.Role == eARControlRole.kFormula && strFormulaToken.Length > 0 && dataField.StartsWith(strFormulaToken))
                        TokenList.SelectedIndex = iIndex;
                }

                foreach (TemplateMappingItem mappingItem in TemplateMapping.MappingItems)
                {
                    // "#" becomes "XXX" exactly as setValuesToMappingField does when storing the
                    // field, so a stored mapping data field compares equal here.
                    string strDataField = mappingItem.Kernel.Replace("#", "XXX");

                    string strFormulaToken = "";
                    if (strDataField.LastIndexOf("/") > -1)
                        strFormulaToken = strDataField.Substring(strDataField.LastIndexOf("/") + 1);
                    else
                        strFormulaToken = strDataField;

                    // Mapping entries are added after the token rows, so they follow them in the
                    // list.
                    int iIndex = TokenList.Items.Add(mappingItem.RunName);

                    if (isMappedField && dataField == strFormulaToken)
                        TokenList.SelectedIndex = iIndex;
                }

            }
            else // picture
            {
                // Picture controls compare the full stored path, not just its last segment.
                DataRow[] rows = BomDbAccess.GetTokens(eTokenType.kPicture);
                foreach (DataRow row in rows)
                {
                    string strRunName = row["RunName"].ToString();
                    string strFilepath = row["DataField"].ToString();
                    int iIndex = TokenList.Items.Add(strRunName);
                    if (strFilepath == _ctrl.DataField)
                        TokenList.SelectedIndex = iIndex;
                }
            }

            // Taken after preselection; the items are copied as strings.
            string[] items = new string[TokenList.Items.Count];
            TokenList.Items.CopyTo(items, 0);
            allTokens = new List<string>(items);

        }

        /// <summary>
        /// Finds the mapping item by run name and writes its framed name, converted kernel path and
        /// kMapping role into the control, showing the item's values as the description; an unknown
        /// name changes nothing.
        /// </summary>
        private void setValuesToMappingField(string mappRunName)
        {
            foreach (TemplateMappingItem item in TemplateMapping.MappingItems)
            {
                if (mappRunName == item.RunName)
                {
                    _ctrl.Text = "_ " + mappRunName + " _";
                    _ctrl.DataField = item.Kernel.Replace("#", "XXX");
                    _ctrl.Role = eARControlRole.kMapping;
                    this.textBox1.Text = item.Values;
                    return;
                }
            }
        }

        /// <summary>
        /// Resets the description and editor, then looks the selected run name up again. For text
        /// controls mapping names are checked first; otherwise the first token row with that run
        /// name decides the role: an IFormula data field gives a formula, a UserText token gives
        /// user text, PageNumber and PageCount give page roles for header controls only, and
        /// anything else becomes a standard token.
        /// </summary>
        private void TokenList_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.textBox1.Text = "";
            this.txtStringEdit1.Text = "";
            txtStringEdit1.EnableControl(false);

            string strRunName = this.TokenList.Items[this.TokenList.SelectedIndex].ToString();

            if (_ctrl.IsTextBoxControl)
            {
                if (TemplateMapping.isMappingField(strRunName))
                {
                    setValuesToMappingField(strRunName);
                    return; // done here
                }

                DataRow[] rows = BomDbAccess.GetTokens(_ctrl.IsFromHeader ? eTokenType.kHeaderToken : eTokenType.kToken);

                foreach (DataRow row in rows)
                {
                    if (strRunName == row["RunName"].ToString())
                    {
                        string strToken = row["TokenName"].ToString();
                        string dataField = row["DataField"] as string;
						string strDescr = "";
						if (dataField == "IFormula")
                        {
                            // The editor's token list is rebuilt from the data fields not yet used
                            // in the control's section, each shown under its run name, followed by
                            // the six arithmetic and bracket operators.
                            txtStringEdit1.ResetTokenList();
                            string strGroupData = AstCrtlDb.Instance.readGUI_PRP(27145);
							string strGroupOps = AstCrtlDb.Instance.readGUI_PRP(27146);

                            // add current only usable tokens
                            // 1. get the list of all used tokens, then available ones
                            // 2. for every avalable get it by dataField and add to the tokens list

                            {
								List<string> availDataFields = _ctrl.getUnsedTokensInCurrentSection();
								foreach (string df in availDataFields)
								{
									string avalDataField = df;
                                    // The "//report/header/" prefix is removed so a header field
                                    // can equal a token row's DataField; btnOK_Click adds it back
                                    // for standard header tokens.
                                    if (df.StartsWith("//report/header/"))
										avalDataField = df.Substring("//report/header/".Length);

									foreach (DataRow dRow in rows)
									{
										string strDataField = dRow["DataField"] as string;

										if (avalDataField == strDataField)
										{
											txtStringEdit1.AddToken(avalDataField, dRow["RunName"] as string, strGroupData);
										}
									}
								}
							}

                            txtStringEdit1.AddToken("+", "+", strGroupOps);
                            txtStringEdit1.AddToken("-", "-", strGroupOps);
                            txtStringEdit1.AddToken("*", "*", strGroupOps);
                            txtStringEdit1.AddToken("/", "/", strGroupOps);

                            txtStringEdit1.AddToken("(", "(", strGroupOps);
                            txtStringEdit1.AddToken(")", ")", strGroupOps);
                            // Only a control whose InitialRole is a formula gets its InitialText
                            // back in the editor.
                            if (_ctrl.InitialRole == eARControlRole.kFormula)
                            {
                                // restore the current formula
                                txtStringEdit1.Text = _ctrl.InitialText;
                            }
                            // The control keeps the literal IFormula marker as its data field; the
                            // formula itself is the text that btnOK_Click copies in from the
                            // editor.
                            _ctrl.DataField = dataField;

                            _ctrl.Role = eARControlRole.kFormula;
                            // The editor is enabled only when OK is, which rules it out in
                            // read-only mode and after a filter with no matches.
                            txtStringEdit1.EnableControl(btnOK.Enabled);
                        }
                        else if (strToken.StartsWith("UserText"))
                        {
                            txtStringEdit1.ResetTokenList();
							_ctrl.Role = eARControlRole.kUserText;
                            if (_ctrl.InitialRole == eARControlRole.kUserText)
                            {
                                txtStringEdit1.Text = _ctrl.InitialText;
                            }
                            else
                            {
                                txtStringEdit1.Text = string.Empty;
                            }

							// User text has no data field; its content is the editor text that
							// btnOK_Click copies into the control.
							_ctrl.DataField = string.Empty;
                            txtStringEdit1.EnableControl(btnOK.Enabled);
                        }
                        else if (_ctrl.IsFromHeader && strToken == "PageNumber")
                        {
                            _ctrl.Role = eARControlRole.kCurrentPageNumber;
                        }
                        else if (_ctrl.IsFromHeader && strToken == "PageCount")
                        {
                            _ctrl.Role = eARControlRole.kNumberOfPages;
                        }
                        else
                        {
                            // A standard token's data field stays as it was when the row's
                            // DataField is DBNull. Its text becomes the framed run name that Load
                            // recognises as mapped, and the editor only displays the data field
                            // while staying disabled.
                            _ctrl.Role = eARControlRole.kStandardToken;

                            if (!Convert.IsDBNull(row["DataField"]))
                                _ctrl.DataField = (string)row["DataField"];	// need token-based edit-control

                            this._ctrl.Text = "_ " + strRunName + " _";
                            txtStringEdit1.Text = _ctrl.DataField;
                        }

                        // A DBNull description gives null from the as cast, so only the line break
                        // is shown.
                        this.textBox1.Text = (row["Description"] as string) + Environment.NewLine;
                        if (!string.IsNullOrWhiteSpace(strDescr))
                            this.textBox1.Text += AstCrtlDb.Instance.readGUI_PRP(27182) + ": " + strDescr; // available on help page: 
                        break;
                    }
                }
            }
            else
            {
                DataRow[] rows = BomDbAccess.GetTokens(eTokenType.kPicture);
                foreach (DataRow row in rows)
                {
                    // The data field takes the row's path; without a Picture value the preview is
                    // left as it was, otherwise the bitmap named by that value is loaded through
                    // BeamSawBitmaps.
                    if (strRunName == row["RunName"] as string)
                    {
                        if (row["DataField"] != DBNull.Value)
                            _ctrl.DataField = row["DataField"].ToString();

                        if (row["Picture"] == DBNull.Value)
                            break;

                        string strBmpPath = row["Picture"].ToString();
                        pictureBox1.Image = (Image)BeamSawBitmaps.getBitmap(strBmpPath);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Runs before the form closes with the button's OK DialogResult. Standard header tokens
        /// get the "//report/header/" prefix unless the field already starts with a slash, so
        /// "Weight" becomes "//report/header/Weight" and a prefixed field is not prefixed twice.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
			if (_ctrl.Role == eARControlRole.kUserText || _ctrl.Role == eARControlRole.kFormula)
			{
				this._ctrl.Text = txtStringEdit1.Text;	// save edited text-control content
			}

			if (_ctrl.IsFromHeader && !_ctrl.DataField.StartsWith("/") && _ctrl.Role == eARControlRole.kStandardToken) // add "//report/header/" at the beginning DataField of header field
				_ctrl.DataField = "//report/header/" + _ctrl.DataField;
        }

        /// <summary>
        /// Rebuilds the list from allTokens with a case-insensitive substring match; an empty
        /// filter matches every entry. With matches the first is selected, which runs
        /// TokenList_SelectedIndexChanged and rewrites the control from that entry; with none, OK
        /// and the editor are disabled and the description cleared.
        /// </summary>
        private void txtFilter_TextChanged(object sender, EventArgs e)
        {
            TokenList.Items.Clear();
            foreach (string item in allTokens)
            {
                if (item.ToLower().Contains(txtFilter.Text.ToLower()))
                {
                    TokenList.Items.Add(item);
                }
            }

            if (TokenList.Items.Count == 0)
            {
                btnOK.Enabled = false;
                this.textBox1.Text = "";
                this.txtStringEdit1.Text = "";
                this.txtStringEdit1.EnableControl(false);
            }
            else
            {
                // OK may have been disabled by an earlier filter with no matches, so its state is
                // taken from _bReadOnly again.
                btnOK.Enabled = !_bReadOnly;
                txtStringEdit1.EnableControl(btnOK.Enabled);
                TokenList.SelectedIndex = 0;
            }

            this.TokenList.Refresh();
        }

        /// <summary>
        /// Letters and top-row digits typed in the list go to the filter instead. Keys.A to Keys.Z
        /// and Keys.D0 to Keys.D9 share their values with 'A' to 'Z' and '0' to '9', so the cast
        /// appends an upper-case letter or a digit, which the case-insensitive filter accepts;
        /// setting Text runs txtFilter_TextChanged at once, and the caret is moved to the end so
        /// further typing appends.
        /// </summary>
        private void TokenList_KeyDown(object sender, KeyEventArgs e)
        {
            if ((e.KeyCode >= Keys.A && e.KeyCode <= Keys.Z) || (e.KeyCode >= Keys.D0 && e.KeyCode <= Keys.D9))
            {
                txtFilter.Focus();
                txtFilter.Text += (char)e.KeyCode;
                txtFilter.SelectionStart = txtFilter.Text.Length;
                txtFilter.SelectionLength = 0;
                e.Handled = false;
            }
        }


        /// <summary>
        /// Edited in place as selections change, not only when OK is pressed.
        /// </summary>
        private ARControlWrapper _ctrl = null;
        /// <summary>
        /// Kept so OK can be re-enabled correctly after filtering.
        /// </summary>
        private bool _bReadOnly = false;
        private ASControls.ASStringEdit txtStringEdit1;
    }
}
