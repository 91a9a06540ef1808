/*
 * Wizard step that edits the tabbed widget layout of a colour quality. On entry, a colour quality
 * that needs supplementation is swapped for a supplemented clone so the layout can be shown; tabs
 * are built from the settings of the working copy and kept for reuse while the same instance comes
 * back. Grid and sub-menu events from the tab menu add or remove widgets and sub-menus. IsValid
 * saves the current tab layout into the working copy before validating it, and OnExitStepAsync
 * copies a clone's tab settings back to the real colour quality. Enter, exit and validation share
 * one lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Selratia.Domain.Constants;
using static Selratia.Domain.Constants.ToastModel;
using Selratia.Domain.DataContext;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate.JobVisibility;
using Selratia.Domain.Events;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Localization.Abstractions;
using Selratia.Ui.ColorQualityEditor.Service;
using Selratia.Ui.Gridster.Models;
using Selratia.Ui.Gridster.ViewModels;
using Selratia.Ui.Interfaces;
using Selratia.Ui.TabMenu.Models;
using Selratia.Ui.TabMenu.ViewModels;

namespace Selratia.Ui.ColorQualityEditor.ViewModels.Wizard;

public class ColorQualityWizardDisplayViewModel : ColibriViewModel, IColorQualityWizardStep
{
    private readonly IColibriLoggerSingleton logger;
    private readonly IJobSettingsFactory jobSettingsFactory;
    private readonly UiJobSettingsFactory uiJobSettingsFactory;

    private readonly IWhiteLabelService whiteLabelService;
    private readonly IFakeColorQualityService fakeColorQualityService;
    private readonly IColorQualityFactory colorQualityFactory;
    private readonly JobGridsterItemService jobGridsterItemService;
    private readonly IColorQualityUiValidationService colorQualityUiValidationService;

    private string errorMessage;
    /// <summary>
    /// The caller's instance, which receives the results on exit.
    /// </summary>
    private ColorQuality realColorQuality;
    /// <summary>
    /// Working copy that the tabs edit: either the same instance as realColorQuality or a
    /// supplemented clone of it.
    /// </summary>
    private ColorQuality colorQuality;
    /// <summary>
    /// Instance the current tabs were built for; a reference match on entry skips rebuilding them.
    /// </summary>
    private ColorQuality tabsInitializedForColorQuality;
    /// <summary>
    /// Working copy that belongs to those tabs, reused on re-entry so that earlier edits to a clone
    /// are not lost.
    /// </summary>
    private ColorQuality tabsWorkingColorQuality;
    private TabMenuViewModel tabMenuViewModel;
    private string settingsTitle;
    private readonly object enterExitValidLocker = new object();

    public ColorQualityWizardDisplayViewModel(UiJobSettingsFactory uiJobSettingsFactory,
        IColibriLoggerSingleton logger,
        IJobSettingsFactory jobSettingsFactory,
        IWhiteLabelService whiteLabelService,
        IFakeColorQualityService fakeColorQualityService,
        TabMenuViewModel tabMenuViewModel,
        IColorQualityFactory colorQualityFactory,
        JobGridsterItemService jobGridsterItemService,
        IColorQualityUiValidationService colorQualityUiValidationService)
    {
        WatchPropertyChanges = true;
        this.logger = logger;
        this.jobSettingsFactory = jobSettingsFactory;
        this.uiJobSettingsFactory = uiJobSettingsFactory;

        this.whiteLabelService = whiteLabelService;
        this.fakeColorQualityService = fakeColorQualityService;
        this.colorQualityFactory = colorQualityFactory;
        this.jobGridsterItemService = jobGridsterItemService;
        this.colorQualityUiValidationService = colorQualityUiValidationService;

        tabMenuViewModel.EnableEditStyle = true;
        tabMenuViewModel.EnableAddSubMenus = true;
        tabMenuViewModel.EnableRemoveSubMenus = true;
        tabMenuViewModel.EnableRenameSubMenus = true;

        TabMenuViewModel = tabMenuViewModel;

        TabMenuViewModel.SubMenuAdded += OnSubMenuAdded;
        TabMenuViewModel.SubMenuRemoved += OnSubMenuRemoved;

        // In the global settings context the title names the default display and is prefixed with
        // the colour quality label; otherwise it is just the display label.
        var displayTitle = GlobalSettingsContext.GlobalSettingsContextActive
            ? whiteLabelService.Whiten(LiteralsResx.ColorQualityDefaultDisplay)
            : whiteLabelService.Whiten(LiteralsResx.DISPLAY);

        SettingsTitle = GlobalSettingsContext.GlobalSettingsContextActive
            ? whiteLabelService.Whiten(LiteralsResx.ColorQuality) + " - " + displayTitle
            : displayTitle;
    }

    public void Initialize(ColorQuality newColorQuality)
    {
        // Both fields point to the same instance, so OnExitStepAsync copies nothing back for it.
        realColorQuality = colorQuality = newColorQuality;
        ErrorMessage = colorQuality.JobType.IsUndefined() ? LiteralsResx.UndefinedJobType : null;
    }

    public void UpdateVisibility(JobVisibilitySettings jobVisibilitySettings)
    {
        // Writes to the working copy, which may be a clone, then asks the tab menu to refresh.
        colorQuality.Settings.TemplateData.JobVisibilitySettings = jobVisibilitySettings;
        tabMenuViewModel.TriggerTabUpdate();
    }

    public string ErrorMessage
    {
        get => errorMessage;
        private set => SetValue(ref errorMessage, value);
    }

    public TabMenuViewModel TabMenuViewModel
    {
        get => tabMenuViewModel;
        // Unsubscribes and disposes any previous tab menu before storing the new one; in the
        // constructor the field is still null, so nothing is disposed there.
        private set
        {
            DisposeTabMenuViewModel();
            SetValue(ref tabMenuViewModel, value);
        }
    }

    public string SettingsTitle
    {
        get => settingsTitle;
        set => SetValue(ref settingsTitle, value);
    }

    private void CreateDefaultJobSettingsIntoColorQualityIfNeeded()
    {
        // Layout settings are created only when validation rejects the existing ones, so valid
        // layouts are left as they are.
        if (!colorQualityUiValidationService.AreLayoutSettingsValid(colorQuality))
        {
            jobSettingsFactory.CreateJobLayoutSettings(colorQuality);
        }
    }

    private void InitTabs()
    {
        CreateDefaultJobSettingsIntoColorQualityIfNeeded();
        uiJobSettingsFactory.CreateTemplateTabsFromColorQualitySettings(colorQuality,
            TabMenuViewModel,
            OnGridsterElementAdded,
            OnGridsterElementRemoved);
    }

    private void OnSubMenuAdded(object sender, TabMenuChangedEventArgs e)
    {
        AddNewSubMenu(e.TabModel);
    }

    private void OnSubMenuRemoved(object sender, TabMenuChangedEventArgs e)
    {
        RemoveSubMenu(e.TabModel, e.TabSubMenuModel);
    }

    private void AddNewSubMenu(TabModel tabModel)
    {
        // Looks up the tab by Index among the menu's own tab models; First throws if no tab
        // matches.
        TabModel parentTabModel = TabMenuViewModel.TabModels.First(t => t.Index == tabModel.Index);
        uiJobSettingsFactory.AppendAndSelectANewDefaultSubMenuTo(parentTabModel, OnGridsterElementAdded,
            OnGridsterElementRemoved);
    }

    private void RemoveSubMenu(TabModel tabModel, TabSubMenuModel tabSubMenuModelToRemove)
    {
        TabModel tabTemplateModel = TabMenuViewModel.TabModels.First(t => t.Index == tabModel.Index);
        tabTemplateModel.RemoveSubMenu(tabSubMenuModelToRemove.Index);
    }

    private void OnGridsterElementAdded(object sender, EventArgs e)
    {
        if (sender is not GridsterViewModel gridsterViewModel)
        {
            logger.Warn("Adding of Gridster failed - no sender!");
            return;
        }
        
        var selectedTab = TabMenuViewModel.GetSelectedTabModel();

        if (selectedTab == null)
        {
            logger.Warn("Could not find selected tab!");
            return;
        }
        
        if (selectedTab is not ColorQualityTabModel selectedColorQualityTab)
        {
            logger.Warn("Not a ColorQuality Tab!");
            return;
        }
        
        var dataContext = selectedColorQualityTab.DataContext;
        if (dataContext == null)
        {
            logger.WarnFormat("No data context for {0} '{1}'.", nameof(selectedColorQualityTab.TabTypeOid),
                selectedColorQualityTab.TabTypeOid);
            return;
        }

        var tabType = JobLayoutTabType.TryGetFromGuid(selectedColorQualityTab.TabTypeOid);
        if (tabType == null)
        {
            logger.ErrorFormat("Unknown tab type '{0}'.", selectedColorQualityTab.TabTypeOid);
            return;
        }

        // Copied into a list because it is searched twice below and passed to the item factory.
        List<WidgetType> authorizedWidgets = new List<WidgetType>(tabType.AuthorizedWidgets());

        // Grid items whose view model is not a widget chooser, or that have no selection, count as
        // Guid.Empty.
        var contained =
            new HashSet<Guid>(
                gridsterViewModel.GridsterItems.Select(i =>
                        (i.ViewModel as ColorQualityWizardWidgetChooserViewModel)?.SelectedWidgetTypeOid ?? Guid.Empty));

        // Picks the last authorized widget not yet on the grid, or else the first one. Example:
        // authorized A, B, C with C already placed gives B; if all three are placed it gives A; if
        // none are authorized it gives null.
        var defaultWidget = authorizedWidgets.LastOrDefault(i => !contained.Contains(i.Oid)) ?? authorizedWidgets.FirstOrDefault();

        // The column count falls back to 10 when the grid options give none; the same two size
        // values, 12 and 4, are passed to the item factory below, so the new item gets the size
        // its position was found for.
        GridsterWidgetService.GetBestPositionOfNewElement(
            gridsterViewModel.GridsterItems,
            gridsterViewModel.GridsterOptions.maxItemCols.GetValueOrDefault(10), 12, 4, 
            out int col, out int row);

        var item =
            jobGridsterItemService.CreateGridsterItemWidgetChooser(dataContext, authorizedWidgets,
                widgetType: defaultWidget, 12, 4, col, row);
        
        gridsterViewModel.GridsterItems.Add(item);
    }

    private void OnGridsterElementRemoved(object sender, RemoveElementEventArgs e)
    {
        var item = e.GridsterItem;

        if (sender is not GridsterViewModel gridsterViewModel || item == null)
        {
            logger.Warn("Removing of element failed - no sender view-model or no gridster item!");
            return;
        }

        // The last remaining element is never removed; the user gets an info toast instead.
        if (gridsterViewModel.GridsterItems.Count == 1)
        {
            logger.Info("At least one gridster element is required.");
            CreateToastr(LiteralsResx.NotAllowed, whiteLabelService.ModuleName(Selratia.Domain.Constants.ColibriModule.ColorQuality), ToastrTypeEnum.Success, ToastrMessageTypeEnum.ToastInfo);
            return;
        }

        // Keeps every item whose Hash differs from the removed item, so all items sharing that
        // hash are dropped, and then refills the collection in its original order.
        IList<GridsterItem> kept = new List<GridsterItem>();
        foreach (var gridsterItem in gridsterViewModel.GridsterItems)
        {
            if (gridsterItem.Hash != item.Hash)
            {
                kept.Add(gridsterItem);
            }
        }

        gridsterViewModel.GridsterItems.Clear();
        gridsterViewModel.GridsterItems.AddRange(kept);
    }

    private void SaveSettingsFromGridsterViewModelToColorQuality()
    {
        uiJobSettingsFactory.SaveCurrentLayoutSettingsToColorQuality(colorQuality, TabMenuViewModel.TabModels);
    }

    public bool IsValid(ColorQuality _)
    {
        lock (enterExitValidLocker)
        {
            try
            {
                // Writes the tab layout into the working copy first, so validation checks what the
                // user currently sees; the parameter is ignored.
                SaveSettingsFromGridsterViewModelToColorQuality();
                var valid = colorQualityUiValidationService.IsDisplayStepValid(colorQuality, out var warnings);

                foreach (var warning in warnings)
                {
                    CreateToastr(warning.Description, warning.Name, ToastrTypeEnum.Success, ToastrMessageTypeEnum.ToastWarning);
                }

                return valid;
            }
            catch (Exception e)
            {
                logger.Error(e);
                // Any exception from saving or validating is logged and treated as an invalid step
                // rather than passed on.
                return false;
            }
        }
    }

    public void Dispose()
    {
        logger.DebugFormat("{0}.{1}", this.GetType(), nameof(Dispose));
        DisposeTabMenuViewModel();
    }

    private void DisposeTabMenuViewModel()
    {
        if (tabMenuViewModel == null) return;

        tabMenuViewModel.SubMenuAdded -= OnSubMenuAdded;
        tabMenuViewModel.SubMenuRemoved -= OnSubMenuRemoved;
        tabMenuViewModel.Dispose();
    }

    public Task OnEnterStepAsync(ColorQuality aColorQuality)
    {
        lock (enterExitValidLocker)
        {
            // Reference comparison: an equal but distinct instance still causes the tabs to be
            // rebuilt.
            var reuseTabs = ReferenceEquals(tabsInitializedForColorQuality, aColorQuality);
            if (fakeColorQualityService.NeedsSupplementation(aColorQuality))
            {
                realColorQuality = aColorQuality;
                if (!reuseTabs)
                {
                    // A new clone is made only when the tabs are rebuilt; otherwise the earlier
                    // clone and its edits stay in use.
                    colorQuality = fakeColorQualityService.CreateSupplementedClone(realColorQuality, 0, 0.01, true);
                }
                else
                {
                    colorQuality = tabsWorkingColorQuality;
                }
            }
            else
            {
                // Makes the input the working copy and refreshes ErrorMessage; the supplementation
                // branch above leaves ErrorMessage as it was.
                Initialize(aColorQuality);
            }

            if (!reuseTabs)
            {
                InitTabs();
                tabsInitializedForColorQuality = aColorQuality;
                tabsWorkingColorQuality = colorQuality;
            }

            // Selects the first job sequence after the tabs are ready; with a null or empty list
            // no event is raised.
            if (colorQuality.JobSequences != null && colorQuality.JobSequences.Any())
            {
                colorQuality.RaiseSequenceChangedEvent(new SelectedJobSequenceChangedEventArgs(colorQuality.JobSequences.First().Oid));
            }

            return Task.CompletedTask;
        }
    }

    public Task OnExitStepAsync()
    {
        lock (enterExitValidLocker)
        {
            // Only the tab layout settings are copied back from a clone; any other data in the
            // clone is dropped.
            if (!ReferenceEquals(colorQuality, realColorQuality))
            {
                realColorQuality.Settings.LayoutSettings.JobLayoutTabSettings =
                colorQuality.Settings.LayoutSettings.JobLayoutTabSettings;
            }

            // tabsWorkingColorQuality still holds the clone, so re-entering with the same instance
            // reuses it.
            colorQuality = realColorQuality;

            return Task.CompletedTask;
        }
    }
}
