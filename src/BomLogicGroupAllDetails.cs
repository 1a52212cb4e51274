/*
 * Subclass of BomLogicGroup adding only a constructor that passes the group type through.
 */
namespace Autodesk.AdvanceSteel.AstBomReport
{
    public class BomLogicGroupAllDetails : BomLogicGroup
    {

	public BomLogicGroupAllDetails(LogicGroupType nType)
	: base(nType) { }

    };

}
