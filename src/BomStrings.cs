/*
 * Gives names to the prompt numbers of the plug-in's dialog texts. A member's value is the number
 * that is looked up, so changing a value changes which text appears.
 */
namespace BomStrings_NS
{
    /// <summary>
    /// Prompt numbers of the plug-in's GUI texts, read with AstCrtlDb.readGUI_PRP.
    /// </summary>
    public enum BomStrings
    {
        kButtonOk = 27005,
        kButtonCancel = 27006,
        /// <summary>
        /// The members from here on use consecutive numbers, 27200 to 27217. The two button entries
        /// sit apart at 27005 and 27006.
        /// </summary>
        kCurAppName = 27200,
        kCurAsk = 27201,
        kCurCreateNew = 27202,
        kCurCreationDateTag = 27203,
        kCurDelExtract = 27204,
        kCurExtractTag = 27205,
        kCurLabelSelection = 27206,
        kCurModelTag = 27207,
        kCurRadioAdvance = 27208,
        kCurRadioProject = 27209,
        kCurRadioUser = 27210,
        kCurSkip = 27211,
        kErrorOpeningXML = 27212,
        kImportTemplatesActGrp = 27213,
        kImportTemplatesImportGrp = 27214,
        kImportTemplatesRadOver = 27215,
        kImportTemplatesTitle = 27216,
        kSelectModelExtractTitle = 27217
    }
}
