/*
 * Lets the user pick report templates from a copy of a report tree and writes them to one XML
 * export file. The constructor clones the caller's root nodes, and Load puts the clones into
 * ReportList. btnLeft_Click, also run by double-clicking the tree, adds a level-3 node's text to
 * ExportList and records its template id and report location in m_SelectedIDsDSNDic under the same
 * text. btnRight_Click, also run by double-clicking the list, removes both again. On OK, each
 * recorded pair is loaded as a BomTemplate and its layout element is copied into an Export
 * document that is saved to the chosen path.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.Text;

using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using Autodesk.AdvanceSteel.AstBomReport.Properties;

namespace Autodesk.AdvanceSteel.AstBomReport
{
    public partial class frmExportTemplates : Form
    {
        /// <summary>
        /// Template key plus the report location taken from the root of the node's branch, kept for
        /// each selected entry until OK builds a BomTemplate from them.
        /// </summary>
        internal class BomIDsDSNPair
        {
            public int id;
            public eReportLocation dsn;

            public BomIDsDSNPair(int _id, eReportLocation _dsn)
            {
                id = _id;
                dsn = _dsn;
            }
        }

        private string m_modelDirectory;
        private string m_modelName;

        /// <summary>
        /// Starts as the saved PathExport setting, becomes the save dialog's initial file name, and
        /// is written back to that setting after a successful export.
        /// </summary>
        private string m_strPathExport;

        /// <summary>
        /// Clones of the caller's root nodes, each with its children; a TreeNode can belong to only
        /// one TreeView, so the originals could not be added to ReportList.
        /// </summary>
        private TreeNode[] m_TreeNodes;

        /// <summary>
        /// Keyed by node text, which is also the ExportList item text, so btnRight_Click can find
        /// the entry from the list item alone; the two collections must stay in step.
        /// </summary>
        private Dictionary<string, BomIDsDSNPair> m_SelectedIDsDSNDic;

        public frmExportTemplates(string modelDirectory, string modelName, TreeNodeCollection nodes, ImageList imgLayout)
        {
            m_modelDirectory = modelDirectory;
            m_modelName = modelName;

            m_strPathExport = Settings.Default.PathExport;

            InitializeComponent();
            this.Icon = System.Drawing.Icon.ExtractAssociatedIcon(Application.ExecutablePath);

            ReportList.ImageList = imgLayout;
            ReportList.Nodes.Clear();

            m_TreeNodes = new TreeNode[nodes.Count];
            for (int i = 0; i < nodes.Count; i++)
            {
                m_TreeNodes[i] = (TreeNode)nodes[i].Clone();
            }

            m_SelectedIDsDSNDic = new Dictionary<string, BomIDsDSNPair>();

            LocalizeGui();
        }

        private void LocalizeGui()
        {
            lblTemplates.Text = AstCrtlDb.Instance.readGUI_PRP(27078);
            lblSelected.Text = AstCrtlDb.Instance.readGUI_PRP(27079);
            this.Text = AstCrtlDb.Instance.readGUI_PRP(27080);
            btnOk.Text = AstCrtlDb.Instance.readGUI_PRP(27005); // ok
            btnCancel.Text = AstCrtlDb.Instance.readGUI_PRP(27006);
        }

        private void frmExportTemplates_Load(object sender, EventArgs e)
        {
            ReportList.Nodes.Clear();
            ReportList.Nodes.AddRange(m_TreeNodes);
        }

        /// <summary>
        /// Root nodes are ignored. A node whose text is already listed is refused before the level
        /// check, which also keeps Dictionary.Add from throwing on a repeated key.
        /// </summary>
        private void btnLeft_Click(object sender, EventArgs e)
        {
            TreeNode curSel = ReportList.SelectedNode;
            if (curSel != null)
            {
                if (curSel.Parent != null)
                {
                    foreach (string item in ExportList.Items)
                        if (item == curSel.Text)
                            return;
                }
                else
                {
                    return;
                }

                // Only level-3 nodes, three steps below a root, are added; their Tag must hold the
                // template id as integer text or int.Parse throws.
                if (curSel.Level == 3)
                {
                    ExportList.Items.Add(curSel.Text);
                    m_SelectedIDsDSNDic.Add(curSel.Text, 
                                            new BomIDsDSNPair(int.Parse(curSel.Tag.ToString()), getNodeReportLocation(curSel)));
                }
            }

            // Not reached when a root node was chosen, because that case returns early.
            if (ExportList.Items.Count > 0)
                btnOk.Enabled = true;
        }

        /// <summary>
        /// After removing the entry from the dictionary and the list, the first remaining item is
        /// selected so repeated clicks keep removing; once the list is empty OK is disabled.
        /// </summary>
        private void btnRight_Click(object sender, EventArgs e)
        {
            if (ExportList.SelectedItem == null)
                return;

            m_SelectedIDsDSNDic.Remove(ExportList.SelectedItem.ToString());
            ExportList.Items.Remove(ExportList.SelectedItem);
            if (ExportList.Items.Count > 0)
            {
                ExportList.SelectedIndex = 0;
                return;
            }

            btnOk.Enabled = false;

        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // get file location from user
            SaveFileDialog ofd = new SaveFileDialog();
            ofd.FileName = m_strPathExport;
            ofd.Filter = AstCrtlDb.Instance.readGUI_PRP(27191);
            ofd.CheckFileExists = false;

            // Cancelling the save dialog leaves without writing anything.
            if (ofd.ShowDialog() != DialogResult.OK) return;

            m_strPathExport = ofd.FileName;

            // create new XML file and add selected templates
            System.Xml.XmlDocument xdoc = new System.Xml.XmlDocument();
            // The document is an Export element with a Type attribute, holding a Templates element
            // with one Template per loadable selection, each carrying name, type, typeName and
            // Category attributes and a copy of its layout element.
            XmlNode node = xdoc.CreateNode(XmlNodeType.Element, "Export", "");
            XmlAttribute att = xdoc.CreateAttribute("Type");
            att.InnerXml = "Autodesk";
            node.Attributes.Append(att);

            XmlNode templatesNode = xdoc.CreateNode(XmlNodeType.Element, "Templates", "");
            node.AppendChild(templatesNode);

            foreach (KeyValuePair<string, BomIDsDSNPair> item in m_SelectedIDsDSNDic)
            {
                BomTemplate bt = new BomTemplate(item.Value.id, item.Value.dsn, -1, 
                                                 m_modelDirectory, m_modelName);
                // Templates that fail to load are left out of the file without any message.
                if (!bt.isValid)
                    continue;

                XmlNode template = xdoc.CreateNode(XmlNodeType.Element, "Template", "");
                XmlAttribute tempAtt = xdoc.CreateAttribute("name");
                tempAtt.InnerText = bt.TemplateRunName;
                template.Attributes.Append(tempAtt);

                tempAtt = xdoc.CreateAttribute("type");
                BomDbKeyNamePair kn = BomDbAccess.getTypeOfTemplate(bt.Location, bt.TemplateKey);
                tempAtt.InnerXml = kn.id.ToString();
                template.Attributes.Append(tempAtt);

                tempAtt = xdoc.CreateAttribute("typeName");
                tempAtt.InnerXml = kn.Name.ToString();
                template.Attributes.Append(tempAtt);

                tempAtt = xdoc.CreateAttribute("Category");
                tempAtt.InnerXml = BomDbAccess.getCategoryKeyOfTemplate(bt.Location, bt.TemplateKey).ToString();
                template.Attributes.Append(tempAtt);

                XmlNode dsnNode = null;
                XmlNode reportNode = null;

                if (bt.IsDstvTemplate)
                {
                    dsnNode = bt.ReportDefinitionXml.SelectSingleNode("DStV");
                    // The wrapper only carries parsed content: assigning the source element's
                    // OuterXml to its InnerXml re-creates that element inside xdoc, because a node
                    // owned by ReportDefinitionXml's document cannot be appended to xdoc directly.
                    // Only the wrapper's first child is used below, so the wrapper's own name
                    // never reaches the file.
                    reportNode = xdoc.CreateNode(XmlNodeType.Element, "DStV", "");

                    if (dsnNode != null)
                    {
                        reportNode.InnerXml = dsnNode.OuterXml;
                    }
                }
                else
                {
                    dsnNode = bt.ReportDefinitionXml.SelectSingleNode("ActiveReportsLayout");
                    // Same copying as the DStV branch; the ActiveReportsLayout2 wrapper name is
                    // likewise dropped.
                    reportNode = xdoc.CreateNode(XmlNodeType.Element, "ActiveReportsLayout2", "");
                    if (dsnNode != null)
                    {
                        reportNode.InnerXml = dsnNode.OuterXml;
                    }
                }

                // A definition without that element has nothing to export, so the template is
                // skipped like one that fails to load.
                if (reportNode.FirstChild == null)
                    continue;
                // Appending moves the copied element out of the wrapper into the Template element.
                template.AppendChild(reportNode.FirstChild);
                templatesNode.AppendChild(template);
                node.AppendChild(templatesNode);
            }

            xdoc.AppendChild(node);

            System.Xml.XmlWriter xw;
            // Written as UTF-16 through Encoding.Unicode; a file already at the path is
            // overwritten.
            xw = new XmlTextWriter(m_strPathExport, System.Text.Encoding.Unicode);
            xdoc.WriteTo(xw);
            xw.Flush();
            xw.Close();

            // Stored only once writing has completed, so the next export dialog opens with this
            // path.
            Settings.Default.PathExport = m_strPathExport;
            Settings.Default.Save();
        }

        /// <summary>
        /// Walks up Parent links to the level-0 root and casts its Tag, parsed as an int, to
        /// eReportLocation; a level-3 node takes three steps, while a root or null node yields
        /// (eReportLocation)-1.
        /// </summary>
        private static eReportLocation getNodeReportLocation(TreeNode curSel)
        {
            int iRepLoc = -1;

            if (curSel != null && curSel.Level >= 1)
            {
                TreeNode parent = curSel;
                while (parent.Level > 0)
                {
                    parent = parent.Parent;
                }

                iRepLoc = int.Parse(parent.Tag.ToString());
            }

            return (eReportLocation)iRepLoc;
        }



    }
}
