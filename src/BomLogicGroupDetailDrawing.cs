/*
 * Header writers for groups built around one detail drawing, exposed through the DetailDrawing
 * property. The base class writes the drawing's file, revision, approval and status fields; the
 * subclasses either replace that with MTOC alone, put MGroup before it, or append MName and MGroup
 * taken from the drawing type name. writeGroupAttributes reads the drawing in every variant except
 * the per-object one, so the property must be set before it runs.
 */
using System.Xml;


namespace Autodesk.AdvanceSteel.AstBomReport
{
    public class BomLogicGroupDetailDrawing : BomLogicGroup
    {
    protected BomDetailDrawing m_myItem;

	public BomLogicGroupDetailDrawing(LogicGroupType nType)
	: base(nType) { }

	public BomDetailDrawing DetailDrawing
	{
	        get
	        {
		   return m_myItem;
	        }
	
	        set
	        {
		   m_myItem = value;
	        }        
	}

    public override void writeGroupAttributes(  ref XmlTextWriter writer
                                              , ref LogicSummaryInfo ParentInfo)
    {
        writer.WriteElementString("DDrawingName", this.m_myItem.FileName);
        writer.WriteElementString("DDrawingIssueDate", this.m_myItem.IssueDate);
        writer.WriteElementString("DDrawingType", this.m_myItem.DrawingTypeName);
        writer.WriteElementString("DRevisionMark", this.m_myItem.RevisionMark);
        writer.WriteElementString("DRevisionDate", this.m_myItem.RevisionDate);
        writer.WriteElementString("DDrawingPath", this.m_myItem.FileLocation);
        writer.WriteElementString("DDrawingNumber", this.m_myItem.DrawingNumber);
        writer.WriteElementString("DPrototypeName", this.m_myItem.PrototypeName);
	// These two fields are always written empty.
	writer.WriteElementString("DDrawingMPs", "");
	writer.WriteElementString("DDrawingSPs", "");
	writer.WriteElementString("DDrawingDate", this.m_myItem.FileDate);
        writer.WriteElementString("DDrawingUpdateStatus", this.m_myItem.UpdateStatus);
        // MTOC is the group's class name, not a drawing field.
        writer.WriteElementString("MTOC", m_strClassName);

        writer.WriteElementString("DRevisionAuthor", this.m_myItem.RevisionAuthor);
        writer.WriteElementString("DRevisionDescription", this.m_myItem.RevisionDescription);
        writer.WriteElementString("DDrawingApprovalStatus", this.m_myItem.ApprovalStatus);
        writer.WriteElementString("DDrawingApprovalComment", this.m_myItem.ApprovalComment);
    }

    };


    public class BomLogicGroupDetailDrawingsForObject : BomLogicGroupDetailDrawing
    {

	public BomLogicGroupDetailDrawingsForObject(LogicGroupType nType)
	: base(nType) { }

    /// <summary>
    /// Replaces the whole drawing header with MTOC alone, so this variant does not read the
    /// drawing.
    /// </summary>
    public override void writeGroupAttributes(  ref XmlTextWriter writer
                                              , ref LogicSummaryInfo ParentInfo)
    {
        writer.WriteElementString("MTOC", m_strClassName);
    }

    };

public class BomLogicGroupDetailDrawingWithMGroup : BomLogicGroupDetailDrawing
{

	public BomLogicGroupDetailDrawingWithMGroup(LogicGroupType nType)
	: base(nType) { }

    public override void writeGroupAttributes(  ref XmlTextWriter writer
                                              , ref LogicSummaryInfo ParentInfo)
    {
        // MGroup, the drawing file name, is written ahead of the base fields, so it comes first in
        // the output.
        writer.WriteElementString("MGroup", this.m_myItem.FileName);
        base.writeGroupAttributes(ref writer, ref ParentInfo);
    }

    };

    public class BomLogicGroupDetailDrawingWithSections : BomLogicGroupDetailDrawing
    {
        public int CurrentDetailObjIndex;

        public BomLogicGroupDetailDrawingWithSections(LogicGroupType nType)
            : base(nType) 
        { 
            this.CurrentDetailObjIndex = 0;
        }

        public override void writeGroupAttributes(  ref XmlTextWriter writer
                                                  , ref LogicSummaryInfo ParentInfo)
        {
            // Runs the base fields first, so MName and MGroup, both the drawing type name, come
            // last.
            base.writeGroupAttributes(ref writer, ref ParentInfo);
            writer.WriteElementString("MName", m_myItem.DrawingTypeName);
        	writer.WriteElementString("MGroup",this.m_myItem.DrawingTypeName);

        
        }
    
    };

}
