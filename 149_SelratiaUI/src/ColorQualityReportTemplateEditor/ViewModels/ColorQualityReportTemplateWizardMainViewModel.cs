/*
 * Runs a four-step wizard that edits one color quality report template: information, header,
 * footer and layout. Initialize stores the template, builds progress bar steps whose navigation
 * and validation delegates call back into NavigateTo and StepValidation, and then builds a to-do
 * list of page types. Each step's child view model is created on the first visit, initialized with
 * the current template and cached until Dispose. The Previous and Next commands move the progress
 * bar and recompute the button states, and Save validates the current step before handing the
 * template to the UI service. Closing is allowed only while the template's tracking state is
 * Unchanged; otherwise a Save / Don't save / Cancel dialog decides what happens. Initialize must
 * run before navigation, the to-do list or saving, because all of them dereference the template or
 * the progress bar.
 */
using System.Collections.Concurrent;

namespace Selratia.Ui.ColorQualityReportTemplateEditor.ViewModels;

using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Constants;
using static Selratia.Domain.Constants.ToastModel;
using Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Framework.Time;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Modal.Models;
using Selratia.Ui.Modal.Services;
using Selratia.Ui.ProgressBar.Models;
using Selratia.Ui.ProgressBar.ViewModels;
using Selratia.Ui.ToDoList.Models;
using Selratia.Ui.ToDoList.ViewModels;
using ObriLin.Core.Commands;
using ObriLin.Core.Routing;
using ObriLin.Core.Serialization;

