/*
 * Presents a color quality job as a summary widget and offers actions on it: picking samples from
 * a library and forwarding them as measurements, saving, saving as new, opening the setup wizard,
 * measuring and showing a report. Initialize binds a ColorQuality to a job overview data source
 * and data context, builds the summary widget from them, and subscribes to the job's sequence and
 * tracking-state changes. Those changes refresh the widget and recompute the report button flags.
 * Initialize must run before any command or property that reads the job or the widget, because
 * both stay null until then. Dispose detaches the sequence handler and disposes the token source,
 * the property-change handlers and the widget.
 */
#region using
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using static Selratia.Domain.Constants.ToastModel;
using Selratia.Domain.DataContext;
using Selratia.Domain.DataContext.ColorQualityDataContext;
using Selratia.Domain.DataContext.ColorQualityDataContext.DataSource;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Events;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services.Job;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Domain.Interfaces.Ui.Widgets;
using Selratia.Domain.Notification;
using Selratia.Domain.Search;
using Selratia.Framework;
using Selratia.Framework.Architecture;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Framework.Time;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;
using Selratia.Produce.Cq.Entities.Constants;
using Selratia.Ui.Commands;
using Selratia.Ui.Interfaces;
using Selratia.Ui.SingleReports.ViewModels;
using Selratia.Ui.Widgets.ColorQualitySummary.ViewModels;
using ObriLin.Core.Commands;
#endregion

namespace Selratia.Ui.ColorQualityEditor.ViewModels
{
  public class ColorQualitySummaryWithActionsViewModel : ColibriViewModel, IDisposable
  {
    private readonly IObjectFactory objectFactory;
    private readonly ISampleFactory sampleFactory;
    private readonly IColibriLogger logger;
    private readonly IWhiteLabelService whiteLabelService;
    /// <summary>
    /// Passed to both save calls; it is the same value EditCommand passes to the wizard.
    /// </summary>
    private static FolderType FolderType => FolderType.ColorQuality;
    /// <summary>
    /// Backs Loading, which keeps SelectFromLibraryCommand from opening a second library modal
    /// while one is loading.
    /// </summary>
    private bool loading;
    private readonly OpenColorQualityWizardCommand openColorQualityWizardCommand;
    private readonly OpenColorQualityCommand openColorQualityCommand;
    private readonly IColorQualityUiService colorQualityUiService;
    private readonly IColorQualityRepository colorQualityRepository;
    private readonly IJobPathBuilder jobPathBuilder;
    private readonly WidgetCreationFactory widgetCreationFactory;
    private ISummaryWidget summaryViewModel;
    private ColorQuality colorQuality;
    private string pdfBase64;
    private bool saving;
    private bool reportButtonIsShown;
    private bool reportButtonIsDisabled;
    private readonly ILibraryUiService libraryUiService;
    private readonly IDataBrowserBizService dataBrowserBizService;
    private readonly IJobTargetUiService jobTargetUiService;
    /// <summary>
    /// Has a count of one, so SaveCommand runs one at a time; a second save waits here until the
    /// first releases in its finally block. SaveAsCommand does not use it.
    /// </summary>
    private readonly SemaphoreSlim saveSemaphoreSlim = new SemaphoreSlim(1, 1);
    private readonly PropertyChangedHandlerManager propertyChangedHandlerManager = new PropertyChangedHandlerManager();
    /// <summary>
    /// Supplies the token passed to the service, repository and wizard calls; it is disposed in
    /// Dispose.
    /// </summary>
    private readonly SelratiaCancellationTokenSource selratiaCancellationTokenSource = new SelratiaCancellationTokenSource();

    public ColorQualitySummaryWithActionsViewModel(IColibriLogger logger,
      OpenColorQualityWizardCommand openColorQualityWizardCommand,
      OpenColorQualityCommand openColorQualityCommand,
      IWhiteLabelService whiteLabelService,
      IColorQualityUiService colorQualityUiService,
      IColorQualityRepository colorQualityRepository,
      IJobPathBuilder jobPathBuilder,
      IObjectFactory objectFactory,
      WidgetCreationFactory widgetCreationFactory,
      ILibraryUiService libraryUiService,
      IJobTargetUiService jobTargetUiService,
      ISampleFactory sampleFactory,
      IDataBrowserBizService dataBrowserBizService)
    {
      this.logger = logger;
      this.openColorQualityWizardCommand = openColorQualityWizardCommand;
      this.openColorQualityCommand = openColorQualityCommand;
      this.whiteLabelService = whiteLabelService;
      this.colorQualityUiService = colorQualityUiService;
      this.colorQualityRepository = colorQualityRepository;
      this.jobPathBuilder = jobPathBuilder;
      this.objectFactory = objectFactory;
      this.widgetCreationFactory = widgetCreationFactory;
      this.libraryUiService = libraryUiService;
      this.jobTargetUiService = jobTargetUiService;
      this.dataBrowserBizService = dataBrowserBizService;
      this.sampleFactory = sampleFactory;
    }

