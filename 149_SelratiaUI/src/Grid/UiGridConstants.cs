/*
 * Collects strings that grid column setups use: paths to HTML cell, header and row templates, a
 * localized footer template for totals, builders for AngularJS-style cell filter expressions, and
 * the aggregation type values. The template paths are compile-time constants. The footer template
 * is rebuilt on every access, and the default number filter is built once when the class is first
 * used.
 */
using Selratia.Localization.Abstractions;

namespace Selratia.Ui.Grid
{
    public class UiGridConstants
    {
        /// <summary>
        /// Every template path shares the prefix
        /// ramphastos/File/Colibri.Ui/Colibri.Ui/Grid/template/ and differs only in the HTML file
        /// name.
        /// </summary>
        public const string ColorPreviewCellTemplatePath = "ramphastos/File/Colibri.Ui/Colibri.Ui/Grid/template/colorCell.html";
        public const string ColorPreviewSingleCellTemplatePath = "ramphastos/File/Colibri.Ui/Colibri.Ui/Grid/template/colorCellSingleColumn.html";
        public const string ColorPreviewCellInvertedRowColTemplatePath = "ramphastos/File/Colibri.Ui/Colibri.Ui/Grid/template/colorCellInvertedRowCol.html";
        public const string CheckBoxCellTemplatePath = "ramphastos/File/Colibri.Ui/Colibri.Ui/Grid/template/checkboxCell.html";
        public const string EditableCheckBoxCellTemplatePath = "ramphastos/File/Colibri.Ui/Colibri.Ui/Grid/template/editableCheckboxCell.html";
        public const string EditableCheckboxIngredientUiFixCellTemplatePath = "ramphastos/File/Colibri.Ui/Colibri.Ui/Grid/template/editableCheckboxIngredientUiFixCell.html";
        public const string RawCellTemplatePath = "ramphastos/File/Colibri.Ui/Colibri.Ui/Grid/template/rawCell.html";
        public const string RawCellWithTooltipTemplatePath = "ramphastos/File/Colibri.Ui/Colibri.Ui/Grid/template/rawCellWithTooltip.html";
        public const string QcCellTemplatePath = "ramphastos/File/Colibri.Ui/Colibri.Ui/Grid/template/qcCell.html";
        public const string RightClickRowTemplatePath = "ramphastos/File/Colibri.Ui/Colibri.Ui/Grid/template/rightClickRowTemplate.html";
        public const string DoubleClickRowTemplatePath = "ramphastos/File/Colibri.Ui/Colibri.Ui/Grid/template/doubleClickRowTemplate.html";
        /// <summary>
        /// This is a property rather than a constant because the TOTAL literal is read from
        /// LiteralsResx on each access, so the footer text follows whatever that lookup returns at
        /// that moment. The doubled quotes in the verbatim string produce ordinary double quotes
        /// around the class name.
        /// </summary>
        public static string TotalDisplayFooterCellTemplate => $@"<div class=""ui-grid-cell-contents"">{LiteralsResx.TOTAL}</div>";
        public const string ColorQualityPassedCellPath = "ramphastos/File/Colibri.Ui/Colibri.Ui/Grid/template/colorQualityPassedCell.html";
        public const string ColorQualityJobTypeCellPath = "ramphastos/File/Colibri.Ui/Colibri.Ui/Grid/template/colorQualityJobTypeCell.html";
        public const string JobBasePassedBorderlineFailedCellPath = "ramphastos/File/Colibri.Ui/Colibri.Ui/Grid/template/passedBorderFailedCell.html";
        public const string EditableNumberCellTemplatePath = "ramphastos/File/Colibri.Ui/Colibri.Ui/Grid/template/editableNumberCell.html";
        public const string EditableStringCellTemplatePath = "ramphastos/File/Colibri.Ui/Colibri.Ui/Grid/template/editableStringCell.html";
        public const string DropdownCellTemplatePath = "ramphastos/File/Colibri.Ui/Colibri.Ui/Grid/template/dropdownCell.html";
        public const string JobSequenceClassificationCellTemplatePath = "ramphastos/File/Colibri.Ui/Colibri.Ui/Grid/template/jobSequenceClassificationCell.html";
        public const string JobSequenceDeleteCellTemplatePath = "ramphastos/File/Colibri.Ui/Colibri.Ui/Grid/template/jobSequenceDeleteCell.html";
        public const string TrafficLightCellTemplatePath = "ramphastos/File/Colibri.Ui/Colibri.Ui/Grid/template/trafficLightCell.html";
        public const string EditButtonCellTemplatePath = "ramphastos/File/Colibri.Ui/Colibri.Ui/Grid/template/editButtonCell.html";
        public const string SelectButtonCellTemplatePath = "ramphastos/File/Colibri.Ui/Colibri.Ui/Grid/template/selectButtonCell.html";
        public const string UseDefaultButtonCellTemplatePath = "ramphastos/File/Colibri.Ui/Colibri.Ui/Grid/template/useDefaultButtonCell.html";
        public const string ReportPageSizeCellTemplatePath = "ramphastos/File/Colibri.Ui/Colibri.Ui/Grid/template/reportPageSizeCell.html";
        public const string ReportOrientationCellTemplatePath = "ramphastos/File/Colibri.Ui/Colibri.Ui/Grid/template/reportOrientationCell.html";
        public const string AddIngredientButtonCellTemplatePath = "ramphastos/File/Colibri.Ui/Colibri.Ui/Grid/template/addIngredientButtonCell.html";
        public const string RemoveButtonCellTemplatePath = "ramphastos/File/Colibri.Ui/Colibri.Ui/Grid/template/removeButtonCell.html";
        public const string RemoveWorstButtonCellHeaderCellTemplatePath = "ramphastos/File/Colibri.Ui/Colibri.Ui/Grid/template/removeWorstButtonCell.html";
        public const string RemoveWorstDisabledButtonCellHeaderCellTemplatePath = "ramphastos/File/Colibri.Ui/Colibri.Ui/Grid/template/removeWorstDisabledButtonCell.html";
        public const string OutlierCellTemplatePath = "ramphastos/File/Colibri.Ui/Colibri.Ui/Grid/template/outlierCell.html";
        public const string StartJobButtonCellTemplatePath = "ramphastos/File/Colibri.Ui/Colibri.Ui/Grid/template/startJobButtonCell.html";
        public const string EditConnectionCellTemplatePath = "ramphastos/File/Colibri.Ui/Colibri.Ui/Grid/template/editConnectionCell.html";
        public const string DeleteConnectionCellTemplatePath = "ramphastos/File/Colibri.Ui/Colibri.Ui/Grid/template/deleteConnectionCell.html";

