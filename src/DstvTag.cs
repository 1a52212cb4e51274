/*
 * Holds one DStV tag definition read from a DataRow by column name: key, run name, type, editable
 * flag, length, decimal count and value. All properties are read-only except Value, and a second
 * constructor copies an existing tag.
 */
using System.Data;

namespace Autodesk.AdvanceSteel.AstBomReport
{
    public class DstvTag
    {
        private int m_nKey;
        private string? m_strRunName;
        private string? m_strType;
        private int m_nEditable;
        private int m_nLength;
        private int m_nDecimal;
        private string? m_strValue;

        public DstvTag(DataRow row)
        {
            // A DBNull or non-numeric Key becomes 0 after ToString and TryParse.
            int.TryParse(row["Key"].ToString(), out m_nKey);

            m_strRunName = "";
            if (!row.IsNull("RunName"))
                m_strRunName = (string)row["RunName"];

            m_strType = "";
            if (!row.IsNull("Type"))
                m_strType = (string)row["Type"];

            if (!row.IsNull("Editable"))
                m_nEditable = (int)row["Editable"];

            if (!row.IsNull("Length"))
                int.TryParse(row["Length"].ToString(), out m_nLength);

            if (!row.IsNull("Decimal"))
                int.TryParse(row["Decimal"].ToString(), out m_nDecimal);

            m_strValue = "";
            if (!row.IsNull("Value"))
                m_strValue = (string)row["Value"];
        }


        public DstvTag(DstvTag source)
        {
            m_nKey = source.Key;
            m_strRunName = source.RunName;
            m_strType = source.Type;
            m_nEditable = source.Editable;
            m_nLength = source.Length;
            m_nDecimal = source.Decimal;
            m_strValue = source.Value;
        }

        public int Key
        {
            get { return m_nKey; }
        }
        public string RunName
        {
            get { return m_strRunName; }
        }
        public string Type
        {
            get { return m_strType; }
        }
        public int Editable
        {
            get { return m_nEditable; }
        }
        public bool isEditable
        {
            // Any nonzero Editable value counts as editable.
            get { return m_nEditable != 0; }
        }
        public int Length
        {
            get { return m_nLength; }
        }
        public int Decimal
        {
            get { return m_nDecimal; }
        }
        public string Value
        {
            get { return m_strValue; }
            set { m_strValue = value; }
        }
    }
}