    /// <summary>
    /// Throws through Check.ArgumentNullCheck on null. Any existing summary widget is disposed
    /// before its replacement, so calling this again does not leave the old widget alive.
    /// </summary>
    public void Initialize(ColorQuality newColorQuality)
    {
      Check.ArgumentNullCheck(newColorQuality, nameof(newColorQuality), nameof(Initialize));
      this.colorQuality = newColorQuality;
      colorQuality.SequenceChanged += ColorQualityOnSequenceChanged;

      var colorQualityJobOverviewDataSource = objectFactory.Create<JobOverviewDataSource>();
      colorQualityJobOverviewDataSource.Initialize(colorQuality, false);
      var colorQualityDataContext = objectFactory.Create<JobDataContext>();
      colorQualityDataContext.Initialize(colorQualityJobOverviewDataSource);
      SummaryViewModel?.Dispose();
      SummaryViewModel = widgetCreationFactory.CreateWidget<ISummaryWidget>(null, colorQualityDataContext);
      // Computes the report button flags for the new job once here; afterwards they are recomputed
      // only when TrackingState changes.
      UpdateReportButtonRelatedParameters();

      propertyChangedHandlerManager.AddPropertyChangedHandler(colorQuality, nameof(colorQuality.TrackingState), OnColorQualityTrackingStateChanged);
      UpdateColorQualityProperties();
    }

    public void Dispose()
    {
      if (colorQuality is not null)
      {
        colorQuality.SequenceChanged -= ColorQualityOnSequenceChanged;
      }

      selratiaCancellationTokenSource.Dispose();
      propertyChangedHandlerManager.Dispose();
      SummaryViewModel?.Dispose();
    }

    private void ColorQualityOnSequenceChanged(SelectedJobSequenceChangedEventArgs _)
    {
      UpdateColorQualityProperties();
    }

    public void UpdateColorQualityProperties()
    {
      // Forwards to the widget, so calling this before Initialize fails because SummaryViewModel
      // is still null.
      SummaryViewModel.UpdateColorQualityProperties();
    }

    public bool Loading
    {
      get => loading;
      private set => SetValue(ref loading, value);
    }

    public ISummaryWidget SummaryViewModel
    {
      get => summaryViewModel;
      private set => SetValue(ref summaryViewModel, value);
    }

    private CancellationToken CancellationToken => selratiaCancellationTokenSource.CancellationTokenSource.Token;

    #region Add/Select sample

    [RamphastosCommand]
    public async Task SelectFromLibraryCommand()
    {
      try
      {
        // A click that arrives while a selection is already loading is logged and ignored.
        if (Loading)
        {
          logger.Debug("Loading is already in progress. Please wait.");
          return;
        }

        Loading = true;
        await libraryUiService.ShortSleepForLoadingAnimationAsync(CancellationToken).ConfigureAwait(false);
        // Each selection made in the modal is passed on to OnSelectionAsync, along with this view
        // model.
        await libraryUiService.SelectMultipleSamplesFromModalLibraryAsync(this, (_, e) => OnSelectionAsync(e), true, null, CancellationToken).ConfigureAwait(false);
      }
      catch (Exception exception)
      {
        ShowErrorAndLogDetails(logger, exception, ColibriModule.ColibriModuleEnum.ColorQuality, nameof(SelectFromLibraryCommand));
      }
      finally
      {
        Loading = false;
      }
    }

