/*
 * Builds the default layout page of a color quality report template, with a fixed grid of widget
 * placements chosen by the job layout tab type. A caller asks for the page, which names itself
 * after the tab type and fills its item list through GetDefaultColorReportTemplateGridsterItems.
 * That method takes a snapshot of the widgets the tab type authorizes and sends it to one per-tab
 * Init method. Each Init method walks a fixed list of widgets, skipping any not in the snapshot,
 * and places each kept one at hard-coded size and grid coordinates through
 * CreateReportTemplateGridsterItem. The logger is the only state the instance holds, and the
 * factory keeps no state between calls.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.Constants;
using Selratia.Domain.DataContext;
using Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Collections;

namespace Selratia.Biz.Factories.ColorQualityReportTemplateAggregate;

/// <summary>
/// This is a factory class to build the initial report template build page (incl. ReportTemplateGridsterItem's) of a "Color quality report".
/// </summary>
public class ColorQualityReportTemplateLayoutPageFactory:IColorQualityReportTemplateLayoutPageFactory {
    /// <summary>
    /// Used only to warn when a tab type authorizes no widgets; no other method writes to the log.
    /// </summary>
    private readonly IColibriLoggerSingleton log;

    /// <summary>
    /// The logger is stored as given, with no null check here, so a missing logger would fail only
    /// on the empty-widget branch of GetDefaultColorReportTemplateGridsterItems.
    /// </summary>
    public ColorQualityReportTemplateLayoutPageFactory(IColibriLoggerSingleton log) {
        this.log = log;
    }
        
    /// <summary>
    /// Uses SingleMultiColorJobOverview when no tab type is given, which produces the summary,
    /// strip comparison, traffic light and trend chart layout built by
    /// InitDefaultSingleMultiColorOverviewReportTemplateGridsterItems.
    /// </summary>
    public ColorQualityReportTemplateLayoutPage GetDefaultColorQualityReportTemplateLayoutPage() {
        return GetDefaultColorQualityReportTemplateLayoutPage(JobLayoutTabType.SingleMultiColorJobOverview);
    }

    /// <summary>
    /// Every page starts with the same page settings, 7.5 on both margins, a printed title and
    /// RANDOM sequence printing; only the name, the tab type oid and the gridster items depend on
    /// jobLayoutTabType. The tab type's Title is read first, so a null tab type fails here before
    /// any widget lookup. An unknown tab type ends in the ArgumentOutOfRangeException thrown by
    /// GetDefaultColorReportTemplateGridsterItems, so no page object is returned for it.
    /// </summary>
    public ColorQualityReportTemplateLayoutPage GetDefaultColorQualityReportTemplateLayoutPage(JobLayoutTabType jobLayoutTabType) {
        return new ColorQualityReportTemplateLayoutPage {
            Name = jobLayoutTabType.Title,
            JobLayoutTabTypeOid = jobLayoutTabType.Oid,
            MarginX = 7.5f,
            MarginY = 7.5f,
            PrintTitle = true,
            SequencePrintEnumeration = ReportTemplateSequencePrintEnumeration.RANDOM,
            ReportTemplateGridsterItems = GetDefaultColorReportTemplateGridsterItems(jobLayoutTabType)
        };
    }

    /// <summary>
    /// Returns a fresh collection on every call, so callers may change it without touching other
    /// pages. The result is never empty: either the per-tab layout, which may itself hold no items
    /// if none of its widgets are allowed, or a single blank item when the tab type authorizes
    /// nothing.
    /// </summary>
    public ImprovedObservableCollection<ReportTemplateGridsterItem> GetDefaultColorReportTemplateGridsterItems(JobLayoutTabType jobLayoutTabType) {
        ImprovedObservableCollection<ReportTemplateGridsterItem> reportTemplateGridsterItems = new ImprovedObservableCollection<ReportTemplateGridsterItem>();
        // The authorized widgets are copied into a List once, so every Contains check in the Init
        // methods runs against this one snapshot and the enumeration is not repeated for each
        // widget.
        List<WidgetType> allowedWidgetType = new List<WidgetType>(jobLayoutTabType.AuthorizedWidgetsForReportTemplates());
        // A tab type with no authorized widgets is not treated as an error; it is logged and gets
        // a placeholder instead of reaching the per-tab branches below.
        if (allowedWidgetType.Count < 1) {
            log.WarnFormat("No allowed widgets for data context with TypeOid '({0}). Empty layout.", jobLayoutTabType);
            // The placeholder is a ReportTemplateGridsterItem with all its defaults, no widget oid
            // or grid values set here, so the page still holds one item to work with rather than
            // an empty grid.
            reportTemplateGridsterItems.Add(new ReportTemplateGridsterItem());
            return reportTemplateGridsterItems;
        }

        // Each branch compares against a known JobLayoutTabType value in turn; the first match
        // decides the layout, and each Init method returns its own collection whose items are
        // appended in the order they were built.
        if (jobLayoutTabType == JobLayoutTabType.SingleMultiColorJobOverview) {
            reportTemplateGridsterItems.AddRange(InitDefaultSingleMultiColorOverviewReportTemplateGridsterItems(allowedWidgetType));
        } else if (jobLayoutTabType == JobLayoutTabType.SingleMultiColorJobTargetView) {
            reportTemplateGridsterItems.AddRange(InitDefaultSingleMultiColorTargetReportTemplateGridsterItems(allowedWidgetType));
        } else if (jobLayoutTabType == JobLayoutTabType.SingleMultiColorWithCorrectionJobOverview) {
            reportTemplateGridsterItems.AddRange(InitDefaultSingleMultiColorWithCorrectionOverviewReportTemplateGridsterItems(allowedWidgetType));
        } else if (jobLayoutTabType == JobLayoutTabType.SingleMultiColorWithCorrectionJobTargetView) {
            reportTemplateGridsterItems.AddRange(InitDefaultSingleMultiColorWithCorrectionTargetReportTemplateGridsterItems(allowedWidgetType));
        } else if (jobLayoutTabType == JobLayoutTabType.CmykAndSpotJobOverview) {
            reportTemplateGridsterItems.AddRange(InitDefaultCmykAndSpotOverviewReportTemplateGridsterItems(allowedWidgetType));
        } else if (jobLayoutTabType == JobLayoutTabType.CmykAndSpotJobMeasurement) {
            reportTemplateGridsterItems.AddRange(InitDefaultCmykAndSpotMeasurementReportTemplateGridsterItems(allowedWidgetType));
        } else if (jobLayoutTabType == JobLayoutTabType.CmykAndSpotJobSpotColorView) {
            reportTemplateGridsterItems.AddRange(InitDefaultCmykAndSpotSpotColorReportTemplateGridsterItems(allowedWidgetType));
        } else if (jobLayoutTabType == JobLayoutTabType.CmykAndSpotWithCorrectionJobOverview) {
            reportTemplateGridsterItems.AddRange(InitDefaultCmykAndSpotWithCorrectionOverviewReportTemplateGridsterItems(allowedWidgetType));
        } else if (jobLayoutTabType == JobLayoutTabType.CmykAndSpotWithCorrectionJobMeasurement) {
            reportTemplateGridsterItems.AddRange(InitDefaultCmykAndSpotWithCorrectionMeasurementReportTemplateGridsterItems(allowedWidgetType));
        } else if (jobLayoutTabType == JobLayoutTabType.CmykAndSpotWithCorrectionJobSpotColorView) {
            reportTemplateGridsterItems.AddRange(InitDefaultCmykAndSpotWithCorrectionSpotColorReportTemplateGridsterItems(allowedWidgetType));
        } else if (jobLayoutTabType == JobLayoutTabType.IndustrialJobOverview) {
            reportTemplateGridsterItems.AddRange(InitDefaultIndustrialOverviewReportTemplateGridsterItems(allowedWidgetType));
        } else if (jobLayoutTabType == JobLayoutTabType.IndustrialJobTargetView) {
            reportTemplateGridsterItems.AddRange(InitDefaultIndustrialTargetReportTemplateGridsterItems(allowedWidgetType));
        } else if (jobLayoutTabType == JobLayoutTabType.IndustrialWithCorrectionJobOverview) {
            reportTemplateGridsterItems.AddRange(InitDefaultIndustrialWithCorrectionOverviewReportTemplateGridsterItems(allowedWidgetType));
        } else if (jobLayoutTabType == JobLayoutTabType.IndustrialWithCorrectionJobTargetView) {
            reportTemplateGridsterItems.AddRange(InitDefaultIndustrialWithCorrectionTargetReportTemplateGridsterItems(allowedWidgetType));
        } else {
            // Reached for a tab type that has authorized widgets but none of the branches above,
            // so adding a tab type needs a new branch here as well as an Init method. A tab type
            // with no authorized widgets never gets here, because of the early return.
            throw new ArgumentOutOfRangeException($"Unknown JobLayoutTabType ({jobLayoutTabType}).");
        }

        // The returned items keep the top-to-bottom, left-to-right order in which the chosen Init
        // method added them.
        return reportTemplateGridsterItems;
    }

    /// <summary>
    /// The grid is laid out 24 columns wide: sizeX and sizeY are the span in columns and rows, col
    /// and row the top-left cell. Summary and strip comparison each fill a full 24-wide band of 8
    /// rows, at rows 0 and 8. The third band at row 16 is split into an 8-wide traffic light at
    /// column 0 and a 16-wide trend chart at column 8, so 8 + 16 fills the 24 columns.
    /// </summary>
    public ImprovedObservableCollection<ReportTemplateGridsterItem> InitDefaultSingleMultiColorOverviewReportTemplateGridsterItems(List<WidgetType> allowedWidgetType) {
        ImprovedObservableCollection<ReportTemplateGridsterItem> reportTemplateGridsterItems = new ImprovedObservableCollection<ReportTemplateGridsterItem>();

        // Coordinates are fixed and do not move up when a widget is skipped. If the summary is not
        // authorized, rows 0 to 7 are left without an item and the strip comparison still starts
        // at row 8.
        if (allowedWidgetType.Contains(WidgetType.SummaryWidget)) {
            reportTemplateGridsterItems.Add(CreateReportTemplateGridsterItem(WidgetType.SummaryWidget, ReportTemplateGridsterElementType.Widget, 24, 8, 0, 0));
        }

        if (allowedWidgetType.Contains(WidgetType.StripComparisonChart)) {
            reportTemplateGridsterItems.Add(CreateReportTemplateGridsterItem(WidgetType.StripComparisonChart, ReportTemplateGridsterElementType.Widget, 24, 8, 0, 8));
        }

        // The traffic light and trend chart share row 16, so either one can be present without the
        // other; the missing one only leaves its columns free.
        if (allowedWidgetType.Contains(WidgetType.TrafficLight)) {
            reportTemplateGridsterItems.Add(CreateReportTemplateGridsterItem(WidgetType.TrafficLight, ReportTemplateGridsterElementType.Widget, 8, 8, 0, 16));
        }

        if (allowedWidgetType.Contains(WidgetType.ColorQualityJobOverviewTrendChartWidget)) {
            reportTemplateGridsterItems.Add(CreateReportTemplateGridsterItem(WidgetType.ColorQualityJobOverviewTrendChartWidget, ReportTemplateGridsterElementType.Widget, 16, 8, 8, 16));
        }

        return reportTemplateGridsterItems;
    }

    /// <summary>
    /// Target view layout: a short 4-row single target band at row 0 pushes the samples grid to row
    /// 4 (0 + 4). The two CIE Lab charts then sit side by side at row 12 (4 + 8), 12 columns each,
    /// and the trend chart follows at row 20 (12 + 8).
    /// </summary>
    public ImprovedObservableCollection<ReportTemplateGridsterItem> InitDefaultSingleMultiColorTargetReportTemplateGridsterItems(List<WidgetType> allowedWidgetType) {
        ImprovedObservableCollection<ReportTemplateGridsterItem> reportTemplateGridsterItems = new ImprovedObservableCollection<ReportTemplateGridsterItem>();

        if (allowedWidgetType.Contains(WidgetType.SingleTargetWidget)) {
            reportTemplateGridsterItems.Add(CreateReportTemplateGridsterItem(WidgetType.SingleTargetWidget, ReportTemplateGridsterElementType.Widget, 24, 4, 0, 0));
        }

        // Shows all samples, where the CMYK and spot color target layouts place an all patches
        // grid in the same 24 by 8 slot at row 4.
        if (allowedWidgetType.Contains(WidgetType.AllSamplesGridWidget)) {
            reportTemplateGridsterItems.Add(CreateReportTemplateGridsterItem(WidgetType.AllSamplesGridWidget, ReportTemplateGridsterElementType.Widget, 24, 8, 0, 4));
        }

        // The 2D chart takes columns 0 to 11 and the 3D chart columns 12 to 23 of the same row, so
        // the pair fills the full 24-column width.
        if (allowedWidgetType.Contains(WidgetType.CieLab2DChart)) {
            reportTemplateGridsterItems.Add(CreateReportTemplateGridsterItem(WidgetType.CieLab2DChart, ReportTemplateGridsterElementType.Widget, 12, 8, 0, 12));
        }

        if (allowedWidgetType.Contains(WidgetType.CieLab3DChart)) {
            reportTemplateGridsterItems.Add(CreateReportTemplateGridsterItem(WidgetType.CieLab3DChart, ReportTemplateGridsterElementType.Widget, 12, 8, 12, 12));
        }

        // Ends the layout at row 28 (20 + 8); the with-correction target layout continues exactly
        // from this row.
        if (allowedWidgetType.Contains(WidgetType.SingleTargetMeasurementTrendChartWidget)) {
            reportTemplateGridsterItems.Add(CreateReportTemplateGridsterItem(WidgetType.SingleTargetMeasurementTrendChartWidget, ReportTemplateGridsterElementType.Widget, 24, 8, 0, 20));
        }

        return reportTemplateGridsterItems;
    }

    /// <summary>
    /// Builds the same four widgets at the same positions as the overview without correction, so a
    /// change to one overview layout is not picked up by the other. The industrial with-correction
    /// overview also routes through this method.
    /// </summary>
    public ImprovedObservableCollection<ReportTemplateGridsterItem> InitDefaultSingleMultiColorWithCorrectionOverviewReportTemplateGridsterItems(List<WidgetType> allowedWidgetType) {
        ImprovedObservableCollection<ReportTemplateGridsterItem> reportTemplateGridsterItems = new ImprovedObservableCollection<ReportTemplateGridsterItem>();

        if (allowedWidgetType.Contains(WidgetType.SummaryWidget)) {
            reportTemplateGridsterItems.Add(CreateReportTemplateGridsterItem(WidgetType.SummaryWidget, ReportTemplateGridsterElementType.Widget, 24, 8, 0, 0));
        }

        if (allowedWidgetType.Contains(WidgetType.StripComparisonChart)) {
            reportTemplateGridsterItems.Add(CreateReportTemplateGridsterItem(WidgetType.StripComparisonChart, ReportTemplateGridsterElementType.Widget, 24, 8, 0, 8));
        }

        if (allowedWidgetType.Contains(WidgetType.TrafficLight)) {
            reportTemplateGridsterItems.Add(CreateReportTemplateGridsterItem(WidgetType.TrafficLight, ReportTemplateGridsterElementType.Widget, 8, 8, 0, 16));
        }

        if (allowedWidgetType.Contains(WidgetType.ColorQualityJobOverviewTrendChartWidget)) {
            reportTemplateGridsterItems.Add(CreateReportTemplateGridsterItem(WidgetType.ColorQualityJobOverviewTrendChartWidget, ReportTemplateGridsterElementType.Widget, 16, 8, 8, 16));
        }

        return reportTemplateGridsterItems;
    }

    /// <summary>
    /// The first five placements match the plain target view, rows 0 to 27. Correction widgets are
    /// stacked below them: shade and recipe editing share row 28, then the correction history,
    /// colorimetry and delta widgets take full-width bands at rows 36, 44 and 52. The last band
    /// ends at row 60.
    /// </summary>
    public ImprovedObservableCollection<ReportTemplateGridsterItem> InitDefaultSingleMultiColorWithCorrectionTargetReportTemplateGridsterItems(List<WidgetType> allowedWidgetType) {
        ImprovedObservableCollection<ReportTemplateGridsterItem> reportTemplateGridsterItems = new ImprovedObservableCollection<ReportTemplateGridsterItem>();

        if (allowedWidgetType.Contains(WidgetType.SingleTargetWidget)) {
            reportTemplateGridsterItems.Add(CreateReportTemplateGridsterItem(WidgetType.SingleTargetWidget, ReportTemplateGridsterElementType.Widget, 24, 4, 0, 0));
        }

        if (allowedWidgetType.Contains(WidgetType.AllSamplesGridWidget)) {
            reportTemplateGridsterItems.Add(CreateReportTemplateGridsterItem(WidgetType.AllSamplesGridWidget, ReportTemplateGridsterElementType.Widget, 24, 8, 0, 4));
        }

        if (allowedWidgetType.Contains(WidgetType.CieLab2DChart)) {
            reportTemplateGridsterItems.Add(CreateReportTemplateGridsterItem(WidgetType.CieLab2DChart, ReportTemplateGridsterElementType.Widget, 12, 8, 0, 12));
        }

        if (allowedWidgetType.Contains(WidgetType.CieLab3DChart)) {
            reportTemplateGridsterItems.Add(CreateReportTemplateGridsterItem(WidgetType.CieLab3DChart, ReportTemplateGridsterElementType.Widget, 12, 8, 12, 12));
        }

        if (allowedWidgetType.Contains(WidgetType.SingleTargetMeasurementTrendChartWidget)) {
            reportTemplateGridsterItems.Add(CreateReportTemplateGridsterItem(WidgetType.SingleTargetMeasurementTrendChartWidget, ReportTemplateGridsterElementType.Widget, 24, 8, 0, 20));
        }

        // The shade widget is 8 wide at column 0 and the recipe editor 16 wide at column 8, so
        // they fill row 28 side by side like the traffic light and trend chart pair in the
        // overview layouts.
        if (allowedWidgetType.Contains(WidgetType.ShadeWidget)) {
            reportTemplateGridsterItems.Add(CreateReportTemplateGridsterItem(WidgetType.ShadeWidget, ReportTemplateGridsterElementType.Widget, 8, 8, 0, 28));
        }

        if (allowedWidgetType.Contains(WidgetType.EditJobMeasurementRecipe)) {
            reportTemplateGridsterItems.Add(CreateReportTemplateGridsterItem(WidgetType.EditJobMeasurementRecipe, ReportTemplateGridsterElementType.Widget, 16, 8, 8, 28));
        }

        // Row 36 is 28 + 8, right below the shade and recipe row; each following band steps by its
        // height of 8.
        if (allowedWidgetType.Contains(WidgetType.RecipeCorrectionHistoryGrid)) {
            reportTemplateGridsterItems.Add(CreateReportTemplateGridsterItem(WidgetType.RecipeCorrectionHistoryGrid, ReportTemplateGridsterElementType.Widget, 24, 8, 0, 36));
        }

        if (allowedWidgetType.Contains(WidgetType.ColorimetryWidget)) {
            reportTemplateGridsterItems.Add(CreateReportTemplateGridsterItem(WidgetType.ColorimetryWidget, ReportTemplateGridsterElementType.Widget, 24, 8, 0, 44));
        }

        if (allowedWidgetType.Contains(WidgetType.DeltaWidget)) {
            reportTemplateGridsterItems.Add(CreateReportTemplateGridsterItem(WidgetType.DeltaWidget, ReportTemplateGridsterElementType.Widget, 24, 8, 0, 52));
        }

        return reportTemplateGridsterItems;
    }

    /// <summary>
    /// Has the same widgets and coordinates as the single/multi color overview, built as a separate
    /// copy rather than by calling that method.
    /// </summary>
    public ImprovedObservableCollection<ReportTemplateGridsterItem> InitDefaultCmykAndSpotOverviewReportTemplateGridsterItems(List<WidgetType> allowedWidgetType) {
        ImprovedObservableCollection<ReportTemplateGridsterItem> reportTemplateGridsterItems = new ImprovedObservableCollection<ReportTemplateGridsterItem>();

        if (allowedWidgetType.Contains(WidgetType.SummaryWidget)) {
            reportTemplateGridsterItems.Add(CreateReportTemplateGridsterItem(WidgetType.SummaryWidget, ReportTemplateGridsterElementType.Widget, 24, 8, 0, 0));
        }

        if (allowedWidgetType.Contains(WidgetType.StripComparisonChart)) {
            reportTemplateGridsterItems.Add(CreateReportTemplateGridsterItem(WidgetType.StripComparisonChart, ReportTemplateGridsterElementType.Widget, 24, 8, 0, 8));
        }

        if (allowedWidgetType.Contains(WidgetType.TrafficLight)) {
            reportTemplateGridsterItems.Add(CreateReportTemplateGridsterItem(WidgetType.TrafficLight, ReportTemplateGridsterElementType.Widget, 8, 8, 0, 16));
        }

        if (allowedWidgetType.Contains(WidgetType.ColorQualityJobOverviewTrendChartWidget)) {
            reportTemplateGridsterItems.Add(CreateReportTemplateGridsterItem(WidgetType.ColorQualityJobOverviewTrendChartWidget, ReportTemplateGridsterElementType.Widget, 16, 8, 8, 16));
        }

        return reportTemplateGridsterItems;
    }

    /// <summary>
    /// Measurement layout with seven widgets, each a full-width band of 8 rows stacked at rows 0,
    /// 8, 16, 24, 32, 40 and 48. No two widgets share a row here, so the column is always 0 and the
    /// width always 24.
    /// </summary>
    public ImprovedObservableCollection<ReportTemplateGridsterItem> InitDefaultCmykAndSpotMeasurementReportTemplateGridsterItems(List<WidgetType> allowedWidgetType) {
        ImprovedObservableCollection<ReportTemplateGridsterItem> reportTemplateGridsterItems = new ImprovedObservableCollection<ReportTemplateGridsterItem>();

        // The strip comparison starts at row 0 here, unlike the overview layouts, where it sits
        // below the summary at row 8.
        if (allowedWidgetType.Contains(WidgetType.StripComparisonChart)) {
            reportTemplateGridsterItems.Add(CreateReportTemplateGridsterItem(WidgetType.StripComparisonChart, ReportTemplateGridsterElementType.Widget, 24, 8, 0, 0));
        }

        if (allowedWidgetType.Contains(WidgetType.AllPatchesGridWidget)) {
            reportTemplateGridsterItems.Add(CreateReportTemplateGridsterItem(WidgetType.AllPatchesGridWidget, ReportTemplateGridsterElementType.Widget, 24, 8, 0, 8));
        }

        if (allowedWidgetType.Contains(WidgetType.ToneValueChart)) {
            reportTemplateGridsterItems.Add(CreateReportTemplateGridsterItem(WidgetType.ToneValueChart, ReportTemplateGridsterElementType.Widget, 24, 8, 0, 16));
        }

        if (allowedWidgetType.Contains(WidgetType.ProcessColorsGridWidget)) {
            reportTemplateGridsterItems.Add(CreateReportTemplateGridsterItem(WidgetType.ProcessColorsGridWidget, ReportTemplateGridsterElementType.Widget, 24, 8, 0, 24));
        }

        if (allowedWidgetType.Contains(WidgetType.SecondariesGridWidget)) {
            reportTemplateGridsterItems.Add(CreateReportTemplateGridsterItem(WidgetType.SecondariesGridWidget, ReportTemplateGridsterElementType.Widget, 24, 8, 0, 32));
        }

        if (allowedWidgetType.Contains(WidgetType.SpotColorsGridWidget)) {
            reportTemplateGridsterItems.Add(CreateReportTemplateGridsterItem(WidgetType.SpotColorsGridWidget, ReportTemplateGridsterElementType.Widget, 24, 8, 0, 40));
        }

        if (allowedWidgetType.Contains(WidgetType.GrayBalanceGridWidget)) {
            reportTemplateGridsterItems.Add(CreateReportTemplateGridsterItem(WidgetType.GrayBalanceGridWidget, ReportTemplateGridsterElementType.Widget, 24, 8, 0, 48));
        }

        return reportTemplateGridsterItems;
    }

    /// <summary>
    /// Same shape as the single/multi color target view, rows 0 to 27, with an all patches grid in
    /// place of the all samples grid.
    /// </summary>
    public ImprovedObservableCollection<ReportTemplateGridsterItem> InitDefaultCmykAndSpotSpotColorReportTemplateGridsterItems(List<WidgetType> allowedWidgetType) {
        ImprovedObservableCollection<ReportTemplateGridsterItem> reportTemplateGridsterItems = new ImprovedObservableCollection<ReportTemplateGridsterItem>();

        if (allowedWidgetType.Contains(WidgetType.SingleTargetWidget)) {
            reportTemplateGridsterItems.Add(CreateReportTemplateGridsterItem(WidgetType.SingleTargetWidget, ReportTemplateGridsterElementType.Widget, 24, 4, 0, 0));
        }

        // The grid starts at row 4 because the single target band above it is only 4 rows high.
        if (allowedWidgetType.Contains(WidgetType.AllPatchesGridWidget)) {
            reportTemplateGridsterItems.Add(CreateReportTemplateGridsterItem(WidgetType.AllPatchesGridWidget, ReportTemplateGridsterElementType.Widget, 24, 8, 0, 4));
        }

        if (allowedWidgetType.Contains(WidgetType.CieLab2DChart)) {
            reportTemplateGridsterItems.Add(CreateReportTemplateGridsterItem(WidgetType.CieLab2DChart, ReportTemplateGridsterElementType.Widget, 12, 8, 0, 12));
        }

        if (allowedWidgetType.Contains(WidgetType.CieLab3DChart)) {
            reportTemplateGridsterItems.Add(CreateReportTemplateGridsterItem(WidgetType.CieLab3DChart, ReportTemplateGridsterElementType.Widget, 12, 8, 12, 12));
        }

        if (allowedWidgetType.Contains(WidgetType.SingleTargetMeasurementTrendChartWidget)) {
            reportTemplateGridsterItems.Add(CreateReportTemplateGridsterItem(WidgetType.SingleTargetMeasurementTrendChartWidget, ReportTemplateGridsterElementType.Widget, 24, 8, 0, 20));
        }

        return reportTemplateGridsterItems;
    }

    /// <summary>
    /// Same widgets and coordinates as the plain CMYK and spot overview, so this tab's overview
    /// gains no correction widgets.
    /// </summary>
    public ImprovedObservableCollection<ReportTemplateGridsterItem> InitDefaultCmykAndSpotWithCorrectionOverviewReportTemplateGridsterItems(List<WidgetType> allowedWidgetType) {
        ImprovedObservableCollection<ReportTemplateGridsterItem> reportTemplateGridsterItems = new ImprovedObservableCollection<ReportTemplateGridsterItem>();

        if (allowedWidgetType.Contains(WidgetType.SummaryWidget)) {
            reportTemplateGridsterItems.Add(CreateReportTemplateGridsterItem(WidgetType.SummaryWidget, ReportTemplateGridsterElementType.Widget, 24, 8, 0, 0));
        }

        if (allowedWidgetType.Contains(WidgetType.StripComparisonChart)) {
            reportTemplateGridsterItems.Add(CreateReportTemplateGridsterItem(WidgetType.StripComparisonChart, ReportTemplateGridsterElementType.Widget, 24, 8, 0, 8));
        }

        if (allowedWidgetType.Contains(WidgetType.TrafficLight)) {
            reportTemplateGridsterItems.Add(CreateReportTemplateGridsterItem(WidgetType.TrafficLight, ReportTemplateGridsterElementType.Widget, 8, 8, 0, 16));
        }

        if (allowedWidgetType.Contains(WidgetType.ColorQualityJobOverviewTrendChartWidget)) {
            reportTemplateGridsterItems.Add(CreateReportTemplateGridsterItem(WidgetType.ColorQualityJobOverviewTrendChartWidget, ReportTemplateGridsterElementType.Widget, 16, 8, 8, 16));
        }

        return reportTemplateGridsterItems;
    }

    /// <summary>
    /// Repeats the seven full-width bands of the CMYK and spot measurement layout at the same rows
    /// 0 to 48.
    /// </summary>
    public ImprovedObservableCollection<ReportTemplateGridsterItem> InitDefaultCmykAndSpotWithCorrectionMeasurementReportTemplateGridsterItems(List<WidgetType> allowedWidgetType) {
        ImprovedObservableCollection<ReportTemplateGridsterItem> reportTemplateGridsterItems = new ImprovedObservableCollection<ReportTemplateGridsterItem>();

        if (allowedWidgetType.Contains(WidgetType.StripComparisonChart)) {
            reportTemplateGridsterItems.Add(CreateReportTemplateGridsterItem(WidgetType.StripComparisonChart, ReportTemplateGridsterElementType.Widget, 24, 8, 0, 0));
        }

        if (allowedWidgetType.Contains(WidgetType.AllPatchesGridWidget)) {
            reportTemplateGridsterItems.Add(CreateReportTemplateGridsterItem(WidgetType.AllPatchesGridWidget, ReportTemplateGridsterElementType.Widget, 24, 8, 0, 8));
        }

        if (allowedWidgetType.Contains(WidgetType.ToneValueChart)) {
            reportTemplateGridsterItems.Add(CreateReportTemplateGridsterItem(WidgetType.ToneValueChart, ReportTemplateGridsterElementType.Widget, 24, 8, 0, 16));
        }

        if (allowedWidgetType.Contains(WidgetType.ProcessColorsGridWidget)) {
            reportTemplateGridsterItems.Add(CreateReportTemplateGridsterItem(WidgetType.ProcessColorsGridWidget, ReportTemplateGridsterElementType.Widget, 24, 8, 0, 24));
        }

        if (allowedWidgetType.Contains(WidgetType.SecondariesGridWidget)) {
            reportTemplateGridsterItems.Add(CreateReportTemplateGridsterItem(WidgetType.SecondariesGridWidget, ReportTemplateGridsterElementType.Widget, 24, 8, 0, 32));
        }

        if (allowedWidgetType.Contains(WidgetType.SpotColorsGridWidget)) {
            reportTemplateGridsterItems.Add(CreateReportTemplateGridsterItem(WidgetType.SpotColorsGridWidget, ReportTemplateGridsterElementType.Widget, 24, 8, 0, 40));
        }

        if (allowedWidgetType.Contains(WidgetType.GrayBalanceGridWidget)) {
            reportTemplateGridsterItems.Add(CreateReportTemplateGridsterItem(WidgetType.GrayBalanceGridWidget, ReportTemplateGridsterElementType.Widget, 24, 8, 0, 48));
        }

        return reportTemplateGridsterItems;
    }

    /// <summary>
    /// Spot color view with correction: the spot color target rows 0 to 27, then the same
    /// correction block as the single/multi color with-correction target, shade and recipe at row
    /// 28 and full bands at rows 36, 44 and 52.
    /// </summary>
    public ImprovedObservableCollection<ReportTemplateGridsterItem> InitDefaultCmykAndSpotWithCorrectionSpotColorReportTemplateGridsterItems(List<WidgetType> allowedWidgetType) {
        ImprovedObservableCollection<ReportTemplateGridsterItem> reportTemplateGridsterItems = new ImprovedObservableCollection<ReportTemplateGridsterItem>();

        if (allowedWidgetType.Contains(WidgetType.SingleTargetWidget)) {
            reportTemplateGridsterItems.Add(CreateReportTemplateGridsterItem(WidgetType.SingleTargetWidget, ReportTemplateGridsterElementType.Widget, 24, 4, 0, 0));
        }

        if (allowedWidgetType.Contains(WidgetType.AllPatchesGridWidget)) {
            reportTemplateGridsterItems.Add(CreateReportTemplateGridsterItem(WidgetType.AllPatchesGridWidget, ReportTemplateGridsterElementType.Widget, 24, 8, 0, 4));
        }

        if (allowedWidgetType.Contains(WidgetType.CieLab2DChart)) {
            reportTemplateGridsterItems.Add(CreateReportTemplateGridsterItem(WidgetType.CieLab2DChart, ReportTemplateGridsterElementType.Widget, 12, 8, 0, 12));
        }

        if (allowedWidgetType.Contains(WidgetType.CieLab3DChart)) {
            reportTemplateGridsterItems.Add(CreateReportTemplateGridsterItem(WidgetType.CieLab3DChart, ReportTemplateGridsterElementType.Widget, 12, 8, 12, 12));
        }

        if (allowedWidgetType.Contains(WidgetType.SingleTargetMeasurementTrendChartWidget)) {
            reportTemplateGridsterItems.Add(CreateReportTemplateGridsterItem(WidgetType.SingleTargetMeasurementTrendChartWidget, ReportTemplateGridsterElementType.Widget, 24, 8, 0, 20));
        }

        if (allowedWidgetType.Contains(WidgetType.ShadeWidget)) {
            reportTemplateGridsterItems.Add(CreateReportTemplateGridsterItem(WidgetType.ShadeWidget, ReportTemplateGridsterElementType.Widget, 8, 8, 0, 28));
        }

        if (allowedWidgetType.Contains(WidgetType.EditJobMeasurementRecipe)) {
            reportTemplateGridsterItems.Add(CreateReportTemplateGridsterItem(WidgetType.EditJobMeasurementRecipe, ReportTemplateGridsterElementType.Widget, 16, 8, 8, 28));
        }

        if (allowedWidgetType.Contains(WidgetType.RecipeCorrectionHistoryGrid)) {
            reportTemplateGridsterItems.Add(CreateReportTemplateGridsterItem(WidgetType.RecipeCorrectionHistoryGrid, ReportTemplateGridsterElementType.Widget, 24, 8, 0, 36));
        }

        if (allowedWidgetType.Contains(WidgetType.ColorimetryWidget)) {
            reportTemplateGridsterItems.Add(CreateReportTemplateGridsterItem(WidgetType.ColorimetryWidget, ReportTemplateGridsterElementType.Widget, 24, 8, 0, 44));
        }

        if (allowedWidgetType.Contains(WidgetType.DeltaWidget)) {
            reportTemplateGridsterItems.Add(CreateReportTemplateGridsterItem(WidgetType.DeltaWidget, ReportTemplateGridsterElementType.Widget, 24, 8, 0, 52));
        }

        return reportTemplateGridsterItems;
    }

    /// <summary>
    /// Static because it calls only the static helper. It repeats the single/multi color overview
    /// placements: summary at row 0, strip comparison at row 8, then traffic light and trend chart
    /// sharing row 16.
    /// </summary>
    private static ImprovedObservableCollection<ReportTemplateGridsterItem> InitDefaultIndustrialOverviewReportTemplateGridsterItems(List<WidgetType> allowedWidgetType) {
        ImprovedObservableCollection<ReportTemplateGridsterItem> reportTemplateGridsterItems = new ImprovedObservableCollection<ReportTemplateGridsterItem>();

        if (allowedWidgetType.Contains(WidgetType.SummaryWidget)) {
            reportTemplateGridsterItems.Add(CreateReportTemplateGridsterItem(WidgetType.SummaryWidget, ReportTemplateGridsterElementType.Widget, 24, 8, 0, 0));
        }

        if (allowedWidgetType.Contains(WidgetType.StripComparisonChart)) {
            reportTemplateGridsterItems.Add(CreateReportTemplateGridsterItem(WidgetType.StripComparisonChart, ReportTemplateGridsterElementType.Widget, 24, 8, 0, 8));
        }

        if (allowedWidgetType.Contains(WidgetType.TrafficLight)) {
            reportTemplateGridsterItems.Add(CreateReportTemplateGridsterItem(WidgetType.TrafficLight, ReportTemplateGridsterElementType.Widget, 8, 8, 0, 16));
        }

        if (allowedWidgetType.Contains(WidgetType.ColorQualityJobOverviewTrendChartWidget)) {
            reportTemplateGridsterItems.Add(CreateReportTemplateGridsterItem(WidgetType.ColorQualityJobOverviewTrendChartWidget, ReportTemplateGridsterElementType.Widget, 16, 8, 8, 16));
        }

        return reportTemplateGridsterItems;
    }

    /// <summary>
    /// Repeats the single/multi color target placements, including the all samples grid at row 4
    /// and the CIE Lab pair at row 12.
    /// </summary>
    private static ImprovedObservableCollection<ReportTemplateGridsterItem> InitDefaultIndustrialTargetReportTemplateGridsterItems(List<WidgetType> allowedWidgetType) {
        ImprovedObservableCollection<ReportTemplateGridsterItem> reportTemplateGridsterItems = new ImprovedObservableCollection<ReportTemplateGridsterItem>();

        if (allowedWidgetType.Contains(WidgetType.SingleTargetWidget)) {
            reportTemplateGridsterItems.Add(CreateReportTemplateGridsterItem(WidgetType.SingleTargetWidget, ReportTemplateGridsterElementType.Widget, 24, 4, 0, 0));
        }

        if (allowedWidgetType.Contains(WidgetType.AllSamplesGridWidget)) {
            reportTemplateGridsterItems.Add(CreateReportTemplateGridsterItem(WidgetType.AllSamplesGridWidget, ReportTemplateGridsterElementType.Widget, 24, 8, 0, 4));
        }

        if (allowedWidgetType.Contains(WidgetType.CieLab2DChart)) {
            reportTemplateGridsterItems.Add(CreateReportTemplateGridsterItem(WidgetType.CieLab2DChart, ReportTemplateGridsterElementType.Widget, 12, 8, 0, 12));
        }

        if (allowedWidgetType.Contains(WidgetType.CieLab3DChart)) {
            reportTemplateGridsterItems.Add(CreateReportTemplateGridsterItem(WidgetType.CieLab3DChart, ReportTemplateGridsterElementType.Widget, 12, 8, 12, 12));
        }

        if (allowedWidgetType.Contains(WidgetType.SingleTargetMeasurementTrendChartWidget)) {
            reportTemplateGridsterItems.Add(CreateReportTemplateGridsterItem(WidgetType.SingleTargetMeasurementTrendChartWidget, ReportTemplateGridsterElementType.Widget, 24, 8, 0, 20));
        }

        return reportTemplateGridsterItems;
    }
        
    /// <summary>
    /// Not static, since it forwards to a public instance method; the industrial with-correction
    /// overview therefore always matches the single/multi color one, and any change there reaches
    /// both tabs.
    /// </summary>
    private ImprovedObservableCollection<ReportTemplateGridsterItem> InitDefaultIndustrialWithCorrectionOverviewReportTemplateGridsterItems(List<WidgetType> allowedWidgetType) {
        return InitDefaultSingleMultiColorWithCorrectionOverviewReportTemplateGridsterItems(allowedWidgetType);
    }

    /// <summary>
    /// Forwards to the single/multi color with-correction target layout, so both tabs share its
    /// eleven placements, from row 0 to row 59.
    /// </summary>
    private ImprovedObservableCollection<ReportTemplateGridsterItem> InitDefaultIndustrialWithCorrectionTargetReportTemplateGridsterItems(List<WidgetType> allowedWidgetType) {
        return InitDefaultSingleMultiColorWithCorrectionTargetReportTemplateGridsterItems(allowedWidgetType);
    }

    /*
     * helper methods
     */

    private static ReportTemplateGridsterItem CreateReportTemplateGridsterItem(WidgetType widgetType, ReportTemplateGridsterElementType gridsterElementType, int sizeX, int sizeY, int col, int row) {
        // Reduces a widget type to its Oid so that only the identifier is stored on the item; the
        // widget type object itself is not kept.
        return CreateReportTemplateGridsterItem(widgetType.Oid, gridsterElementType, sizeX, sizeY, col, row);
    }

    /// <summary>
    /// Copies the six values into a new item as given, with no range or overlap check, so an edited
    /// constant can make items overlap or run past column 24. The widget oid is nullable and passed
    /// through unchanged.
    /// </summary>
    private static ReportTemplateGridsterItem CreateReportTemplateGridsterItem(Guid? widgetTypeOid, ReportTemplateGridsterElementType gridsterElementType, int sizeX, int sizeY, int col, int row) {
        return new ReportTemplateGridsterItem {
            SizeX = sizeX,
            SizeY = sizeY,
            Column = col,
            Row = row,
            WidgetTypeOid = widgetTypeOid,
            GridsterElementType = gridsterElementType
        };
    }
}
