/*
 * Wraps an XML DSTV export template. The constructor loads default tag arrays from BomDbAccess for
 * each template part, then readTemplate overlays settings and tag values found under the
 * document's root element. Settings and tags are edited in memory through the properties and
 * getDstvTagAt, and reading XML or XMLforExport runs writeTemplate to copy them back into the same
 * XmlDocument before returning its text. Reading and writing walk the root's children alike and
 * match Part elements to template parts by position, so the two must stay in step.
 */
using System;
using System.Xml;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;

namespace Autodesk.AdvanceSteel.AstBomReport
{
    public class BomDstvTemplate
    {
        public string Separator
        {
            get
            {
                return m_strSeparator;
            }
            set
            {
                m_strSeparator = value;
            }
        }
        public string Extension
        {
            get
            {
                return m_strExtension;
            }
            set
            {
                m_strExtension = value;
            }
        }
        public string ZPart
        {
            get
            {
                return m_strZPart;
            }
            set
            {
                m_strZPart = value;
            }
        }
        public int UseExplodedBoltAssemblies
        {
            get
            {
                return m_nUseExplodedBoltAssemblies;
            }
            set
            {
                m_nUseExplodedBoltAssemblies = value;
            }
        }
        public bool PutSpaceForEmptyValues
        {
            get
            {
                return m_bSpace;
            }
            set
            {
                m_bSpace = value;
            }
        }
        public bool IsValid
        {
            get
            {
                // With no root element, reading and writing do nothing and both XML properties
                // return an empty string.
                return m_XmlDoc.DocumentElement != null;
            }
        }
        /// <summary>
        /// Getting this value rewrites the wrapped document from the current fields; XMLforExport
        /// below behaves the same.
        /// </summary>
        public string XML
        {
            get
            {
                if (IsValid)
                {
                    writeTemplate();
                    return m_XmlDoc.InnerXml;
                }
                else
                {
                    return "";
                }
            }
        }
        public string XMLforExport
        {
            get
            {
                if (IsValid)
                {
                    writeTemplate();
                    return m_XmlDoc.InnerXml;
                }
                else
                {
                    return "";
                }
            }
        }
        public Int64 Min
        {
            get
            {
                return m_lMin;
            }
            set
            {
                m_lMin = value;
            }
        }
        public Int64 Max
        {
            get
            {
                return m_lMax;
            }
            set
            {
                m_lMax = value;
            }
        }
        public String Range
        {
            get
            {
                return m_strRange;
            }
            set
            {
                m_strRange = value;
            }
        }

        private string m_strSeparator = "";
        private string m_strRange = "";
        private string m_strExtension = "";
        private string m_strZPart = "";
        private Int64 m_lMin;
        private Int64 m_lMax;
        private bool m_bSpace = false;
        private XmlDocument m_XmlDoc;
        /// <summary>
        /// One tag array per template part, indexed by eDstvTemplatePart; entries stay null for
        /// parts not loaded.
        /// </summary>
        DstvTag[][] m_DstvTagParts;
        /// <summary>
        /// 0, 1 or 2, decoded from the Exploded element in readTemplate.
        /// </summary>
        int m_nUseExplodedBoltAssemblies = 0;