    /// <summary>
    /// Dispatches on the type of the first selected element only; the remaining elements are cast
    /// to that type. Color quality previews open a job measurement picker that reports back into
    /// this method, so the chosen JobMeasurement items come through a second call. Job measurements
    /// become samples, and standard previews are loaded through the data browser. An empty
    /// selection matches no branch.
    /// </summary>
    private async Task OnSelectionAsync(ElementSelectedEventArgs e)
    {
      try
      {
        if (e.Elements.FirstOrDefault() is IPreviewColorQuality)
        {
          colorQualityUiService.SelectJobMeasurementFromColorQuality(this, e.Elements, OnSelectionAsync, CancellationToken);
          return;
        }

        // Checked for every selection that is not a color quality preview. Sending needs the main
        // view model; without it the selection is logged and dropped.
        var root = Root;
        if (root is not IMainViewModel mainViewModel)
        {
          logger.Error("Root is not main view model, cannot send measurements.");
          return;
        }

        if (e.Elements.FirstOrDefault() is JobMeasurement)
        {
          var createdTemporaryModelList = CreateSamplesFromJobMeasurements(e.Elements.IgnoringCast<JobMeasurement>());
          await TrySendSelectionAsMeasurementsAsync(mainViewModel, createdTemporaryModelList);
        }

        if (e.Elements.FirstOrDefault() is IPreviewStandard)
        {
          var createdModels = await dataBrowserBizService.LoadElementsAsync(e.Elements, CancellationToken).ConfigureAwait(false);
          await TrySendSelectionAsMeasurementsAsync(mainViewModel, createdModels.IgnoringCast<AbstractSample>());
        }
      }
      catch (Exception exception)
      {
        ShowErrorAndLogDetails(logger, exception, ColibriModule.ColibriModuleEnum.ColorQuality, nameof(OnSelectionAsync));
      }
    }

    /// <summary>
    /// Builds one sample per JobMeasurement through sampleFactory, always with
    /// AmountTypeEnum.Sample. Three job measurements therefore become three samples.
    /// </summary>
    private List<AbstractSample> CreateSamplesFromJobMeasurements(IReadOnlyCollection<JobMeasurement> jobMeasurements)
    {
      var createdTemporaryModelList = jobMeasurements.Select(jm =>
      {
        var model = sampleFactory.Create(jm, AmountTypeEnum.Sample);

        return model;
      }).ToList();
      return createdTemporaryModelList.IgnoringCast<AbstractSample>();
    }

    private async Task TrySendSelectionAsMeasurementsAsync(IMainViewModel mainViewModel, IReadOnlyCollection<AbstractSample> samples)
    {
      // Waits two seconds first, cancellable through this view model's token, and then hands the
      // samples to the main view model.
      await SleepService.WaitAsync(TimeSpan.FromSeconds(2), CancellationToken).ConfigureAwait(false);
      // The samples go into a new observable collection tagged as coming from the cloud pipeline.
      mainViewModel.TopLevelOnMeasurementReceived(new ImprovedObservableCollection<AbstractSample>(samples), SpectroPipelineSourceEnum.FromCloud);
    }

    #endregion

    #region Save

    /// <summary>
    /// Manual saving is offered only when auto-save is off.
    /// </summary>
    public bool CanSave => !colorQualityUiService.IsAutoSaveEnabled();

    [RamphastosCommand]
    public async Task MeasureCommand()
    {
      try
      {
        // Uses RamphastosCancellationToken, not this view model's token source. Any error is shown
        // and logged instead of being thrown.
        await MeasureAsync(RamphastosCancellationToken).ConfigureAwait(false);
      }
      catch (Exception exception)
      {
        ShowErrorAndLogDetails(logger, exception, ColibriModule.ColibriModuleEnum.ColorQuality, nameof(MeasureCommand));
      }
    }

    /// <summary>
    /// Raised during SaveCommand after the custom property values are copied into the job and
    /// before the save call.
    /// </summary>
    public event EventHandler ManualSaveTriggered;

