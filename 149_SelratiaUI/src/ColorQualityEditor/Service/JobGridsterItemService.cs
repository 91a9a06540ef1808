using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Selratia.Domain.DataContext;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.Interfaces.Ui.Widgets.Settings;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Ui.ColorQualityEditor.ViewModels;
using Selratia.Ui.ColorQualityEditor.ViewModels.Wizard;
using Selratia.Ui.Gridster.Models;
using Selratia.Ui.Gridster.ViewModels;

namespace Selratia.Ui.ColorQualityEditor.Service;

/// <summary>
/// Converts <see cref="JobGridsterItem"/> to runtime <see cref="GridsterItem"/> instances and vice versa.
/// </summary>
public class JobGridsterItemService
{
    /// <summary>
    /// Factory to create runtime viewmodels (e.g. <see cref="ColorQualitySingleWidgetViewModel"/>).
    /// </summary>
    private readonly IObjectFactory objectFactory;

    /// <summary>
    /// Serializer for widget settings models.
    /// </summary>
    private readonly IWidgetSettingsSerializationService widgetSettingsSerializationService;
    
    /// <summary>
    /// logger
    /// </summary>
    private readonly IColibriLoggerSingleton logger;
    
    /// <summary>
    /// Initializes a new instance of <see cref="JobGridsterItemService"/>.
    /// </summary>
    /// <param name="objectFactory">Factory used to create runtime viewmodels (injected dependency).</param>
    /// <param name="widgetSettingsSerializationService">Serializer for widget settings (injected dependency).</param>
    public JobGridsterItemService(IObjectFactory objectFactory, IWidgetSettingsSerializationService widgetSettingsSerializationService, IColibriLoggerSingleton logger)
    {
        this.objectFactory = objectFactory;
        this.widgetSettingsSerializationService = widgetSettingsSerializationService;
        this.logger = logger;
    }
    
    /// <summary>
    /// Creates a <see cref="GridsterItem"/> from a <see cref="JobGridsterItem"/> definition.
    /// </summary>
    /// <param name="qcGridsterItem">Database `JobGridsterItem` used to initialize the gridster item.</param>
    /// <param name="viewModel">Runtime viewmodel bound to the gridster item.</param>
    /// <returns>A configured <see cref="GridsterItem"/> instance.</returns>
    public static GridsterItem CreateGridsterItemFromJobGridsterItem(JobGridsterItem qcGridsterItem, ColibriViewModel viewModel)
    {
        // SizeX/SizeY map to cols/rows and Col/Row to x/y; for example SizeX 2, SizeY 3, Col 4,
        // Row 0 gives a 2-column by 3-row item at x 4, y 0.
        return CreateGridsterItem(qcGridsterItem.SizeX, qcGridsterItem.SizeY, qcGridsterItem.Col, qcGridsterItem.Row, viewModel);
    }

    private static GridsterItem CreateGridsterItem(int cols, int rows, int x, int y, ColibriViewModel viewModel)
    {
        return new GridsterItem
                   {
                       cols = cols,
                       rows = rows,
                       x = x,
                       y = y,
                       ViewModel = viewModel
                   };
    }
    
    /// <summary>
    /// Materializes a list of <see cref="GridsterItem"/> from job definitions, creating appropriate viewmodels.
    /// </summary>
    /// <param name="jobGridsterItems">Collection of <see cref="JobGridsterItem"/> to materialize.</param>
    /// <param name="dataContext">Data context used to resolve widget types and create viewmodels.</param>
    /// <param name="authorizedWidgetTypes">Widget types that the current user is authorized to instantiate.</param>
    /// <returns>List of runtime <see cref="GridsterItem"/> instances with bound viewmodels.</returns>
    public List<GridsterItem> CreateGridsterItems(IEnumerable<JobGridsterItem> jobGridsterItems, IColibriDataContext dataContext, IList<WidgetType> authorizedWidgetTypes)
    {
        List<GridsterItem> items = new();
        foreach (JobGridsterItem qcGridsterItem in jobGridsterItems)
        {
            WidgetType widgetType = WidgetType.GetByOid(qcGridsterItem.WidgetTypeOid);
            // Unauthorised widget types are dropped rather than failing the whole page, so the
            // returned list can be shorter than the input; the log names the missing type.
            if (!authorizedWidgetTypes.Contains(widgetType))
            {
                this.logger.ErrorFormat("AuthorizedWidgetTypes does not contains widgetType {0}", widgetType.Name);
                continue;
            }
            ColorQualitySingleWidgetViewModel viewModel = objectFactory.Create<ColorQualitySingleWidgetViewModel>();
            // The view model must be initialized before it is wrapped, since the gridster item is
            // created around an already configured view model.
            viewModel.Initialize(widgetType, dataContext, qcGridsterItem.Settings);
            GridsterItem gridsterItemFromJobGridsterItem = CreateGridsterItemFromJobGridsterItem(qcGridsterItem, viewModel);
            // The view model takes the Id generated by the new gridster item, so both sides refer
            // to the same id; this has to run after the item is created.
            viewModel.Id = gridsterItemFromJobGridsterItem.Id;
            items.Add(gridsterItemFromJobGridsterItem);
        }
        return items;
    }
    
