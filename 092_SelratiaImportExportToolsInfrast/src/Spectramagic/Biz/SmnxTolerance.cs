/*
 * Gathers tolerance settings: banks of tolerance items and parameters, check flags and titles,
 * header and footer rectangles, grid intervals, preset paths, signal color strings and colors, and
 * statistics flags. Grouped sub-objects and lists are created when the object is built. The class
 * has no logic, and every value stays as it was set. The lists and the get-only or readonly
 * sub-objects can never be swapped out; the public mutable fields can be.
 */
namespace Selratia.ImportExportTools.Infrastructure.Spectramagic.Biz
{
    public class SmnxTolerance
    {
        /// <summary>
        /// toleranceItemBank数量
        /// </summary>
        public int ToleranceItemBankCount { get; set; }

        /// <summary>
        /// The list is get-only and starts empty, and ToleranceItemBankCount is set separately with
        /// no check that the two agree.
        /// </summary>
        public IList<SmnxToleranceItemBank> ToleranceItemBanks { get; } = new List<SmnxToleranceItemBank>();

        /// <summary>
        /// toleranceParameterBank 数量
        /// </summary>
        public int ToleranceParameterBankCount { get; set; }

        /// <summary>
        /// The same rule applies here: ToleranceParameterBankCount is not derived from this list.
        /// </summary>
        public IList<SmnxToleranceParameterBank> ToleranceParameterBanks { get; } =
            new List<SmnxToleranceParameterBank>();

        /// <summary>
        /// These int members are separate from the sub-objects of similar names further down, such
        /// as CodeCheckFlags and CodeTitles; setting one does not change the other.
        /// </summary>
        public int CodeCheckFlag { get; set; }
        public int CodeTitle { get; set; }
        public int CodeTitleDataTarget { get; set; }
        public int CodeTitleDataSample { get; set; }
        public int NumberCheck { get; set; }
        public int NumericTitle { get; set; }
        public int NumericTitleDataTarget { get; set; }
        public int NumericTitleDataSample { get; set; }
        public int VisualCheckFlag { get; set; }
        public float ToleranceValue { get; set; }
        /// <summary>
        /// Each rectangle is stored as four separate edges, and nothing checks that left is at most
        /// right or top at most bottom.
        /// </summary>
        public int RectHeaderLeft { get; set; }
        public int RectHeaderTop { get; set; }
        public int RectHeaderRight { get; set; }
        public int RectHeaderBottom { get; set; }
        public int RectFooterLeft { get; set; }
        public int RectFooterTop { get; set; }
        public int RectFooterRight { get; set; }
        public int RectFooterBottom { get; set; }
        public bool ViewDisplayHeaderFooterFlag { get; set; }
        public bool ViewDisplayPrintLayoutFlag { get; set; }
        public int ViewGridInterval { get; set; }
        public int PrintGridInterval { get; set; }
        public bool PresetDataModelShownIn { get; set; }
        /// <summary>
        /// Path and string members are nullable and start null.
        /// </summary>
        public string? PresetDataModelPath { get; set; }
        public bool PresetDataModelNumberShowIn { get; set; }
        public string? PresetDataModelNumberPath { get; set; }
        public bool PrintedSelectedItem { get; set; }
        public string? SignalColorIndexOkString { get; set; }
        public string? SignalColorIndexNgString { get; set; }
        public int SignalColorIndexOkStringColor { get; set; }
        public int SignalColorIndexOkBackGroundColor { get; set; }
        public int SignalColorIndexNgStringColor { get; set; }
        public int SignalColorIndexNgBackGroundColor { get; set; }
        public int TargetSelectionCountInCssMode { get; set; }
        public int MatchParam { get; set; }
        public float MaxValueComparison { get; set; }
        public string? ToSetGroupTraits { get; set; }
        /// <summary>
        /// Statistics flags are shorts kept as given, with no conversion to bool.
        /// </summary>
        public short StatisticsMaxFlag { get; set; }
        public short StatisticsMinFlag { get; set; }
        public short StatisticsMeanFlag { get; set; }
        public short StatisticsStdFlag { get; set; }
        public short StatRangeCheckFlag { get; set; }

        /// <summary>
        /// VisualCheck, CodeCheckFlags, SignalColorIndex and CmCs are public mutable fields, so
        /// they can be replaced or set to null. The get-only properties and the readonly
        /// PresetEntryWithHistory always keep the instance created here.
        /// </summary>
        public SmnxVisualCheckFlag VisualCheck = new();
        public SmnxCodeCheckFlag CodeCheckFlags = new();
        public SmnxCodeTitle CodeTitles { get; } = new();
        public SmnxCodeTitleDataTarget CodeTitleDataTargets { get; } = new();
        public SmnxCodeTitleDataSample CodeTitleDataSamples { get; } = new();
        public SmnxNumberCheck NumberChecks { get; } = new();
        public SmnxNumericTitle NumericTitles { get; } = new();
        public SmnxNumericTitleDataTarget NumericTitleDataTargets { get; } = new();
        public SmnxNumericTitleDataSample NumericTitleDataSamples { get; } = new();
        public readonly SmnxPresetEntryWithHistory PresetEntryWithHistory = new();

        public SmnxSignalColorIndex SignalColorIndex = new();
        public SmnxCmCs CmCs = new();

        /// <summary>
        /// AllStateCount is a plain value that nothing here computes from the other members.
        /// </summary>
        public int AllStateCount { get; set; }
    }
}
