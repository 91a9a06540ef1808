/*
 * Supplies default report layout pages and the grid item collections placed on them. A page can be
 * requested without arguments or for a given job layout tab type. Each Init method builds the
 * items for one report variant and takes a list of allowed widget types. The variants are
 * single/multi colour and CMYK and spot, each with and without correction. Results are
 * ImprovedObservableCollection instances.
 */
using System.Collections.Generic;

using Selratia.Domain.Constants;
using Selratia.Domain.DataContext;
using Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate;
using Selratia.Framework.Collections;

namespace Selratia.Domain.Interfaces.Factory
{
    public interface IColorQualityReportTemplateLayoutPageFactory
    {
        /// <summary>
        /// Overload with no tab type.
        /// </summary>
        ColorQualityReportTemplateLayoutPage GetDefaultColorQualityReportTemplateLayoutPage();
        ColorQualityReportTemplateLayoutPage GetDefaultColorQualityReportTemplateLayoutPage(JobLayoutTabType jobLayoutTabType);
        /// <summary>
        /// Returns only the grid items for the given tab type, not a whole page.
        /// </summary>
        ImprovedObservableCollection<ReportTemplateGridsterItem> GetDefaultColorReportTemplateGridsterItems(JobLayoutTabType jobLayoutTabType);
        /// <summary>
        /// Single/multi colour variants come as overview and target item sets, each with and
        /// without correction.
        /// </summary>
        ImprovedObservableCollection<ReportTemplateGridsterItem> InitDefaultSingleMultiColorOverviewReportTemplateGridsterItems(List<WidgetType> allowedWidgetType);
        ImprovedObservableCollection<ReportTemplateGridsterItem> InitDefaultSingleMultiColorTargetReportTemplateGridsterItems(List<WidgetType> allowedWidgetType);
        ImprovedObservableCollection<ReportTemplateGridsterItem> InitDefaultSingleMultiColorWithCorrectionOverviewReportTemplateGridsterItems(List<WidgetType> allowedWidgetType);
        ImprovedObservableCollection<ReportTemplateGridsterItem> InitDefaultSingleMultiColorWithCorrectionTargetReportTemplateGridsterItems(List<WidgetType> allowedWidgetType);
        /// <summary>
        /// CMYK and spot variants add measurement and spot-colour item sets to the overview, again
        /// with and without correction.
        /// </summary>
        ImprovedObservableCollection<ReportTemplateGridsterItem> InitDefaultCmykAndSpotOverviewReportTemplateGridsterItems(List<WidgetType> allowedWidgetType);
        ImprovedObservableCollection<ReportTemplateGridsterItem> InitDefaultCmykAndSpotMeasurementReportTemplateGridsterItems(List<WidgetType> allowedWidgetType);
        ImprovedObservableCollection<ReportTemplateGridsterItem> InitDefaultCmykAndSpotSpotColorReportTemplateGridsterItems(List<WidgetType> allowedWidgetType);
        ImprovedObservableCollection<ReportTemplateGridsterItem> InitDefaultCmykAndSpotWithCorrectionOverviewReportTemplateGridsterItems(List<WidgetType> allowedWidgetType);
        ImprovedObservableCollection<ReportTemplateGridsterItem> InitDefaultCmykAndSpotWithCorrectionMeasurementReportTemplateGridsterItems(List<WidgetType> allowedWidgetType);
        ImprovedObservableCollection<ReportTemplateGridsterItem> InitDefaultCmykAndSpotWithCorrectionSpotColorReportTemplateGridsterItems(List<WidgetType> allowedWidgetType);
    }
}