    /// <summary>
    /// Materializes gridster items for the widget chooser context.
    /// </summary>
    /// <param name="jobGridsterItems">Collection of <see cref="JobGridsterItem"/>.</param>
    /// <param name="dataContext">Data context used to resolve widget types.</param>
    /// <param name="authorizedWidgetTypes">Authorized widget types.</param>
    /// <returns>List of <see cref="GridsterItem"/> with widget chooser view models.</returns>
    public List<GridsterItem> CreateGridsterItemsWidgetChooser(IEnumerable<JobGridsterItem> jobGridsterItems, IColibriDataContext dataContext, IList<WidgetType> authorizedWidgetTypes)
    {
        List<GridsterItem> items = new();
        foreach (JobGridsterItem qcGridsterItem in jobGridsterItems)
        {
            // Unlike CreateGridsterItems, no authorisation filter is applied here: every stored
            // item gets a chooser, and the authorised list is handed to the chooser view model
            // instead.
            WidgetType widgetType = WidgetType.GetByOid(qcGridsterItem.WidgetTypeOid);
            items.Add(CreateGridsterItemWidgetChooserFromJobGridsterItem(dataContext, authorizedWidgetTypes, widgetType, qcGridsterItem));
        }
        return items;
    }
    
    private GridsterItem CreateGridsterItemWidgetChooserFromJobGridsterItem(IColibriDataContext dataContext, IEnumerable<WidgetType> authorizedWidgetTypes, WidgetType widgetType, JobGridsterItem qcGridsterItem)
    {
        // Passes the stored settings so an existing widget reopens with its saved configuration in
        // chooser mode.
        ColorQualityWizardWidgetChooserViewModel viewModel = CreateColorQualityWizardWidgetChooserViewModel(dataContext, authorizedWidgetTypes, widgetType, qcGridsterItem.Settings);
        GridsterItem gridsterItemFromJobGridsterItem = CreateGridsterItemFromJobGridsterItem(qcGridsterItem, viewModel);
        viewModel.Id = gridsterItemFromJobGridsterItem.Id;
        return gridsterItemFromJobGridsterItem;
    }
    
    /// <summary>
    /// Creates a <see cref="GridsterItem"/> to be used as a widget chooser target.
    /// </summary>
    /// <param name="dataContext">Data context used to create/resolve widget types.</param>
    /// <param name="authorizedWidgetTypes">Authorized widget types.</param>
    /// <param name="widgetType">Widget type being chosen.</param>
    /// <param name="cols">Number of columns.</param>
    /// <param name="rows">Number of rows.</param>
    /// <param name="x">X coordinate.</param>
    /// <param name="y">Y coordinate.</param>
    /// <returns>Runtime <see cref="GridsterItem"/> configured for widget chooser view model.</returns>
    public GridsterItem CreateGridsterItemWidgetChooser(IColibriDataContext dataContext, IEnumerable<WidgetType> authorizedWidgetTypes, WidgetType widgetType, int cols, int rows, int x, int y)
    {
        // A brand-new chooser has no stored settings, so null is passed and the chooser starts
        // from defaults.
        ColorQualityWizardWidgetChooserViewModel viewModel = CreateColorQualityWizardWidgetChooserViewModel(dataContext, authorizedWidgetTypes, widgetType, null);
        GridsterItem gridsterItemFromJobGridsterItem = CreateGridsterItem(cols, rows, x, y, viewModel);
        // Same id link as for loaded items, so a freshly placed chooser can be matched with its
        // grid item.
        viewModel.Id = gridsterItemFromJobGridsterItem.Id;
        return gridsterItemFromJobGridsterItem;
    }
    
