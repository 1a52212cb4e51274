/*
 * Writes one assembly and its main parts to the report XML and adds the assembly's summaries into
 * the parent totals. The name comes from the node's name attribute and stays empty if the
 * attribute is missing.
 */
using System;
using System.Linq;
using System.Xml;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;

namespace Autodesk.AdvanceSteel.AstBomReport
{
    public class BomAssembly
    {

        public BomAssembly(string _assName)
        {
            Name = _assName;
        }

        public BomAssembly(XmlNode node)
        {
			XmlAttribute attr = BomUtils.FindAttributeByName(node.Attributes, "name");
			if (attr != null)
			{
				Name = attr.Value;
			}
        }

        public void WriteXml(ref XmlTextWriter writer, ref LogicSummaryInfo ParentInfo)
        {
			// An unnamed assembly is written only when at most one assembly exists. Summaries go
			// into a fresh summInfo and are merged into ParentInfo only when the element is
			// written.
			if (!String.IsNullOrEmpty(Name) || BomModelExtractRepr.Assemblies.Count <= 1)
			{
				LogicSummaryInfo summInfo = new LogicSummaryInfo();
				writer.WriteStartElement("Assembly");
				writer.WriteElementString("MGroup", Name);
				writer.WriteElementString("MAssembly", Name);

				if (bXslContainsSingleparts)
				{
					// In single-part mode, one synthetic main part named after the assembly is
					// written instead of the matching model main parts.
					BomMainPart additionalParts = new BomMainPart(Name);
					writer.WriteStartElement("item");
					additionalParts.WriteXml(ref writer, BomModelExtractRepr.m_XslHeapMainpartName, ref summInfo);
					writer.WriteEndElement();
				}
				else
				{

						foreach (BomMainPart part in BomModelExtractRepr.MainParts)
						{
							if (Name == part.AssemblyName)
							{
								writer.WriteStartElement("item");
								part.WriteXml(ref writer, "MainPart", ref summInfo);
								writer.WriteEndElement();
							}
						}
					
				}

				writer.WriteEndElement();

				ParentInfo.AddValuesFrom(summInfo);
			}
        }
		public bool bXslContainsSingleparts = false;
		public string Name = string.Empty;
    }
}
