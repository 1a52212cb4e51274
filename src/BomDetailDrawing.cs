/*
 * Builds a drawing record for a bill-of-materials report from one drawing XML element and writes
 * it back out as report XML. The XML constructor first copies the drawing's attributes, then turns
 * each DetailObject child into a BomDetailObject that takes the drawing's file name, number and
 * date, so those attributes must be read before the detail loop. Type codes at both drawing and
 * detail level feed the nrMainParts, nrSingleParts and nrOverviews counters. WriteXml emits a
 * Drawing element holding one Item per detail that belongs to this file, and the copy constructor
 * duplicates a record field by field.
 */
using System.Collections.Generic;
using System;
using System.Xml;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;

namespace Autodesk.AdvanceSteel.AstBomReport
{

    // Begin class BomDetailDrawing
    public class BomDetailDrawing : BomItem
    {
        public string DrawingNumber = "";
        public string FileName = "";
        public string FileLocation = "";
        /// <summary>
        /// Holds the numeric type code as text; the XML constructor rewrites it to the parsed
        /// integer, so a missing or non-numeric attribute ends up as "0".
        /// </summary>
        public string DrawingType = "";
        /// <summary>
        /// Display name looked up in BomDbAccess.SteelObjectNames for the three known types; it
        /// stays empty for any other code.
        /// </summary>
        public string DrawingTypeName = "";
        public string PrototypeName = "";
        public string RevisionMark = "";
        public string RevisionDate = "";
        public string RevisionDescription = "";
        public string RevisionAuthor = "";
        public string IssueDate = "";
        /// <summary>
        /// Filled from the DrawingDate attribute and copied into every detail's ChangedOn.
        /// </summary>
        public string FileDate = "";
        /// <summary>
        /// Taken from the first detail's Status; it stays empty when the drawing has no details.
        /// </summary>
        public string UpdateStatus = "";
        public string ApprovalStatus = "";
        public string ApprovalComment = "";
        public List<BomDetailObject> DetailObjects = new List<BomDetailObject>();
        public int CurrentDetailIndex;
        /// <summary>
        /// Counters start at zero and are bumped once for the drawing's own type and once more per
        /// detail of that type, so a main-part drawing with two main-part details gives nrMainParts
        /// 3.
        /// </summary>
        public int nrMainParts;
        public int nrSingleParts;
        public int nrOverviews;

        public BomDetailDrawing()
        {
            // Default construction only sets the object kind; every string starts empty and the
            // detail list is empty.
            m_nType = eSteelObjects.kDetailDrawing;
        }

        // Copy Constructor
        public BomDetailDrawing(BomDetailDrawing src) : base(src)
        {
            DrawingNumber = src.DrawingNumber;
            FileName = src.FileName;
            FileLocation = src.FileLocation;
            DrawingType = src.DrawingType;
            DrawingTypeName = src.DrawingTypeName;
            PrototypeName = src.PrototypeName;
            RevisionMark = src.RevisionMark;
            RevisionDate = src.RevisionDate;
            RevisionDescription = src.RevisionDescription;
            RevisionAuthor = src.RevisionAuthor;
            IssueDate = src.IssueDate;
            FileDate = src.FileDate;
            UpdateStatus = src.UpdateStatus;
            // The new list holds the same BomDetailObject references, so editing a detail through
            // the copy also changes it in the source, while adding or removing details does not.
            DetailObjects = new List<BomDetailObject>(src.DetailObjects);
            CurrentDetailIndex = src.CurrentDetailIndex;
            nrMainParts = src.nrMainParts;
            nrSingleParts = src.nrSingleParts;
            nrOverviews = src.nrOverviews;
            ApprovalStatus = src.ApprovalStatus;
            ApprovalComment = src.ApprovalComment;
        }

        // End Copy Constructor

