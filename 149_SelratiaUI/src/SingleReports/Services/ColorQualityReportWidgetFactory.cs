/*
 * Builds the ordered list of report widgets for one color quality report from a job and a report
 * template. InitColorQualitySingleReportWidgets stores the job and template in fields, keeps only
 * template pages whose tab type matches the job's type, and pairs those pages with data contexts.
 * It then emits a title widget and the page content for each page. Page content walks the template
 * items by row: labels, data fields and fixed-size widgets collect into a gridster grid, while
 * auto-size widget types flush that grid and become standalone widgets. The private helpers read
 * the stored template and job, so InitColorQualitySingleReportWidgets must run before any of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.DataContext;
using Selratia.Domain.DataContext.ColorQualityDataContext;
using Selratia.Domain.DataContext.ColorQualityDataContext.DataSource;
using Selratia.Domain.DataContext.DataSource.Interface;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate.WidgetSettings;
using Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate;
using Selratia.Domain.Events;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui.Widgets;
using Selratia.Domain.Interfaces.Ui.Widgets.Settings;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.SequentialGuids;
using Selratia.Ui.ColorQualityEditor.ViewModels;
using Selratia.Ui.Gridster.Models;
using Selratia.Ui.Gridster.ViewModels;
using Selratia.Ui.Interfaces;
using Selratia.Ui.SingleReports.Models;
using Selratia.Ui.SingleReports.ViewModels;
using Selratia.Ui.Widgets.TargetStripComparisonChart.ViewModels;

namespace Selratia.Ui.SingleReports.Services;

/// <summary>
/// State for a report lives in reportTemplate and colorQuality, and each
/// InitColorQualitySingleReportWidgets call overwrites it, so concurrent calls on one instance
/// would share these fields.
/// </summary>
public class ColorQualityReportWidgetFactory : IColorQualityReportWidgetFactory
{
	private readonly IObjectFactory objectFactory;
	private readonly IColorQualityDataContextFactory colorQualityDataContextFactory;
	private readonly IReportUnitHelper reportUnitHelper;

	/// <summary>
	/// Set by InitColorQualitySingleReportWidgets and read for border settings whenever a widget
	/// view model is created.
	/// </summary>
	private ColorQualityReportTemplate reportTemplate = null!;
	/// <summary>
	/// Set by InitColorQualitySingleReportWidgets and read by FindLiveJobGridsterItem to find the
	/// job's live widget settings.
	/// </summary>
	private ColorQuality colorQuality = null!;

	/// <summary>
	/// Widget types rendered as standalone ReportWidgets instead of inside a gridster grid, as
	/// checked by IsAutoSize. SingleTargetWidget, StripComparisonChart and SummaryWidget are not in
	/// AllowInnerBreakTypes, so they get AllowBreaksInside false.
	/// </summary>
	private static readonly List<WidgetType> AutoResizeWidgetTypes = new()
	{
		WidgetType.SingleTargetWidget,
		WidgetType.StripComparisonChart,
		WidgetType.AllSamplesGridWidget,
		WidgetType.AllPatchesGridWidget,
		WidgetType.GrayBalanceGridWidget,
		WidgetType.ProcessColorsGridWidget,
		WidgetType.SpotColorsGridWidget,
		WidgetType.SubstratesGridWidget,
		WidgetType.SecondariesGridWidget,
		WidgetType.TertiariesGridWidget,
		WidgetType.DeltaWidget,
		WidgetType.RecipeCorrectionHistoryGrid,
		WidgetType.ColorimetryWidget,
		WidgetType.SummaryWidget
	};

	/// <summary>
	///     Widgets that auto-resize but also allow page breaks inside their content.
	/// </summary>
	private static readonly List<WidgetType> AllowInnerBreakTypes = new()
	{
		WidgetType.AllSamplesGridWidget,
		WidgetType.AllPatchesGridWidget,
		WidgetType.GrayBalanceGridWidget,
		WidgetType.ProcessColorsGridWidget,
		WidgetType.SpotColorsGridWidget,
		WidgetType.SubstratesGridWidget,
		WidgetType.SecondariesGridWidget,
		WidgetType.TertiariesGridWidget,
		WidgetType.DeltaWidget,
		WidgetType.RecipeCorrectionHistoryGrid,
		WidgetType.ColorimetryWidget
	};

	public ColorQualityReportWidgetFactory(IObjectFactory objectFactory,
		IColorQualityDataContextFactory colorQualityDataContextFactory, IReportUnitHelper reportUnitHelper)
	{
		this.objectFactory = objectFactory;
		this.colorQualityDataContextFactory = colorQualityDataContextFactory;
		this.reportUnitHelper = reportUnitHelper;
	}

	/// <summary>
	/// Returns title and content widgets page by page, in the order the paged data contexts and
	/// their pages are enumerated.
	/// </summary>
	public IEnumerable<ReportWidget> InitColorQualitySingleReportWidgets(ColorQuality cq,
		ColorQualityReportTemplate template)
	{
		reportTemplate = template;
		colorQuality = cq;

		var reportWidgets = new List<ReportWidget>();
		var allowedLayoutPages = GetAllowedLayoutPages(cq, reportTemplate).ToList();
		var dataContexts = CreateDataContexts(cq, allowedLayoutPages);
		// Only the first page title gets false; every later title is created with true, so only
		// the first page starts without a page break.
		var pageBreak = false;

		foreach (var pagedDataContext in dataContexts)
			foreach (var colorQualityReportTemplateLayoutPage in pagedDataContext.Pages)
			{
				var widgetMargin = GetWidgetMarginsForPage(reportTemplate, colorQualityReportTemplateLayoutPage);

				reportWidgets.Add(CreatePageTitle(colorQualityReportTemplateLayoutPage, pageBreak));
				reportWidgets.AddRange(CreatePageContent(pagedDataContext.DataContext,
					colorQualityReportTemplateLayoutPage, widgetMargin));

				if (pageBreak == false)
				{
					pageBreak = true;
				}
			}

		return reportWidgets;
	}

	/// <summary>
	/// Uses neither stored field, so it can be called before InitColorQualitySingleReportWidgets.
	/// </summary>
	public ReportWidget ErrorWidget(string error)
	{
		var viewModel = objectFactory.Create<ColorQualitySingleReportErrorViewModel>();
		viewModel.Init(error);
		return new ReportWidget { ViewModel = viewModel };
	}

	/// <summary>
	/// Maps the page's sequence print setting to its MaxSequenceCount. An unrecognised setting
	/// throws ArgumentOutOfRangeException, which aborts the whole report build.
	/// </summary>
	private static int GetSequenceCountForPage(
		ColorQualityReportTemplateLayoutPage pageTemplate)
	{
		var reportTemplateSequencePrintType =
			ReportTemplateSequencePrintType.GetReportTemplateSequencePrintTypeByEnum(pageTemplate
				.SequencePrintEnumeration);
		if (reportTemplateSequencePrintType != null)
		{
			return reportTemplateSequencePrintType.MaxSequenceCount;
		}

		throw new ArgumentOutOfRangeException();
	}

	/// <summary>
	/// Handles each distinct tab type once. For non-CMYK tabs, every context the factory returns is
	/// paired with all of that tab's pages, so each page is rendered once per context.
	/// </summary>
	private IEnumerable<PagedDataContext> CreateDataContexts(ColorQuality cq,
		List<ColorQualityReportTemplateLayoutPage> allowedLayoutPages)
	{
		var dataContexts = new List<PagedDataContext>();
		var layoutPages = new HashSet<Guid>(allowedLayoutPages.Select(i => i.JobLayoutTabTypeOid));
		foreach (var tabOid in layoutPages)
		{
			var tabType = JobLayoutTabType.TryGetFromGuid(tabOid);
			if (tabType == JobLayoutTabType.CmykAndSpotJobMeasurement ||
			    tabType == JobLayoutTabType.CmykAndSpotWithCorrectionJobMeasurement)
			{
				dataContexts.AddRange(CreateContextsForCmykMeasurement(cq, allowedLayoutPages, tabOid));
			}
			else
			{
				var cqDataContexts = colorQualityDataContextFactory.CreateDataContextsFromOids(tabOid, cq, true);
				var tabPages = allowedLayoutPages.Where(i => i.JobLayoutTabTypeOid == tabOid).ToList();
				foreach (var colibriDataContext in cqDataContexts)
				{
					dataContexts.Add(new PagedDataContext(colibriDataContext, tabPages));
				}
			}
		}

		return dataContexts;
	}

	/// <summary>
	/// Creates one context for each recent non-calibration sequence, up to the largest
	/// MaxSequenceCount among the tab's pages. Max cannot see an empty sequence, because tabOid
	/// always comes from at least one allowed page.
	/// </summary>
	private IEnumerable<PagedDataContext> CreateContextsForCmykMeasurement(ColorQuality cq,
		List<ColorQualityReportTemplateLayoutPage> allowedLayoutPages, Guid tabOid)
	{
		var sequencesPerPage =
			allowedLayoutPages.Where(i => i.JobLayoutTabTypeOid == tabOid).Select(GetSequenceCountForPage)
				.Max();
		var sequenceCount = 0;
		var dataContexts = new List<PagedDataContext>();
		// Sorting by Sequence and then reversing puts the highest sequence first, so the most
		// recent sequences are the ones taken.
		var sequences = cq.JobSequences.Where(js => js.Classification != JobSequenceClassification.Calibration)
			.OrderBy(i => i.Sequence).Reverse();

		foreach (var jobSequence in sequences)
		{
			// Example: pages allowing 1 and 3 sequences give a limit of 3, so with sequences 1 to
			// 5 only 5, 4 and 3 are used.
			if (sequenceCount >= sequencesPerPage)
			{
				break;
			}

			sequenceCount++;

			// A fresh context is requested for each sequence. It must be exactly one
			// JobDataContext with a CmykAndSpotJobMeasurementDataSource, otherwise an exception
			// stops the build.
			var cqDataContexts = colorQualityDataContextFactory.CreateDataContextsFromOids(tabOid, cq, false);

			// A page is kept only while its own limit covers the current count. In the example,
			// the page allowing 1 gets sequence 5 only, and the page allowing 3 gets 5, 4 and 3.
			var tabPages = allowedLayoutPages.Where(i =>
				i.JobLayoutTabTypeOid == tabOid && GetSequenceCountForPage(i) >= sequenceCount).ToList();

			if (cqDataContexts.Count == 1)
			{
				if (cqDataContexts[0] is JobDataContext jobDataContext)
				{
					// The sequence-changed event for this sequence is raised on the job after the
					// fresh context is created and before that context is stored.
					if (jobDataContext.DataSource is CmykAndSpotJobMeasurementDataSource)
						cq.RaiseSequenceChangedEvent(new SelectedJobSequenceChangedEventArgs(jobSequence.Oid));
					else throw new Exception("DS error");
				}
				else
				{
					throw new Exception("Error error");
				}
			}
			else
			{
				throw new Exception("Error error error");
			}

			dataContexts.Add(new PagedDataContext(cqDataContexts[0], tabPages));
		}

		return dataContexts;
	}

	/// <summary>
	///     Returns a list of report templates pages that are applicable for given job.
	/// </summary>
	/// <param name="cq">job</param>
	private static IEnumerable<ColorQualityReportTemplateLayoutPage> GetAllowedLayoutPages(ColorQuality cq,
		ColorQualityReportTemplate template) => template.Data.Layout.LayoutPages.Where(i =>
		cq.JobType.TypeEnum == JobLayoutTabType.TryGetFromGuid(i.JobLayoutTabTypeOid)!.JobType.TypeEnum);

	/// <summary>
	/// Converts the page's MarginX from the template unit to millimeters. The result serves as the
	/// grid margin and, halved, as every widget's vertical margin.
	/// </summary>
	private double GetWidgetMarginsForPage(ColorQualityReportTemplate template,
		ColorQualityReportTemplateLayoutPage colorQualityReportTemplateLayoutPage) => reportUnitHelper.ConvertUnit(
		colorQualityReportTemplateLayoutPage.MarginX, template.Unit,
		ReportTemplateUnitEnumeration.Millimeter);

	/// <summary>
	/// Example of rowOffset: a label at row 0 with height 2 goes into a grid at y 0. An auto-size
	/// widget at row 2 with height 4 flushes that grid and sets rowOffset to 6. A label at row 6
	/// then starts a new grid at y 0.
	/// </summary>
	private IEnumerable<ReportWidget> CreatePageContent(IColibriDataContext dataContext,
		ColorQualityReportTemplateLayoutPage colorQualityReportTemplateLayoutPage,
		double widgetMargin)
	{
		var reportWidgets = new List<ReportWidget>();
		var gridsterItems = new List<GridsterItem>();
		var rowOffset = 0;

		// Ordering by Row is required because rowOffset only moves forward and is subtracted from
		// later rows.
		foreach (var colorQualityReportTemplateGridsterItem in colorQualityReportTemplateLayoutPage
			         .ReportTemplateGridsterItems.OrderBy(i => i.Row))
			switch (colorQualityReportTemplateGridsterItem.GridsterElementType)
			{
				case ReportTemplateGridsterElementType.DataField:
					gridsterItems.Add(CreateDataViewModel(colorQualityReportTemplateGridsterItem, rowOffset));
					break;
				case ReportTemplateGridsterElementType.Label:
					gridsterItems.Add(CreateLabelViewModel(colorQualityReportTemplateGridsterItem, rowOffset));
					break;
				case ReportTemplateGridsterElementType.Widget:
					if (IsAutoSize(colorQualityReportTemplateGridsterItem))
					{
						// A flushed grid is padded up to the auto-size widget's row before the
						// widget itself is added, which keeps the template's vertical order.
						if (gridsterItems.Count > 0)
						{
							reportWidgets.Add(WrapGridsterItems(gridsterItems, colorQualityReportTemplateGridsterItem,
								rowOffset, widgetMargin));
							gridsterItems = [];
						}

						// Later grid items are measured from the bottom of this auto-size widget.
						rowOffset = colorQualityReportTemplateGridsterItem.Row +
						            colorQualityReportTemplateGridsterItem.SizeY;
						reportWidgets.AddRange(
							CreateAutoSizeContentViewModel(colorQualityReportTemplateGridsterItem, dataContext));
					}
					else
					{
						gridsterItems.Add(CreateGridsterContentViewModel(colorQualityReportTemplateGridsterItem,
							dataContext, rowOffset));
					}

					break;
				default:
					// Any other element type aborts page creation.
					throw new ArgumentOutOfRangeException();
			}

		// Items left after the last auto-size widget form a final grid with no padding after it.
		if (gridsterItems.Count > 0)
		{
			reportWidgets.Add(WrapGridsterItems(gridsterItems, widgetMargin));
		}

		foreach (var reportWidget in reportWidgets)
		{
			// This overwrites the vertical margin of every widget on the page, including each
			// strip chart piece.
			reportWidget.MarginY = widgetMargin / 2;
		}

		return reportWidgets;
	}

	private ReportWidget WrapGridsterItems(List<GridsterItem> gridsterItems, double margin)
	{
		return WrapGridsterItems(gridsterItems, 0, margin);
	}

	/// <summary>
	/// Gap in template rows between the bottom of the last grid item and the next auto-size widget.
	/// Example: next row 10, rowOffset 2, last item y 3 with 2 rows gives 10 - 2 - 5 = 3.
	/// </summary>
	private ReportWidget WrapGridsterItems(List<GridsterItem> gridsterItems,
		ReportTemplateGridsterItem nextItem, int rowOffset, double margin)
	{
		var lastItem = gridsterItems.Last();
		var rowSpaceToFill = nextItem.Row - rowOffset - (lastItem.y + lastItem.rows);
		return WrapGridsterItems(gridsterItems, rowSpaceToFill, margin);
	}

	private ReportWidget WrapGridsterItems(List<GridsterItem> gridsterItems, int additionalSpaceAfter, double margin)
	{
		// Grid width in columns, also used as maxItemCols.
		const int columns = 24;

		var gridsterViewModel = new GridsterViewModel
		{
			SelectedGridsterGridType = GridsterGridTypeEnumeration.SixtyFour,
			GridsterOptions =
			{
				maxItemCols = columns,
				draggable =
				{
					enabled = false
				},
				resizable =
				{
					enabled = false
				},
				swap = false,
				pushItems = false,
				margin = (int?)margin,
			},
			ShowAddElementButton = false,
			ShowGridTypeSelection = false,
			ShowRemoveElementButtons = false,
			GridsterItems = new ImprovedObservableCollection<GridsterItem>(gridsterItems)
		};

		
		// add empty block between elements
		if (additionalSpaceAfter != 0 && gridsterViewModel.GridsterItems.Count > 0)
		{
			// The placeholder row is the last item's y plus the gap. With the numbers above, 3 + 3
			// puts a 1x1 empty item at y 6, which stretches the grid's height.
			gridsterViewModel.GridsterItems.Add(CreateEmptyPlaceholderGridsterItem(additionalSpaceAfter,
				gridsterViewModel.GridsterItems.Last().y));
		}

		// Grids may be split across printed pages.
		return new ReportWidget
		{
			ViewModel = gridsterViewModel,
			AllowBreaksInside = true
		};
	}

	/// <summary>
	/// A 1x1 empty item at column 1 whose only job is to extend the grid down to previousRow +
	/// additionalSpaceAfter.
	/// </summary>
	private static GridsterItem CreateEmptyPlaceholderGridsterItem(int additionalSpaceAfter, int previousRow)
	{
		var emptyGridsterItem = new GridsterItem
		{
			cols = 1,
			rows = 1,
			x = 1,
			y = previousRow + additionalSpaceAfter
		};
		return emptyGridsterItem;
	}

	/// <summary>
	/// Places a fixed-size widget at its template coordinates, shifted up by the current rowOffset.
	/// </summary>
	private GridsterItem CreateGridsterContentViewModel(
		ReportTemplateGridsterItem reportTemplateGridsterItem, IColibriDataContext dataContext,
		int rowOffset) => new()
	{
		cols = reportTemplateGridsterItem.SizeX,
		rows = reportTemplateGridsterItem.SizeY,
		x = reportTemplateGridsterItem.Column,
		y = reportTemplateGridsterItem.Row - rowOffset,
		ViewModel = CreateContentViewModel(reportTemplateGridsterItem, dataContext)
	};


	/// <summary>
	/// Strip comparison charts on a job overview context are split into one widget per strip. Every
	/// other auto-size type becomes a single widget.
	/// </summary>
	private List<ReportWidget> CreateAutoSizeContentViewModel(
		ReportTemplateGridsterItem reportTemplateGridsterItem, IColibriDataContext dataContext)
	{
		if (IsOverviewStripChart(reportTemplateGridsterItem, dataContext))
			return CreateStripComparisonCharts(reportTemplateGridsterItem, dataContext);

		return new List<ReportWidget>
		{
			new()
			{
				ViewModel = CreateContentViewModel(reportTemplateGridsterItem, dataContext),
				AllowBreaksInside = AllowBreaksInside(reportTemplateGridsterItem),
				MinHeightRatio = reportTemplateGridsterItem.SizeY * 1.0 / 24,
			}
		};
	}

	/// <summary>
	/// Builds the full chart view model only to read its comparison elements, then wraps each strip
	/// in its own headerless widget. If the view model is not a strip comparison chart, it returns
	/// an empty list.
	/// </summary>
	private List<ReportWidget> CreateStripComparisonCharts(ReportTemplateGridsterItem gridsterItem,
		IColibriDataContext dataContext)
	{
		var widgets = new List<ReportWidget>();

		var widgetType = WidgetType.GetByOid(gridsterItem.WidgetTypeOid ?? Guid.Empty);
		var vm = objectFactory.Create<ColorQualitySingleWidgetViewModel>();
		vm.Initialize(widgetType, dataContext, gridsterItem.Settings);
		vm.BorderEnabled = reportTemplate.EnableWidgetBorders;
		vm.BorderColor = reportTemplate.BorderColor;

		var scChartElements = (vm.WidgetViewModel as TargetStripComparisonChartViewModel)?.ComparisonElements;

		// Returns an empty list when the widget is not a strip comparison chart view model.
		if (scChartElements == null)
			return widgets;

		var settings = gridsterItem.Settings as TargetStripComparisonChartSettingsModel;

		// When the settings disable ShowAllSequences, only the last comparison element is kept.
		if (settings is { ShowAllSequences: false })
			scChartElements = [scChartElements.LastOrDefault()];

		foreach (var strip in scChartElements)
		{
			var wrapperVm = objectFactory.Create<ColorQualitySingleWidgetViewModel>();
			wrapperVm.BorderEnabled = reportTemplate.EnableWidgetBorders;
			wrapperVm.BorderColor = reportTemplate.BorderColor;

			// Each wrapper gets a new unique id so the strip widgets stay distinct.
			wrapperVm.Id = "id-" + SequentialGuidCreator.NewGuid();
			wrapperVm.WidgetTypeType = typeof(IStripComparisonChartWidget);
			wrapperVm.ModelType = typeof(ITargetStripComparisonChartSettingsModel);
			wrapperVm.RemoveHeader = true;

			var innerVm = ServiceLocator.ObjectFactory.Create<TargetStripComparisonChartViewModel>();
			innerVm.ActivateInfiniteScrolling = false;
			innerVm.ComparisonElements = [strip];
			innerVm.ScChartSettings = gridsterItem.Settings as TargetStripComparisonChartSettingsModel;

			wrapperVm.WidgetViewModel = innerVm;

			widgets.Add(new ReportWidget
			{
				ViewModel = wrapperVm,
				NoTopMargin = true,
				NoBottomMargin = true
			});
		}

		// The first strip gets the header and title and its top margin back, and the last strip
		// gets its bottom margin back, so the strips render as one continuous chart.
		if (widgets.Count == 0) return widgets;
		
		((ColorQualitySingleWidgetViewModel)widgets[0].ViewModel).RemoveHeader = false;
		((ColorQualitySingleWidgetViewModel)widgets[0].ViewModel).Title = WidgetType.StripComparisonChart.Name;
		widgets[0].NoTopMargin = false;
		widgets[^1].NoBottomMargin = false;

		return widgets;
	}

	/// <summary>
	/// True only for types in AllowInnerBreakTypes. An item without a widget type is looked up with
	/// Guid.Empty.
	/// </summary>
	private static bool AllowBreaksInside(ReportTemplateGridsterItem reportTemplateGridsterItem)
	{
		var widgetType = WidgetType.GetByOid(reportTemplateGridsterItem.WidgetTypeOid ?? Guid.Empty);
		return AllowInnerBreakTypes.Any(i => i == widgetType);
	}

	private static GridsterItem CreateLabelViewModel(
		ReportTemplateGridsterItem reportTemplateGridsterItem, int rowOffset) => CreateValueGridsterItem(
		reportTemplateGridsterItem, reportTemplateGridsterItem.LabelValue, rowOffset,
		reportTemplateGridsterItem.GridsterElementType);

	/// <summary>
	/// Picks the CSS class from the element type, and any other type leaves the class empty. The
	/// label value is HTML-encoded, so template text appears literally inside the span.
	/// </summary>
	private static GridsterItem CreateValueGridsterItem(
		ReportTemplateGridsterItem reportTemplateGridsterItem, string labelValue,
		int rowOffset, ReportTemplateGridsterElementType gridsterElementType)
	{
		var str = string.Empty;
		if (gridsterElementType == ReportTemplateGridsterElementType.Label)
		{
			str = "label-value";
		}
		else if (gridsterElementType == ReportTemplateGridsterElementType.DataField)
		{
			str = "data-field-value";
		}

		return new GridsterItem
		{
			cols = reportTemplateGridsterItem.SizeX,
			rows = reportTemplateGridsterItem.SizeY,
			x = reportTemplateGridsterItem.Column,
			y = reportTemplateGridsterItem.Row - rowOffset,
			TemplateHtml = $"<span class=\"{str}\">{WebUtility.HtmlEncode(labelValue)}</span>"
		};
	}

	/// <summary>
	/// Data fields also display LabelValue and differ from labels only in their CSS class.
	/// </summary>
	private static GridsterItem CreateDataViewModel(
		ReportTemplateGridsterItem reportTemplateGridsterItem, int rowOffset) => CreateValueGridsterItem(
		reportTemplateGridsterItem, reportTemplateGridsterItem.LabelValue, rowOffset,
		reportTemplateGridsterItem.GridsterElementType);

	/// <summary>
	/// The pageBreak flag is passed to the title view model, which receives false only for the
	/// first page.
	/// </summary>
	private ReportWidget CreatePageTitle(ColorQualityReportTemplateLayoutPage colorQualityReportTemplateLayoutPage,
		bool pageBreak)
	{
		var viewModel = objectFactory.Create<ColorQualitySingleReportTitleViewModel>();
		viewModel.Init(colorQualityReportTemplateLayoutPage.Name, pageBreak);
		return new ReportWidget { ViewModel = viewModel };
	}

	/// <summary>
	/// An item without a widget type oid is resolved with Guid.Empty. Borders follow the stored
	/// template, and settings pass through ResolveWidgetSettings.
	/// </summary>
	private ColibriViewModel CreateContentViewModel(ReportTemplateGridsterItem reportTemplateGridsterItem,
		IColibriDataContext dataContext)
	{
		var widgetTypeOid = reportTemplateGridsterItem.WidgetTypeOid ?? Guid.Empty;
		var widgetType = WidgetType.GetByOid(widgetTypeOid);

		var vm = objectFactory.Create<ColorQualitySingleWidgetViewModel>();
		vm.Initialize(widgetType, dataContext,
			ResolveWidgetSettings(widgetTypeOid, reportTemplateGridsterItem.Settings));
		
		vm.BorderEnabled = reportTemplate.EnableWidgetBorders;
		vm.BorderColor = reportTemplate.BorderColor;

		return vm;
	}

	// The report template's spectrum widget settings can differ from the job's current settings,
	// so the absorbance setting of the job's live spectrum widget is mirrored onto the template's
	// spectrum widget settings. Other widget types keep the template's settings.
	private IWidgetSettingsModel ResolveWidgetSettings(Guid widgetTypeOid, IWidgetSettingsModel templateSettings)
	{
		// This edits the template's spectrum settings object in place and then returns that same
		// object.
		if (templateSettings is not SpectrumChartSettings templateSpectrumSettings)
			return templateSettings;

		if (FindLiveJobGridsterItem(widgetTypeOid)?.Settings is SpectrumChartSettings liveSpectrumSettings)
			templateSpectrumSettings.ShowAbsorbance = liveSpectrumSettings.ShowAbsorbance;

		return templateSettings;
	}

	// Linear scan over the live job's layout widgets.
	private JobGridsterItem? FindLiveJobGridsterItem(Guid widgetTypeOid) =>
		colorQuality.Settings?.LayoutSettings?.JobLayoutTabSettings
			?.Tabs
			.SelectMany(tab => tab.LayoutPages)
			.SelectMany(page => page.JobGridsterItems)
			.FirstOrDefault(item => item.WidgetTypeOid == widgetTypeOid);

	/// <summary>
	/// True when the item's widget type is in AutoResizeWidgetTypes. Items without a widget type
	/// are looked up with Guid.Empty.
	/// </summary>
	private static bool IsAutoSize(ReportTemplateGridsterItem gridsterItem)
	{
		var widgetTypeOid = gridsterItem.WidgetTypeOid ?? Guid.Empty;
		var widgetType = WidgetType.GetByOid(widgetTypeOid);
		return AutoResizeWidgetTypes.Any(i => i == widgetType);
	}

	/// <summary>
	/// Matches only a context of type ColibriDataContext&lt;Guid, IDataSource&gt; whose DataSource
	/// is a JobOverviewDataSource.
	/// </summary>
	private static bool IsAJobOverViewDataSource(IColibriDataContext dataContext)
	{
		var widgetIsValid = false;
		if (dataContext is ColibriDataContext<Guid, IDataSource> { DataSource: JobOverviewDataSource })
			widgetIsValid = true;
		return widgetIsValid;
	}

	/// <summary>
	/// True only when the item is a strip comparison chart and the context is a job overview
	/// context. Only that combination is split into per-strip widgets.
	/// </summary>
	private static bool IsOverviewStripChart(ReportTemplateGridsterItem item, IColibriDataContext dataContext)
	{
		var widgetType = WidgetType.GetByOid(item.WidgetTypeOid ?? Guid.Empty);
		return WidgetType.StripComparisonChart == widgetType && IsAJobOverViewDataSource(dataContext);
	}
}
