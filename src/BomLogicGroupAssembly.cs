/*
 * Assembly-level grouping for the report. Its totals are exposed in two forms: addAttributes
 * formats weights and paint area as display strings through the units manager for token evaluation
 * and the Dstv path, while writeGroupAttributes writes raw XmlConvert numbers to XML.
 * evaluateTokens fills an attribute set, evaluates each mapping expression against it, stores the
 * results and then recurses through child items and groups; writeGroupAttributes emits those
 * stored results, so token evaluation must run before XML writing for them to appear. writeXml and
 * writeDstv descend only into child groups, never into child items.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using DSCROOTSCOMLib;


namespace Autodesk.AdvanceSteel.AstBomReport
{
    public class BomLogicGroupAssembly : BomLogicGroup
    {
        private string m_assemblyName;
        /// <summary>
        /// Results of evaluateTokens, keyed by mapping name; empty until that method runs and
        /// written out as extra elements by writeGroupAttributes.
        /// </summary>
        private BomLogicAttributeSet m_EvaluatedMappingAttrs;
        private bool bXslContainsSingleparts;

        public BomLogicGroupAssembly(LogicGroupType nType)
            : base(nType) {
            m_EvaluatedMappingAttrs = new BomLogicAttributeSet();
        }

        public string AssemblyName
        {
            get
            {
                return m_assemblyName;
            }
            set
            {
                m_assemblyName = value;
            }
        }

        public bool bGetSetXslContainsSingleparts
        {
            get { return bXslContainsSingleparts; }
            set { bXslContainsSingleparts = value; }
        }

        private void addAttributes(ref BomLogicAttributeSet attrSet, ref BomUnits bomUnits)
        {
            attrSet.AddAttr("MAssembly", m_assemblyName);
            // Weight and paint use the units manager's display format with the configured zero
            // trimming, unlike the raw numbers written by writeGroupAttributes.
            attrSet.AddAttr("MAWeight", bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(m_dfTotalWeight, bomUnits.TrimLastZeros, false, false));
            attrSet.AddAttr("MAExactWeight", bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(m_dfTotalExactWeight, bomUnits.TrimLastZeros, false, false));
            attrSet.AddAttr("MAPaint", bomUnits.UnitsManager.UnitOfArea.GetDisplayString(m_dfTotalPaint, bomUnits.TrimLastZeros, false, false));
            // MAAmount holds the unit amount and MAMainAmount the main part amount of this
            // assembly.
            attrSet.AddAttr("MAAmount", m_nUnitAmount);
            attrSet.AddAttr("MAMainAmount",m_mainAmount.ToString()); //added attribute for main part amount of this assembly group
            attrSet.AddAttr("MTOC", m_assemblyName);
            attrSet.AddAttr("MGroup", m_assemblyName);

        }
        

        /// <summary>
        /// Virtual so subclasses can add attributes; FillEmptyTokens then runs over the complete
        /// set.
        /// </summary>
        public virtual void fillAttributes(ref BomLogicAttributeSet attrSet, ref BomUnits bomUnits)
        {
        	addAttributes(ref attrSet, ref bomUnits);
            BomDbAccess.FillEmptyTokens(ref attrSet, false);
        }

        public override void evaluateTokens(string[] mappingList, ref BomUnits bomUnits)
        {
            // A null mapping list skips evaluation for this group and, because the recursion below
            // is never reached, for all its children.
            if (mappingList == null)
            {
                return;
            }
            BomLogicAttributeSet tmpAttrSet = new BomLogicAttributeSet();
            fillAttributes(ref tmpAttrSet, ref bomUnits);
            DSCROOTSCOMLib.GenericString dataOverriding;
            // FillTokens yields the evaluator used for every mapping below.
            tmpAttrSet.FillTokens(out dataOverriding);
            
            for (int i = 0; i < mappingList.Length; i++)
            {
                int bResult = 0;
                object value = null;
                // A mapping for which no value is found is skipped without an entry.
                string evalString = TemplateMapping.FindMappingValue(mappingList[i], 1);
                if (evalString != null)
                {
                    DSCROOTSCOMLib.StringWrapClass str;
                    str = new DSCROOTSCOMLib.StringWrapClass();
                    str.text = evalString;
                    try
                    {
                        // create rewrites str.text in place and the result is read back from it; a
                        // SystemException discards only this mapping, leaving no entry for it.
                        dataOverriding.create(str);
                        value = str.text;
                        bResult = 1;
                    }

                    catch (System.SystemException)
                    {
                    }
                }
                if (1 == bResult)
                {
                    m_EvaluatedMappingAttrs.AddAttr(mappingList[i], value);
                }

            }
            // Children evaluate the same mapping list with their own attribute data.
            for (int i = 0; i < childItems.Count; i++)
            {
                ((BomLogicItem)childItems[i]).evaluateTokens(mappingList, ref bomUnits);
            }
            for (int i = 0; i < childGroups.Count; i++)
            {
                ((BomLogicGroup)childGroups[i]).evaluateTokens(mappingList, ref bomUnits);
            }


        }


        public override void writeGroupAttributes(  ref XmlTextWriter writer
                                                  , ref LogicSummaryInfo ParentInfo)
        {
            writer.WriteElementString("MAssembly", m_assemblyName);
            writer.WriteElementString("MAWeight", XmlConvert.ToString(m_dfTotalWeight));
            writer.WriteElementString("MAExactWeight", XmlConvert.ToString(m_dfTotalExactWeight));
            writer.WriteElementString("MAPaint", XmlConvert.ToString(m_dfTotalPaint));
            writer.WriteElementString("MAAmount", m_nUnitAmount.ToString()); // preassembled parts amount, consider also monteges here
            writer.WriteElementString("MAMainAmount", m_mainAmount.ToString());//added attribute for main part amount of this assembly group
            writer.WriteElementString("MGroup", m_assemblyName);
            writer.WriteElementString("MClass", m_assemblyName);
            writer.WriteElementString("MName", m_assemblyName);
            writer.WriteElementString("MTOC", m_assemblyName);

            // Each stored mapping becomes an element named after the mapping, with '#' replaced by
            // XXX because '#' is not allowed in an XML element name.
            foreach (KeyValuePair<string, object> keyvalue in m_EvaluatedMappingAttrs.getDictionary())
            {
                string k= keyvalue.Key.Replace("#","XXX");
                writer.WriteElementString(k,keyvalue.Value.ToString());
            }
        }

        public override void writeXml(  ref XmlTextWriter writer
                                      , ref LogicSummaryInfo ParentInfo)
        {
            if ((this.childGroups.Count == 0) && (this.childItems.Count == 0))
            {
                return;
            }

            // Without an assembly level the wrapper element and its attributes are omitted and the
            // child groups are written straight into the caller's element.
            if (BomModelExtractRepr.isAssemblyLevelPresent())
            {
                writer.WriteStartElement(m_strNameForXml);
                writeGroupAttributes(ref writer, ref ParentInfo);
            }
            for (int i = 0; i < childGroups.Count; i++)
            {
                // Each child group is wrapped in its own item element; child items of this group
                // are not written here.
                writer.WriteStartElement("item");
                ((BomLogicGroup)childGroups[i]).writeXml(ref writer, ref ParentInfo);
                writer.WriteEndElement();
            }

            if (BomModelExtractRepr.isAssemblyLevelPresent())
            {
                writer.WriteEndElement();
            }
        }

        public override void writeDstv(  ref string writer
                                       , BomLogicAttributeSet parentAttrs
                                       , ref BomUnits bomUnits
                                       , ref BomDstvTemplate _dstvTemplate)
        {

            // The set is built from the parent's attributes and then receives this assembly's own,
            // and is handed to each child group so their output can use both.
            BomLogicAttributeSet myAttrSet = new BomLogicAttributeSet(parentAttrs);

            addAttributes(ref myAttrSet, ref bomUnits);

            for (int i = 0; i < childGroups.Count; i++)
            {
                ((BomLogicGroup)childGroups[i]).writeDstv(ref writer, myAttrSet, ref bomUnits, ref _dstvTemplate);
            }

        }

    }

}
