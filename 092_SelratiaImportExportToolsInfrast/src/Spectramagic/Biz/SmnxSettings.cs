/*
 * Plain property bag with no behaviour of its own. It holds judgment colors and strings, naming
 * counters, list, statistics and canvas options, print layout, color assessment colors, user
 * formulas and list items. Colors are held as int, and on/off options as short or byte rather than
 * bool. Because nothing converts or range-checks them, every value is returned exactly as it was
 * assigned.
 */
namespace Selratia.ImportExportTools.Infrastructure.Spectramagic.Biz
{
    public class SmnxSettings
    {
        /// <summary>
        /// TagBegin and TagEnd are ordinary strings that start null, and nothing in this class
        /// checks their contents.
        /// </summary>
        public string TagBegin { get; set; }
        /// <summary>
        /// Judgment colors are plain ints; the class does no packing, unpacking or range check on
        /// them.
        /// </summary>
        public int TotalJudgmentBackgroundColor { get; set; }
        public int TotalJudgmentTextColor { get; set; }
        public int TotalJudgmentFailBackgroundColor { get; set; }
        public int TotalJudgmentFailTextColor { get; set; }
        /// <summary>
        /// PassString, FailString and WarningString start null, since no initializer or constructor
        /// sets them.
        /// </summary>
        public string PassString { get; set; }
        public string FailString { get; set; }
        public int ItemJudgmentTextColor { get; set; }
        public int ItemJudgmentFailTextColor { get; set; }
        public int ItemJudgmentBackgroundColor { get; set; }
        public int ItemJudgmentFailBackgroundColor { get; set; }
        public int ItemJudgmentWarningTextColor { get; set; }
        public int ItemJudgmentWarningBackgroundColor { get; set; }
        public string WarningString { get; set; }
        public int TotalJudgmentWarningTextColor { get; set; }
        public int TotalJudgmentWarningBackgroundColor { get; set; }
        public int WarningLevel { get; set; }
        /// <summary>
        /// Index and the target and sample number counters are plain values that this class never
        /// increments or checks.
        /// </summary>
        public int Index { get; set; }
        /// <summary>
        /// Flags typed short keep any nonzero value as it is; none is reduced to one or turned into
        /// bool.
        /// </summary>
        public short WarningFlag { get; set; }
        public short TargetAutoNamingFlag { get; set; }
        public short SampleAutoNamingFlag { get; set; }
        public int TargetComboSelect { get; set; }
        public string TargetAutoNamingString { get; set; }
        public int TargetNumberCounter { get; set; }
        public int SampleComboSelect { get; set; }
        public string SampleAutoNamingString { get; set; }
        public int SampleNumberCounter { get; set; }
        public int TargetSelect { get; set; }
        public int TreeViewBackgroundColor { get; set; }
        public short ShowStaticsFlagInList { get; set; }
        public short StatisticsMaxFlagInList { get; set; }
        public short StatisticsMinFlagInList { get; set; }
        public short StatisticsMeanFlag { get; set; }
        public short StatisticsStdDevFlag { get; set; }
        public short StatisticsNoFail { get; set; }
        public short StatisticsPassRatio { get; set; }
        public short StatisticsRangeCheck { get; set; }
        public short ShowLinkedTargetFlag { get; set; }
        public short AutoAdjustColWidthFlag { get; set; }
        public int ListViewLiked { get; set; }
        public int ListViewStatics { get; set; }
        public int ListViewData { get; set; }
        public int CanvasView { get; set; }
        public int CanvasViewGrid { get; set; }
        public short GridFlag { get; set; }
        public short EditMode { get; set; }
        public int PrintViewBackground { get; set; }
        public int PrintViewGrid { get; set; }
        public short GridFlagOn { get; set; }
        public int StatusWindowBackground { get; set; }
        public int SkinSelectNumber { get; set; }
        public short HeaderFlag { get; set; }
        public int PrintImageSelectFlag { get; set; }
        public short FooterFlag { get; set; }
        /// <summary>
        /// Print margins are raw ints with no unit conversion, and nothing checks left against
        /// right or top against bottom.
        /// </summary>
        public int PrintMarginLeft { get; set; }
        public int PrintMarginRight { get; set; }
        public int PrintMarginTop { get; set; }
        public int PrintMarginBottom { get; set; }
        public short DirectionPortrait { get; set; }
        public string HeaderString { get; set; }
        public string FooterString { get; set; }
        /// <summary>
        /// ListItemCount is set independently and is not derived from ListItems, so nothing keeps
        /// the two in step.
        /// </summary>
        public int ListItemCount { get; set; }
        /// <summary>
        /// UserFormulas and ListItems are get-only and start empty; fill them with Add, since they
        /// cannot be replaced.
        /// </summary>
        public IList<SmnxUserFormula> UserFormulas { get; } = new List<SmnxUserFormula>();
        public IList<SmnxListItem> ListItems { get; } = new List<SmnxListItem>();
        public int ListZoomRatio { get; set; }
        /// <summary>
        /// The text and background color pairs from here on are independent ints; no member derives
        /// one color from another.
        /// </summary>
        public int LTextColorLight { get; set; }
        public int LBackgroundColorLight { get; set; }
        public int CTextColorSaturated { get; set; }
        public int CBackgroundColorSaturated { get; set; }
        public int LTextColorDark { get; set; }
        public int LBackgroundColorDark { get; set; }
        public int CTextColorSaturated1 { get; set; }
        public int CBackgroundColorLessSaturated { get; set; }
        public int HTextColorRedder { get; set; }
        public int HBackgroundColorRedder { get; set; }
        public int HTextColorYellow { get; set; }
        public int HBackgroundColorYellow { get; set; }
        public int HTextColorGreener { get; set; }
        public int HBackgroundColorGreener { get; set; }
        public int HTextColorBluer { get; set; }
        public int HBackgroundColorBluer { get; set; }
        public int ATextColorLessRed { get; set; }
        public int ABackgroundColorLessRed { get; set; }
        public int BTextColorLessYellow { get; set; }
        public int BBackgroundColorLessYellow { get; set; }
        public int ATextColorLessGreen { get; set; }
        public int ABackgroundColorLessGreen { get; set; }
        public int BTextColorLessBlue { get; set; }
        public int BBackgroundColorLessBlue { get; set; }
        /// <summary>
        /// The dummy members have no use inside this class; they only hold whatever values are
        /// assigned to them.
        /// </summary>
        public int DDummy1 { get; set; }
        public byte ColorAssessmentTextFlag { get; set; }
        public byte ByteDummy1 { get; set; }
        public byte ByteDummy2 { get; set; }
        public byte ByteDummy3 { get; set; }
        public int DDummy2 { get; set; }
        public int DDummy3 { get; set; }
        public string TagEnd { get; set; }
    }
}
