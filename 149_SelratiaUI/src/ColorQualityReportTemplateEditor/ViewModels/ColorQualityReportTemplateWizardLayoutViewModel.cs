/*
 * Keeps a ColorQualityReportTemplate's layout pages in step with an editable menu of page tabs and
 * with one page view model per page, all three linked by the page Oid. Initialize must run first:
 * it stores the template, listens for its border property changes, builds the page view models and
 * then the menu, whose first entry is made current. AddLayoutPage and the menu's add, remove and
 * change events update the template's LayoutPages, the menu entries and the view model collection
 * together, and selecting an entry sets CurrentLayoutPageViewModel. Sample ColorQuality instances
 * are built lazily and cached per job type. TakeOverLayoutToColorQualityReportTemplate writes the
 * menu texts and grid items back into the template pages, and IsValid reports whether that
 * write-back threw.
 */
using System.ComponentModel;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate;
using Selratia.Domain.Exceptions;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Produce.Cq.Entities.Constants;
using Selratia.Ui.ColorQualityEditor.ViewModels.Wizard;
using Selratia.Ui.EditableMenu.ViewModels;
using Selratia.Ui.Gridster.Models;
using Selratia.Ui.Interfaces;
using JetBrains.Annotations;

#pragma warning disable CS8618 // Non-nullable field is uninitialized. Consider declaring as nullable.

namespace Selratia.Ui.ColorQualityReportTemplateEditor.ViewModels;