        public BomDstvTemplate(XmlDocument _xmlDoc)
        {
            m_XmlDoc = _xmlDoc;
            m_DstvTagParts = new DstvTag[(int)eDstvTemplatePart.kLastPart][];

            try
            {
                // Several parts load from the same DSTV block, e.g. start and end templates both
                // from kH and all six A-block templates from kA.
                m_DstvTagParts[(int)eDstvTemplatePart.kHeaderTemplate] = BomDbAccess.getDstvTagsAt(eDstvPart.kHeader);
                m_DstvTagParts[(int)eDstvTemplatePart.kStartTemplate] = BomDbAccess.getDstvTagsAt(eDstvPart.kH);
                m_DstvTagParts[(int)eDstvTemplatePart.kEndTemplate] = BomDbAccess.getDstvTagsAt(eDstvPart.kH);
                m_DstvTagParts[(int)eDstvTemplatePart.kZTemplate] = BomDbAccess.getDstvTagsAt(eDstvPart.kZ);
                m_DstvTagParts[(int)eDstvTemplatePart.kWebHoleTemplate] = BomDbAccess.getDstvTagsAt(eDstvPart.kW);
                m_DstvTagParts[(int)eDstvTemplatePart.kWebNotchTemplate] = BomDbAccess.getDstvTagsAt(eDstvPart.kW);
                m_DstvTagParts[(int)eDstvTemplatePart.kFlangeHoleInnerTemplate] = BomDbAccess.getDstvTagsAt(eDstvPart.kS);
                m_DstvTagParts[(int)eDstvTemplatePart.kFlangeHoleOuterTemplate] = BomDbAccess.getDstvTagsAt(eDstvPart.kS);
                m_DstvTagParts[(int)eDstvTemplatePart.kFlangeNotchInnerTemplate] = BomDbAccess.getDstvTagsAt(eDstvPart.kS);
                m_DstvTagParts[(int)eDstvTemplatePart.kFlangeNotchOuterTemplate] = BomDbAccess.getDstvTagsAt(eDstvPart.kS);
                m_DstvTagParts[(int)eDstvTemplatePart.kBaseNameTemplate] = BomDbAccess.getDstvTagsAt(eDstvPart.kN);
                m_DstvTagParts[(int)eDstvTemplatePart.kModBoltTemplate] = BomDbAccess.getDstvTagsAt(eDstvPart.kA);
                m_DstvTagParts[(int)eDstvTemplatePart.kSliceMarkingTemplate] = BomDbAccess.getDstvTagsAt(eDstvPart.kA);
                m_DstvTagParts[(int)eDstvTemplatePart.kAnchorTemplate] = BomDbAccess.getDstvTagsAt(eDstvPart.kA);
                m_DstvTagParts[(int)eDstvTemplatePart.kAnchorMarkingTemplate] = BomDbAccess.getDstvTagsAt(eDstvPart.kA);
                m_DstvTagParts[(int)eDstvTemplatePart.kWeldTemplate] = BomDbAccess.getDstvTagsAt(eDstvPart.kA);
                m_DstvTagParts[(int)eDstvTemplatePart.kCutEdgeTemplate] = BomDbAccess.getDstvTagsAt(eDstvPart.kA);

                // Runs only after every part is loaded because it indexes into them. Any exception
                // here is caught and ignored, so construction completes; parts assigned before a
                // failure keep their tags, later ones stay null.
                readTemplate();
            }
            catch (System.Xml.XmlException)
            {
            }
            catch (System.Exception)
            {
            }
        }

