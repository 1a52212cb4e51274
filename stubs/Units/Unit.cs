// Stand-in for the host's unit of measure (DotNetRoots.Units.Unit).
using System;
using System.Globalization;

namespace Autodesk.AdvanceSteel.DotNetRoots.Units
{
    public class Unit
    {
        public enum eUnitType
        {
            kNone,
            kDistance,
            kAngle,
            kWeight,
            kArea,
            kVolume,
            kDensity,
            kWeightPerDistance,
            kAreaPerDistance,
            kLength
        }

        private readonly UnitsSet m_Owner;
        private int m_nType;
        private int m_nRepr;
        private int m_nPrec;

        public Unit()
        {
        }

        internal Unit(UnitsSet owner, int type, int repr, int prec)
        {
            m_Owner = owner;
            setKeys(type, repr, prec);
        }

        /// <summary>
        /// Kept for the caller; the stand-in formats the same way either way.
        /// </summary>
        public bool UseCosmeticDefaults { get; set; }

        /// <summary>
        /// Data units per displayed unit. The stand-in shows values in the units the data
        /// carries (mm, kg, ...), so it is 1 for every unit type.
        /// </summary>
        public double Factor
        {
            get { return 1.0; }
        }

        /// <summary>
        /// The number of decimals is the last digit of the precision key: 3 gives 3, 111 gives 1,
        /// 82 gives 2, 204 gives 4, 552 gives 2.
        /// </summary>
        internal int Decimals
        {
            get { return m_nPrec % 10; }
        }

        public void getKeys(out int type, out int repr, out int prec)
        {
            type = m_nType;
            repr = m_nRepr;
            prec = m_nPrec;
        }

        internal void setKeys(int type, int repr, int prec)
        {
            m_nType = type;
            m_nRepr = repr;
            m_nPrec = prec;
        }

        /// <summary>
        /// Formats the value with the unit's decimals, in the current culture when the set uses
        /// regional settings, else invariantly; trimLastZeros drops trailing zeros.
        /// </summary>
        public string GetDisplayString(double value, bool trimLastZeros, bool makeDistOutOrFormula = false, bool useTextAlternative = false)
        {
            CultureInfo culture = (m_Owner == null || m_Owner.UseRegionalSettings) ? CultureInfo.CurrentCulture : CultureInfo.InvariantCulture;
            int decimals = Decimals;
            double rounded = Math.Round(value / Factor, decimals, MidpointRounding.AwayFromZero);
            if (rounded == 0)
                rounded = 0; // no "-0"
            string text = rounded.ToString("F" + decimals, culture);
            if (trimLastZeros && decimals > 0)
            {
                string separator = culture.NumberFormat.NumberDecimalSeparator;
                text = text.TrimEnd('0');
                if (text.EndsWith(separator, StringComparison.Ordinal))
                    text = text.Substring(0, text.Length - separator.Length);
            }
            return text;
        }
    }
}
