// Stand-in for the host's set of units of a document (DotNetRoots.Units.UnitsSet).
using System;
using System.Collections.Generic;

namespace Autodesk.AdvanceSteel.DotNetRoots.Units
{
    public class UnitsSet
    {
        private readonly Dictionary<Unit.eUnitType, Unit> m_Units = new Dictionary<Unit.eUnitType, Unit>();

        /// <summary>
        /// One unit per type, kept for the life of the set: SetUnit changes it in place.
        /// </summary>
        public UnitsSet()
        {
            foreach (Unit.eUnitType unitType in Enum.GetValues(typeof(Unit.eUnitType)))
                m_Units[unitType] = new Unit(this, 0, 0, 0);
            // The distance unit of the host's user interface: millimetres, 3 decimals.
            UnitOfDistanceGUI = new Unit(this, 3, 3, 3);
        }

        public bool UseRegionalSettings { get; set; }

        /// <summary>
        /// Kept for the caller; the stand-in formats the same way either way.
        /// </summary>
        public bool DoNumberFormatWorkaround { get; set; }

        public void SetUnit(Unit.eUnitType unitType, int type, int repr, int prec)
        {
            m_Units[unitType].setKeys(type, repr, prec);
        }

        public Unit UnitOfDistance
        {
            get { return m_Units[Unit.eUnitType.kDistance]; }
        }

        public Unit UnitOfWeight
        {
            get { return m_Units[Unit.eUnitType.kWeight]; }
        }

        public Unit UnitOfArea
        {
            get { return m_Units[Unit.eUnitType.kArea]; }
        }

        public Unit UnitOfAngle
        {
            get { return m_Units[Unit.eUnitType.kAngle]; }
        }

        public Unit UnitOfDensity
        {
            get { return m_Units[Unit.eUnitType.kDensity]; }
        }

        public Unit UnitOfWeightPerDistance
        {
            get { return m_Units[Unit.eUnitType.kWeightPerDistance]; }
        }

        public Unit UnitOfAreaPerDistance
        {
            get { return m_Units[Unit.eUnitType.kAreaPerDistance]; }
        }

        public Unit UnitOfDistanceGUI { get; }
    }
}