    [RamphastosCommand]
    public async Task SaveCommand()
    {
      // When the name is empty and the path builder cannot produce a valid path and name, the flow
      // switches to Save As so the user supplies them. Otherwise the save continues with the name
      // as it is.
      if (string.IsNullOrEmpty(summaryViewModel.Name))
      {
        if (!await jobPathBuilder.CanGenerateValidPathAndNameAsync(colorQuality, CancellationToken).ConfigureAwait(false))
        {
          await SaveAsCommand();
          return;
        }
      }

      // Validation runs before the semaphore is taken, so these early returns need no release. An
      // invalid widget only produces a warning toast, and nothing is saved.
      if (!summaryViewModel.IsValid())
      {
        logger.Warn(LiteralsResx.SavingCustomPropertiesFailed);
        CreateToastr(LiteralsResx.SavingCustomPropertiesFailed, whiteLabelService.ModuleName(ColibriModule.ColorQuality), ToastrTypeEnum.Warning, ToastrMessageTypeEnum.Toast);
        return;
      }

      await saveSemaphoreSlim.WaitAsync().ConfigureAwait(false);
      Saving = true;
      logger.Info("ColorQualitySummary: SaveCommand");

      try
      {
        // Custom properties are copied only when the widget is a ColorQualitySummaryViewModel.
        if (SummaryViewModel is ColorQualitySummaryViewModel summaryViewModelWithCustomProperties)
        {
          // Copies each widget property value onto the job property with the same PropertyTypeId;
          // widget properties with no match are skipped. If two job properties share an id,
          // SingleOrDefault throws and the general catch reports a saving error.
          foreach (var customProperty in summaryViewModelWithCustomProperties.CustomPropertiesViewModel.CustomPropertiesContainer.Properties)
          {
            var coreCustomProperty = colorQuality.DomainCustomProperties.SingleOrDefault(i => i.PropertyTypeId == customProperty.PropertyTypeId);
            if (coreCustomProperty != null)
            {
              coreCustomProperty.PropertyValue = customProperty.PropertyValue;
            }
          }
        }

        ManualSaveTriggered?.Invoke(this, EventArgs.Empty);

        // After the save, the callback copies the job's name back into the widget and fills in the
        // folder path when the job has none.
        await colorQualityUiService.SaveColorQualityWithCheckAsync(this,
            colorQuality,
            FolderType,
            () => Task.CompletedTask,
            async oid =>
            {
              summaryViewModel.Name = colorQuality.Name;

              if (string.IsNullOrWhiteSpace(colorQuality.FolderPath))
              {
                await summaryViewModel.InitFolderPathAsync().ConfigureAwait(false);
              }
            },
            CancellationToken)
          .ConfigureAwait(false);
      }
      catch (UserFriendlyException userFriendlyException)
      {
        logger.Debug(userFriendlyException);
        CreateToastr(userFriendlyException.Reason, whiteLabelService.ModuleName(ColibriModule.ColorQuality), ToastrTypeEnum.Warning, ToastrMessageTypeEnum.Modal);
      }
      catch (Exception exception)
      {
        logger.Error(exception.Message, exception);
        CreateToastr(LiteralsResx.ErrorDuringSaving, whiteLabelService.ModuleName(ColibriModule.ColorQuality), ToastrTypeEnum.Warning, ToastrMessageTypeEnum.Toast, exception);
      }
      finally
      {
        Saving = false;
        saveSemaphoreSlim.Release();
      }
    }

    [RamphastosCommand]
    public async Task SaveAsCommand()
    {
      // Unlike SaveCommand, this takes no semaphore and runs no validation. A missing main view
      // model throws, and the catch below turns that into an error toast.
      Saving = true;
      logger.Info("ColorQualitySummary: SaveAsCommand");

      try
      {
        var root = Root;
        if (root is not IMainViewModel mainViewModel)
        {
          throw new InvalidOperationException("Root was not main-view-model!");
        }

        await colorQualityUiService.SaveAsNewColorQualityAsync(this,
            colorQuality,
            FolderType,
            () => Task.CompletedTask,
            async oid =>
            {
              try
              {
                // Reloads the newly saved job by its oid and opens it inside a
                // ColorQualityViewSwitchContext. The local colorQuality shadows the field, so the
                // field keeps the instance that was saved. Errors in this callback raise their own
                // toast here.
                var colorQuality = await colorQualityRepository.GetSingleAsync(oid, CancellationToken).ConfigureAwait(false);
                using (new ColorQualityViewSwitchContext())
                {
                  await openColorQualityCommand
                    .ExecuteAsync(new ColorQualityOpenCommandParameters(colorQuality, mainViewModel, FolderType, false), CancellationToken)
                    .ConfigureAwait(false);
                }
              }
              catch (Exception saveException)
              {
                logger.Error(saveException.Message, saveException);
                CreateToastr(LiteralsResx.ErrorDuringSaving, whiteLabelService.ModuleName(ColibriModule.ColorQuality), ToastrTypeEnum.Warning, ToastrMessageTypeEnum.Toast, saveException);
              }
            },
            CancellationToken)
          .ConfigureAwait(false);
      }
      catch (Exception exception)
      {
        logger.Error(exception.Message, exception);
        CreateToastr(LiteralsResx.ErrorDuringSaving, whiteLabelService.ModuleName(ColibriModule.ColorQuality), ToastrTypeEnum.Warning, ToastrMessageTypeEnum.Toast, exception);
      }
      finally
      {
        Saving = false;
      }
    }
    #endregion

