/*
 * Holds the unit settings of a BOM report, moves them between a report template's XML and a
 * UnitsSet, and works out which unit a data field or formula carries. ReadUnits first puts
 * hard-coded defaults into a new UnitsSet and then lets setUnits override each kind from a
 * matching template element. writeUnits does the reverse: it creates missing elements and
 * overwrites their type, repre and prec attributes through AddUnitNode and putUnit. getUnitOfType
 * hands back the stored Unit for a kind. The static evaluateExpressionUnit and GetTokenUnit
 * resolve units from fixed name lists or from the token table that BomDbAccess returns, and they
 * keep no state.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Xml;
using Autodesk.AdvanceSteel.DotNetRoots.Units;
using Autodesk.AdvanceSteel.AstBomReport;

namespace Autodesk.AdvanceSteel.AstBomReport
{
	/// <summary>
	/// Managing units in report
	/// </summary>
	public class BomUnits
	{
		#region Constants
		/// <summary>
		/// Attribute names of a unit element; setUnits reads them, and AddUnitNode and putUnit
		/// write them, so every unit element this class touches uses the same three keys.
		/// </summary>
		private const string TypeAttributeName = "type";
		private const string RepreAttributeName = "repre";
		private const string PrecAttributeName = "prec";
		private const string UnitLengthXPath = "//UnitLength";
		private const string UnitWeightXPath = "//UnitWeight";
		private const string UnitWeightPerDistanceXPath = "//UnitWeightPerDistance";
		private const string UnitAreaPerDistanceXPath = "//UnitAreaPerDistance";
		private const string UnitAngleXPath = "//UnitAngle";
		private const string UnitAreaXPath = "//UnitArea";
		private const string UnitDensityPath = "//UnitDensity";
		#endregion Constants

		#region Properties
		/// <summary>
		/// Trim extra 0 from the end of number
		/// </summary>
		public bool TrimLastZeros
		{
			get;
			private set;
		}

		/// <summary>
		/// The set of Units that are used for this document
		/// </summary>
		public UnitsSet UnitsManager { get; private set; }

		#endregion Properties

		#region Constructor

		/// <summary>
		/// Represents the manager which takes care of all units and formats in this bom
		/// </summary>
		public BomUnits()
		{
			// Any nonzero value of the BOM suppress-last-zeros setting turns trimming on; the
			// UnitsSet created here is replaced as a whole when ReadUnits runs.
			TrimLastZeros = BomDbAccess.C0_BOMSuppressLastZeros != 0;
			UnitsManager = new UnitsSet();
		}
		#endregion Constructor

		#region public static
		/// <summary>
		/// Evaluate an expression which constains many tokens
		/// </summary>
		/// <param name="strFormula"></param>
		/// <returns></returns>
		public static Unit.eUnitType evaluateExpressionUnit(string strFormula)
		{
			Unit.eUnitType unitType = Unit.eUnitType.kNone;
			// Splitting on operators and parentheses leaves operand names and literals; for
			// example "(IUnitWeight*2)+Length" yields "IUnitWeight", "2" and "Length", and a name
			// containing a hyphen is cut in two.
			string[] tokens = strFormula.Split(new char[] { ')', '+', '-', '/', '*','(' }, StringSplitOptions.RemoveEmptyEntries);
			
			int nCount = 0;
			foreach (string token in tokens)
			{
				string trimmedToken = token.Trim();
				// Single-character pieces such as a lone digit are skipped without a lookup, but
				// longer literals like "12" still go to GetTokenUnit.
				if (trimmedToken.Length < 2)
					continue;
				Unit.eUnitType localUnitType = GetTokenUnit(trimmedToken);
				if(localUnitType != Unit.eUnitType.kNone)
					nCount++;

				// nCount becomes 1 at the first piece with a known unit, so the result is that
				// piece's unit and the loop stops; in the example above IUnitWeight gives kWeight
				// and Length is never looked up. If no piece has a unit, the result stays kNone.
				if (nCount == 1)
				{
					// base the expot value on the first realy number
					unitType = localUnitType;
					break;
				}
			}
			return unitType;
		}

        /// <summary>
        /// Names found in these lists are answered without reading the token table, and their unit
        /// wins even if the table lists the name with another one.
        /// </summary>
        static List<string> weightTokensObsolete = new List<string>() { "ITotalExactWeight", "IUnitWeight", "IUnitExactWeight", "IMUnitWeight"};
        static List<string> areaTokensObsolete = new List<string>() { "IUnitPaint"};
        static List<string> distanceTokensObsolete = new List<string>() { "IThickness", "ContourLength"};

        /// <summary>
        /// Return the unit type for a specifc token
        /// </summary>
        /// <param name="tokenDataField"></param>
        /// <returns></returns>
        public static Unit.eUnitType GetTokenUnit(string tokenDataField)
		{
			Unit.eUnitType unitType = Unit.eUnitType.kNone;
            if (weightTokensObsolete.Contains(tokenDataField))
                return Unit.eUnitType.kWeight;
            else if (areaTokensObsolete.Contains(tokenDataField))
                return Unit.eUnitType.kArea;
            else if (distanceTokensObsolete.Contains(tokenDataField))
                return Unit.eUnitType.kDistance;

            DataTable dTable = BomDbAccess.GetAllTokens();
			// Single quotes are doubled so that a name containing a quote stays inside the string
			// literal of the DataTable.Select filter.
			string escapedToken = tokenDataField == null ? null : tokenDataField.Replace("'", "''");
			string where = "DataField ='" + escapedToken + "'";
			DataRow[] rows = dTable.Select(where);
			// When no row matches exactly, the lookup retries with the name prefixed by "../", so
			// a token stored as "../Name" is found from plain "Name".
			if (rows.Length == 0)
			{
				//try the version with ../
				where = "DataField LIKE '../" + escapedToken + "'";
				rows = dTable.Select(where);
			}
			{
			// edge cases
			foreach (DataRow row in rows)
			{
				// Rows without a unit type ID are skipped. An ID outside 1 to 8 leaves unitType at
				// kNone, so the loop goes on to the next matching row.
				if (row["UnitValueTypeID"] is DBNull)
					continue;
				switch ((int)row["UnitValueTypeID"])
				{
					case 1:
						unitType = Unit.eUnitType.kDistance;
						break;
					case 2:
						unitType = Unit.eUnitType.kAngle;
						break;
					case 3:
						unitType = Unit.eUnitType.kWeight;
						break;
					case 4:
						unitType = Unit.eUnitType.kArea;
						break;
					case 5:
						unitType = Unit.eUnitType.kVolume;
						break;
					case 6:
						unitType = Unit.eUnitType.kDensity;
						break;
					case 7:
						unitType = Unit.eUnitType.kWeightPerDistance;
						break;
					case 8:
						unitType = Unit.eUnitType.kAreaPerDistance;
						break;
				}
				// The first row that maps to a unit decides; for example, matching rows with IDs
				// null and then 3 give kWeight.
				if (unitType != Unit.eUnitType.kNone) // set a useful unit
					break;
			}
			}

			return unitType;
		}

		#endregion public static

		#region public instance methods
		/// <summary>
		/// Read the units from the bom template file
		/// </summary>
		/// <param name="ReportTypeNode"></param>
		public void ReadUnits(XmlNode ReportTypeNode)
		{

            const int def_Var = 3;

            const int def_uType = 1002;
            const int def_uVar = 1009;

			// A fresh UnitsSet drops anything set by an earlier call. The five SetUnit calls below
			// give distance, the two per-distance units, angle, area and density values that apply
			// on both paths.
			UnitsManager = new UnitsSet();

			UnitsManager.UseRegionalSettings = true;

            UnitsManager.SetUnit(Unit.eUnitType.kDistance, 3, 3, 3);

            UnitsManager.SetUnit(Unit.eUnitType.kWeightPerDistance, 4001, def_Var, 2);
			UnitsManager.SetUnit(Unit.eUnitType.kAreaPerDistance,   4100, def_Var, 2);

			UnitsManager.SetUnit(Unit.eUnitType.kAngle, 2006, 2006, 82);
			UnitsManager.SetUnit(Unit.eUnitType.kArea,  3005, 3003, 204);

			UnitsManager.SetUnit(Unit.eUnitType.kDensity, 7001, 7001, 552);

            // Without a template node, regional settings are turned off, weight gets precision 113
            // and length gets type 5, and the method returns before DoNumberFormatWorkaround is
            // set.
            if (ReportTypeNode == null)
            {
                UnitsManager.UseRegionalSettings = false;
                UnitsManager.SetUnit(Unit.eUnitType.kWeight, def_uType, def_uVar, 113);
                UnitsManager.SetUnit(Unit.eUnitType.kLength, 5, def_Var, 3);
                return;
            }

            // With a template, weight and length start from these values, and setUnits then
            // overrides them from the template's elements.
            UnitsManager.SetUnit(Unit.eUnitType.kWeight, def_uType, def_uVar, 111);
            UnitsManager.SetUnit(Unit.eUnitType.kLength, 3, def_Var, 3);

			// distances
			setUnits(ReportTypeNode, Unit.eUnitType.kDistance, "//UnitLength", 3, def_Var, 3);
			// weights
			setUnits(ReportTypeNode, Unit.eUnitType.kWeight, "//UnitWeight", def_uType, def_uVar, 111);

			setUnits(ReportTypeNode, Unit.eUnitType.kWeightPerDistance, "//UnitWeightPerDistance", 4001, def_Var, 2);
            setUnits(ReportTypeNode, Unit.eUnitType.kAreaPerDistance, "//UnitAreaPerDistance",    4100, def_Var, 2);

			setUnits(ReportTypeNode, Unit.eUnitType.kAngle, "//UnitAngle", 2006, 2006, 82);
            setUnits(ReportTypeNode, Unit.eUnitType.kArea, "//UnitArea",   3005, 3003, 204);

			// Length is read from the same UnitLength element as distance, so both take that
			// element's values, with each using its own defaults for missing attributes.
			setUnits(ReportTypeNode, Unit.eUnitType.kLength, "//UnitLength", 3, def_Var, 3);

			setUnits(ReportTypeNode, Unit.eUnitType.kDensity, "//UnitDensity", 7001, 7001, 552);

            UnitsManager.DoNumberFormatWorkaround = true;
		}
		#region Private methods

		/// <summary>
		/// Read one unit from the template node, using the defaults for missing or empty values
		/// </summary>
		/// <param name="ReportTypeNode"></param>
		/// <param name="unitType"></param>
		/// <param name="unitXMLPath"></param>
		/// <param name="typeDefault"></param>
		/// <param name="repreDefault"></param>
		/// <param name="precDefault"></param>
		private void setUnits(XmlNode ReportTypeNode, Unit.eUnitType unitType, string unitXMLPath, int typeDefault, int repreDefault, int precDefault)
		{
			XmlAttribute _attribute;
			int nType = 0;
			int nRepre = 0;
			int nPrec = 0;
			// The path starts with //, so this finds the first matching element anywhere in the
			// owner document, not only below ReportTypeNode.
			XmlNode unitNode = ReportTypeNode.SelectSingleNode(unitXMLPath);
			if (unitNode != null)
			{
				_attribute = BomUtils.FindAttributeByName(unitNode.Attributes, TypeAttributeName);
				// A missing attribute, text that is not an integer, or zero falls back to the
				// default; for example, type="abc" with typeDefault 1002 stores 1002.
				if (_attribute == null || !int.TryParse(_attribute.Value, out nType) || nType == 0)
					nType = typeDefault;

				_attribute = BomUtils.FindAttributeByName(unitNode.Attributes, RepreAttributeName);
				if (_attribute == null || !int.TryParse(_attribute.Value, out nRepre) || nRepre == 0)
					nRepre = repreDefault;

				_attribute = BomUtils.FindAttributeByName(unitNode.Attributes, PrecAttributeName);
				if (_attribute == null || !int.TryParse(_attribute.Value, out nPrec) || nPrec == 0)
					nPrec = precDefault;

				// Types in this group force repre 1010 and keep prec only within 120 to 127; for
				// example, type 1006 with prec 5 becomes repre 1010 and prec 120.
				if (nType == 1005 || nType == 1006 || nType == 1007 || nType == 1009)
				{
					nRepre = 1010;
					if (nPrec < 120 || nPrec > 127)
						nPrec = 120;
				}
				else if (nType == 1002 || nType == 1003 || nType == 1009 || nType == 1011)
				{
					nRepre = 1009;
					if (nPrec < 110 || nPrec > 116)
						nPrec = 110;
				}
			}
			else
			{
				// Without the element, all three values are the passed defaults, which repeat what
				// ReadUnits already set.
				nType = typeDefault;
				nRepre = repreDefault;
				nPrec = precDefault;
			}
			UnitsManager.SetUnit(unitType, nType, nRepre, nPrec);
		}

        /// <summary>
        /// Create a unit node which has attributes to denote type of unit used
        /// </summary>
        /// <param name="theParentNode"></param>
        /// <param name="nodeName"></param>
        /// <param name="nodeType"></param>
        /// <param name="nodeURI"></param>
        /// <param name="unitType"></param>
        /// <returns></returns>
        private XmlNode AddUnitNode(XmlNode theParentNode, string nodeName, string nodeType, string nodeURI, Unit unitType)
		{
			int type = 0; int repr = 0; int prec = 0;
			unitType.getKeys(out type, out repr, out prec);
            // The new element gets the unit's current keys as attributes, appended in the order
            // type, prec, repre, and it becomes the last child of theParentNode.
            XmlAttribute typeAttribute = theParentNode.OwnerDocument.CreateAttribute(TypeAttributeName);
			typeAttribute.Value = type.ToString();

			XmlAttribute reprAttribute = theParentNode.OwnerDocument.CreateAttribute(RepreAttributeName);
			reprAttribute.Value = repr.ToString();

			XmlAttribute precAttribute = theParentNode.OwnerDocument.CreateAttribute(PrecAttributeName);
			precAttribute.Value = prec.ToString();

			XmlNode unitNode = theParentNode.OwnerDocument.CreateNode(nodeType, nodeName, nodeURI);
			unitNode.Attributes.Append(typeAttribute);
			unitNode.Attributes.Append(precAttribute);
			unitNode.Attributes.Append(reprAttribute);
			theParentNode.AppendChild(unitNode);

			return unitNode;
		}

		/// <summary>
		/// Add the relevant units to the XML node.
		/// </summary>
		/// <param name="ReportTypeNode"></param>
		public void writeUnits(XmlNode ReportTypeNode)
		{
			// Each of the seven blocks looks up its element anywhere in the document, creates it
			// under ReportTypeNode if it is absent, and then writes the current keys. A newly
			// created element already has those keys, so putUnit writes the same values again.
			XmlNode unitNode = ReportTypeNode;
			// overall units
			unitNode = unitNode.SelectSingleNode("//UnitLength");
			if (unitNode == null)
				unitNode = AddUnitNode(ReportTypeNode, "UnitLength", "element", "", UnitsManager.UnitOfDistance);
			if (unitNode != null)
			{
				// Only the distance unit is written to UnitLength; the length unit has no element
				// of its own, and ReadUnits reads it back from this one.
				putUnit(unitNode, UnitsManager.UnitOfDistance);
			}

			unitNode = ReportTypeNode;
			unitNode = unitNode.SelectSingleNode("//UnitWeight");
			if (unitNode == null)
				unitNode = AddUnitNode(ReportTypeNode, "UnitWeight", "element", "", UnitsManager.UnitOfWeight);
			if (unitNode != null)
			{
				putUnit(unitNode, UnitsManager.UnitOfWeight);
			}

			// weight per distace
			unitNode = ReportTypeNode;
			unitNode = unitNode.SelectSingleNode("//UnitWeightPerDistance");
			if (unitNode == null)
				unitNode = AddUnitNode(ReportTypeNode, "UnitWeightPerDistance", "element", "", UnitsManager.UnitOfWeightPerDistance);
			if (unitNode != null)
			{
				putUnit(unitNode, UnitsManager.UnitOfWeightPerDistance);
			}

			// area per distance
			unitNode = ReportTypeNode;
			unitNode = unitNode.SelectSingleNode("//UnitAreaPerDistance");
			if (unitNode == null)
				unitNode = AddUnitNode(ReportTypeNode, "UnitAreaPerDistance", "element", "", UnitsManager.UnitOfAreaPerDistance);
			if (unitNode != null)
			{
				putUnit(unitNode, UnitsManager.UnitOfAreaPerDistance);
			}

			// angles
			unitNode = ReportTypeNode;
			unitNode = unitNode.SelectSingleNode("//UnitAngle");
			if (unitNode == null)
				unitNode = AddUnitNode(ReportTypeNode, "UnitAngle", "element", "", UnitsManager.UnitOfAngle);
			if (unitNode != null)
			{
				putUnit(unitNode, UnitsManager.UnitOfAngle);
			}

			// area unit
			unitNode = ReportTypeNode;
			unitNode = unitNode.SelectSingleNode("//UnitArea");
			if (unitNode == null)
				unitNode = AddUnitNode(ReportTypeNode, "UnitArea", "element", "", UnitsManager.UnitOfArea);
			if (unitNode != null)
			{
				putUnit(unitNode, UnitsManager.UnitOfArea);
			}

			// Density
			unitNode = ReportTypeNode;
			unitNode = unitNode.SelectSingleNode("//UnitDensity");
			if (unitNode == null)
				unitNode = AddUnitNode(ReportTypeNode, "UnitDensity", "element", "", UnitsManager.UnitOfDensity);
			if (unitNode != null)
			{
				putUnit(unitNode, UnitsManager.UnitOfDensity);
			}
		}

		/// <summary>
		/// Put properties of this type into the node
		/// </summary>
		/// <param name="unitNode"></param>
		/// <param name="astUnit"></param>
		private static void putUnit(XmlNode unitNode, Unit astUnit)
		{
			int type; int repr; int prec;
			astUnit.getKeys(out type, out repr, out prec);
			// Only attributes that already exist are updated, so an element lacking one of them
			// still lacks it afterwards.
			XmlAttribute _attribute = BomUtils.FindAttributeByName(unitNode.Attributes, TypeAttributeName);
			if (_attribute != null)
			{
				_attribute.InnerText = type.ToString();
			}
			_attribute = BomUtils.FindAttributeByName(unitNode.Attributes, RepreAttributeName);
			if (_attribute != null)
			{
				_attribute.InnerText = repr.ToString();
			}
			_attribute = BomUtils.FindAttributeByName(unitNode.Attributes, PrecAttributeName);
			if (_attribute != null)
			{
				_attribute.InnerText = prec.ToString();
			}
		}
		#endregion Private methods

		public Unit getUnitOfType(Unit.eUnitType nformatType)
		{
			// Types without a case, such as kLength, kVolume and kNone, return this freshly
			// constructed Unit instead of one from UnitsManager.
			Unit unit = new Unit();
			switch (nformatType)
			{
				case Unit.eUnitType.kAngle:
					unit = UnitsManager.UnitOfAngle;
					break;
				case Unit.eUnitType.kDistance:
					unit = UnitsManager.UnitOfDistance;
					break;
				case Unit.eUnitType.kArea:
					unit = UnitsManager.UnitOfArea;
					break;
				case Unit.eUnitType.kWeight:
					unit = UnitsManager.UnitOfWeight;
					break;
				case Unit.eUnitType.kDensity:
					unit = UnitsManager.UnitOfDensity;
					break;
				case Unit.eUnitType.kWeightPerDistance:
					unit = UnitsManager.UnitOfWeightPerDistance;
					break;
				case Unit.eUnitType.kAreaPerDistance:
					unit = UnitsManager.UnitOfAreaPerDistance;
					break;
				default:
					break;
			}
			return unit;
		}

		#endregion public methods
	}
}
