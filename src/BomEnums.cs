namespace Autodesk.AdvanceSteel.AstBomReport
{
    /// <summary>
    /// Object kinds of the report. The value is the bit in the visible-items mask (1 << value) and,
    /// below 28, the index into BomDbAccess.SteelObjectNames (object ID - 1).
    /// </summary>
    public enum eSteelObjects
    {
        kBeam = 0,
        kBentBeam = 1,
        kPlate = 2,
        kBoltPattern = 3,
        kBoltPatternOnSite = 4,
        kMappingBolt = 5,
        kConnectorPattern = 6,
        kArticle = 7,
        kBeamWithSawCuts = 8,
        kAnchorPattern = 9,
        kWall = 10,
        kSlab = 11,
        kFootingIsolated = 12,
        kExplodedBolt = 13,
        kConcreteBeam = 14,
        kCompoundBeam = 15,
        kBeamWithHoles = 16,
        kExplodedAnchor = 17,
        kMainPartObject = 18,
        kSinglePartObject = 19,
        kOverviewObject = 20,
        kGrating = 21,
        kIssuedDrawing = 22,
        kNotIssuedDrawings = 23,
        kAnchorPatternOnSite = 24,
        kConcreteBeamBent = 25,
        kTimberBeam = 26,
        // 27 is the folded elements name; the kinds below are not mask bits and have no name.
        kBolt = 28,
        kNut = 29,
        kWasher = 30,
        kAnchor = 31,
        kDetailDrawing = 32,
        kDetail = 33,
        kLast = 34
    }

    /// <summary>
    /// Indexes of the drawing type names in BomDbAccess.SteelObjectNames.
    /// </summary>
    public enum eBomSteelObjectNames
    {
        kMain_part = eSteelObjects.kMainPartObject,
        kSingle_part = eSteelObjects.kSinglePartObject,
        kOverview = eSteelObjects.kOverviewObject
    }

    /// <summary>
    /// Template store; a packed template reference is key * 16 + location.
    /// </summary>
    public enum eReportLocation
    {
        kAdvance = 0,
        kUser = 1,
        kProject = 2,
        kDatabase = 3
    }

    /// <summary>
    /// What ShowBom produces; any other value shows the report in the viewer.
    /// </summary>
    public enum eOperation
    {
        kWmf = 1,
        kRdf = 2,
        kExcel = 3,
        kHtml = 4,
        kTxt = 5
    }

    /// <summary>
    /// Template type, stored as the number in ReportType/Type of a template.
    /// </summary>
    public enum eTemplateType
    {
        kNormal = 0,
        kStructuredList = 1,
        kMainPartsList = 2,
        kPartsList = 3,
        kTypesList = 4,
        kGeneralList = 5,
        kGeneralPartsList = 6,
        kSummaryList = 7,
        kSummaryTypesList = 8,
        kPointToPointBoltList = 9,
        kCompoundBeamsList = 10,
        kDerivedDocumentsList = 11,
        kDerivedDocumentsSectionsList = 12,
        kDerivedDocumentsStructuredList = 13,
        kDerivedDocumentsObjectsList = 14,
        kDstv = 15
    }

    /// <summary>
    /// What the DSTV control shows: tree level - 3.
    /// </summary>
    public enum eDstvDisplayContent
    {
        kDstvTemplateSettings = 0,
        kDstvTemplateChildList = 1,
        kDstvTemplatePart = 2
    }

    /// <summary>
    /// DSTV tag groups of the host's tag table (its Part column is the value + 1).
    /// </summary>
    public enum eDstvPart
    {
        kHeader = 0,
        kH = 1,
        kZ = 2,
        kW = 3,
        kS = 4,
        kN = 5,
        kA = 6
    }

    /// <summary>
    /// Tag slots of a DSTV template, in stored Part order; the kDstvTag* names are the same slots
    /// under the names the writers use.
    /// </summary>
    public enum eDstvTemplatePart
    {
        kHeaderTemplate = 0,
        kStartTemplate = 1,
        kEndTemplate = 2,
        kZTemplate = 3,
        kWebHoleTemplate = 4,
        kWebNotchTemplate = 5,
        kFlangeHoleInnerTemplate = 6,
        kFlangeHoleOuterTemplate = 7,
        kFlangeNotchInnerTemplate = 8,
        kFlangeNotchOuterTemplate = 9,
        kBaseNameTemplate = 10,
        kModBoltTemplate = 11,
        kSliceMarkingTemplate = 12,
        kAnchorTemplate = 13,
        kAnchorMarkingTemplate = 14,
        kWeldTemplate = 15,
        kCutEdgeTemplate = 16,
        kLastPart = 17,

        kDstvTag_Header = kHeaderTemplate,
        kDstvTagH_Beam = kStartTemplate,
        kDstvTagH_Plate = kEndTemplate,
        kDstvTagZ_Header = kZTemplate,
        kDstvTagW_Beam = kWebHoleTemplate,
        kDstvTagW_Plate = kWebNotchTemplate,
        kDstvTagS_Bolt = kFlangeHoleInnerTemplate,
        kDstvTagS_BoltS = kFlangeHoleOuterTemplate,
        kDstvTagS_BoltE = kFlangeNotchInnerTemplate,
        kDstvTagS_Other = kFlangeNotchOuterTemplate,
        kDstvTagN_Beam = kBaseNameTemplate,
        kDstvTagA_Beam = kModBoltTemplate,
        kDstvTagA_Plate = kSliceMarkingTemplate,
        kDstvTagA_Bolt = kAnchorTemplate,
        kDstvTagA_BoltS = kAnchorMarkingTemplate,
        kDstvTagA_BoltE = kWeldTemplate,
        kDstvTagA_Other = kCutEdgeTemplate
    }

    /// <summary>
    /// Token selections of BomDbAccess.GetTokens; kToken and kHeaderToken are the text ones.
    /// </summary>
    public enum eTokenType
    {
        kTxtDetail = 0,
        kTxtHeader = 1,
        kDstVDetail = 2,
        kDstVHeader = 3,
        kPicture = 4,
        kToken = kTxtDetail,
        kHeaderToken = kTxtHeader
    }

    /// <summary>
    /// The drawingType number of a drawing or detail in the extract; kUnknown when it is absent.
    /// </summary>
    public enum eDrawingType
    {
        kUnknown = 0,
        kMainPart = 1,
        kSinglepart = 2,
        kOverview = 3
    }

    /// <summary>
    /// The SawCutInfo number of a beam in the extract.
    /// </summary>
    public enum eBeamSawCut
    {
        kInvalid = 0,
        kValid = 1
    }

    /// <summary>
    /// The setBoltsType number of a bolt set in the extract.
    /// </summary>
    public enum eBoltType
    {
        kBolt = 0,
        kTieBolt = 1
    }

    public enum eModelExtractOptions
    {
        kUseFromDb,
        kUseDetailDwg,
        kUseExtractExample
    }

    public enum eSortType
    {
        kAlphaNumeric,
        kNumericOnly,
        kLexicographic
    }

    public enum eSortingDirection
    {
        kUp,
        kDown
    }

    public enum eARControlRole
    {
        kUnknown,
        kUserText,
        kStandardToken,
        kMapping,
        kFormula,
        kSummary,
        kCurrentPageNumber,
        kNumberOfPages,
        kPicture
    }

    public enum eBehaviour
    {
        kSkipImport,
        kCreateNew,
        kOverwriteOld
    }

    /// <summary>
    /// Column ordinals of the host's project tables.
    /// </summary>
    public static class BomTablesStruc
    {
        public enum ModelExtracts
        {
            kKey = 0,
            kName = 1,
            kApplication = 2
        }

        public enum ModelSelectionApplications
        {
            kKey = 0,
            kName = 1
        }
    }
}

namespace Autodesk.AdvanceSteel.Modelling
{
    /// <summary>
    /// Logic item kinds; one per BomLogicItem class.
    /// </summary>
    public enum LogicItemType
    {
        kUnknown,
        kArticle,
        kBeam,
        kBeamBent,
        kBeamCompound,
        kBoltShop,
        kBoltSite,
        kAnchorShop,
        kAnchorSite,
        kConnectorPattern,
        kPlate,
        kGrating,
        kDetailDrawing,
        kDetail,
        kConcreteBeam,
        kConcreteBeamBent,
        kTimberBeam,
        kWall,
        kSlab,
        kFootingIsolated
    }
}