        /// <summary>
        /// Builds a date filter by putting the format between single quotes, so yyyy-MM-dd yields
        /// date : 'yyyy-MM-dd'. The format is inserted as is, so it must not itself contain a
        /// single quote.
        /// </summary>
        public static string DateTimeCellFilter(string dateTimeFormat)
        {
            return $"date : '{dateTimeFormat}'";
        }

        /// <summary>
        /// Shorthand for the medium named date format, giving date : 'medium'.
        /// </summary>
        public static string DateTimeCellFilterMedium()
        {
            return DateTimeCellFilter("medium");
        }

        /// <summary>
        /// Builds a number filter with a fixed count of decimals; for example, 3 gives number: 3.
        /// </summary>
        public static string NumberFilter(int decimals)
        {
            return $"number: {decimals}";
        }
        /// <summary>
        /// Evaluated once, when the type is initialized, to number: 2, the two-decimal filter.
        /// </summary>
        public static string DefaultDecimalNumberUiGridCellFilterFormat = NumberFilter(2);

        /**
        * Apply to a serial of columns. This can used for SUM, AVERAGE. When applied to string values, the not automated part is handled by the 
        * aggregation snippet (In js file)
        **/
        public enum AggregationTypes
        {
            /// <summary>
            /// The values are distinct powers of two starting at 2, so any combination ORed
            /// together stays unambiguous. No member has the value 0 or 1, so
            /// default(AggregationTypes) matches none of them.
            /// </summary>
            Sum = 2,
            Count = 4,
            Avg = 8,
            Min = 16,
            Max = 32,
        }
    }
}