public class ColorQualityReportTemplateWizardLayoutViewModel
    : ColibriViewModel, IColorQualityReportViewModel, IDisposable
{
    private readonly IColibriLoggerSingleton log;
    private readonly IObjectFactory objectFactory;

    private readonly IColorQualityReportTemplateLayoutPageFactory colorQualityReportTemplateLayoutPageFactory;
    private readonly IColorQualityFactory colorQualityFactory;
    private readonly IFakeColorQualityService fakeColorQualityService;
    
    /// <summary>
    /// Optional callback passed to Initialize; OnLoadingChanged forwards to it and does nothing
    /// while it is null.
    /// </summary>
    private Func<bool, Task>? onLoadingChanged;

    private EditableMenuViewModel? editableMenuViewModel;

    private ImprovedObservableCollection<ColorQualityReportTemplateLayoutPageViewModel>? layoutPageViewModels;
    
    private ColorQualityReportTemplateLayoutPageViewModel? currentLayoutPageViewModel;
    
    private string? settingsTitle;
    
    /// <summary>
    /// Each job type handled by GetOrCreateFakeColorQuality has its own cache field; it stays null
    /// until the first request for that type and is reused afterwards.
    /// </summary>
    private ColorQuality? cmykColorQuality;
    private ColorQuality? cmykCorrectionColorQuality;

    private ColorQuality? singleMultiColorQuality;
    private ColorQuality? singleMultiCorrectionColorQuality;


    private ColorQuality? industrialColorQuality;
    private ColorQuality? industrialWithCorrectionColorQuality;

    /// <summary>
    /// Raised when a page view model reports a page type change, and after a menu entry is added or
    /// removed.
    /// </summary>
    public event PageTypeChangedEventHandler? PageTypeChanged;

    public ColorQualityReportTemplateWizardLayoutViewModel(
        IObjectFactory objectFactory,
        IColibriLoggerSingleton log,
        IColorQualityReportTemplateLayoutPageFactory colorQualityReportTemplateLayoutPageFactory,
        IColorQualityFactory colorQualityFactory,
        IFakeColorQualityService fakeColorQualityService,
        IWhiteLabelService whiteLabelService)
    {
        WatchPropertyChanges = false;
        this.objectFactory = objectFactory;
        this.log = log;
        this.colorQualityReportTemplateLayoutPageFactory = colorQualityReportTemplateLayoutPageFactory;
        this.colorQualityFactory = colorQualityFactory;
        this.fakeColorQualityService = fakeColorQualityService;

        // Both branches pass a literal through whiteLabelService.Whiten; the global settings
        // context picks the template-specific display literal, otherwise the generic one.
        string display = GlobalSettingsContext.GlobalSettingsContextActive
            ? whiteLabelService.Whiten(LiteralsResx.ColorQualityReportTemplateDefaultDisplay)
            : whiteLabelService.Whiten(LiteralsResx.DISPLAY);

        // In the global settings context the title is "<template literal> - <display>", otherwise
        // just the display text.
        SettingsTitle = GlobalSettingsContext.GlobalSettingsContextActive
            ? whiteLabelService.Whiten(LiteralsResx.ColorQualityReportTemplate) + " - " + display
            : display;
    }

    /// <summary>
    /// Page view models are built before the menu so that, if selecting the first menu entry raises
    /// EditableMenuEntryChanged, the handler finds them in layoutPageViewModels rather than
    /// dereferencing null.
    /// </summary>
    public void Initialize(ColorQualityReportTemplate colorQualityReportTemplate, Func<bool, Task>? onLoadingChangedFunc = null)
    {
        log.Debug("Initialize ColorQualityReportTemplateWizardLayoutViewModel");
        ColorQualityReportTemplate = colorQualityReportTemplate;
        // Lets changes to the template's border settings reach the widgets already on the grids.
        ColorQualityReportTemplate.PropertyChanged += OnPropertyChanged;
        onLoadingChanged = onLoadingChangedFunc;
        InitLayoutPageViewModels();
        InitEditableMenu();
    }

    /// <summary>
    /// Only EnableWidgetBorders and BorderColor trigger work; other template property changes are
    /// ignored.
    /// </summary>
    private void OnPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName is nameof(ColorQualityReportTemplate.EnableWidgetBorders) or nameof(ColorQualityReportTemplate.BorderColor))
        {
            ChangeWidgetBorderSettings();
        }
    }

    [DoNotSerializeToUi]
    public ColorQualityReportTemplate ColorQualityReportTemplate { get; set; }

    public EditableMenuViewModel? EditableMenuViewModel
    {
        get => editableMenuViewModel;
        private set => SetValue(ref editableMenuViewModel, value);
    }

    [DoNotSerializeToUi]
    public ImprovedObservableCollection<ColorQualityReportTemplateLayoutPageViewModel>? LayoutPageViewModels
    {
        get => layoutPageViewModels;
        private set => SetValue(ref layoutPageViewModels, value);
    }
    
    public ColorQualityReportTemplateLayoutPageViewModel? CurrentLayoutPageViewModel
    {
        get => currentLayoutPageViewModel;
        private set => SetValue(ref currentLayoutPageViewModel, value);
    }
    
    public string? SettingsTitle
    {
        get => settingsTitle;
        set => SetValue(ref settingsTitle, value);
    }

    /// <summary>
    /// Builds one menu entry per template page in list order, with the page's Oid, its position as
    /// index and its Name as text, then makes the first entry current.
    /// </summary>
    private void InitEditableMenu()
    {
        EditableMenuViewModel = objectFactory.Create<EditableMenuViewModel>();
        EditableMenuViewModel.Initialize();
        EditableMenuViewModel.EnableTextEdit = true;
        EditableMenuViewModel.EnableAddEntry = true;
        EditableMenuViewModel.EnableRemoveEntry = true;
        EditableMenuViewModel.DefaultEntryName = LiteralsResx.ReportPage + " ";
        
        EditableMenuViewModel.EditableMenuEntryChanged += OnEditableMenuEntryChanged;
        EditableMenuViewModel.EditableMenuEntryAdded += OnEditableMenuEntryAdded;
        EditableMenuViewModel.EditableMenuEntryRemoved += OnEditableMenuEntryRemoved;

        ImprovedObservableCollection<EditableMenu.Models.EditableMenuEntry> entries = new ImprovedObservableCollection<EditableMenu.Models.EditableMenuEntry>();
        Int32 index = 0;
        foreach (ColorQualityReportTemplateLayoutPage layoutPage in ColorQualityReportTemplate.Data.Layout.LayoutPages)
        {
            entries.Add(
                CreateEditableMenuEntry(layoutPage.Oid, index, layoutPage.Name, true));
            index++;
        }

        EditableMenuViewModel.EditableMenuEntries = entries;
        
        // A template with no pages gets no current entry, so CurrentLayoutPageViewModel stays
        // null.
        if (EditableMenuViewModel?.EditableMenuEntries?.Count > 0)
        {
             EditableMenuViewModel.SetCurrentEntry(EditableMenuViewModel.EditableMenuEntries[0].Oid);
        }
       
    }

    /// <summary>
    /// Replaces the collection with one view model per template page, in the same order as
    /// LayoutPages.
    /// </summary>
    private void InitLayoutPageViewModels()
    {
        LayoutPageViewModels = new ImprovedObservableCollection<ColorQualityReportTemplateLayoutPageViewModel>();

        foreach (ColorQualityReportTemplateLayoutPage layoutPage in ColorQualityReportTemplate.Data.Layout.LayoutPages)
        {
            ColorQualityReportTemplateLayoutPageViewModel colorQualityReportTemplateLayoutPageViewModel = CreateColorQualityReportTemplateLayoutPageViewModel(layoutPage.Oid);
            LayoutPageViewModels.Add(colorQualityReportTemplateLayoutPageViewModel);
        }
    }

    private ColorQualityReportTemplateLayoutPage CreateColorQualityReportTemplateLayoutPage(JobLayoutTabType jobLayoutTabType)
    {
        return colorQualityReportTemplateLayoutPageFactory.GetDefaultColorQualityReportTemplateLayoutPage(jobLayoutTabType);
    }

    /// <summary>
    /// ConfigureAwait(false) keeps the continuation from being tied to the caller's synchronization
    /// context.
    /// </summary>
    [UsedImplicitly]
    public async Task OnLoadingChanged(bool b)
    {
        if (onLoadingChanged != null)
        {
            await onLoadingChanged.Invoke(b)
                .ConfigureAwait(false);
        }
    }

    /// <summary>
    /// Overwrites the default page's Oid so the new page matches the Oid of a menu entry that
    /// already exists.
    /// </summary>
    private ColorQualityReportTemplateLayoutPage CreateColorQualityReportTemplateLayoutPage(Guid oid)
    {
        ColorQualityReportTemplateLayoutPage colorQualityReportTemplateLayoutPage = colorQualityReportTemplateLayoutPageFactory.GetDefaultColorQualityReportTemplateLayoutPage();
        colorQualityReportTemplateLayoutPage.Oid = oid;
        return colorQualityReportTemplateLayoutPage;
    }

    private EditableMenu.Models.EditableMenuEntry CreateEditableMenuEntry(Guid oid, Int32 index, String name, Boolean isCurrent)
    {
        return new EditableMenu.Models.EditableMenuEntry(oid, index, name, isCurrent);
    }

    /// <summary>
    /// Each view model receives the template, its page Oid and this view model, and its
    /// PageTypeChanged is forwarded; Dispose removes that subscription.
    /// </summary>
    private ColorQualityReportTemplateLayoutPageViewModel CreateColorQualityReportTemplateLayoutPageViewModel(Guid oid)
    {
        ColorQualityReportTemplateLayoutPageViewModel colorQualityReportTemplateLayoutPageViewModel = objectFactory.Create<ColorQualityReportTemplateLayoutPageViewModel>();
        colorQualityReportTemplateLayoutPageViewModel.Initialize(ColorQualityReportTemplate, oid, this);
        colorQualityReportTemplateLayoutPageViewModel.PageTypeChanged += OnPageTypeChanged;
        return colorQualityReportTemplateLayoutPageViewModel;
    }

    /// <summary>
    /// The page is appended to the template first so its menu index is Count-1: with three pages
    /// already present the new entry gets index 3. The view model is added before SetCurrentEntry
    /// so selection can find it.
    /// </summary>
    public void AddLayoutPage(Guid jobLayoutTabTypeOid)
    {
        JobLayoutTabType jobLayoutTabType = JobLayoutTabType.TryGetFromGuid(jobLayoutTabTypeOid);
        ColorQualityReportTemplateLayoutPage layoutPage = CreateColorQualityReportTemplateLayoutPage(jobLayoutTabType);
        layoutPage.JobLayoutTabTypeOid = jobLayoutTabTypeOid;
        ColorQualityReportTemplate.Data.Layout.LayoutPages.Add(layoutPage);
        EditableMenu.Models.EditableMenuEntry entry = CreateEditableMenuEntry(layoutPage.Oid, ColorQualityReportTemplate.Data.Layout.LayoutPages.Count-1, layoutPage.Name, true);
        EditableMenuViewModel.EditableMenuEntries.Add(entry);
        ColorQualityReportTemplateLayoutPageViewModel layoutPageViewModel = CreateColorQualityReportTemplateLayoutPageViewModel(layoutPage.Oid);
        LayoutPageViewModels?.Add(layoutPageViewModel);
        
        EditableMenuViewModel.SetCurrentEntry(entry.Oid);
    }

    /// <summary>
    /// Selects the first page, in collection order, whose current tab type Oid matches; with no
    /// match the selection is left unchanged.
    /// </summary>
    public void MoveToFirstLayoutPageWithPageType(Guid pageType)
    {
        foreach (ColorQualityReportTemplateLayoutPageViewModel layoutPageViewModel in layoutPageViewModels!)
        {
            if (layoutPageViewModel.CurrentJobLayoutTabTypeOid == pageType)
            {
                EditableMenuViewModel.SetCurrentEntry(layoutPageViewModel.LayoutPageOid);
                return;
            }
        }
    }
    
    /// <summary>
    /// A null entry, or an Oid with no matching page view model, leaves CurrentLayoutPageViewModel
    /// unchanged.
    /// </summary>
    private void OnEditableMenuEntryChanged(object? sender, EditableMenuEntryChangedEventArgs e)
    {
        EditableMenu.Models.EditableMenuEntry? menuEntry = e.MenuEntry;
        if (menuEntry is null)
        {
            return;
        }

        foreach (ColorQualityReportTemplateLayoutPageViewModel layoutPageViewModel in layoutPageViewModels!)
        {
            if (layoutPageViewModel.LayoutPageOid == menuEntry.Oid)
            {
                CurrentLayoutPageViewModel = layoutPageViewModel;
                return;
            }
        }
    }

    /// <summary>
    /// Here the menu itself created the entry and its Oid, so a default page and a view model are
    /// created with that same Oid, and the entry text is replaced by the default page's name.
    /// </summary>
    private void OnEditableMenuEntryAdded(object? sender, EditableMenuEntryChangedEventArgs e)
    {
        ColorQualityReportTemplateLayoutPage layoutPage = CreateColorQualityReportTemplateLayoutPage(e.MenuEntry.Oid);
        ColorQualityReportTemplate.Data.Layout.LayoutPages.Add(layoutPage);
        EditableMenu.Models.EditableMenuEntry? menuEntry = EditableMenuViewModel.EditableMenuEntries.FirstOrDefault(en => en.Oid == e.MenuEntry.Oid);
        if (menuEntry is not null)
        {
            menuEntry.Text = layoutPage.Name;
        }
        
        ColorQualityReportTemplateLayoutPageViewModel layoutPageViewModel = CreateColorQualityReportTemplateLayoutPageViewModel(e.MenuEntry.Oid);
        LayoutPageViewModels!.Add(layoutPageViewModel);
        OnPageTypeChanged(new PageTypeChangedEventArgs());
    }
    
    /// <summary>
    /// Removes both the template page, looked up by Oid, and its view model. The return right after
    /// Remove ends the foreach before it would continue over the modified collection.
    /// </summary>
    private void OnEditableMenuEntryRemoved(object? sender, EditableMenuEntryChangedEventArgs e)
    {
        foreach (ColorQualityReportTemplateLayoutPageViewModel layoutPageViewModel in LayoutPageViewModels!)
        {
            if (layoutPageViewModel.LayoutPageOid == e.MenuEntry.Oid)
            {
                ColorQualityReportTemplate.Data.Layout.LayoutPages.Remove(ColorQualityReportTemplate.Data.Layout.GetLayoutPageByOid(layoutPageViewModel.LayoutPageOid));
                
                LayoutPageViewModels.Remove(layoutPageViewModel);
                OnPageTypeChanged(new PageTypeChangedEventArgs());
                return;
            }
        }
    }
    
    /// <summary>
    /// Re-routes events from page view models to the overridable handler below.
    /// </summary>
    private void OnPageTypeChanged(object? sender, PageTypeChangedEventArgs e)
    {
        OnPageTypeChanged(e);
    }

    /// <summary>
    /// A non-empty title on the new page type renames the menu's current entry, not the entry of
    /// the page that raised the event; the event is then re-raised with this view model as sender.
    /// </summary>
    protected virtual void OnPageTypeChanged(PageTypeChangedEventArgs e)
    {
        if (e.NewPageType is not null && !String.IsNullOrEmpty(e.NewPageType.Title))
        {
            EditableMenuViewModel.CurrentMenuEntry.Text = e.NewPageType.Title;
        }
        PageTypeChanged?.Invoke(this, e);
    }

    /// <summary>
    /// Copies the template's current border flag and color to every widget chooser on every page;
    /// label and data field items are left unchanged.
    /// </summary>
    private void ChangeWidgetBorderSettings()
    {
        foreach (ColorQualityReportTemplateLayoutPageViewModel layoutPageViewModel in LayoutPageViewModels!)
        {
            foreach (GridsterItem gridsterItem in layoutPageViewModel.GridsterViewModel.GridsterItems)
            {
                if (gridsterItem.ViewModel is ColorQualityWizardWidgetChooserViewModel widget)
                {
                    widget.BorderEnabled = ColorQualityReportTemplate.EnableWidgetBorders;
                    widget.BorderColor = ColorQualityReportTemplate.BorderColor;
                }
            }
        }
    }

    /// <summary>
    /// Changes the given instance in place, enabling every job visibility setting recursively and
    /// showing all UI parts, then returns that same instance.
    /// </summary>
    private ColorQuality SetAllVisible(ColorQuality colorQuality)
    {
        colorQuality.Settings.TemplateData.JobVisibilitySettings.SetAllSettingsRecursive(GuiElementStateEnum.ENABLED);
        colorQuality.Settings.TemplateData.JobVisibilitySettings.ShowAllUiParts = true;
        return colorQuality;
    }

    /// <summary>
    /// Maps the tab type Oid to its job type and fills that type's cache field via ??= on first
    /// use, so two calls whose tab types both map to Cmyk return the same cmykColorQuality.
    /// Undefined, PrintProductions and unknown job types throw instead of returning.
    /// </summary>
    public ColorQuality GetOrCreateFakeColorQuality(Guid jobLayoutTabTypeOid)
    {
        JobTypeEnum jobTypeEnum = JobLayoutTabType.TryGetFromGuid(jobLayoutTabTypeOid).JobType.TypeEnum;

        return jobTypeEnum switch
        {
            JobTypeEnum.Undefined => throw new UndefinedJobTypeException(),
            JobTypeEnum.SingleColor => singleMultiColorQuality ??= CreateSupplementedColorQuality(jobTypeEnum),
            JobTypeEnum.SingleColorWithCorrection => singleMultiCorrectionColorQuality ??= CreateSupplementedColorQuality(jobTypeEnum),
            JobTypeEnum.Cmyk => cmykColorQuality ??= CreateSupplementedColorQuality(jobTypeEnum),
            JobTypeEnum.CmykWithCorrection => cmykCorrectionColorQuality ??= CreateSupplementedColorQuality(jobTypeEnum),
            JobTypeEnum.PrintProductions => throw new NotImplementedException(),
            JobTypeEnum.Industrial => industrialColorQuality ??= CreateSupplementedColorQuality(jobTypeEnum),
            JobTypeEnum.IndustrialWithCorrection => industrialWithCorrectionColorQuality ??= CreateSupplementedColorQuality(jobTypeEnum),
            _ => throw new ArgumentOutOfRangeException(nameof(jobTypeEnum), jobTypeEnum, "Unknown job-type.")
        };
    }

    /// <summary>
    /// Starts from an empty ColorQuality for the job type, passes it to CreateSupplementedClone
    /// with the arguments shown, and makes the resulting clone fully visible.
    /// </summary>
    private ColorQuality CreateSupplementedColorQuality(JobTypeEnum jobTypeEnum)
    {
        ColorQuality colorQuality = colorQualityFactory.CreateEmpty(jobTypeEnum);
        return SetAllVisible(fakeColorQualityService.CreateSupplementedClone(colorQuality, 2, 0.01, true));
    }

    /// <summary>
    /// Runs the full write-back, so a successful check already updates the template; any exception
    /// is logged and turns the result into false, and pages handled before the exception keep their
    /// updated values.
    /// </summary>
    public bool IsValid()
    {
        bool valid = true;
        try
        {
            TakeOverLayoutToColorQualityReportTemplate();
        }catch(Exception e)
        {
            valid = false;
            log.Error(e);
        }

        return valid;
    }

    /// <summary>
    /// For each page view model, the page name is taken from the menu entry with the same Oid, and
    /// the page's grid item list is rebuilt from the current grid and replaces the previous one.
    /// For example, an item at x=2, y=1 spanning 3 cols and 2 rows becomes Column 2, Row 1, SizeX
    /// 3, SizeY 2.
    /// </summary>
    public void TakeOverLayoutToColorQualityReportTemplate()
    {
        foreach (ColorQualityReportTemplateLayoutPageViewModel layoutPageViewModel in LayoutPageViewModels)
        {
            EditableMenu.Models.EditableMenuEntry? menuEntry = EditableMenuViewModel.EditableMenuEntries.FirstOrDefault(e => e.Oid == layoutPageViewModel.LayoutPageOid);
            if (menuEntry is not null)
            {
                layoutPageViewModel.CurrentColorQualityReportTemplateLayoutPage.Name = menuEntry.Text;
            }

            ImprovedObservableCollection<ReportTemplateGridsterItem> gridsterItems = new ImprovedObservableCollection<ReportTemplateGridsterItem>();
            foreach (GridsterItem gridsterItem in layoutPageViewModel.GridsterViewModel.GridsterItems)
            {
                ReportTemplateGridsterItem reportTemplateGridsterItem = new ReportTemplateGridsterItem();

                reportTemplateGridsterItem.SizeX = gridsterItem.cols;
                reportTemplateGridsterItem.SizeY = gridsterItem.rows;
                reportTemplateGridsterItem.Column = gridsterItem.x;
                reportTemplateGridsterItem.Row = gridsterItem.y;

                // The element type follows the item's view model type, tested in this order; a
                // view model of none of these types yields an item with only position and size
                // set.
                if (gridsterItem.ViewModel is ColorQualityReportTemplateGridsterLabelViewModel label)
                {
                    reportTemplateGridsterItem.GridsterElementType = ReportTemplateGridsterElementType.Label;
                    reportTemplateGridsterItem.LabelValue = label.LabelValue;
                }
                else if (gridsterItem.ViewModel is ColorQualityReportTemplateGridsterDataFieldViewModel dataField)
                {
                    reportTemplateGridsterItem.GridsterElementType = ReportTemplateGridsterElementType.DataField;
                    reportTemplateGridsterItem.DataFieldEnumeration = dataField.CurrentDataFieldEnumeration;
                }
                else if (gridsterItem.ViewModel is ColorQualityWizardWidgetChooserViewModel widget)
                {
                    reportTemplateGridsterItem.GridsterElementType = ReportTemplateGridsterElementType.Widget;
                    reportTemplateGridsterItem.WidgetTypeOid = widget.SelectedWidgetTypeOid;
                    
                    // Settings are stored only when the selected widget implements
                    // IColibriDataContextWidget; otherwise Settings keeps its default.
                    if (widget.SelectedWidget is IColibriDataContextWidget colibriDataContextWidget)
                    {
                        reportTemplateGridsterItem.Settings = colibriDataContextWidget.GetSettings();
                    }
                }

                gridsterItems.Add(reportTemplateGridsterItem);
            }

            layoutPageViewModel.CurrentColorQualityReportTemplateLayoutPage.ReportTemplateGridsterItems = gridsterItems;
        }
    }

    /// <summary>
    /// Without a menu, Initialize never completed its menu setup and nothing is released. Otherwise
    /// the menu is detached from the change handler and disposed, then each non-null page view
    /// model is detached from PageTypeChanged and disposed.
    /// </summary>
    public void Dispose()
    {
        if (EditableMenuViewModel is null)
        {
            return;
        }

        EditableMenuViewModel.EditableMenuEntryChanged -= OnEditableMenuEntryChanged;
        EditableMenuViewModel.Dispose();

        if (LayoutPageViewModels is not null)
        {
            foreach (ColorQualityReportTemplateLayoutPageViewModel layoutPageViewModel in LayoutPageViewModels)
            {
                if (layoutPageViewModel is null)
                {
                    continue;
                }

                layoutPageViewModel.PageTypeChanged -= OnPageTypeChanged;
                layoutPageViewModel.Dispose();
            }
        }
    }
}