    public string PdfBase64
    {
      get => pdfBase64;
      private set => SetValue(ref pdfBase64, value);
    }

    public bool Saving
    {
      get => saving;
      private set => SetValue(ref saving, value);
    }

    /// <summary>
    /// Returns false when any link in the settings chain is null.
    /// </summary>
    public bool SelectVisible => colorQuality?.Settings?.TemplateData?.JobVisibilitySettings?.JobVisibilityJobExecutionSettings?.IsVisible ?? false;

    /// <summary>
    /// Evaluated on every read, creating a user state and checking the setup-edit permission each
    /// time.
    /// </summary>
    public bool SetupButtonIsShown
    {
      get
      {
        var userState = objectFactory.Create<IUserState>();

        return userState.Principal.HasColibriPermission(Permission.ColorQualityJobEditSetup);
      }
    }

    /// <summary>
    /// Opens the wizard on the last wizard step with all steps validated, for a job that is not
    /// new. Root is passed as IMainViewModel and may be null. A failed result shows its message in
    /// a message box.
    /// </summary>
    [RamphastosCommand]
    public async Task EditCommand()
    {
      logger.Info("Edit");

      using (new ColorQualityViewSwitchContext())
      {
        var parameters = new ColorQualityWizardOpenFileCommandParameters(colorQuality,
          Root as IMainViewModel,
          FolderType.ColorQuality,
          validateAllSteps: true,
          createdFromScratch: false,
          JobType.GetLastWizardStep());

        var result = await openColorQualityWizardCommand.ExecuteAsync(parameters, CancellationToken);
        if (!result.Success)
        {
          RamphastosMessageBox.Show(result.Message, "");
        }
      }
    }

    /// <summary>
    /// A job without these settings counts as ENABLED.
    /// </summary>
    private GuiElementStateEnum JobReportVisibility => colorQuality?.Settings?.TemplateData?.JobVisibilitySettings?.JobVisibilityJobExecutionSettings?.JobReport ?? GuiElementStateEnum.ENABLED;

    private bool HasReportPermissions
    {
      get
      {
        var userState = objectFactory.Create<IUserState>();

        return userState.Principal.HasColibriPermission(Permission.ColorQualityReportTemplateViewUse);
      }
    }

    public bool ReportButtonIsShown
    {
      get => reportButtonIsShown;
      private set => SetValue(ref reportButtonIsShown, value);
    }

    public bool ReportButtonIsDisabled
    {
      get => reportButtonIsDisabled;
      private set => SetValue(ref reportButtonIsDisabled, value);
    }

    private void OnColorQualityTrackingStateChanged()
    {
      UpdateReportButtonRelatedParameters();
    }

    /// <summary>
    /// Without report permission the button is hidden and disabled whatever the settings say.
    /// Otherwise ENABLED gives a shown, enabled button and DISABLED a shown, disabled one. HIDDEN
    /// hides it but leaves ReportButtonIsDisabled as it was, and any other value throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    private void UpdateReportButtonRelatedParameters()
    {
      if (!HasReportPermissions)
      {
        ReportButtonIsDisabled = true;
        ReportButtonIsShown = false;
        return;
      }

      switch (JobReportVisibility)
      {
        case GuiElementStateEnum.ENABLED:
          ReportButtonIsDisabled = false;
          ReportButtonIsShown = true;
          break;
        case GuiElementStateEnum.DISABLED:
          ReportButtonIsDisabled = true;
          ReportButtonIsShown = true;
          break;
        case GuiElementStateEnum.HIDDEN:
          ReportButtonIsShown = false;
          break;
        default:
          throw new ArgumentOutOfRangeException();
      }
    }

    /// <summary>
    /// Reads colorQuality.Oid, so Initialize must have run first.
    /// </summary>
    public string ReportRoute => ColorQualitySingleReportViewModel.BuildRoute(colorQuality.Oid);
  }
}