        // Convert an XmlNode into a BomDetailDrawing object
        public BomDetailDrawing(XmlNode XmlSrc)
        {
            int i;
            XmlAttribute xmlAttribute;
            XmlNodeList xmlNodeList;
            XmlNodeList partNodeList;
            XmlNode xmlNode;
            BomDetailObject detailObject;

            m_nType = eSteelObjects.kDetailDrawing;

            xmlAttribute = BomUtils.FindAttributeByName(XmlSrc.Attributes, "id");
            if (xmlAttribute != null)
            {
                Id = xmlAttribute.InnerText;
                // The id also seeds UpdReqUsedIds, which WriteXml emits after the Drawing element.
                UpdReqUsedIds = xmlAttribute.InnerText;
            }
            xmlAttribute = BomUtils.FindAttributeByName(XmlSrc.Attributes, "fileName");
            if (xmlAttribute != null)
            {
                FileName = xmlAttribute.InnerText;
            }
            xmlAttribute = BomUtils.FindAttributeByName(XmlSrc.Attributes, "fileLocation");
            if (xmlAttribute != null)
            {
                FileLocation = xmlAttribute.InnerText;
            }
            xmlAttribute = BomUtils.FindAttributeByName(XmlSrc.Attributes, "drawingType");
            if (xmlAttribute != null)
            {
                DrawingType = xmlAttribute.InnerText;
            }
            // A missing or non-numeric drawingType counts as kUnknown.
            int.TryParse(DrawingType, out int nDrawingType);
            // Stores the parsed number back as text, e.g. " 2" becomes "2" and "abc" becomes "0".
            DrawingType = nDrawingType.ToString();
            // Codes outside the three listed cases leave DrawingTypeName empty and change no
            // counter.
            switch ((eDrawingType)nDrawingType)
            {
                case eDrawingType.kMainPart:
                    DrawingTypeName = BomDbAccess.SteelObjectNames[(int)eBomSteelObjectNames.kMain_part];
                    nrMainParts++;
                    break;
                case eDrawingType.kSinglepart:
                    DrawingTypeName = BomDbAccess.SteelObjectNames[(int)eBomSteelObjectNames.kSingle_part];
                    nrSingleParts++;
                    break;
                case eDrawingType.kOverview:
                    DrawingTypeName = BomDbAccess.SteelObjectNames[(int)eBomSteelObjectNames.kOverview];
                    nrOverviews++;
                    break;
            }
            xmlAttribute = BomUtils.FindAttributeByName(XmlSrc.Attributes, "drawingNumber");
            if (xmlAttribute != null)
            {
                DrawingNumber = xmlAttribute.InnerText;
            }
            xmlAttribute = BomUtils.FindAttributeByName(XmlSrc.Attributes, "prototypeName");
            if (xmlAttribute != null)
            {
                PrototypeName = xmlAttribute.InnerText;
            }
            xmlAttribute = BomUtils.FindAttributeByName(XmlSrc.Attributes, "RevisionMark");
            if (xmlAttribute != null)
            {
                RevisionMark = xmlAttribute.InnerText;
            }
            xmlAttribute = BomUtils.FindAttributeByName(XmlSrc.Attributes, "RevisionDate");
            if (xmlAttribute != null)
            {
                RevisionDate = xmlAttribute.InnerText;
            }
            xmlAttribute = BomUtils.FindAttributeByName(XmlSrc.Attributes, "RevisionDescription");
            if (xmlAttribute != null)
            {
                RevisionDescription = xmlAttribute.InnerText;
            }
            xmlAttribute = BomUtils.FindAttributeByName(XmlSrc.Attributes, "RevisionAuthor");
            if (xmlAttribute != null)
            {
                RevisionAuthor = xmlAttribute.InnerText;
            }
            xmlAttribute = BomUtils.FindAttributeByName(XmlSrc.Attributes, "IssueDate");
            if (xmlAttribute != null)
            {
                IssueDate = xmlAttribute.InnerText;
            }
            xmlAttribute = BomUtils.FindAttributeByName(XmlSrc.Attributes, "DrawingDate");
            if (xmlAttribute != null)
            {
                FileDate = xmlAttribute.InnerText;
            }
            xmlAttribute = BomUtils.FindAttributeByName(XmlSrc.Attributes, "ApprovalStatus");
            if (xmlAttribute != null)
            {
                ApprovalStatus = xmlAttribute.InnerText;
            }
            xmlAttribute = BomUtils.FindAttributeByName(XmlSrc.Attributes, "ApprovalComment");
            if (xmlAttribute != null)
            {
                ApprovalComment = xmlAttribute.InnerText;
            }

            // Details come only from direct DetailObject child elements; with none, the list stays
            // empty and UpdateStatus keeps its default.
            xmlNodeList = XmlSrc.SelectNodes("DetailObject");
            DetailObjects = new List<BomDetailObject>(xmlNodeList.Count);
            for (i = 0; i < xmlNodeList.Count; i++)
            {
                detailObject = new BomDetailObject();
                xmlAttribute = BomUtils.FindAttributeByName(xmlNodeList[i].Attributes, "id");
                if (xmlAttribute != null)
                {
                    detailObject.Id = xmlAttribute.InnerText;
                    detailObject.UpdReqUsedIds = xmlAttribute.InnerText;
                }

                xmlAttribute = BomUtils.FindAttributeByName(xmlNodeList[i].Attributes, "Title");
                if (xmlAttribute != null)
                {
                    detailObject.Title = xmlAttribute.InnerText;
                }
                xmlAttribute = BomUtils.FindAttributeByName(xmlNodeList[i].Attributes, "Status");
                if (xmlAttribute != null)
                {
                    detailObject.Status = xmlAttribute.InnerText;
                }
                // Every detail shares the drawing's date as ChangedOn, which is why DrawingDate is
                // read before this loop.
                detailObject.ChangedOn = FileDate;
                xmlAttribute = BomUtils.FindAttributeByName(xmlNodeList[i].Attributes, "DetailName");
                if (xmlAttribute != null)
                {
                    detailObject.DetailName = xmlAttribute.InnerText;
                }
                xmlAttribute = BomUtils.FindAttributeByName(xmlNodeList[i].Attributes, "drawingType");
                // ONLY AVALAILABLE FROM 10.0
                if (xmlAttribute != null)
                {
                    // Unlike the drawing-level code this uses int.Parse, so a non-numeric value
                    // throws a FormatException out of the constructor.
                    detailObject.DrawingType = (eDrawingType)int.Parse(xmlAttribute.InnerText);
                    switch (detailObject.DrawingType)
                    {
                        case eDrawingType.kMainPart:
                            detailObject.DrawingTypeName = BomDbAccess.SteelObjectNames[(int)eBomSteelObjectNames.kMain_part];
                            nrMainParts++;
                            break;
                        case eDrawingType.kSinglepart:
                            detailObject.DrawingTypeName = BomDbAccess.SteelObjectNames[(int)eBomSteelObjectNames.kSingle_part];
                            nrSingleParts++;
                            break;
                        case eDrawingType.kOverview:
                            detailObject.DrawingTypeName = BomDbAccess.SteelObjectNames[(int)eBomSteelObjectNames.kOverview];
                            nrOverviews++;
                            break;
                    }
                }

                xmlAttribute = BomUtils.FindAttributeByName(xmlNodeList[i].Attributes, "DrawingStyle");
                if (xmlAttribute != null)
                {
                    detailObject.DrawingStyle = xmlAttribute.InnerText;
                }
                xmlAttribute = BomUtils.FindAttributeByName(xmlNodeList[i].Attributes, "ProcessDescription");
                if (xmlAttribute != null)
                {
                    detailObject.ProcessName = xmlAttribute.InnerText;
                }
                xmlAttribute = BomUtils.FindAttributeByName(xmlNodeList[i].Attributes, "Scale");
                if (xmlAttribute != null)
                {
                    detailObject.DetailScale = xmlAttribute.InnerText;
                }
                // These links come from the drawing; WriteXml later writes only details whose
                // ParentDrawingName equals FileName.
                detailObject.ParentDrawingName = FileName;
                detailObject.DrawingName = FileName;
                detailObject.ParentDrawingNumber = DrawingNumber;
                // When the type is main part or still unknown, the text of the first Item under
                // the first MainParts element becomes the main-part number; an unknown type is
                // then inferred as main part and counted.
                partNodeList = xmlNodeList[i].SelectNodes("MainParts");
                if (partNodeList.Count > 0)
                {
                    if (detailObject.DrawingType == eDrawingType.kMainPart || detailObject.DrawingType == eDrawingType.kUnknown)
                    {
                        xmlNode = partNodeList[0].SelectSingleNode("Item");
                        if (xmlNode != null)
                        {
                            detailObject.ObjectMPNum = xmlNode.InnerText;
                        }

                        // ONLY AVALAILABLE UP TO 9.4 SP13
                        if (detailObject.DrawingType == eDrawingType.kUnknown)
                        {
                            detailObject.DrawingType = eDrawingType.kMainPart;
                            detailObject.DrawingTypeName = BomDbAccess.SteelObjectNames[(int)eBomSteelObjectNames.kMain_part];
                            nrMainParts++;
                        }
                    }
                }
                // A detail inferred as main part above is no longer unknown, so one with both
                // MainParts and SingleParts and no drawingType attribute ends up main part with no
                // single-part number.
                partNodeList = xmlNodeList[i].SelectNodes("SingleParts");
                if (partNodeList.Count > 0)
                {
                    if (detailObject.DrawingType == eDrawingType.kSinglepart || detailObject.DrawingType == eDrawingType.kUnknown)
                    {
                        xmlNode = partNodeList[0].SelectSingleNode("Item");
                        if (xmlNode != null)
                        {
                            detailObject.ObjectSPNum = xmlNode.InnerText;
                        }

                        // ONLY AVALAILABLE UP TO 9.4 SP13
                        if (detailObject.DrawingType == eDrawingType.kUnknown)
                        {
                            detailObject.DrawingType = eDrawingType.kSinglepart;
                            detailObject.DrawingTypeName = BomDbAccess.SteelObjectNames[(int)eBomSteelObjectNames.kSingle_part];
                            nrSingleParts++;
                        }
                    }
                }
                DetailObjects.Add(detailObject);
            }
            if (xmlNodeList.Count > 0)
            {
                // The drawing's update status mirrors its first detail only.
                UpdateStatus = DetailObjects[0].Status;
            }
            // Set to the file name, matching the DrawingName given to each detail.
            DrawingName = FileName;
        }