/// <summary>
/// The placeholder name matches the ColorQualityReportTemplateOid property, whose value BuildRoute
/// places in the last route segment.
/// </summary>
[RamphastosRoutingAttribute("colorqualityreporttemplate/{ColorQualityReportTemplateOid}")]
public class ColorQualityReportTemplateWizardMainViewModel : ColibriViewModel,
                                                             IDisposable,
                                                             IClosableAware,
                                                             IRouting,
                                                             IWindowName
{
    private readonly IObjectFactory objectFactory;
    private readonly IColibriLogger log;
    private readonly global::Selratia.Domain.Interfaces.Ui.IWhiteLabelService whiteLabelService;
    private readonly IColorQualityReportTemplateUiService colorQualityReportTemplateUiService;

    /// <summary>
    /// Cached step view models stay null until their step is first shown or validated; only the
    /// layout one also carries an event subscription, which Dispose removes.
    /// </summary>
    private ColorQualityReportTemplateWizardInformationViewModel informationViewModel;
    private ColorQualityReportTemplateWizardHeaderViewModel headerViewModel;
    private ColorQualityReportTemplateWizardFooterViewModel footerViewModel;
    private ColorQualityReportTemplateWizardLayoutViewModel layoutViewModel;

    public const string Route = "colorqualityreporttemplate";

    public ColorQualityReportTemplateWizardMainViewModel(IObjectFactory objectFactory,
                                                         IColibriLogger log,
                                                         IWhiteLabelService whiteLabelService,
                                                         IColorQualityReportTemplateUiService colorQualityReportTemplateUiService)
    {
        WatchPropertyChanges = false;
        this.objectFactory = objectFactory;
        this.log = log;
        this.whiteLabelService = whiteLabelService;
        this.colorQualityReportTemplateUiService = colorQualityReportTemplateUiService;
        // Gives the view a non-null widget before Initialize selects a real step.
        CurrentStepWidget = new SelratiaEmptyViewModel();
    }

    public static string BuildRoute(Guid colorQualityReportTemplateOid)
    {
        // For example, a template oid G yields "main/colorqualityreporttemplate/G"; GetRoute
        // passes Guid.Empty when no template is set.
        return $"main/{Route}/{colorQualityReportTemplateOid}";
    }

    public string GetRoute()
    {
        return BuildRoute(ColorQualityReportTemplateOid);
    }

    public string TryGetName()
    {
        // A null template or an empty name gives just the localized label, while a name such as
        // "Press A" gives "Press A - " followed by the label.
        string returnValue = ColorQualityReportTemplate?.Name ?? "";
        return string.IsNullOrEmpty(returnValue) ? LiteralsResx.ColorQualityReportTemplate
                   : $"{returnValue} - {LiteralsResx.ColorQualityReportTemplate}";
    }

    private ColorQualityReportTemplate colorQualityReportTemplate;
    private ProgressBarViewModel progressBarViewModel;
    private ColibriViewModel currentStepWidget;

    public void Initialize(ColorQualityReportTemplate newColorQualityReportTemplate, bool validateAllSteps,
                           ColorQualityReportTemplateWizardStepEnumeration wizardStep=ColorQualityReportTemplateWizardStepEnumeration.ReportTemplateInformation)
    {
        log.Debug("Initialize ColorQualityReportTemplateWizardMainViewModel");
        // Set first because building the steps navigates to a step, and that creates a child view
        // model initialized with this template.
        ColorQualityReportTemplate = newColorQualityReportTemplate ?? throw new ArgumentNullException(nameof(newColorQualityReportTemplate));
        InitProgressBar(validateAllSteps, wizardStep);
        InitToDoList();
    }

    /// <summary>
    /// Guid.Empty until Initialize has assigned a template.
    /// </summary>
    public Guid ColorQualityReportTemplateOid => ColorQualityReportTemplate?.Oid ?? Guid.Empty;

    [RamphastosSerializeSessionOnly]
    public ColorQualityReportTemplate ColorQualityReportTemplate {
        // Unlike the other properties, the setter stores the value directly and does not go
        // through SetValue.
        get => colorQualityReportTemplate;
        set => colorQualityReportTemplate = value;
    }

    public ProgressBarViewModel ProgressBarViewModel {
        get => progressBarViewModel;
        set => SetValue(ref progressBarViewModel, value);
    }

    public ColibriViewModel CurrentStepWidget {
        get => currentStepWidget;
        set => SetValue(ref currentStepWidget, value);
    }

    private void InitProgressBar(bool validateAllSteps=false,
                                 ColorQualityReportTemplateWizardStepEnumeration selectedWizardStep=ColorQualityReportTemplateWizardStepEnumeration.ReportTemplateInformation)
    {
        log.Debug("Create Wizard Steps");

        // Each call replaces the whole progress bar, so earlier step statuses are discarded.
        ProgressBarViewModel = objectFactory.Create<ProgressBarViewModel>();
        ImprovedObservableCollection<ProgressBarStep> steps = new();

        int stepIndex = 0;
        steps.Add(CreateWizardStep(stepIndex++, ColorQualityReportTemplateWizardStepEnumeration.ReportTemplateInformation, LiteralsResx.INFORMATION, selectedWizardStep));
        steps.Add(CreateWizardStep(stepIndex++, ColorQualityReportTemplateWizardStepEnumeration.ReportTemplateHeader, LiteralsResx.Header, selectedWizardStep));
        steps.Add(CreateWizardStep(stepIndex++, ColorQualityReportTemplateWizardStepEnumeration.ReportTemplateFooter, LiteralsResx.Footer, selectedWizardStep));
        // The last step uses stepIndex without incrementing, giving indices 0 to 3 in wizard
        // order.
        steps.Add(CreateWizardStep(stepIndex, ColorQualityReportTemplateWizardStepEnumeration.ReportTemplateLayout, LiteralsResx.DISPLAY, selectedWizardStep));

        ProgressBarViewModel.Steps = steps;

        // Shows the starting step's widget and sets the button states; optional validation runs
        // only after the steps are assigned.
        NavigateTo(selectedWizardStep);

        if (validateAllSteps) {
            ProgressBarViewModel.ValidateAllSteps();
        }
    }

    private void InitToDoList() 
    {
        log.Debug("Create TODO List");
        ToDoListViewModel = new ToDoListViewModel();
        ToDoListViewModel.EnableListFont = true;
        ToDoListViewModel.EnableLineThrough = false;
        ToDoListViewModel.EnableToggleEntries = false;
        ToDoListViewModel.EnableMandatoryDescription = false;
        // This subscription is removed again in Dispose before the to-do list is disposed.
        ToDoListViewModel.ListEntryClicked += OnToDoListEntryClicked;

        ImprovedObservableCollection<ListEntry> toDoListEntries = new();
        var jobLayoutTabTypes = Domain.Constants.JobLayoutTabType.AllTypes();
        var i = 0;
        // Read once before the loop, so every entry's done flag reflects the layout pages as they
        // are at this moment.
        var alreadyDefinedPageTypesOids = GetAlreadyDefinedPageTypes();
        foreach (var jobLayoutTabType in jobLayoutTabTypes) 
        {
            // The entry index follows the order of AllTypes; for example, if the layout has pages
            // of types A, A and C, the A and C entries start done and the others start not done.
            var toDoListEntry = new ListEntry(jobLayoutTabType.Oid, i++, jobLayoutTabType.DisplayName, alreadyDefinedPageTypesOids.Contains(jobLayoutTabType.Oid), false);
            toDoListEntries.Add(toDoListEntry);
        }
        ToDoListViewModel.ListEntries = toDoListEntries;
    }

    private ProgressBarStep CreateWizardStep(
        int index,
        ColorQualityReportTemplateWizardStepEnumeration stepEnum,
        string title,
        ColorQualityReportTemplateWizardStepEnumeration activeStep)
    {
        // Each lambda captures its own stepEnum, so clicking or validating a step always targets
        // that step rather than the one active when the bar was built.
        return new ProgressBarStep
        {
            StepId             = stepEnum.ToString(),
            IsActiveStep       = activeStep == stepEnum,
            Index               = index,
            Status              = ProgressBarStepStatus.Todo,
            Title               = title,
            NavigationAction    = () => NavigateTo(stepEnum),
            ValidationAction    = (out bool valid) => StepValidation(stepEnum, out valid),
        };
    }

    /// <summary>
    /// Besides swapping the widget, each case sets the whitened help text, and the to-do list is
    /// shown only on the layout step; an undefined enum value throws.
    /// </summary>
    private void NavigateTo(ColorQualityReportTemplateWizardStepEnumeration wizardStep)
    {
        ColibriViewModel newViewModel;
        switch (wizardStep) {
            case ColorQualityReportTemplateWizardStepEnumeration.ReportTemplateInformation:
                newViewModel = GetOrCreateInformationViewModel();
                CurrentHelpText = whiteLabelService.Whiten(LiteralsResx.ColorQualityReportTemplateInformationHelpText);
                ToDoListVisible = false;
                break;
            case ColorQualityReportTemplateWizardStepEnumeration.ReportTemplateHeader:
                newViewModel = GetOrCreateHeaderViewModel();
                CurrentHelpText = whiteLabelService.Whiten(LiteralsResx.ColorQualityReportTemplateHeaderHelpText);
                ToDoListVisible = false;
                break;
            case ColorQualityReportTemplateWizardStepEnumeration.ReportTemplateFooter:
                newViewModel = GetOrCreateFooterViewModel();
                CurrentHelpText = whiteLabelService.Whiten(LiteralsResx.ColorQualityReportTemplateFooterHelpText);
                ToDoListVisible = false;
                break;
            case ColorQualityReportTemplateWizardStepEnumeration.ReportTemplateLayout:
                newViewModel = GetOrCreateLayoutViewModel();
                CurrentHelpText = whiteLabelService.Whiten(LiteralsResx.ColorQualityReportTemplateLayoutHelpText);
                ToDoListVisible = true;
                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(wizardStep), wizardStep, null);
        }
        
        // Covers a factory that returns null: the previous widget and button states are left
        // unchanged.
        if (newViewModel == null) {
            log.Error("newViewModel is null");
            return;
        }

        CurrentStepWidget = newViewModel;
        DisplayPreviousAndNextButtons();
    }

    /// <summary>
    /// Same step-to-view-model mapping as NavigateTo but without touching help text or visibility,
    /// so validating a step that was never visited still creates and caches its view model.
    /// </summary>
    private ColibriViewModel GetStepViewModel(ColorQualityReportTemplateWizardStepEnumeration wizardStepEnumeration) {
        switch (wizardStepEnumeration) {
            case ColorQualityReportTemplateWizardStepEnumeration.ReportTemplateInformation:
                return GetOrCreateInformationViewModel();
            case ColorQualityReportTemplateWizardStepEnumeration.ReportTemplateHeader:
                return GetOrCreateHeaderViewModel();
            case ColorQualityReportTemplateWizardStepEnumeration.ReportTemplateFooter:
                return GetOrCreateFooterViewModel();
            case ColorQualityReportTemplateWizardStepEnumeration.ReportTemplateLayout:
                return GetOrCreateLayoutViewModel();
            default:
                throw new ArgumentOutOfRangeException(nameof(wizardStepEnumeration), wizardStepEnumeration, null);
        }
    }

    private ColorQualityReportTemplateWizardInformationViewModel GetOrCreateInformationViewModel()
    {
        // The ??= assignment creates the view model once; later calls return the cached instance
        // with any edits made in it.
        return informationViewModel ??= CreateInformationViewModel();
    }

    private ColorQualityReportTemplateWizardInformationViewModel CreateInformationViewModel()
    {
        var newViewModel = objectFactory.Create<ColorQualityReportTemplateWizardInformationViewModel>();
        newViewModel.Initialize(ColorQualityReportTemplate);
        return newViewModel;
    }

    private ColorQualityReportTemplateWizardHeaderViewModel GetOrCreateHeaderViewModel()
    {
        return headerViewModel ??= CreateHeaderViewModel();
    }

    private ColorQualityReportTemplateWizardHeaderViewModel CreateHeaderViewModel()
    {
        var newViewModel = objectFactory.Create<ColorQualityReportTemplateWizardHeaderViewModel>();
        newViewModel.Initialize(ColorQualityReportTemplate);
        return newViewModel;
    }

    private ColorQualityReportTemplateWizardFooterViewModel GetOrCreateFooterViewModel()
    {
        return footerViewModel ??= CreateFooterViewModel();
    }

    private ColorQualityReportTemplateWizardFooterViewModel CreateFooterViewModel()
    {
        var newViewModel = objectFactory.Create<ColorQualityReportTemplateWizardFooterViewModel>();
        newViewModel.Initialize(ColorQualityReportTemplate);
        return newViewModel;
    }

    private ColorQualityReportTemplateWizardLayoutViewModel GetOrCreateLayoutViewModel()
    {
        return layoutViewModel ??= CreateLayoutViewModel();
    }

    private ColorQualityReportTemplateWizardLayoutViewModel CreateLayoutViewModel()
    {
        var newViewModel = objectFactory.Create<ColorQualityReportTemplateWizardLayoutViewModel>();
        // The layout step also receives OnLoadingChanged so it can drive the Loading overlay, and
        // its PageTypeChanged event keeps the to-do list in sync.
        newViewModel.Initialize(ColorQualityReportTemplate, OnLoadingChanged);
        newViewModel.PageTypeChanged += OnPageTypeChanged;
        return newViewModel;
    }

    private static bool IsStepValid(IColorQualityReportViewModel reportViewModel)
    {
        // A step whose view model does not implement IColorQualityReportViewModel reaches here as
        // null from the "as" cast and counts as valid.
        return reportViewModel == null || reportViewModel.IsValid();
    }

    private async Task OnLoadingChanged(bool b)
    {
        // With true, the task completes only after the loading animation wait, so the caller's
        // heavy work starts once the overlay can be shown; with false it completes immediately.
        Loading = b;
        if (b) {
            await SleepService.WaitForLoadingAnimationAsync(CancellationToken.None).ConfigureAwait(false);
        }
    }

    private void StepValidation(ColorQualityReportTemplateWizardStepEnumeration wizardStepEnumeration, out bool isValid)
    {
        // Any exception, including one thrown while creating the step view model, is turned into
        // an invalid result plus a modal error toast instead of propagating to the progress bar.
        try {
            var reportViewModel = GetStepViewModel(wizardStepEnumeration) as IColorQualityReportViewModel;
            isValid = IsStepValid(reportViewModel);
        } catch (Exception ex) {
            log.Error(ex.Message, ex);
            CreateToastr(ex.Message, whiteLabelService.ModuleName(ColibriModule.ColorQuality), ToastrTypeEnum.Error,
                         ToastrMessageTypeEnum.ModalDialog,ex);
            isValid = false;
        }
    }
    
    /*
     * Actions
     */
    
    private string currentHelpText;

    /// <summary>
    /// Only NavigateTo changes this, so it always matches the step last navigated to.
    /// </summary>
    public string CurrentHelpText {
        get => currentHelpText;
        private set => SetValue(ref currentHelpText, value);
    }

    private bool saving;

    /// <summary>
    /// True for the duration of SaveCommand, including early returns, because the finally block
    /// resets it.
    /// </summary>
    public bool Saving {
        get => saving;
        private set => SetValue(ref saving, value);
    }
    
    /*
     * To Do List
     */
    private bool toDoListVisible;

    public bool ToDoListVisible {
        get => toDoListVisible;
        private set => SetValue(ref toDoListVisible, value);
    }

    private ToDoListViewModel toDoListViewModel;

    public ToDoListViewModel ToDoListViewModel {
        get => toDoListViewModel;
        set => SetValue(ref toDoListViewModel, value);
    }

    private bool loading;

    /// <summary>
    /// Set by the layout step's callback and by the to-do click handler.
    /// </summary>
    public bool Loading {
        get => loading;
        private set => SetValue(ref loading, value);
    }
    
    /*
     * Navigation Actions
     */

    private bool saveButtonVisible;
    private bool previousStepButtonEnabled;
    private bool nextStepButtonEnabled;

    /// <summary>
    /// These three flags are written together by DisplayPreviousAndNextButtons and nowhere else in
    /// this class.
    /// </summary>
    public bool SaveButtonVisible {
        get => saveButtonVisible;
        set => SetValue(ref saveButtonVisible, value);
    }
    
    public bool PreviousStepButtonEnabled {
        get => previousStepButtonEnabled;
        set => SetValue(ref previousStepButtonEnabled, value);
    }

    public bool NextStepButtonEnabled {
        get => nextStepButtonEnabled;
        set => SetValue(ref nextStepButtonEnabled, value);
    }


    [RamphastosCommand]
    public void PreviousStepCommand()
    {
        // Button states are refreshed after the bar moves; NavigateTo also refreshes them if the
        // bar invokes the step's navigation action.
        ProgressBarViewModel.PreviousStep(true);
        DisplayPreviousAndNextButtons();
    }

    [RamphastosCommand]
    public void NextStepCommand()
    {
        ProgressBarViewModel.NextStep(true);
        DisplayPreviousAndNextButtons();
    }

    private void DisplayPreviousAndNextButtons()
    {
        // Reads the field directly, so calling this before InitProgressBar throws; with no current
        // step everything is disabled and a warning is logged.
        if (progressBarViewModel.CurrentProgressBarStep == null) {
            NextStepButtonEnabled = false;
            PreviousStepButtonEnabled = false;
            SaveButtonVisible = false;
            log.Warn("No current wizard step defined.");
        } else if (progressBarViewModel.AtTheBeginning()) {
            NextStepButtonEnabled = true;
            PreviousStepButtonEnabled = false;
            SaveButtonVisible = false;
        } else if (progressBarViewModel.AtTheEnd()) {
            NextStepButtonEnabled = false;
            PreviousStepButtonEnabled = true;
            SaveButtonVisible = true;
        } else {
            NextStepButtonEnabled = true;
            PreviousStepButtonEnabled = true;
            SaveButtonVisible = false;
        }
    }
    
    /*
     * Close methods
     */

    public void Dispose() {
        // Steps that were never visited have null fields and are skipped.
        informationViewModel?.Dispose();
        headerViewModel?.Dispose();
        footerViewModel?.Dispose();

        if (layoutViewModel != null) {
            // Unsubscribing before Dispose stops a late page-type event from touching the to-do
            // list while the view model is being torn down.
            layoutViewModel.PageTypeChanged -= OnPageTypeChanged;
            layoutViewModel.Dispose();
        }

        if (toDoListViewModel != null) {
            toDoListViewModel.ListEntryClicked -= OnToDoListEntryClicked;
            toDoListViewModel.Dispose();
        }
    }

    public bool CanClose()
    {
        // A null template gives a null state that is not equal to Unchanged, so closing is refused
        // and the dialog path is taken.
        return ColorQualityReportTemplate?.TrackingState == Domain.Abstractions.Tracking.TrackingState.Unchanged;
    }

    public Task TryCloseWithActionAsync(Func<Task> closingActionToBeContinued, CancellationToken ct)
    {
        // When nothing changed, this returns without running closingActionToBeContinued.
        if (CanClose()) {
            return Task.CompletedTask;
        }

        SaveDoNotSaveCancelDialogSettings customDialog = CustomDialogUiService.SaveDoNotSaveCancel(LiteralsResx.QUESTION,
            LiteralsResx.DoYouWantToSaveYourChanges,
            result => {
                if (result.MyResponse == SaveDoNotSaveCancelDialogSettings.Save) {
                    // Save starts SaveCommand on the thread pool and does not run the closing
                    // action afterwards.
                    Task.Run(() => SaveCommand.Execute(), ct);
                    return;
                }
                
                if (result.MyResponse == SaveDoNotSaveCancelDialogSettings.DoNotSave) {
                    if (closingActionToBeContinued == null) {
                        log.Error("No closing action defined.");
                        return;
                    }
                    // This uses RamphastosCancellationToken rather than the ct passed in, unlike
                    // the Save branch.
                    Task.Run(closingActionToBeContinued, RamphastosCancellationToken);
                    return;
                }
                
                // Any other response, such as Cancel, only logs and leaves the editor open.
                log.Debug("Cancelled");
            }, false, ColibriModule.ColorQuality);
        PushCustomModalDialog(customDialog);

        // Completes as soon as the dialog is pushed; the user's choice is handled later in the
        // callback above.
        return Task.CompletedTask;
    }

    private RamphastosVoidCommand saveCommand;

    /// <summary>
    /// Created once through CreateCommand and cached in saveCommand for all later reads.
    /// </summary>
    public RamphastosVoidCommand SaveCommand => saveCommand ?? CreateCommand(ref saveCommand, async () => {
    
        Saving = true;
        log.Info("ColorQualityReportTemplateWizardMainViewModel: SaveCommand");
        try {
            // Only the current step is validated; an invalid result returns early, and the finally
            // block still clears Saving. A null current step throws and ends up in the general
            // catch.
            progressBarViewModel.CurrentProgressBarStep.ValidationAction(out var valid);
            if (!valid) return;
            // Both callbacks passed to the UI service are empty, so nothing extra happens here
            // after the save completes.
            await colorQualityReportTemplateUiService.SaveColorQualityReportTemplateWithCheckAsync(this, ColorQualityReportTemplate,
                FolderType.ColorQualityReportTemplate, () => { }, () => { }, CancellationToken.None).ConfigureAwait(false);
        } catch (UserFriendlyException ex) {
            log.Debug(ex);
            CreateToastr(ex.Reason, whiteLabelService.ModuleName(ColibriModule.ColorQuality), ToastrTypeEnum.Error,
                ToastrMessageTypeEnum.ModalDialog);
        } catch (Exception ex) {
            ShowErrorAndLogDetails(log, ex, ColibriModule.ColibriModuleEnum.BrandAndDesign, nameof(SaveCommand));
        } finally {
            Saving = false;
        }
    });

    /// <summary>
    /// Collects the distinct page-type oids of the layout pages in first-seen order; for example,
    /// pages of types A, B, A give [A, B].
    /// </summary>
    private IReadOnlyCollection<Guid> GetAlreadyDefinedPageTypes() {
        List<Guid> returnValues = [ ];
        foreach (var layoutPage in ColorQualityReportTemplate.Data.Layout.LayoutPages) {
            if (!returnValues.Contains(layoutPage.JobLayoutTabTypeOid)) {
                returnValues.Add(layoutPage.JobLayoutTabTypeOid);
            }
        }
        return returnValues;
    }

    private void OnToDoListEntryClicked(object sender, ListEntryClickedEventArgs e)
    {
        // Perform heavy work off the UI thread
        _ = Task.Run(async () =>
                     {
                         // A click on a type not yet in the layout adds a page and marks the entry
                         // done; a click on a type already present jumps to its first page without
                         // showing the overlay.
                         if (!GetAlreadyDefinedPageTypes().Contains(e.ListEntry.Oid)) {
                             // Set before the wait so the overlay is visible while AddLayoutPage
                             // runs; finally clears it even when adding fails.
                             Loading = true;
                             try {
                                 // Make sure the loading screen is displayed
                                 await SleepService.WaitForLoadingAnimationAsync(CancellationToken.None).ConfigureAwait(false);
                                 layoutViewModel.AddLayoutPage(e.ListEntry.Oid);
                                 // Marks the entry done right away instead of waiting for a
                                 // PageTypeChanged event from the layout.
                                 ToDoListViewModel.SetListEntryToDone(e.ListEntry.Oid);
                             } catch (Exception ex) {
                                 ShowErrorAndLogDetails(log, ex, ColibriModule.ColibriModuleEnum.ColorQuality, nameof(OnToDoListEntryClicked));
                             } finally {
                                 Loading = false;
                             }
                         } else {
                             layoutViewModel.MoveToFirstLayoutPageWithPageType(e.ListEntry.Oid);
                         }
                     });
    }

    private void OnPageTypeChanged(object sender, PageTypeChangedEventArgs e)
    {
        // Rebuilds every entry's done state from the current layout rather than from the event
        // arguments, so a type whose last page was removed or changed goes back to not done.
        var alreadyDefinedPageTypesOids = GetAlreadyDefinedPageTypes();
        foreach (var listEntry in ToDoListViewModel.ListEntries) {
            if (alreadyDefinedPageTypesOids.Contains(listEntry.Oid)) {
                ToDoListViewModel.SetListEntryToDone(listEntry.Oid);
            } else {
                ToDoListViewModel.SetListEntryToNotDone(listEntry.Oid);   
            }
        }
    }
}