        private void readTemplate()
        {
            if (!IsValid)
                return;

            // Counts Part elements seen, so the nth Part fills the nth template part in enum
            // order; Parts beyond kLastPart are ignored.
            int nPartIndex = 0;
            foreach (XmlNode aNode in m_XmlDoc.DocumentElement.ChildNodes)
            {
                switch (aNode.Name)
                {
                    case "Extension":
                        m_strExtension = aNode.InnerText;
                        break;
                    case "Separator":
                        // The value is a character code, e.g. 59 becomes ";"; text that is not a
                        // number or lies outside the char range leaves the separator unchanged.
                        Int64 iRes = 0;
                        if (Int64.TryParse(aNode.InnerText, out iRes))
                        {
                            try
                            {
                                m_strSeparator = Convert.ToChar(iRes).ToString();
                            }
                            catch (System.OverflowException)
                            {
                            }

                        }
                        break;
                    case "Range":
                        m_strRange = aNode.InnerText;
                        break;
                    case "Space":
                        // False, Falsch or 0 in any case turn padding off; any other text,
                        // including empty, turns it on.
                        if (String.Compare(aNode.InnerText, "False", StringComparison.InvariantCultureIgnoreCase) == 0 ||
                            String.Compare(aNode.InnerText, "Falsch", StringComparison.InvariantCultureIgnoreCase) == 0 ||
                            String.Compare(aNode.InnerText, "0", StringComparison.InvariantCultureIgnoreCase) == 0)
                        {
                            m_bSpace = false;
                        }
                        else
                        {
                            m_bSpace = true;
                        }
                        break;
                    case "ZPart":
                        m_strZPart = aNode.InnerText;
                        if (String.IsNullOrEmpty(m_strZPart))
                        {
                            // default is DRW_PREFIX 27186
                            m_strZPart = Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readGUI_PRP(27186);
                        }
                        break;
                    case "Min":
                        // TryParse writes 0 on failure, so unparsable Min or Max text resets the
                        // bound to 0 rather than keeping the old value.
                        Int64.TryParse(aNode.InnerText, out m_lMin);
                        break;
                    case "Max":
                        Int64.TryParse(aNode.InnerText, out m_lMax);
                        break;
                    case "Part":
                        if (nPartIndex < (int)eDstvTemplatePart.kLastPart)
                        {
                            DstvTag[] DSTVVars;
                            DSTVVars = m_DstvTagParts[nPartIndex];
                            foreach (XmlNode childNode in aNode.ChildNodes)
                            {
                                // Only elements named H followed by a number are used: H3 sets the
                                // tag at index 2, while Hx or a bare H are skipped, as are numbers
                                // past the array's end.
                                if (childNode.NodeType == XmlNodeType.Element && childNode.Name.StartsWith("H", StringComparison.CurrentCulture) && childNode.Name.Length != 1)
                                {
                                    int nIndex = 0;
                                    if (int.TryParse(childNode.Name.Substring(1), out nIndex))
                                    {
                                        nIndex -= 1;
                                        if (nIndex < DSTVVars.Length)
                                        {
                                            DSTVVars[nIndex].Value = childNode.InnerText;
                                        }
                                    }
                                }
                            }
                            nPartIndex++;
                        }
                        break;
                    case "Exploded":
                        // False, Falsch or 0 give 0, exactly 1 gives 1, and any other text,
                        // including 2 or empty, gives 2.
                        if (String.Compare(aNode.InnerText, "False", StringComparison.InvariantCultureIgnoreCase) == 0 ||
                            String.Compare(aNode.InnerText, "Falsch", StringComparison.InvariantCultureIgnoreCase) == 0 ||
                            String.Compare(aNode.InnerText, "0", StringComparison.InvariantCultureIgnoreCase) == 0)
                        {
                            m_nUseExplodedBoltAssemblies = 0;
                        }
                        else if (String.Compare(aNode.InnerText, "1", StringComparison.InvariantCultureIgnoreCase) == 0)
                        {
                            m_nUseExplodedBoltAssemblies = 1;
                        }
                        else
                        {
                            m_nUseExplodedBoltAssemblies = 2;
                        }
                        break;

                }
            }
            // Index 3 is the fourth tag (H4) of each A-block part and defaults to %IOrder when the
            // template leaves it empty. Each of these arrays needs at least four tags, or the
            // exception is caught by the constructor and the remaining defaults are skipped.
            if (String.IsNullOrEmpty(m_DstvTagParts[(int)eDstvTemplatePart.kModBoltTemplate][3].Value))
            {
                m_DstvTagParts[(int)eDstvTemplatePart.kModBoltTemplate][3].Value = "%IOrder";
            }
            if (String.IsNullOrEmpty(m_DstvTagParts[(int)eDstvTemplatePart.kSliceMarkingTemplate][3].Value))
            {
                m_DstvTagParts[(int)eDstvTemplatePart.kSliceMarkingTemplate][3].Value = "%IOrder";
            }
            if (String.IsNullOrEmpty(m_DstvTagParts[(int)eDstvTemplatePart.kAnchorTemplate][3].Value))
            {
                m_DstvTagParts[(int)eDstvTemplatePart.kAnchorTemplate][3].Value = "%IOrder";
            }
            if (String.IsNullOrEmpty(m_DstvTagParts[(int)eDstvTemplatePart.kAnchorMarkingTemplate][3].Value))
            {
                m_DstvTagParts[(int)eDstvTemplatePart.kAnchorMarkingTemplate][3].Value = "%IOrder";
            }
            if (String.IsNullOrEmpty(m_DstvTagParts[(int)eDstvTemplatePart.kWeldTemplate][3].Value))
            {
                m_DstvTagParts[(int)eDstvTemplatePart.kWeldTemplate][3].Value = "%IOrder";
            }
            if (String.IsNullOrEmpty(m_DstvTagParts[(int)eDstvTemplatePart.kCutEdgeTemplate][3].Value))
            {
                m_DstvTagParts[(int)eDstvTemplatePart.kCutEdgeTemplate][3].Value = "%IOrder";
            }
        }

