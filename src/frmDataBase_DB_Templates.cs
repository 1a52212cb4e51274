/*
 * Adds template support to the frmDataBase form and defines the template mapping lookup. The form
 * part exposes two change events, with helpers that raise them only when a handler is attached,
 * and two format searches returning an index or -1. TemplateMapping loads the add-in's template
 * mapping table once into TemplateMappingItem records, then answers lookups by kernel name or run
 * name from that cached array.
 */
using Autodesk.AdvanceSteel.AstBomReport.Properties;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using System.Windows;
using System.Windows.Forms;
using System;

namespace Autodesk.AdvanceSteel.AstBomReport
{
    public delegate void TemplateMapping_Changed();
    public delegate void ReportSettings_Changed();

    //Templates
    public partial class frmDataBase : System.Windows.Forms.Form
    {

        // Templates==============================================
        #region



        public event TemplateMapping_Changed TemplateMappingChanged;
        public event ReportSettings_Changed ReportSettingChanged;

        void frmDataBase_TemplateMappingChanged()
        {
            // The null check skips raising when no handler is attached, which would otherwise
            // throw.
            if (TemplateMappingChanged != null)
            {
                TemplateMappingChanged();
            }
        }

        void frmDataBase_ReportSettingChanged()
        {
            if (ReportSettingChanged != null)
            {
                ReportSettingChanged();
            }
        }


        /// <summary>
        /// Case-insensitive search of the list box entries, returning the first matching index or
        /// -1; every item must be a string or the cast throws.
        /// </summary>
        private int findFormatMatch(string strFormat)
        {
            for (int i = 0; i < lbFormats.Items.Count; i++)
            {
                string format = (string)lbFormats.Items[i];
                if (string.Compare(strFormat, format, true) == 0)
                    return i;
            }
            return -1;
        }

        // Note that it expects the values to be available using a ResourceDictionary,
        // accessed via the Key value.
        private int findFormatMatch(string strFormat, ResourceDictionary nls)
        {
            int i;
            int iFormatMatch;

            i = 0;
            iFormatMatch = -1;
            // i counts in step with the foreach, so the result is the position in MatrixFormat of
            // the first entry FormatMatches accepts.
            foreach (string sMatch in MatrixFormat)
            {
                if (FormatMatches(i, strFormat, sMatch, nls))
                {
                    iFormatMatch = i;
                    break;
                }
                i++;
            }
            return iFormatMatch;
        }




        #endregion
    }



    /// <summary>
    /// Record for one row of the template mapping table: run name, kernel key and the raw Values
    /// markup parsed by FindMappingValue.
    /// </summary>
    public class TemplateMappingItem
    {
        public string RunName
        {
            get
            {
                return m_strRunName;
            }

            set
            {
                m_strRunName = value;
            }
        }
        public string Kernel
        {
            get
            {
                return m_strKernel;
            }

            set
            {
                m_strKernel = value;
            }
        }
        public string Values
        {
            get
            {
                return m_strValues;
            }

            set
            {
                m_strValues = value;
            }
        }

        private string m_strRunName = "";
        private string m_strKernel = "";
        private string m_strValues = "";

        public TemplateMappingItem()
        {

        }
        public TemplateMappingItem(string _RunName, string _Kernel, string _Values)
        {
            m_strRunName = _RunName;
            m_strKernel = _Kernel;
            m_strValues = _Values;
        }

    }

    public static class TemplateMapping
    {
        private static TemplateMappingItem[] m_MappingItems = null;
        public static TemplateMappingItem[] MappingItems
        {
            get
            {

                // Loaded once on first access; nothing here reloads it, so later table changes are
                // not seen.
                if (m_MappingItems == null)
                {
                    System.Data.DataTable dtTemplateMapping = Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess.AstorCurrentAddIn.Instance.getTemplateMappingTable();

                    m_MappingItems = new TemplateMappingItem[dtTemplateMapping.Rows.Count];
                    int i = 0;
                    foreach (System.Data.DataRow row in dtTemplateMapping.Rows)
                    {
                        // Null cells become empty strings.
                        string RunName = "";
                        if (!row.IsNull("RunName")) RunName = (string)row["RunName"];
                        string Kernel = "";
                        if (!row.IsNull("Kernel")) Kernel = (string)row["Kernel"];
                        string Values = "";
                        if (!row.IsNull("Values")) Values = (string)row["Values"];
                        m_MappingItems[i] = new TemplateMappingItem(RunName, Kernel, Values);
                        i++;
                    }
                }
                return m_MappingItems;
            }
        }

        public static string FindMappingValue(string _strKernel, int level)
        {
            string strValues = "";
            string strValue = "";

            // Takes the first item whose Kernel matches ignoring case; when none matches,
            // strValues stays empty and the method returns empty.
            foreach (TemplateMappingItem item in MappingItems)
            {
                if (string.Compare(item.Kernel, _strKernel, StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    strValues = item.Values;
                    break;
                }
            }

            // Splitting on <Key> leaves the text before the first key at index 0, so level 0 maps
            // to index 1. For "<Mapping><Key>A</Key><Key>B</Key></Mapping>" the cleaned array is
            // "", "A", "B": level 0 gives A, level 1 gives B, level 2 gives empty.
            string[] strArr = strValues.Split(new string[] { "<Key>" }, StringSplitOptions.None);

            for (int j = 0; j < strArr.Length; j++)
            {
                strArr[j] = strArr[j].Replace("<Mapping>", "");
                strArr[j] = strArr[j].Replace("</Mapping>", "");
                strArr[j] = strArr[j].Replace("<Key>", "");
                strArr[j] = strArr[j].Replace("</Key>", "");
                strArr[j] = strArr[j].Replace("\n", "");
                strArr[j] = strArr[j].Replace("\r", "");
                strArr[j] = strArr[j].Replace("\a", "");
            }

            if (level + 1 < strArr.Length)
            {
                strValue = strArr[level + 1];
            }

            return strValue;
        }


        /// <summary>
        /// Exact, case-sensitive RunName comparison, unlike the case-insensitive kernel lookup
        /// above.
        /// </summary>
        public static bool isMappingField(string mappRunName)
        {
            foreach (TemplateMappingItem item in MappingItems)
            {
                if (mappRunName == item.RunName)
                {
                    return true;
                }
            }
            return false;
        }

    }
}