        // End of constructor
        // Write out a BomDetailDrawing into XML
        public void WriteXml(ref XmlTextWriter writer, ref LogicSummaryInfo ParentInfo)
        {
            LogicSummaryInfo info = new LogicSummaryInfo();

            // Element names and order below form the report layout; revision, issue and approval
            // values are written even when empty.
            writer.WriteStartElement("Drawing");
            writer.WriteElementString("DDrawingName", FileName);
            writer.WriteElementString("DDrawingPath", FileLocation);
            writer.WriteElementString("DDrawingType", DrawingTypeName);
            writer.WriteElementString("DRevisionMark", RevisionMark);
            writer.WriteElementString("DDrawingNumber", DrawingNumber);
            writer.WriteElementString("DPrototypeName", PrototypeName);
            writer.WriteElementString("DDrawingDate", FileDate);
            writer.WriteElementString("DRevisionDate", RevisionDate);
            writer.WriteElementString("DRevisionAuthor", RevisionAuthor);
            writer.WriteElementString("DRevisionDescription", RevisionDescription);
            writer.WriteElementString("DDrawingUpdateStatus", UpdateStatus);
            writer.WriteElementString("DDrawingIssueDate", IssueDate);
            writer.WriteElementString("DDrawingApprovalStatus", ApprovalStatus);
            writer.WriteElementString("DDrawingApprovalComment", ApprovalComment);

            // A fixed item with id and class 0 is always written before the detail items; its
            // element name is lowercase, unlike the per-detail Item elements.
            writer.WriteStartElement("item");
            writer.WriteElementString("id", "0");
            writer.WriteElementString("class", "0");
            writer.WriteEndElement();

            foreach (BomDetailObject DetailObject in DetailObjects)
            {
                // For a drawing built from XML and not changed since, every detail passes this
                // test, because the constructor set ParentDrawingName to this FileName.
                if (DetailObject.ParentDrawingName != FileName)
                    continue;

                writer.WriteStartElement("Item");
                writer.WriteElementString("DDetailTitle", DetailObject.Title);
                writer.WriteElementString("DDetailStatus", DetailObject.Status);
                writer.WriteElementString("DDetailChangedOn", DetailObject.ChangedOn);
                writer.WriteElementString("DDetailName", DetailObject.DetailName);
                // Types other than the three known ones write no DDetailType element at all.
                switch (DetailObject.DrawingType)
                {
                    case eDrawingType.kMainPart:
                        writer.WriteElementString("DDetailType", BomDbAccess.SteelObjectNames[(int)eBomSteelObjectNames.kMain_part]);
                        break;
                    case eDrawingType.kSinglepart:
                        writer.WriteElementString("DDetailType", BomDbAccess.SteelObjectNames[(int)eBomSteelObjectNames.kSingle_part]);
                        break;
                    case eDrawingType.kOverview:
                        writer.WriteElementString("DDetailType", BomDbAccess.SteelObjectNames[(int)eBomSteelObjectNames.kOverview]);
                        break;
                }
                writer.WriteElementString("DDetailStyle", DetailObject.DrawingStyle);
                writer.WriteElementString("DProcessName", DetailObject.ProcessName);
                // DDwgList carries the parent drawing's file name.
                writer.WriteElementString("DDwgList", DetailObject.ParentDrawingName);
                writer.WriteElementString("UpdReqUsedIds", DetailObject.UpdReqUsedIds);
                writer.WriteEndElement();
            }

            writer.WriteEndElement();
            // Written after the Drawing element closes, so it is a sibling of Drawing rather than
            // a child.
            writer.WriteElementString("UpdReqUsedIds", UpdReqUsedIds);
            ParentInfo.AddValuesFrom(info);
        }
        public bool IsIssuedDrawing()
        {
            // Any non-empty IssueDate text counts as issued; the value is not parsed as a date.
            return !string.IsNullOrEmpty(IssueDate);
        }

    } // End of class BomDetailDrawing

}