        /// <summary>
        /// Updates only elements already under the root and never adds missing ones; Space is
        /// written as 1 or 0 and Separator as a character code.
        /// </summary>
        private void writeTemplate()
        {
            if (!IsValid)
                return;

            int nPartIndex = 0;
            foreach (XmlNode aNode in m_XmlDoc.DocumentElement.ChildNodes)
            {
                switch (aNode.Name)
                {
                    case "Extension":
                        aNode.InnerText = m_strExtension;
                        break;
                    case "Range":
                        aNode.InnerText = m_strRange;
                        break;
                    case "Min":
                        aNode.InnerText = m_lMin.ToString();
                        break;
                    case "Max":
                        aNode.InnerText = m_lMax.ToString();
                        break;
                    case "Exploded":
                        aNode.InnerText = m_nUseExplodedBoltAssemblies.ToString();
                        break;
                    case "Separator":
                        // An empty separator is written as empty text, which reads back as empty.
                        aNode.InnerText = m_strSeparator.Length == 0 ? "" : ((Int64)m_strSeparator[0]).ToString();
                        break;
                    case "Space":
                        aNode.InnerText = m_bSpace ? "1" : "0";
                        break;
                    case "ZPart":
                        aNode.InnerText = m_strZPart;
                        break;
                    // Same positional Part counting as readTemplate, so each tag array returns to
                    // the element it was read from.
                    case "Part":
                        if (nPartIndex < (int)eDstvTemplatePart.kLastPart)
                        {
                            DstvTag[] DSTVVars;
                            DSTVVars = m_DstvTagParts[nPartIndex];
                            foreach (XmlNode childNode in aNode.ChildNodes)
                            {
                                if (childNode.NodeType == XmlNodeType.Element && childNode.Name.StartsWith("H", StringComparison.CurrentCulture) && childNode.Name.Length != 1)
                                {
                                    int nIndex = 0;
                                    if (int.TryParse(childNode.Name.Substring(1), out nIndex))
                                    {
                                        nIndex -= 1;
                                        if (nIndex < DSTVVars.Length)
                                        {
                                            childNode.InnerText = DSTVVars[nIndex].Value;
                                        }
                                    }
                                }
                            }
                            nPartIndex++;
                        }
                        break;
                }
            }
        }

        public DstvTag[] getDstvTagAt(eDstvTemplatePart _dstvPart)
        {
            // Returns the stored array itself, so tag values callers change here appear in the
            // next XML output.
            return m_DstvTagParts[(int)_dstvPart];
        }


        public bool IsInRange(string NumP)
        {
            // Marks that are not numeric are always in range.
            bool bret = true;
            if (BomUtils.IsNumeric(NumP))
            {
                long lWeldRange = 0;
                if (long.TryParse(NumP, out lWeldRange))
                {
                    // Range must be exactly "All" (case-sensitive) to accept everything; otherwise
                    // bounds are inclusive, e.g. Min 100 and Max 199 accept "150" but not "250".
                    // With both bounds at 0 only "0" passes.
                    bret = (m_strRange == "All" || (m_lMin <= lWeldRange && lWeldRange <= m_lMax));
                }
            }
            return bret;
        }
    }
}