    private ColorQualityWizardWidgetChooserViewModel CreateColorQualityWizardWidgetChooserViewModel(IColibriDataContext dataContext, IEnumerable<WidgetType> authorizedWidgetTypes, WidgetType widgetType, IWidgetSettingsModel? widgetSettingsModel)
    {
        ColorQualityWizardWidgetChooserViewModel viewModel = objectFactory.Create<ColorQualityWizardWidgetChooserViewModel>();
        // The chooser receives the full authorised list so the user can only switch to permitted
        // widget types.
        viewModel.Initialize(authorizedWidgetTypes, widgetType, dataContext, widgetSettingsModel);
        return viewModel;
    }
    
    /// <summary>
    /// Copies runtime gridster layout into a `JobLayoutPageItem` for persistence.
    /// </summary>
    /// <param name="jobLayoutPageItem">The `JobLayoutPageItem` to update.</param>
    /// <param name="title">The page title.</param>
    /// <param name="gridsterViewModel">Runtime gridster view model to copy from.</param>
    /// <exception cref="ArgumentNullException">Thrown when <paramref name="jobLayoutPageItem"/> or <paramref name="gridsterViewModel"/> is <c>null</c>.</exception>
    public void CopyGridsterViewModelToJobLayoutPageItem(JobLayoutPageItem jobLayoutPageItem, string title, GridsterViewModel gridsterViewModel)
    {
        // Both arguments are dereferenced below; an early check stops a half-cleared page if
        // either is null.
        if (jobLayoutPageItem is null)
        {
            throw new ArgumentNullException(nameof(jobLayoutPageItem));
        }

        if (gridsterViewModel is null)
        {
            throw new ArgumentNullException(nameof(gridsterViewModel));
        }
        // Title and grid type are overwritten even if no widget is saved.
        jobLayoutPageItem.Title = title;
        jobLayoutPageItem.GridsterGridType = gridsterViewModel.SelectedGridsterGridType;
        // Existing rows are discarded and rebuilt from the live grid, so the saved page ends up
        // holding only widgets currently on screen; an empty grid saves a page with no widgets.
        jobLayoutPageItem.JobGridsterItems.Clear();
        foreach (GridsterItem gridsterItem in gridsterViewModel.GridsterItems)
        {
            // Only widget-chooser items are written back, so this method expects the grid to be in
            // chooser (editing) mode; items built by CreateGridsterItems hold a single-widget view
            // model and are skipped with a warning.
            if (gridsterItem.ViewModel is ColorQualityWizardWidgetChooserViewModel viewModel)
            {
                Guid profileWidgetTypeOid = viewModel.SelectedWidgetTypeOid;
                string serializedSettings = null;
                // A selected widget that does not implement IColibriDataContextWidget, or no
                // selection at all, yields null here and falls to the warning branch.
                IWidgetSettingsModel? widgetSettingsModel = (viewModel.SelectedWidget as IColibriDataContextWidget)?.GetSettings();
                if (widgetSettingsModel != null)
                {
                    serializedSettings = widgetSettingsSerializationService.Serialize(widgetSettingsModel);
                }
                else
                {
                    logger.WarnFormat("{0} settingsModel is null for element: nothing will be saved for widget type {1}!", GetType(), viewModel.SelectedWidget?.Type);
                }
                // The row is still added when settings are null, so position, size and widget type
                // survive with a null SettingsBlob.
                jobLayoutPageItem.JobGridsterItems.Add(new JobGridsterItem
                                                           {
                                                               WidgetTypeOid = profileWidgetTypeOid,
                                                               Col = gridsterItem.x,
                                                               Row = gridsterItem.y,
                                                               SizeX = gridsterItem.cols,
                                                               SizeY = gridsterItem.rows,
                                                               SettingsBlob = serializedSettings
                                                           });
            }
            else
            {
                logger.WarnFormat("{0} widgetChooserViewModel is null for element nothing will be saved {1}!", GetType(), gridsterItem.ViewModel?.Type);
            }
        }
    }
}
