using Autodesk.AdvanceSteel.Modelling;

namespace Autodesk.AdvanceSteel.AstBomReport
{
    public enum LogicGroupType
    {
        /// <summary>
        /// The numeric values matter: code elsewhere tests their ranges, so inserting a member in
        /// the middle shifts them.
        /// </summary>
        kTopGroup = 0, //!< Top group starting point
        kCategAll = 1, //!< All objects
        kCategAllBeams = 2, //!< All BeamElt
        kCategAllBentBeams = 3, //!< All BentElt
        kCategAllCompoundBeams = 4, //!< All CompoundElt
        kCategAllPlates = 5, //!< All PlateElt
        kCategAllFoldedElements = 6, //!< All FoldedElt
        kCategAllGratings = 7, //!< All GratingElt
        kCategAllConcreteBeams = 8, //!< All ConcreteBeamElt
        kCategAllConcreteBeamsBent = 9, //!< All ConcreteBeamBentElt
        kCategAllTimberBeams = 10, //!< All TimberBeamElt
        kCategAllWalls = 11, //!< All AecWallElement
        kCategAllSlabs = 12, //!< All AecSlabElement
        kCategAllFootingsIsolated = 13, //!< All IsolatedFootingsElement
        kCategAllBolts = 14, //!< All bolts
        kCategAllAnchors = 15, //!< All Anchors
        kCategAllArticles = 16, //!< All articles
        kCategAllConnectorPatterns = 17, //!< All IdePatternConnectorBase
        kAssembly = 18, //!< Assembly
        kMainPart = 19, //!< Mainpart
        // Note: if additional "WithSummary*" groups are needed, they must be grouped
        // together at the end of the enumeration because their number is used to
        // determine if the summarize information mode is activated or not
        kCategAllWithSummaryBeams = 20, //!< All BeamElt with summary information
        /// <summary>
        /// Members 20 to 38 form the summary range. A new summary group must be added inside this
        /// contiguous block.
        /// </summary>
        kCategAllWithSummaryBentBeams = 21, //!< All BentElt with summary information
        kCategAllWithSummaryCompoundBeams = 22,//!< All CompoundElt with summary information
        kCategAllWithSummaryPlates = 23,//!< All PlateElt with summary information
        kCategAllWithSummaryGratings = 24,//!< All GratingElt with summary information
        kCategAllWithSummaryConcreteBeams = 25,//!< All ConcreteBeamElt with summary information
        kCategAllWithSummaryConcreteBeamsBent = 26,//!< All ConcreteBeamBentElt with summary information
        kCategAllWithSummaryTimberBeams = 27,//!< All TimberBeamElt with summary information
        kCategAllWithSummaryWalls = 28,//!< All AecWallElement with summary information
        kCategAllWithSummarySlabs = 29,//!< All AecSlabElement with summary information
        kCategAllWithSummaryFootingsIsolated = 30,//!< All IsolatedFootingsElement with summary information
        kCategAllWithSummaryBolts = 31, //!< All bolts with summary information
        kCategAllWithSummaryAnchors = 32, //!< All Anchors with summary information
        kCategAllWithSummaryArticles = 33,//!< All articles with summary information
        kCategAllWithSummaryConnectors = 34,//!< All IdePatternConnectorBase with summary information
        kCategAllWithSummaryDstv = 35, //!< To all Dstv
        kCategAllWithSummaryDstvBeam = 36, //!< To all Dstv Beam
        kCategAllWithSummaryDstvPlate = 37, //!< To all Dstv Plate
        kCategAllWithSummaryDstvGrating = 38, //!< To all Dstv Grating
        // Other groups are not relative to model elements
        kCategCompoundBeam = 39, //!< Modelling source of a compound element 
        kCategDetailDrawing = 40, //!< Drawings (sections or grid)
        kCategDetailDrawingsForObject = 41, //!< Drawings that contain (i.e. hold a representation of) a given SteelBaseObject
        kCategDetailDrawingWithMGroup = 42, //!< Drawings that contain (i.e. hold a representation of) a given MGroup
        kCategDetailDrawingWithSections = 43, //!< Drawings that contain sections
        kCategAllDetails = 44, //!< Draftings detail (even in assembly sheets)

        kCategAllObjectsCustom = 45, //!< All objects as selected by the user

        kConnectedElements = 46, //!< This connected elements in the assembly
    };
}
