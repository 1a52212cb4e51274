namespace Autodesk.AdvanceSteel.AstBomReport
{
	/// <summary>
	/// Defines a formula which combines multiple objects.
	/// </summary>
	internal class BomFormula
	{
		#region pubic fields
		/// <summary>
		/// The property value ( data field ).
		/// </summary>
		public string DataField;

		/// <summary>
		/// The formula.
		/// </summary>
		public string Expression;
		#endregion

		#region Constructors
		/// <summary>
		/// Initializes a new instance of <see cref="BomFormula"/>
		/// </summary>
		public BomFormula()
		{
		}
		#endregion
	}
}
