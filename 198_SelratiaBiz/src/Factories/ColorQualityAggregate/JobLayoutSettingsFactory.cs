/*
 * Builds the default dashboard pages, each a list of positioned widget tiles, that a job tab shows
 * before the user changes its layout. InitDefaultLayoutPageItems asks the tab type for its
 * authorized widgets, then picks one or two page builders for that tab. Each per-tab builder
 * places a fixed set of widgets on a Fixed grid, adding only those found in the authorized list.
 * CreateJobGridsterItem turns a widget type and its size and position into the stored tile. The
 * logger is the only shared state; it records tab types that have no authorized widgets.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.Constants;
using Selratia.Domain.DataContext;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Architecture;
using Selratia.Framework.Collections;
using Selratia.Localization.Abstractions;
using Selratia.Startup.Common.Abstractions;

namespace Selratia.Biz.Factories.ColorQualityAggregate
{
    /// <summary>
    /// Holds no layout state between calls, so every call returns fresh page and tile objects that
    /// the caller may change freely.
    /// </summary>
    public class JobLayoutSettingsFactory : IJobLayoutSettingsFactory
    {
        /// <summary>
        /// Used only to report a tab type whose authorized widget list is empty: as a warning in
        /// InitDefaultLayoutPageItems, as an error in
        /// CreateNewJobLayoutPageItemWithOneDefaultWidget.
        /// </summary>
        private readonly IColibriLoggerSingleton logger;

        public JobLayoutSettingsFactory(IColibriLoggerSingleton logger)
        {
            this.logger = logger;
        }

        /// <summary>
        /// Returns one page for most tab types and two for the measurement tabs and the
        /// with-correction target and spot color views. Where a recipe page is built, it comes
        /// first, so it becomes the first page of the tab.
        /// </summary>
        public ImprovedObservableCollection<JobLayoutPageItem> InitDefaultLayoutPageItems(JobLayoutTabType aJobLayoutTabType)
        {
            // Runs before AuthorizedWidgets is called on the argument below.
            Check.ArgumentNullCheck(aJobLayoutTabType, nameof(aJobLayoutTabType), nameof(InitDefaultLayoutPageItems));

            ImprovedObservableCollection<JobLayoutPageItem> pages = new ImprovedObservableCollection<JobLayoutPageItem>();
            // The authorized widgets are copied into a List so Count can be read and the same list
            // can be handed to every builder as IList.
            List<WidgetType> allowedWidgetType = new List<WidgetType>(aJobLayoutTabType.AuthorizedWidgets());
            // With no authorized widgets the method returns a single untitled page with no tiles.
            // The unknown-type branch at the end is then never reached, so such a tab type does
            // not throw.
            if (allowedWidgetType.Count < 1)
            {
                logger.WarnFormat("No allowed widgets for data context with TypeOid '({0}). Empty layout.", aJobLayoutTabType);
                pages.Add(new JobLayoutPageItem());
                return pages;
            }

            // Overview tabs with and without correction share one builder per family; the
            // with-correction variants add only the recipe page on the target or spot color tab.
            if (aJobLayoutTabType == JobLayoutTabType.SingleMultiColorJobOverview)
                pages.Add(InitDefaultPageSingleMultiColorJobOverviewJobLayoutPageItem(allowedWidgetType));
            else if (aJobLayoutTabType == JobLayoutTabType.SingleMultiColorJobTargetView)
                pages.Add(InitDefaultPageSingleMultiColorJobTargetJobLayoutPageItem(allowedWidgetType));
            else if (aJobLayoutTabType == JobLayoutTabType.SingleMultiColorWithCorrectionJobOverview)
                pages.Add(InitDefaultPageSingleMultiColorJobOverviewJobLayoutPageItem(allowedWidgetType));
            else if (aJobLayoutTabType == JobLayoutTabType.SingleMultiColorWithCorrectionJobTargetView)
            {
                // Recipe page first, then the usual target page, so the tab holds two pages.
                pages.Add(InitRecipePageSingleMultiColorWithCorrectionJobTargetJobLayoutPageItem(allowedWidgetType));
                pages.Add(InitDefaultPageSingleMultiColorJobTargetJobLayoutPageItem(allowedWidgetType));
            }
            else if (aJobLayoutTabType == JobLayoutTabType.CmykAndSpotJobOverview)
                pages.Add(InitDefaultPageCmykAndSpotJobOverviewJobLayoutPageItem(allowedWidgetType));
            else if (aJobLayoutTabType == JobLayoutTabType.CmykAndSpotJobMeasurement)
            {
                // For example, CmykAndSpotJobMeasurement yields the default page (strip chart and
                // two grids) followed by the Colors page.
                pages.Add(InitDefaultPageCmykAndSpotJobMeasurementJobLayoutPageItem(allowedWidgetType));
                pages.Add(InitColorsPageCmykAndSpotJobMeasurementJobLayoutPageItem(allowedWidgetType));
            }
            else if (aJobLayoutTabType == JobLayoutTabType.CmykAndSpotJobSpotColorView)
                pages.Add(InitDefaultPageCmykAndSpotJobSpotColorJobLayoutPageItem(allowedWidgetType));
            else if (aJobLayoutTabType == JobLayoutTabType.CmykAndSpotWithCorrectionJobOverview)
                pages.Add(InitDefaultPageCmykAndSpotJobOverviewJobLayoutPageItem(allowedWidgetType));
            else if (aJobLayoutTabType == JobLayoutTabType.CmykAndSpotWithCorrectionJobMeasurement)
            {
                pages.Add(InitDefaultPageCmykAndSpotJobMeasurementJobLayoutPageItem(allowedWidgetType));
                pages.Add(InitColorsPageCmykAndSpotJobMeasurementJobLayoutPageItem(allowedWidgetType));
            }
            else if (aJobLayoutTabType == JobLayoutTabType.CmykAndSpotWithCorrectionJobSpotColorView)
            {
                // Same order as the other with-correction tabs: recipe page, then the spot color
                // page.
                pages.Add(InitRecipePageCmykAndSpotWithCorrectionJobSpotColorJobLayoutPageItem(allowedWidgetType));
                pages.Add(InitDefaultPageCmykAndSpotJobSpotColorJobLayoutPageItem(allowedWidgetType));
            }
            else if (aJobLayoutTabType == JobLayoutTabType.IndustrialJobOverview)
                pages.Add(InitDefaultPageIndustrialJobOverviewJobLayoutPageItem(allowedWidgetType));
            else if (aJobLayoutTabType == JobLayoutTabType.IndustrialJobTargetView)
                pages.Add(InitDefaultPageIndustrialJobTargetJobLayoutPageItem(allowedWidgetType));
            else if (aJobLayoutTabType == JobLayoutTabType.IndustrialWithCorrectionJobOverview)
                pages.Add(InitDefaultPageIndustrialWithCorrectionJobOverviewJobLayoutPageItem(allowedWidgetType));
            else if (aJobLayoutTabType == JobLayoutTabType.IndustrialWithCorrectionJobTargetView)
            {
                // Industrial with correction reuses the single-multicolor builders through the two
                // wrappers below.
                pages.Add(InitRecipePageIndustrialWithCorrectionJobTargetJobLayoutPageItem(allowedWidgetType));
                pages.Add(InitDefaultPageIndustrialWithCorrectionJobTargetJobLayoutPageItem(allowedWidgetType));
            }
            else
                throw new ArgumentOutOfRangeException($"Unknown JobLayoutTabType ({aJobLayoutTabType}).");
            // Reached only after one branch has added at least one page.
            return pages;
        }

        /// <summary>
        /// The tiles fill a 24-column grid. TrafficLight is 8x8 at column 0, row 0, and
        /// StripComparisonChart is 16x8 at column 8, so 8 + 16 fills the row. The trend chart spans
        /// all 24 columns at row 8. An unauthorized widget leaves its slot empty; the other tiles
        /// keep their positions. A null or empty title becomes LiteralsResx.DefaultPage.
        /// </summary>
        public JobLayoutPageItem InitDefaultPageSingleMultiColorJobOverviewJobLayoutPageItem(IList<WidgetType> allowedWidgetType, string title = "")
        {
            JobLayoutPageItem page = new JobLayoutPageItem();
            page.Title = string.IsNullOrEmpty(title) ? LiteralsResx.DefaultPage : title;
            page.GridsterGridType = GridsterGridTypeEnumeration.Fixed; // fixed col row size

            if (allowedWidgetType.Contains(WidgetType.TrafficLight))
                page.JobGridsterItems.Add(CreateJobGridsterItem(WidgetType.TrafficLight, 8, 8, 0, 0));
            if (allowedWidgetType.Contains(WidgetType.StripComparisonChart))
                page.JobGridsterItems.Add(CreateJobGridsterItem(WidgetType.StripComparisonChart, 16, 8, 8, 0));
            if (allowedWidgetType.Contains(WidgetType.ColorQualityJobOverviewTrendChartWidget))
                page.JobGridsterItems.Add(CreateJobGridsterItem(WidgetType.ColorQualityJobOverviewTrendChartWidget, 24, 8, 0, 8));

            return page;
        }

        /// <summary>
        /// A 24x4 banner sits at row 0, so the next band starts at row 4. Two 12x8 tiles sit side
        /// by side at columns 0 and 12. The band below starts at row 4 + 8 = 12.
        /// </summary>
        public JobLayoutPageItem InitDefaultPageSingleMultiColorJobTargetJobLayoutPageItem(IList<WidgetType> allowedWidgetType, string title = "")
        {
            JobLayoutPageItem page = new JobLayoutPageItem();
            page.Title = string.IsNullOrEmpty(title) ? LiteralsResx.DefaultPage : title;
            page.GridsterGridType = GridsterGridTypeEnumeration.Fixed; // fixed col row size

            if (allowedWidgetType.Contains(WidgetType.SingleTargetWidget))
                page.JobGridsterItems.Add(CreateJobGridsterItem(WidgetType.SingleTargetWidget, 24, 4, 0, 0));
            if (allowedWidgetType.Contains(WidgetType.AllSamplesGridWidget))
                page.JobGridsterItems.Add(CreateJobGridsterItem(WidgetType.AllSamplesGridWidget, 12, 8, 0, 4));
            if (allowedWidgetType.Contains(WidgetType.CieLab2DChart))
                page.JobGridsterItems.Add(CreateJobGridsterItem(WidgetType.CieLab2DChart, 12, 8, 12, 4));
            if (allowedWidgetType.Contains(WidgetType.SingleTargetMeasurementTrendChartWidget))
                page.JobGridsterItems.Add(CreateJobGridsterItem(WidgetType.SingleTargetMeasurementTrendChartWidget, 12, 8, 0, 12));
            if (allowedWidgetType.Contains(WidgetType.CieLab3DChart))
                page.JobGridsterItems.Add(CreateJobGridsterItem(WidgetType.CieLab3DChart, 12, 8, 12, 12));

            return page;
        }

        /// <summary>
        /// Thin wrapper so each tab family has its own named entry point to the shared recipe
        /// layout.
        /// </summary>
        private JobLayoutPageItem InitRecipePageSingleMultiColorWithCorrectionJobTargetJobLayoutPageItem(IList<WidgetType> allowedWidgetType)
        {
            return InitRecipePageJobLayoutPageItem(allowedWidgetType);
        }

        /// <summary>
        /// Gives the same tiles and positions as the single-multicolor overview page, but is built
        /// independently, so a change to one does not affect the other.
        /// </summary>
        public JobLayoutPageItem InitDefaultPageCmykAndSpotJobOverviewJobLayoutPageItem(IList<WidgetType> allowedWidgetType, string title = "")
        {
            JobLayoutPageItem page = new JobLayoutPageItem();
            page.Title = string.IsNullOrEmpty(title) ? LiteralsResx.DefaultPage : title;
            page.GridsterGridType = GridsterGridTypeEnumeration.Fixed; // fixed col row size

            if (allowedWidgetType.Contains(WidgetType.TrafficLight))
                page.JobGridsterItems.Add(CreateJobGridsterItem(WidgetType.TrafficLight, 8, 8, 0, 0));
            if (allowedWidgetType.Contains(WidgetType.StripComparisonChart))
                page.JobGridsterItems.Add(CreateJobGridsterItem(WidgetType.StripComparisonChart, 16, 8, 8, 0));
            if (allowedWidgetType.Contains(WidgetType.ColorQualityJobOverviewTrendChartWidget))
                page.JobGridsterItems.Add(CreateJobGridsterItem(WidgetType.ColorQualityJobOverviewTrendChartWidget, 24, 8, 0, 8));

            return page;
        }

        /// <summary>
        /// The strip chart spans the full width at row 0. The patch grid and the tone value chart
        /// share the band at row 8, at columns 0 and 12.
        /// </summary>
        public JobLayoutPageItem InitDefaultPageCmykAndSpotJobMeasurementJobLayoutPageItem(IList<WidgetType> allowedWidgetType, string title = "")
        {
            JobLayoutPageItem page = new JobLayoutPageItem();
            page.Title = string.IsNullOrEmpty(title) ? LiteralsResx.DefaultPage : title;
            page.GridsterGridType = GridsterGridTypeEnumeration.Fixed; // fixed col row size

            if (allowedWidgetType.Contains(WidgetType.StripComparisonChart))
                page.JobGridsterItems.Add(CreateJobGridsterItem(WidgetType.StripComparisonChart, 24, 8, 0, 0));
            if (allowedWidgetType.Contains(WidgetType.AllPatchesGridWidget))
                page.JobGridsterItems.Add(CreateJobGridsterItem(WidgetType.AllPatchesGridWidget, 12, 8, 0, 8));
            if (allowedWidgetType.Contains(WidgetType.ToneValueChart))
                page.JobGridsterItems.Add(CreateJobGridsterItem(WidgetType.ToneValueChart, 12, 8, 12, 8));

            return page;
        }

        /// <summary>
        /// The default title is LiteralsResx.Colors, not DefaultPage. The page is a 2x2 arrangement
        /// of 12x8 tiles at columns 0 and 12 and rows 0 and 8.
        /// </summary>
        public JobLayoutPageItem InitColorsPageCmykAndSpotJobMeasurementJobLayoutPageItem(IList<WidgetType> allowedWidgetType, string title = "")
        {
            JobLayoutPageItem page = new JobLayoutPageItem();
            page.Title = string.IsNullOrEmpty(title) ? LiteralsResx.Colors : title;
            page.GridsterGridType = GridsterGridTypeEnumeration.Fixed; // fixed col row size

            if (allowedWidgetType.Contains(WidgetType.ProcessColorsGridWidget))
                page.JobGridsterItems.Add(CreateJobGridsterItem(WidgetType.ProcessColorsGridWidget, 12, 8, 0, 0));
            if (allowedWidgetType.Contains(WidgetType.SecondariesGridWidget))
                page.JobGridsterItems.Add(CreateJobGridsterItem(WidgetType.SecondariesGridWidget, 12, 8, 12, 0));
            if (allowedWidgetType.Contains(WidgetType.SpotColorsGridWidget))
                page.JobGridsterItems.Add(CreateJobGridsterItem(WidgetType.SpotColorsGridWidget, 12, 8, 0, 8));
            if (allowedWidgetType.Contains(WidgetType.GrayBalanceGridWidget))
                page.JobGridsterItems.Add(CreateJobGridsterItem(WidgetType.GrayBalanceGridWidget, 12, 8, 12, 8));

            return page;
        }

        /// <summary>
        /// Same geometry as the single-multicolor target page, except AllPatchesGridWidget takes
        /// the 12x8 slot at column 0, row 4 in place of AllSamplesGridWidget.
        /// </summary>
        public JobLayoutPageItem InitDefaultPageCmykAndSpotJobSpotColorJobLayoutPageItem(IList<WidgetType> allowedWidgetType, string title = "")
        {
            JobLayoutPageItem page = new JobLayoutPageItem();
            page.Title = string.IsNullOrEmpty(title) ? LiteralsResx.DefaultPage : title;
            page.GridsterGridType = GridsterGridTypeEnumeration.Fixed; // fixed col row size

            if (allowedWidgetType.Contains(WidgetType.SingleTargetWidget))
                page.JobGridsterItems.Add(CreateJobGridsterItem(WidgetType.SingleTargetWidget, 24, 4, 0, 0));
            if (allowedWidgetType.Contains(WidgetType.AllPatchesGridWidget))
                page.JobGridsterItems.Add(CreateJobGridsterItem(WidgetType.AllPatchesGridWidget, 12, 8, 0, 4));
            if (allowedWidgetType.Contains(WidgetType.CieLab2DChart))
                page.JobGridsterItems.Add(CreateJobGridsterItem(WidgetType.CieLab2DChart, 12, 8, 12, 4));
            if (allowedWidgetType.Contains(WidgetType.SingleTargetMeasurementTrendChartWidget))
                page.JobGridsterItems.Add(CreateJobGridsterItem(WidgetType.SingleTargetMeasurementTrendChartWidget, 12, 8, 0, 12));
            if (allowedWidgetType.Contains(WidgetType.CieLab3DChart))
                page.JobGridsterItems.Add(CreateJobGridsterItem(WidgetType.CieLab3DChart, 12, 8, 12, 12));

            return page;
        }

        /// <summary>
        /// Wrapper so the CMYK-and-spot spot color view has its own entry point to the shared
        /// recipe layout.
        /// </summary>
        private JobLayoutPageItem InitRecipePageCmykAndSpotWithCorrectionJobSpotColorJobLayoutPageItem(IList<WidgetType> allowedWidgetType)
        {
            return InitRecipePageJobLayoutPageItem(allowedWidgetType);
        }

        /// <summary>
        /// Always titled LiteralsResx.RECIPE; unlike the public builders it takes no title
        /// override. Rows stack by the heights above them: 0, then 8 after the 8-high first band,
        /// then 12 after the 4-high history grid, then 20 after the 8-high band at row 12.
        /// </summary>
        private JobLayoutPageItem InitRecipePageJobLayoutPageItem(ICollection<WidgetType> allowedWidgetType)
        {
            JobLayoutPageItem page = new JobLayoutPageItem();
            page.Title = LiteralsResx.RECIPE;
            page.GridsterGridType = GridsterGridTypeEnumeration.Fixed; // fixed col row size

            if (allowedWidgetType.Contains(WidgetType.ShadeWidget))
                page.JobGridsterItems.Add(CreateJobGridsterItem(WidgetType.ShadeWidget, 8, 8, 0, 0));
            if (allowedWidgetType.Contains(WidgetType.EditJobMeasurementRecipe))
                page.JobGridsterItems.Add(CreateJobGridsterItem(WidgetType.EditJobMeasurementRecipe, 16, 8, 8, 0));
            if (allowedWidgetType.Contains(WidgetType.RecipeCorrectionHistoryGrid))
                page.JobGridsterItems.Add(CreateJobGridsterItem(WidgetType.RecipeCorrectionHistoryGrid, 24, 4, 0, 8));
            if (allowedWidgetType.Contains(WidgetType.ColorimetryWidget))
                page.JobGridsterItems.Add(CreateJobGridsterItem(WidgetType.ColorimetryWidget, 12, 8, 0, 12));
            if (allowedWidgetType.Contains(WidgetType.NextRecipe))
                page.JobGridsterItems.Add(CreateJobGridsterItem(WidgetType.NextRecipe, 12, 8, 8, 12));
            if (allowedWidgetType.Contains(WidgetType.DeltaWidget))
                page.JobGridsterItems.Add(CreateJobGridsterItem(WidgetType.DeltaWidget, 12, 8, 0, 20));

            return page;
        }

        /// <summary>
        /// Same tiles and positions as the other overview builders, kept as a separate method for
        /// the industrial tabs.
        /// </summary>
        public JobLayoutPageItem InitDefaultPageIndustrialJobOverviewJobLayoutPageItem(IList<WidgetType> allowedWidgetType, string title = "")
        {
            JobLayoutPageItem page = new JobLayoutPageItem();
            page.Title = string.IsNullOrEmpty(title) ? LiteralsResx.DefaultPage : title;
            page.GridsterGridType = GridsterGridTypeEnumeration.Fixed; // fixed col row size

            if (allowedWidgetType.Contains(WidgetType.TrafficLight))
                page.JobGridsterItems.Add(CreateJobGridsterItem(WidgetType.TrafficLight, 8, 8, 0, 0));
            if (allowedWidgetType.Contains(WidgetType.StripComparisonChart))
                page.JobGridsterItems.Add(CreateJobGridsterItem(WidgetType.StripComparisonChart, 16, 8, 8, 0));
            if (allowedWidgetType.Contains(WidgetType.ColorQualityJobOverviewTrendChartWidget))
                page.JobGridsterItems.Add(CreateJobGridsterItem(WidgetType.ColorQualityJobOverviewTrendChartWidget, 24, 8, 0, 8));

            return page;
        }

        /// <summary>
        /// Same geometry as the single-multicolor target page, with AllSamplesGridWidget at column
        /// 0, row 4.
        /// </summary>
        public JobLayoutPageItem InitDefaultPageIndustrialJobTargetJobLayoutPageItem(IList<WidgetType> allowedWidgetType, string title = "")
        {
            JobLayoutPageItem page = new JobLayoutPageItem();
            page.Title = string.IsNullOrEmpty(title) ? LiteralsResx.DefaultPage : title;
            page.GridsterGridType = GridsterGridTypeEnumeration.Fixed; // fixed col row size

            if (allowedWidgetType.Contains(WidgetType.SingleTargetWidget))
                page.JobGridsterItems.Add(CreateJobGridsterItem(WidgetType.SingleTargetWidget, 24, 4, 0, 0));
            if (allowedWidgetType.Contains(WidgetType.AllSamplesGridWidget))
                page.JobGridsterItems.Add(CreateJobGridsterItem(WidgetType.AllSamplesGridWidget, 12, 8, 0, 4));
            if (allowedWidgetType.Contains(WidgetType.CieLab2DChart))
                page.JobGridsterItems.Add(CreateJobGridsterItem(WidgetType.CieLab2DChart, 12, 8, 12, 4));
            if (allowedWidgetType.Contains(WidgetType.SingleTargetMeasurementTrendChartWidget))
                page.JobGridsterItems.Add(CreateJobGridsterItem(WidgetType.SingleTargetMeasurementTrendChartWidget, 12, 8, 0, 12));
            if (allowedWidgetType.Contains(WidgetType.CieLab3DChart))
                page.JobGridsterItems.Add(CreateJobGridsterItem(WidgetType.CieLab3DChart, 12, 8, 12, 12));

            return page;
        }

        /// <summary>
        /// Industrial overview with correction is the single-multicolor overview page; the title
        /// passes through unchanged.
        /// </summary>
        public JobLayoutPageItem InitDefaultPageIndustrialWithCorrectionJobOverviewJobLayoutPageItem(IList<WidgetType> allowedWidgetType, string title = "")
        {
            return InitDefaultPageSingleMultiColorJobOverviewJobLayoutPageItem(allowedWidgetType, title);
        }

        /// <summary>
        /// Public entry to the private recipe wrapper chain, which ends in
        /// InitRecipePageJobLayoutPageItem.
        /// </summary>
        public JobLayoutPageItem InitRecipePageIndustrialWithCorrectionJobTargetJobLayoutPageItem(IList<WidgetType> allowedWidgetType)
        {
            return InitRecipePageSingleMultiColorWithCorrectionJobTargetJobLayoutPageItem(allowedWidgetType);
        }

        /// <summary>
        /// Industrial target with correction is the single-multicolor target page; the title passes
        /// through.
        /// </summary>
        public JobLayoutPageItem InitDefaultPageIndustrialWithCorrectionJobTargetJobLayoutPageItem(IList<WidgetType> allowedWidgetType, string title = "")
        {
            return InitDefaultPageSingleMultiColorJobTargetJobLayoutPageItem(allowedWidgetType, title);
        }

        /// <summary>
        /// Used to add a page to a tab. It takes the first authorized widget, and the second if
        /// there is one, in the order AuthorizedWidgets returns them. Both are placed as 3x2 tiles
        /// at column 0, row 0. GridsterGridType is not set here, so the page keeps the default of
        /// JobLayoutPageItem.
        /// </summary>
        public JobLayoutPageItem CreateNewJobLayoutPageItemWithOneDefaultWidget(JobLayoutTabType aJobLayoutTabType, string title)
        {
            List<WidgetType> defaultAuthorizedWidgets = new List<WidgetType>(aJobLayoutTabType.AuthorizedWidgets());
            JobLayoutPageItem newPage = new JobLayoutPageItem();
            newPage.Title = string.IsNullOrEmpty(title) ? LiteralsResx.DefaultPage : title;

            // With no authorized widgets this logs an error and still returns the titled page with
            // no tiles; nothing is thrown.
            if (defaultAuthorizedWidgets.Count == 0)
                logger.ErrorFormat("No allowed widgets for data context with TypeOid '({0}). Empty layout.", aJobLayoutTabType);

            if (defaultAuthorizedWidgets.Count > 0)
                newPage.JobGridsterItems.Add(CreateJobGridsterItem(defaultAuthorizedWidgets[0], 3, 2, 0, 0));
            if (defaultAuthorizedWidgets.Count > 1)
                newPage.JobGridsterItems.Add(CreateJobGridsterItem(defaultAuthorizedWidgets[1], 3, 2, 0, 0));
            return newPage;
        }

        /// <summary>
        /// Stores the widget type's Oid as the reference and its Name as the tile title. sizeX and
        /// sizeY are the width and height in grid cells; col and row are the top-left cell.
        /// </summary>
        public JobGridsterItem CreateJobGridsterItem(WidgetType widgetType, int sizeX, int sizeY, int col, int row)
        {
            return CreateJobGridsterItem(widgetType.Oid, widgetType.Name, sizeX, sizeY, col, row);
        }

        /// <summary>
        /// Static because it needs no factory state. It checks neither sizes nor positions, so
        /// overlapping or out-of-range tiles are stored as given.
        /// </summary>
        private static JobGridsterItem CreateJobGridsterItem(Guid widgetTypeOid, string title, int sizeX, int sizeY, int col, int row)
        {
            return new JobGridsterItem()
            {
                WidgetTypeOid = widgetTypeOid,
                Title = title,
                SizeX = sizeX,
                SizeY = sizeY,
                Col = col,
                Row = row
            };
        }
    }
}
