/*
 * Acts as the main shell of the application. It holds the current child view model, the modal
 * stack, toasts, the navigation bar, the status bar and the UI style state. Spectrometer results
 * reach it from any thread and go into a concurrent queue. A 200 ms watcher loop takes them out
 * and forwards each batch, in turn, to the frontend, the measurement area, the open modal dialogs
 * and the current child view model, with a toast as the last resort. Switching the child view
 * model and the artificial loading delay share a one-slot semaphore, and the `Loading` flag is
 * read from that semaphore. `Initialize` must be called with the window model before the members
 * that use `MainWindowModel`. The class also bridges post-message commands to and from the
 * JavaScript side and watches a heartbeat from it.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using static Selratia.Domain.Constants.ToastModel;
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.DbEntities.Settings.UserShortcuts;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tuples;
using Selratia.Domain.SpectroAbstraction.Dto;
using Selratia.Domain.SpectroAbstraction.Interfaces;
using Selratia.Domain.SpectroAbstraction.Interfaces.V2;
using Selratia.Framework.Architecture;
using Selratia.Framework.Collections;
using Selratia.Framework.Exceptions;
using Selratia.Framework.Interfaces;
using Selratia.Framework.SequentialGuids;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Commands;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Main.Models;
using Selratia.Ui.Measurements.ViewModels;
using Selratia.Ui.Modal;
using Selratia.Ui.Modal.Models;
using Selratia.Ui.Modal.ViewModels;
using ObriLin.Core;
using ObriLin.Core.Commands;
using ObriLin.Core.Files;
using ObriLin.Core.MessageBox;
using ObriLin.Core.Routing;
using Selratia.Ui.Main.App;

using Selratia.Ui.BrandAndDesign.ViewModels;
using Selratia.SpectroServer.Abstraction.Dto;
using Selratia.Domain.Interfaces.Services.Spectro;
using Selratia.Domain.Events;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Services.Concerns.Abstractions.DTOs;
using Selratia.Ui.Main.Services;
using Selratia.Ui.Login.App;
using System.Text.Json;
using Selratia.Framework.Time;
using static Selratia.Ui.Main.Services.MainConcernCommands;

namespace Selratia.Ui.Main.ViewModels;

/// <summary>
/// The routing attribute and `BuildRoute` both use the literal "main", so they must be kept in
/// step.
/// </summary>
[RamphastosRouting("main")]
public class MainViewModel : ColibriViewModel, IModalStackProviderAndMainViewModel
{
    #region ColibriFrame props

    /// <summary>
    /// Null until `Initialize` assigns it. `WindowTitleUpdate` guards against that with `?.`, but
    /// `SetCultureInfoFromUserState` and `DoTransitionToLoginAsync` dereference it directly and
    /// need `Initialize` to have run.
    /// </summary>
    internal MainWindowModel MainWindowModel { get; private set; }
    /// <summary>
    /// Explicit interface implementation that exposes the internal property through
    /// `IMainViewModel` under its interface type.
    /// </summary>
    IMainWindowModel IMainViewModel.MainWindowModel => MainWindowModel;

    /// <summary>
    /// Has one slot, set by `LoadingSemaphoreCount` as both the initial and the maximum count, so
    /// only one holder exists at a time. A view model switch and
    /// `StartArtificialDelayForLoadingAnimation` each hold the slot, and `Loading` is computed from
    /// its free count.
    /// </summary>
    private readonly SemaphoreSlim loadingSemaphoreSlim = new(LoadingSemaphoreCount, LoadingSemaphoreCount);
    private const int LoadingSemaphoreCount = 1;

    private bool changeStyleAllowed;
    private UiStyleEnumeration currentStyle;
    private bool specialStyleActive;
    private UiStyleEnumeration activeSpecialStyle;
    private string specialStyleMessage;
    private string specialStyleTitle;
    /// <summary>
    /// Starts at construction time, so the heartbeat watcher allows a full timeout window before
    /// the first heartbeat has to arrive.
    /// </summary>
    private DateTime lastHeartbeatUtc = DateTime.UtcNow;

    private ModalStackViewModel modalStackViewModel;

    private ColibriViewModel currentViewModel;

    private SystemInformationViewModel systemInformationViewModel;

    private StatusBarViewModel statusBarViewModel;

    /// <summary>
    /// In a measurement context, the route 'measurements' is used by default.
    /// This counter is for these measurements and will be resetted if navigated to e.g. process instruction.
    /// </summary>
    private int measurementNotifications;

    private NavigationBarViewModel navigationBarViewModel;

    private bool showMeasurementArea;

    private ToastrViewModel toastrViewModel;

    private bool showStatusBar;

    /// <summary>
    /// Decouples producers, which may call in on any thread, from `WatchAsync`, which forwards the
    /// batches. The queue is FIFO, but the watcher takes at most one batch per 200 ms tick. For
    /// example, five batches that arrive together are all forwarded only after about one second.
    /// </summary>
    private readonly ConcurrentQueue<Tuple<ImprovedObservableCollection<AbstractSample>, SpectroPipelineSourceEnum>> measurementQueue = new();

    private RamphastosCommand saveThemeCommand;

    private UiSettings uiSettings;

    private IList<FileLoadResult> uploadedFiles;

    private FileLoadResult downloadFile;

    /// <summary>
    /// Detaches the `OpenElement` handler from the child that was hooked last. It is invoked before
    /// each switch and in `Dispose`, and it is replaced only when the new child raises that event.
    /// </summary>
    private Action unRegisterEventsFromCurrentViewModelAction;

    #endregion

    #region ColibriFrame

    /// <summary>
    /// Only stores the dependencies, sets the initial children and starts the two background loops.
    /// The loops run until `RamphastosCancellationToken` is cancelled.
    /// </summary>
    public MainViewModel(
        IApplication application,
        ISupportEmailHelper supportEmailHelper,
        IOpeningService openingService,
        IMainRoutingService mainRoutingService,
        IMeasurementApiV1 measurementApi,
        OpenSpectroConfigCommand openSpectroConfigCommand,
        NavigationBarViewModel n,
        ModalStackViewModel m,
        IColibriLogger log,
        IStartupChecker startupChecker,
        ILoginStateController loginStateController,
        ToastrViewModel tvm,
        IMeasurementsViewModel lw,
        SystemInformationViewModel s,
        IMainUiService mainUiService,
        StatusBarViewModel sbViewModel,
        MainConcernCommandService mainConcernCommandService,
        IReadOnlySpectroMessageConverter readOnlySpectroMessageConverter,
        IStartupInfoMessageChecker startupInfoMessageChecker,
        SingleMeasurementConverter singleMeasurementConverter,
        IUserState userState,
        IMeasurementHistoryKeeper measurementHistoryKeeper) : base()
    {
        this.openingService = openingService;
        this.mainRoutingService = mainRoutingService;
        this.measurementApi = measurementApi;
        this.openSpectroConfigCommand = openSpectroConfigCommand;
        this.supportEmailHelper = supportEmailHelper;
        this.startupChecker = startupChecker;
        this.loginStateController = loginStateController;
        this.application = application;

        WatchPropertyChanges = true;

        NavigationBarViewModel = n;
        ModalStackViewModel = m;

        ToastrViewModel = tvm;
        // `Notifications` reads through `ToastrViewModel`, so this relay makes it raise its own
        // change. The handler is detached again in `Dispose`.
        ToastrViewModel.OnNotificationsChanged += ToastrViewModelOnOnNotificationsChanged;

        this.log = log;

        // Gives a non-null child from the start, so the forwarder, the closing logic and
        // `TryGetName` have something to call before the first navigation.
        CurrentViewModel = new SelratiaEmptyViewModel();
        SystemInformationViewModel = s;
        this.mainUiService = mainUiService;

        // Null if `lw` is not this concrete type. `OnSpectrometerChanged` and
        // `OnMeasurementMetaDataChanged` check for that case.
        MeasurementsViewModel = lw as MeasurementsViewModel;

        StatusBarViewModel = sbViewModel;

        this.mainConcernCommandService = mainConcernCommandService;
        this.readOnlySpectroMessageConverter = readOnlySpectroMessageConverter;
        this.startupInfoMessageChecker = startupInfoMessageChecker;
        this.singleMeasurementConverter = singleMeasurementConverter;
        this.userState = userState;
        this.measurementHistoryKeeper = measurementHistoryKeeper;
        
        // The returned tasks are discarded, so both loops catch and log their own exceptions
        // inside the loop body.
        _ = Task.Run(() => WatchAsync(RamphastosCancellationToken), RamphastosCancellationToken);
        _ = Task.Run(() => WatchHeartbeatAsync(RamphastosCancellationToken), RamphastosCancellationToken);
    }

    /// <summary>
    /// Static, so a route can be built without an instance. `GetRoute` returns the same value.
    /// </summary>
    public static string BuildRoute()
    {
        return "main";
    }

    public string GetRoute()
    {
        return BuildRoute();
    }

    public string TryGetName()
    {
        // Returns an empty string when the child does not implement `IWindowName` or returns null.
        return (CurrentViewModel as IWindowName)?.TryGetName() ?? "";
    }

    private void ToastrViewModelOnOnNotificationsChanged(object sender, EventArgs e)
    {
        OnPropertyChanged(nameof(Notifications));
    }

    /// <summary>
    /// The window model is stored and `Closing` is hooked before the login check, so the closing
    /// handler stays attached even when the method returns false. A true result only means the
    /// background work was started, not that it has finished. Exceptions in the synchronous part
    /// are shown through `ShowErrorAndLogDetails` and give false.
    /// </summary>
    public bool Initialize(MainWindowModel windowModel)
    {
        MainWindowModel = windowModel ?? throw new ArgumentNullException(nameof(windowModel));
        MainWindowModel.Closing += WindowModelOnClosing;

        try
        {
            if (!LoggedIn)
            {
                return false;
            }
            
            NavigationBarViewModel.InitMainMenu(this);

            // Init SystemInfo
            SystemInformationViewModel.Initialize();

            // Must be set before `InitUiSettingsAsync` starts below, because that method reads it.
            // It also gates `SaveThemeCommand` and `SetTheme`, and nothing else in this class sets
            // it.
            ChangeStyleAllowed = userState.Principal.HasColibriPermissions(Permissions.Permission.ChangeStyleAllowed);

            _ = Task.Run(InitUiSettingsAsync, RamphastosCancellationToken).ConfigureAwait(false);

            
            // Runs the startup checks once after their delay and polls info messages repeatedly.
            // Neither task is awaited.
            _ = Task.Run(() => WaitAndDoStartupCheckAsync(RamphastosCancellationToken));

            _ = Task.Run(() => WaitAndDoGetInfoMessagesAsync(RamphastosCancellationToken));
            
            
            // initialize the measurement overview 
            _ = Task.Run(async () =>
            {
                // `InitAsync` fills the overview first, and only then is the last active
                // spectrometer restored, so the order of these two awaits matters.
                await MeasurementsViewModel.InitAsync(); // fills the measurement overview initially
                await MeasurementsViewModel.SetLastActiveSpectroAsync();
            });

            // The special-style toast appears only when the flag, the message and the title are
            // all set.
            if (specialStyleActive && !string.IsNullOrEmpty(specialStyleMessage) && !string.IsNullOrEmpty(specialStyleTitle))
            {
                CreateToastr(specialStyleMessage, specialStyleTitle, ToastrTypeEnum.Information, ToastrMessageTypeEnum.ToastInfo);
            }

            return true;
        }
        catch (Exception e)
        {
            ShowErrorAndLogDetails(log, e, ColibriModule.ColibriModuleEnum.Ui, nameof(Initialize));
            return false;
        }
    }

    public DateTime GetLastHeartbeatUtc()
    {
        return lastHeartbeatUtc;
    }

    /// <summary>
    /// Waits 30 seconds, then runs the startup checks exactly once. Each warning that comes back is
    /// logged at debug level and shown as a warning toast. Any exception from the wait or the check
    /// is shown through `ShowErrorAndLogDetails`, and the check is not retried.
    /// </summary>
    private async Task WaitAndDoStartupCheckAsync(CancellationToken cancellationToken)
    {
        try
        {
            await SleepService.WaitAsync(TimeSpan.FromSeconds(30), cancellationToken).ConfigureAwait(false);

            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }

            var resultOfCheck = await startupChecker.CheckAsync(cancellationToken).ConfigureAwait(false);

            foreach (var colibriWarning in resultOfCheck)
            {
                log.DebugFormat("StartupCheck '{0}':'{1}'.", colibriWarning.Name, colibriWarning.Description);
                CreateToastr(colibriWarning.Description, colibriWarning.Name, ToastrTypeEnum.Warning, ToastrMessageTypeEnum.ToastWarning);
            }
        }
        catch (Exception e)
        {
            ShowErrorAndLogDetails(log, e, ColibriModule.ColibriModuleEnum.Ui, nameof(WaitAndDoStartupCheckAsync));
        }
    }

    /// <summary>
    /// The first poll runs 10 seconds after the start, and later polls run every 30 minutes. The
    /// toast type for each message comes from its module through `ToastModel.FromColibriModule`,
    /// while the message type is always `ToastInfo`.
    /// </summary>
    private async Task WaitAndDoGetInfoMessagesAsync(CancellationToken cancellationToken)
    {
        await SleepService.WaitAsync(TimeSpan.FromSeconds(10), cancellationToken).ConfigureAwait(false);

        while (!cancellationToken.IsCancellationRequested)
        {
            try
            {
                var resultOfGetColibriInformationList = await startupInfoMessageChecker.GetInfoMessagesAsync(cancellationToken).ConfigureAwait(false);

                // foreach found show message
                foreach (var colibriInformation in resultOfGetColibriInformationList)
                {
                    log.DebugFormat("Info '{0}':'{1}'.", colibriInformation.Title, colibriInformation.Message);
                    CreateToastr(colibriInformation.Message, colibriInformation.Title, ToastModel.FromColibriModule(colibriInformation.Module).TypeEnum, ToastrMessageTypeEnum.ToastInfo);
                }

                // wait 30min
                await SleepService.WaitAsync(TimeSpan.FromMinutes(30), cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e) 
            {
                ShowErrorAndLogDetails(log, e, ColibriModule.ColibriModuleEnum.Ui, nameof(WaitAndDoGetInfoMessagesAsync));
                // A failed poll waits too before the next one; a cancelled wait returns and ends the loop.
                await SleepService.WaitAsync(TimeSpan.FromMinutes(30), cancellationToken).ConfigureAwait(false);
            }
        }
    }

    /// <summary>
    /// A Closing handler. If an earlier handler has already cancelled the close, this one leaves it
    /// cancelled. Otherwise it asks `mainUiService` whether the current child may close, passing a
    /// continuation that forces a switch to an empty view model so the child's cleanup and disposal
    /// run. The handler is synchronous and must set `Cancel` before it returns, so it blocks on
    /// `.Result` for the UI-thread work.
    /// </summary>
    private void WindowModelOnClosing(RamphastosCancelEventArgs args)
    {
        if (args.Cancel)
        {
            return;
        }

        bool canClose = TryRunOnUiThreadAsync(async () =>
        {
            return await mainUiService.TryCloseAsync(CurrentViewModel as IClosableAware, async () =>
                            {
                                // Skips the switch when the child is already empty, so no empty
                                // view model is swapped for another.
                                if (CurrentViewModel is not SelratiaEmptyViewModel)
                                {
                                    await ForceSetCurrentViewModelAsync(new SelratiaEmptyViewModel(), CancellationToken.None).ConfigureAwait(false);
                                }
                            }, CancellationToken.None);
        }).Result;

        // A false answer keeps the window open.
        if (!canClose)
        {
            args.Cancel = true;
        }
    }

    /// <summary>
    /// Fans the spectrometer change out to the three children that track it. Each call is skipped
    /// if that child is null.
    /// </summary>
    internal void OnSpectrometerChanged(WebSpectroDevice spectrometer)
    {
        MeasurementsViewModel?.SelectedSpectrometerChanged(spectrometer);
        SystemInformationViewModel?.SelectedSpectrometerChanged(spectrometer);
        StatusBarViewModel?.SelectedSpectrometerChanged(spectrometer);
    }

    /// <summary>
    /// The metadata first goes to the measurement area, if one exists. It is then offered to the
    /// modal dialogs in stack order until one reports it handled, and it goes to the current child
    /// only if none did. A `UserFriendlyException` becomes a warning toast with its reason, and any
    /// other exception goes through `ShowErrorAndLogDetails`.
    /// </summary>
    internal async Task OnMeasurementMetaDataChanged(MeasurementMetaData measurementMetaData)
    {
        try
        {
            if (MeasurementsViewModel != null)
            {
                await MeasurementsViewModel.SetMeasurementMetaDataAsync(measurementMetaData);
            }

            MeasurementReceivedHandler measurementReceived = null;

            foreach (AbstractModalViewModel p in ModalStackViewModel.ModalViewModels)
            {
                // A modal whose dialog is not a `ColibriViewModel` yields null, which counts as
                // not handled and lets the loop go on.
                measurementReceived = (p as ModalViewModel)?.ModalDialogViewModel is not ColibriViewModel c
                    ? null
                    : c.MeasurementMetaDataReceived(measurementMetaData);

                if (measurementReceived?.MeasurementWasHandled == true)
                    break;
            }
            
            // True only if a modal handled it. An empty stack, a null result or false all hand the
            // metadata to the current child.
            if (measurementReceived?.MeasurementWasHandled != true)
            {
                CurrentViewModel.MeasurementMetaDataReceived(measurementMetaData);
            }
        }
        catch (UserFriendlyException e)
        {
            log.Warn(e.Reason, e);
            CreateToastr(e.Reason, LiteralsResx.WARNING, ToastrTypeEnum.Warning, ToastrMessageTypeEnum.ToastWarning);
        }
        catch (Exception e)
        {
            ShowErrorAndLogDetails(log, e, ColibriModule.ColibriModuleEnum.Ui, nameof(OnMeasurementMetaDataChanged));
        }
    }

    /// <summary>
    /// Converts raw spectrometer messages into samples and passes them on to the queueing overload.
    /// A null or empty collection is dropped before conversion, and conversion failures are shown
    /// as errors, not rethrown.
    /// </summary>
    internal void TopLevelOnMeasurementReceived(IReadOnlyCollection<IReadOnlySpectroMessage> spectroMessages, SpectroPipelineSourceEnum spectroPipelineSourceEnum)
    {
        try
        {
            if (spectroMessages == null || spectroMessages.Count == 0)
            {
                return; // ignore empty lists 
            }

            var convertToAbstractSamples = readOnlySpectroMessageConverter.ConvertToAbstractSamples(spectroMessages);

            TopLevelOnMeasurementReceived(new ImprovedObservableCollection<AbstractSample>(convertToAbstractSamples), spectroPipelineSourceEnum);
        }
        catch (Exception e)
        {
            ShowErrorAndLogDetails(log, e, ColibriModule.ColibriModuleEnum.Ui, nameof(TopLevelOnMeasurementReceived));
        }
    }

    /// <summary>
    /// Queues the batch for the watcher and adds every sample to the history keeper right away. The
    /// history is therefore updated before the batch is forwarded, which happens on a later 200 ms
    /// tick.
    /// </summary>
    public void TopLevelOnMeasurementReceived(ImprovedObservableCollection<AbstractSample> samples, SpectroPipelineSourceEnum spectroPipelineSourceEnum)
    {
        measurementQueue.Enqueue(new Tuple<ImprovedObservableCollection<AbstractSample>, SpectroPipelineSourceEnum>(samples, spectroPipelineSourceEnum));

        foreach (var abstractSample in samples)
        {
            measurementHistoryKeeper.Add(abstractSample);
        }
    }

    /// <summary>
    /// Polls the queue every 200 ms and forwards at most one batch per tick. An exception from the
    /// wait or the forwarding is logged and the loop continues. The loop ends only when `ct` is
    /// cancelled.
    /// </summary>
    private async Task WatchAsync(CancellationToken ct)
    {
        var waitTime = TimeSpan.FromMilliseconds(200);

        while (!ct.IsCancellationRequested)
        {
            try
            {
                await SleepService.WaitAsync(waitTime, ct);

                if (measurementQueue.TryDequeue(out Tuple<ImprovedObservableCollection<AbstractSample>, SpectroPipelineSourceEnum> item))
                {
                    TopLevelOnMeasurementReceivedForwarder(item);
                }
            }
            catch (Exception ex)
            {
                log.Error("Watcher error.", ex);
            }
        }
    }

    /// <summary>
    /// The order is: send DTOs to the frontend, then ask the measurement area. A null result or
    /// true from the area makes it visible. An explicit false sends the batch down the modal stack.
    /// If nothing has handled it yet, the current child is asked, and if that fails too, a toast is
    /// shown and the counter goes up. Trace: the area returns false, the stack is empty (so the
    /// result stays false), the child returns false, and `MeasurementNotifications` goes from 0 to
    /// 1.
    /// </summary>
    private void TopLevelOnMeasurementReceivedForwarder(Tuple<ImprovedObservableCollection<AbstractSample>, SpectroPipelineSourceEnum> tuple)
    {
        try
        {
            var (samples, currentSourceEnum) = tuple;
            // send to frontends
            SendDto(samples);

            // display the result in the measurement area
            var measurementReceived = MeasurementsViewModel.MeasurementReceived(samples, currentSourceEnum);

            // Compared with `== false` on purpose, so a null result falls to the else branch and
            // still shows the measurement area.
            if (measurementReceived?.MeasurementWasHandled == false)
            {
                // if the result was not handled by the measurement screen, find out if any of the modal dialogs want to show it
                foreach (AbstractModalViewModel p in ModalStackViewModel.ModalViewModels)
                {
                    // Each modal's answer replaces the previous one. A modal that is not a
                    // `ModalViewModel` with a `ColibriViewModel` dialog gives null.
                    measurementReceived = p is ModalViewModel modalViewModel && modalViewModel.ModalDialogViewModel is ColibriViewModel childVm ? childVm.MeasurementReceived(samples, currentSourceEnum) : null;

                    if (measurementReceived?.MeasurementWasHandled == true)
                    {
                        break;
                    }
                }
            }
            else
            {
                ShowMeasurementArea = true;
            }

            // Also reached when the area returned null. In that case the current child is asked
            // even though the area was just made visible.
            if (measurementReceived?.MeasurementWasHandled != true)
            {
                measurementReceived = CurrentViewModel.MeasurementReceived(samples, currentSourceEnum);
            }

            if (measurementReceived?.MeasurementWasHandled != true)
            {
                CreateToastr(LiteralsResx.NewMeasurementInMeasurementsAreaAvailable, 
                    LiteralsResx.Spectrometer,
                    ToastrTypeEnum.Warning,
                    ToastrMessageTypeEnum.ToastInfo);
                
                // Counts one per unhandled batch, not one per sample. Within this class, only this
                // line changes the value.
                MeasurementNotifications++;
            }
        }
        catch (UserFriendlyException e)
        {
            log.Warn(e.Reason, e);
            CreateToastr(e.Reason, LiteralsResx.WARNING, ToastrTypeEnum.Warning, ToastrMessageTypeEnum.ToastWarning);
        }
        catch (Exception e)
        {
            ShowErrorAndLogDetails(log, e, ColibriModule.ColibriModuleEnum.Ui, nameof(TopLevelOnMeasurementReceivedForwarder));
        }
    }

    /// <summary>
    /// Sends one post message per sample through the root view model. If `Root` is not an
    /// `IModalStackProviderAndMainViewModel`, the conversion still runs but nothing is sent.
    /// </summary>
    private void SendDto(ImprovedObservableCollection<AbstractSample> sampleList)
    {
        // BrandAndDesign - Viewmodels are only converted in the frontend and not sent to HubAi instances
        if (CurrentViewModel is BrandAndDesignViewModel 
            || CurrentViewModel is EditBrandAndDesignBrandItemViewModel 
            || CurrentViewModel is EditBrandAndDesignViewModel)
        {
            return;
        }

        // Taken from `Root`, not from `this`, so the message goes out through whichever view model
        // sits at the top of the tree.
        var mainWindowModel = Root as IModalStackProviderAndMainViewModel;
        
        foreach (var abstractSample in sampleList)
        {
            //Convert domain object to dto object
            SingleMeasurementDTO dto = null;
            string error = null;
            
            // A failed conversion still produces a message. In that case `Measurement` is null and
            // `Error` carries the exception message, so every sample gets exactly one response.
            try
            {
                dto = singleMeasurementConverter.Convert(abstractSample);
                
                log.DebugFormat("Sending dto to frontend.", dto.Oid);
            }
            catch (Exception e)
            {
                log.Error(e.Message, e);
                error = e.Message;
            }
            
            mainWindowModel?.SendPostMessageCommand(new SingleMeasurementResponse()
            {
                Command = "singleMeasurementReceived",
                Measurement = dto,
                Error = error
            });
        }
    }


    /// <summary>
    /// The private setter is called only from `Initialize`, which fills it from the user's
    /// permission.
    /// </summary>
    public bool ChangeStyleAllowed
    {
        get => changeStyleAllowed;
        private set => SetValue(ref changeStyleAllowed, value);
    }

    public UiStyleEnumeration CurrentStyle
    {
        get => currentStyle;
        set => SetValue(ref currentStyle, value);
    }

    /// <summary>
    /// These three are recomputed on each read from the `UiStyle` lookup and have no setter of
    /// their own. `SetTheme` raises their change notifications explicitly after changing
    /// `CurrentStyle`.
    /// </summary>
    public string CurrentStyleName => UiStyle.GetUiStyleByEnum(CurrentStyle).DisplayName;
    public string CurrentStyleThemeCssClass => UiStyle.GetUiStyleByEnum(CurrentStyle).ThemeCssClassName;
    public string CurrentStyleIconCssClass => UiStyle.GetUiStyleByEnum(CurrentStyle).IconCssClass;



    public bool SpecialStyleActive
    {
        get => specialStyleActive;
        private set => SetValue(ref specialStyleActive, value);
    }

    public UiStyleEnumeration ActiveSpecialStyle
    {
        get => activeSpecialStyle;
        private set => SetValue(ref activeSpecialStyle, value);
    }

    public string ActiveSpecialStyleName => UiStyle.GetUiStyleByEnum(ActiveSpecialStyle).DisplayName;
    public string ActiveSpecialStyleThemeCssClass => UiStyle.GetUiStyleByEnum(ActiveSpecialStyle).ThemeCssClassName;
    public string ActiveSpecialStyleIconCssClass => UiStyle.GetUiStyleByEnum(ActiveSpecialStyle).IconCssClass;

    /// <summary>
    /// Builds a new list on each read, with one CSS class per special style in the order
    /// `GetAllSpecialStyles` returns them.
    /// </summary>
    public List<string> AllSpecialStyleThemeCssClasses
    {
        get
        {
            var tmp = new List<string>();

            foreach (var uiStyle in UiStyle.GetAllSpecialStyles())
            {
                tmp.Add(uiStyle.ThemeCssClassName);
            }

            return tmp;
        }
    }

    /// <summary>
    /// Evaluated live on every call, so `LoggedIn` always reflects the controller's current state.
    /// </summary>
    private bool IsLoggedIn()
    {
        return loginStateController.IsInState(AppStates.LoggedIn);
    }

    public ModalStackViewModel ModalStackViewModel
    {
        get => modalStackViewModel;
        private set => SetValue(ref modalStackViewModel, value);
    }

    [RamphastosRoutingChild]
    public ColibriViewModel CurrentViewModel
    {
        get => currentViewModel;
        // Within this class it is changed only inside the switch action of
        // `SetCurrentViewModelAsync`, which runs under the loading semaphore.
        private set => SetValue(ref currentViewModel, value);
    }

    /// <summary>
    /// Call if a value in the UserState is changed that affects the CultureInfo of the app.
    /// </summary>
    public void SetCultureInfoFromUserState()
    {
        // Only a `MainApplicationModel` can apply the culture. Any other application model is
        // logged as an error, and the navigation bar update below runs either way.
        if (MainWindowModel.ApplicationModel is MainApplicationModel mainAppModel)
        {
            mainAppModel.SetCultureInfoFromUserState();
        }
        else
        {
            log.Error($"{nameof(LoginWindowModel)}.{nameof(MainWindowModel.ApplicationModel)} was not " +
                      $"of type {nameof(MainApplicationModel)}. This should not happen");
        }
        // Redraws the navigation bar so its texts follow the new culture.
        navigationBarViewModel?.TriggerUiUpdate();
    }

    public SystemInformationViewModel SystemInformationViewModel
    {
        get => systemInformationViewModel;
        private set => SetValue(ref systemInformationViewModel, value);
    }

    public StatusBarViewModel StatusBarViewModel
    {
        get => statusBarViewModel;
        private set => SetValue(ref statusBarViewModel, value);
    }

    public bool LoggedIn => IsLoggedIn();

    /// <summary>
    /// Indicates if a loading process is currently in progress.
    /// </summary>
    public bool Loading => loadingSemaphoreSlim.CurrentCount < LoadingSemaphoreCount;
    /// <summary>
    /// Indicates how many Measurements are currently in the settings process overview,
    /// and have not been seen by the user yet.
    /// </summary>
    public int MeasurementNotifications
    {
        get => measurementNotifications;
        // Private setter. Within this class only the forwarder raises the count.
        private set => SetValue(ref measurementNotifications, value);
    }
 
    public NavigationBarViewModel NavigationBarViewModel
    {
        get => navigationBarViewModel;
        private set => SetValue(ref navigationBarViewModel, value);
    }

    public bool ShowMeasurementArea
    {
        get => showMeasurementArea;
        // Public setter. The forwarder sets it to true when the measurement area did not decline a
        // batch.
        set => SetValue(ref showMeasurementArea, value);
    }

    public ToastrViewModel ToastrViewModel
    {
        get => toastrViewModel;
        private set => SetValue(ref toastrViewModel, value);
    }

    public bool ShowStatusBar
    {
        get => showStatusBar;
        private set => SetValue(ref showStatusBar, value);
    }

    /// <summary>
    /// The navigation entry is matched by the command type's `HumanReadableName`.
    /// </summary>
    public void MarkUiElementActive(ColibriCommandType colibriCommandType)
    {
        NavigationBarViewModel.MarkActive(colibriCommandType.HumanReadableName);
    }
    
    /// <summary>
    /// The `OpenElement` event handler. It moves the opening onto the UI thread, because
    /// `OpenElementAsync` shows a message box.
    /// </summary>
    private async Task OpenElement(object sender, ElementSelectedEventArgs e)
    {
        await TryRunOnUiThreadAsync(() => OpenElementAsync(sender, e)).ConfigureAwait(false);
    }

    private async Task OpenElementAsync(object sender, ElementSelectedEventArgs e)
    {
        try
        {
            // `ConfigureAwait(true)` resumes on the UI context, so the message box below opens
            // there.
            var resultOfOpening = await openingService.OpenElementAsync(this, sender, e, cancellationToken: default).ConfigureAwait(true);

            if (resultOfOpening.Success)
            {
                return;
            }

            // A failed opening is reported in a modal message box with an empty caption.
            // Exceptions go through `ShowErrorAndLogDetails`.
            log.DebugFormat("Could execute command. Reason: {0}.", resultOfOpening.Message);
            RamphastosMessageBox.Show(resultOfOpening.Message, "", MessageBoxButtons.Ok, null);
        }
        catch (Exception ex)
        {
            ShowErrorAndLogDetails(log, ex, ColibriModule.ColibriModuleEnum.Ui, nameof(OpenElementAsync));
        }
    }

    public async Task DoTransitionToLoginAsync(CancellationToken transitionCancellationToken)
    {
        // Needs `MainWindowModel`, so `Initialize` must have run first.
        await MainWindowModel.DoTransitionToLoginWindowModelAsync(transitionCancellationToken).ConfigureAwait(false);
    }
    
    /// <summary>
    /// Gives the opportunity to the UI to change the loading properties.
    /// Used to make a loading animation, while still be able to do work on a synchronous bit of code without
    /// giving the UI the time to update.
    /// </summary>
    public async Task StartArtificialDelayForLoadingAnimation(int delay = 500)
    {
        bool waitSuccess = false;
        try
        {   
            // The infinite timeout means this returns true or throws. If the token is cancelled
            // while waiting, it throws and `waitSuccess` stays false, so the finally block does
            // not release a slot it never took.
            waitSuccess = await loadingSemaphoreSlim.WaitAsync(Timeout.Infinite, RamphastosCancellationToken).ConfigureAwait(false);
            OnPropertyChanged(nameof(Loading));
            // Waits `delay` ms (500 by default) on the thread pool while `Loading` reads true.
            // Because the slot is held, any view model switch waits until the delay ends.
            await Task.Run(() => Task.Delay(delay)).ConfigureAwait(true); //gives the UI time to update
        }
        finally
        {
            if (waitSuccess)
                loadingSemaphoreSlim.Release();

            OnPropertyChanged(nameof(Loading));
        
        }
    }


    /// <summary>
    /// Only cleanly handles switch between two different ColibriViewModel
    /// If this is invoked without actual change to another ColibriViewModel
    /// Or it is invoked to a ColibriViewModel with the same type as the current ViewModel
    /// Then it will not trigger the close function of the current ViewModel
    ///
    /// If that is necessary please use ForceSetCurrentViewModelAsync
    /// </summary>
    public async Task<bool> SetCurrentViewModelAsync(ColibriViewModel newViewModel, CancellationToken ct, int loadingUpdateDelay = 0)
    {
        // Returns the answer of `mainUiService.TryCloseAsync`, so false means the current child
        // refused the switch.
        return await SetCurrentViewModelAsync(newViewModel, false, ct, loadingUpdateDelay);
    }
    /// <summary>
    /// Forces change of current viewmodel, still runs logic on the current viewmodel to check for closing requirements
    /// </summary>
    public async Task<bool> ForceSetCurrentViewModelAsync(ColibriViewModel newViewModel, CancellationToken ct, int loadingUpdateDelay = 0)
    {
        // Always returns true once the switch action has finished, because errors inside that
        // action are caught and shown there.
        return await SetCurrentViewModelAsync(newViewModel, true, ct, loadingUpdateDelay);
    }

    public async Task<bool> TryCloseAsync(Func<Task> closingActionToBeContinued, CancellationToken ct)
    {
        // Lets a caller run its own continuation only after the current child agrees to close. The
        // check is done by `mainUiService`, as in a non-forced switch.
        return await mainUiService.TryCloseAsync(CurrentViewModel as IClosableAware, closingActionToBeContinued, ct);
    }

    /// <summary>
    /// Builds the switch as a closure. The forced path runs it at once, and the normal path hands
    /// it to `mainUiService`, which decides whether it runs. Inside, the order is: take the loading
    /// slot, raise `Loading`, detach events from the old child, swap the child and hook the new
    /// child's `OpenElement`, then release the slot. The swap runs inside
    /// `SafeChildPropertyNullAndDispose` with the current child as its target.
    /// </summary>
    private async Task<bool> SetCurrentViewModelAsync(ColibriViewModel newViewModel, bool forceClosing, CancellationToken ct, int loadingUpdateDelay = 0)
    {
        // The close action will not be called if
        // forceClosing is true (see below)
        // CurrentViewModel == null
        // CurrentViewModel does not implement IClosableAware
        // OR
        // given the clean switch steps above the current
        // viewmodel returns true without doing anything
        //
        // What is usually used to do closing actions on leaving, is the unregister action
        // that is set in the setcurrentviewmodel of this class
        var closeAction = async () =>
        {
            bool waitSuccess = false;

            try
            {
                // Waits for any running switch or artificial delay, so two switches never
                // interleave.
                waitSuccess = await loadingSemaphoreSlim.WaitAsync(Timeout.Infinite, RamphastosCancellationToken).ConfigureAwait(false);

                OnPropertyChanged(nameof(Loading));

                // perform cleanup
                unRegisterEventsFromCurrentViewModelAction?.Invoke();

                // switch viewmodel
                SafeChildPropertyNullAndDispose(() => CurrentViewModel, () =>
                {
                    CurrentViewModel = newViewModel;
                    WindowTitleUpdate();

                    // check for element selected event
                    if (CurrentViewModel is IHasOpenElementEvent hasOpenElementEvent)
                    {
                        hasOpenElementEvent.OpenElement += OpenElement;
                        // Stored so the next switch or `Dispose` can detach this exact handler. A
                        // child without the event leaves the previous action in place.
                        unRegisterEventsFromCurrentViewModelAction = () => hasOpenElementEvent.OpenElement -= OpenElement;
                    }
                });

            }
            catch (Exception e)
            {
                ShowErrorAndLogDetails(log, e, ColibriModule.ColibriModuleEnum.Ui, nameof(SetCurrentViewModelAsync));
            }
            finally
            {
                if (waitSuccess)
                    loadingSemaphoreSlim.Release();

                OnPropertyChanged(nameof(Loading));

                // An optional second notification. For example, with `loadingUpdateDelay` set to
                // 300, `Loading` is raised at once on the thread pool and again about 300 ms
                // later, after the slot has already been released.
                if (loadingUpdateDelay > 0)
                    _ = Task.Run(async () =>
                    {
                        OnPropertyChanged(nameof(Loading));
                        await Task.Delay(loadingUpdateDelay);
                        OnPropertyChanged(nameof(Loading));
                    });
            }
        };

        if (forceClosing)
        {
            await closeAction().ConfigureAwait(false);
            return true;
        }

        // A child that does not implement `IClosableAware` is passed as null.
        return await mainUiService.TryCloseAsync(CurrentViewModel as IClosableAware, closeAction, ct);
    }

    public void WindowTitleUpdate()
    {
        // Does nothing before `Initialize` has set the window model.
        MainWindowModel?.SetCurrentWindowTitle();
    }

    public RamphastosCommand SaveThemeCommand
    {
        // Created lazily on first read and kept in the field through `CreateValueCommand`. The
        // integer argument is cast to the style enumeration. The command acts only when the style
        // may be changed and `uiSettings` is loaded; since `InitUiSettingsAsync` runs in the
        // background, a call before it finishes does nothing.
        get => saveThemeCommand ?? CreateValueCommand<int>(ref saveThemeCommand, (i) =>
        {
            try
            {
                var style = (UiStyleEnumeration)i;

                if (ChangeStyleAllowed && uiSettings != null)
                {
                    // Changes only a different style whose numeric value is at most 1. For
                    // example, with a saved style of 0, an argument of 1 is applied and toasted,
                    // while an argument of 2 is ignored.
                    if (uiSettings.UiStyle != style && (int)style <= 1)
                    {
                        uiSettings.UiStyle = style;

                        // Guarded so `CurrentStyle` raises no change when it already matches.
                        if (CurrentStyle != style)
                        {
                            CurrentStyle = style;
                        }

                        var styleName = global::Selratia.Domain.DbEntities.Settings.UiStyle.GetUiStyleByEnum(style).DisplayName;
                        CreateToastr(
                            string.Format(LiteralsResx.SuccessfullyChangedThemeTo, styleName),
                            LiteralsResx.Theme,
                            ToastrTypeEnum.Warning,
                            ToastrMessageTypeEnum.ToastSuccess);

                    }
                }

            }
            catch (Exception e)
            {
                log.Error("Save Theme changes failed.", e);
                CreateToastr(LiteralsResx.SaveThemeChangesFailed,
                    LiteralsResx.Theme,
                    ToastrTypeEnum.Warning,
                    ToastrMessageTypeEnum.ToastError);
            }

        });
    }

    private async Task InitUiSettingsAsync()
    {
        try
        {
            // to avoid synchronous execution
            await Task.Delay(0).ConfigureAwait(false);

            // load uiSetting only once
            uiSettings = userState.UiSettings ?? new UiSettings();

            // Users with the permission get their saved style. Custom branding or live edit then
            // returns early, before the status bar update. Users without the permission keep the
            // current style and always get the status bar update.
            if (ChangeStyleAllowed)
            {
                CurrentStyle = uiSettings.UiStyle;

                // user is allowed to change the style
                // but live edit or custom branding changed this at the beginning
                if (((application as IApplicationCustomBranding)?.UseCustomBranding ?? false) ||
                    ((application as IApplicationLiveEdit)?.LiveEditModeEnabled ?? false))
                {
                    return;
                }
            }

            UpdateStatusBar(uiSettings);
        }
        catch (Exception e)
        {
            ShowErrorAndLogDetails(log, e, ColibriModule.ColibriModuleEnum.Ui, nameof(InitUiSettingsAsync));
        }
    }

    private void CheckAndActivateSpecialThemes()
    {
        if (DateTime.Now.Month == 10)
        {
            if (DateTime.Now.Day == 31)
            {
                CurrentStyle = UiStyleEnumeration.Halloween;
                ActiveSpecialStyle = UiStyleEnumeration.Halloween;
                SpecialStyleActive = true;
                specialStyleMessage = "It's Halloween today! That's why we have Colibri appear in a very special Halloween costume. But don't worry, you can always change the style to \"Light\" or \"Dark\".";
                specialStyleTitle = "Happy Halloween!";
                return;
            }
        }

        if ((DateTime.Now.Month == 12 && DateTime.Now.Day == 6) ||
            (DateTime.Now.Month == 12 && DateTime.Now.Day == 24) ||
            (DateTime.Now.Month == 12 && DateTime.Now.Day == 25))
        {
            CurrentStyle = UiStyleEnumeration.Christmas;
            ActiveSpecialStyle = UiStyleEnumeration.Christmas;
            SpecialStyleActive = true;
            specialStyleMessage = "It's Christmas (Christmas Eve or \"Santiklaus\") today! That's why we have Colibri appear in a very special Christmas costume. But don't worry, you can always change the style to \"Light\" or \"Dark\".";
            specialStyleTitle = "Merry Christmas! HoHoHo!";
            return;
        }

        if (DateTime.Now.Month == 3)
        {
            if (DateTime.Now.Day == 17)
            {
                CurrentStyle = UiStyleEnumeration.StPatricksDay;
                ActiveSpecialStyle = UiStyleEnumeration.StPatricksDay;
                SpecialStyleActive = true;
                specialStyleMessage = "It's St. Patrick's Day today! That's why we have Colibri appear in a very special St. Patrick's Day costume. But don't worry, you can always change the style to \"Light\" or \"Dark\".";
                specialStyleTitle = "Happy St. Patrick's Day!";
                return;
            }
        }

        if (DateTime.Now.Month == 5)
        {
            if (DateTime.Now.Day == 4)
            {
                CurrentStyle = UiStyleEnumeration.StarWars;
                ActiveSpecialStyle = UiStyleEnumeration.StarWars;
                SpecialStyleActive = true;
                specialStyleMessage = "It's Star Wars Day today! That's why we have Colibri appear in a very special Star Wars costume. But don't worry, you can always change the style to \"Light\" or \"Dark\".";
                specialStyleTitle = "May the force be with you!";
            }
        }
    }

    public void TriggerModalDialog(
        Func<Task<bool>> modalAction,
        Func<Task<bool>> cancelAction,
        IModalDialogViewModel modalDialogViewModel,
        string titleName,
        string acceptButtonString,
        string cancelButtonName,
        ModalDialogSize modalDialogSize)
    {
        // Only reorders the arguments into the base `PushModalDialog`, with the title first and
        // the dialog view model second.
        PushModalDialog(titleName, modalDialogViewModel, acceptButtonString, cancelButtonName, modalAction, cancelAction, modalDialogSize);
    }


    public void AddUploadedFiles(IList<FileLoadResult> files)
    {
        // Replaces any earlier list instead of appending to it. The streams of the last stored
        // list are disposed in `Dispose`.
        uploadedFiles = files;
    }

    public IList<FileLoadResult> GetUploadedFiles()
    {
        return uploadedFiles;
    }

    public FileLoadResult TakeDownloadFile()
    {
        // Returns the stored file without clearing the field, so repeated calls return the same
        // value.
        return downloadFile;
    }

    /// <summary>
    /// Do NOT call this function unless you are absolutely sure about what you are doing. 
    /// Only use this function to set the downloadFile if you're currently in the close() function of the BaseWindowModel and
    /// NOT down in the viewmodels.
    /// </summary>
    public void SetDownloadFile(FileLoadResult file)
    {
        downloadFile = file;
    }

    /// <summary>
    /// Detaches the event handlers first, then runs the base disposal and finally disposes the file
    /// streams. Each stream failure is logged at debug level and not rethrown, so one broken stream
    /// does not stop the rest from being disposed.
    /// </summary>
    public void Dispose()
    {
        unRegisterEventsFromCurrentViewModelAction?.Invoke();

        if (MainWindowModel != null)
        {
            MainWindowModel.Closing -= WindowModelOnClosing;
        }

        if (ToastrViewModel != null)
        {
            ToastrViewModel.OnNotificationsChanged -= ToastrViewModelOnOnNotificationsChanged;
        }

        TryTriggerDispose(true);

        if (uploadedFiles != null)
        {
            foreach (var file in uploadedFiles)
            {
                try
                {
                    file.Filestream?.Dispose();
                }
                catch (Exception e)
                {
                    log.Debug(e);
                }
            }
        }

        try
        {
            downloadFile.Filestream?.Dispose();
        }
        catch (Exception e)
        {
            log.Debug(e);
        }
    }

    public override void OnRoute(string route, out bool handled, out string newRoute)
    {
        // Matches by prefix. For example, "librarySelect/a/b" gives the arguments ["a", "b"], is
        // reported as handled and keeps the route unchanged as `newRoute`. The "folderSelect" case
        // below works the same way.
        if (route.StartsWith("librarySelect"))
        {
            newRoute = route;
            handled = true;

            string[] args = route.Replace("librarySelect/", "").Split('/');

            mainRoutingService.HandleLibrarySelect(this, RamphastosCancellationToken, args);

            return;
        }

        if (route.StartsWith("folderSelect"))
        {
            newRoute = route;
            handled = true;

            string[] args = route.Replace("folderSelect/", "").Split('/');

            mainRoutingService.HandleFolderSelect(this, RamphastosCancellationToken, args);

            return;
        }


        // Any other route is left for the default routing and gets an empty `newRoute`.
        handled = false;
        newRoute = "";
    }

    public override RamphastosViewModel ResolveRoutingChild(string baseRoute, params string[] routeArguments)
    {
        try
        {
            // Resolution is left to `mainRoutingService`. Any exception is logged and returns null
            // instead of propagating to the router.
            return mainRoutingService.ResolveRoutingChild(this, baseRoute, RamphastosCancellationToken, routeArguments);
        }
        catch (Exception e)
        {
            log.Error("Exception while trying to resolve routing child for baseRoute '" + baseRoute + "'", e);
            return null;
        }
    }

    public override void CreateToastr(
        string message,
        string title,
        ToastrTypeEnum type,
        ToastrMessageTypeEnum messageType,
        Exception exception = null)
    {
        // Logged before the filtering below, so a cancellation still appears in the debug log even
        // though no toast is shown for it.
        log.DebugFormat("Toastr: '{0}' '{1}' '{2}'", message, title, exception?.ToString() ?? "");

        if (exception is OperationCanceledException)
            return;
        
        // An `AggregateException` is unwrapped only when `TaskRunner` can find a single inner
        // exception. A cancellation inside it is dropped, and a `UserFriendlyException` inside it
        // takes its place.
        if (exception is AggregateException ae)
        {
            var innerException = TaskRunner.GetSingleInnerExceptionIfPossible(ae);

            if (innerException is OperationCanceledException)
                return;

            if (innerException is UserFriendlyException)
                exception = innerException;
        }

        // A user-friendly error becomes a warning with its own reason and no exception text. For
        // example, an aggregate wrapping one `UserFriendlyException` with the reason "X" produces
        // message "X", type `ToastWarning` and an empty `ExceptionString`.
        if (exception is UserFriendlyException userFriendlyException)
        {
            exception = null;
            message = userFriendlyException.Reason;
            messageType = ToastrMessageTypeEnum.ToastWarning;
        }

        // The toast's identity is a sequential GUID from `SequentialGuidCreator`.
        var id = SequentialGuidCreator.NewGuid();

        var toastr = new Models.Toastr()
        {
            Id = id,
            Title = title,
            Message = message,
            ToastrType = type,
            MessageType = messageType,
            ExceptionString = exception?.ToString() ?? "",
            SupportEmail = supportEmailHelper.SupportEmail,
            TimeStamp = DateTime.Now
        };

        ToastrViewModel.OpenToastr(toastr);
    }

    /// <summary>
    /// Opens a progress toast and returns its id. Callers pass that id back to
    /// `UpdateToastrProgressAsync` to change the message or progress later.
    /// </summary>
    private Guid CreateToastr(
        string message,
        string title,
        ToastrTypeEnum type,
        ToastrMessageTypeEnum messageType,
        int progressMax,
        int progressValue,
        Action onCancelAction = null)
    {
        var id = SequentialGuidCreator.NewGuid();

        var toastr = new Models.Toastr()
        {
            Id = id,
            Title = title,
            Message = message,
            ToastrType = type,
            MessageType = messageType,
            TimeStamp = DateTime.Now,
            MaxProgress = progressMax,
            ProgressValue = progressValue,
            OnCancelAction = onCancelAction
        };

        ToastrViewModel.OpenProgressToastr(toastr);
        return id;
    }

    public override async Task<Guid> CreateToastrAsync(
        string message,
        string title,
        ToastrTypeEnum type,
        ToastrMessageTypeEnum messageType,
        int progressMax,
        int progressValue, Action onCancelAction = null)
    {
        // Runs the toast creation on the thread pool and returns the new toast's id.
        return await Task.Run(() => CreateToastr(message, title, type, messageType, progressMax, progressValue, onCancelAction)).ConfigureAwait(false);
    }

    private void UpdateToastrProgress(Guid toastId, string message, int progressMax, int progressValue)
    {
        ToastrViewModel.UpdateToastrProgress(toastId, message, progressMax, progressValue);
    }

    public override async Task UpdateToastrProgressAsync(Guid toastId, string message, int progressMax, int progressValue)
    {
        // Runs the progress update on the thread pool. The toast is found by its id.
        await Task.Run(() => UpdateToastrProgress(toastId, message, progressMax, progressValue)).ConfigureAwait(false);
    }

    /// <summary>
    /// Read through `ToastrViewModel`. Its changes are relayed by
    /// `ToastrViewModelOnOnNotificationsChanged`.
    /// </summary>
    public int Notifications => ToastrViewModel.Notifications;

    #endregion //MainWindowModel

    #region Backend communication

    private readonly IColibriLogger log;

    private readonly ILoginStateController loginStateController;

    private readonly IApplication application;

    private readonly ISupportEmailHelper supportEmailHelper;

    private readonly IStartupChecker startupChecker;

    private readonly IStartupInfoMessageChecker startupInfoMessageChecker;

    private readonly IOpeningService openingService;

    private readonly IMainRoutingService mainRoutingService;

    private readonly IMainUiService mainUiService;

    private readonly IMeasurementApiV1 measurementApi;

    private readonly OpenSpectroConfigCommand openSpectroConfigCommand;

    private readonly MainConcernCommandService mainConcernCommandService;
    private readonly IReadOnlySpectroMessageConverter readOnlySpectroMessageConverter;

    private readonly SingleMeasurementConverter singleMeasurementConverter;

    private readonly IUserState userState;

    private readonly IMeasurementHistoryKeeper measurementHistoryKeeper;

    private MeasurementsViewModel measurementsViewModel;

    public override void SetSecondaryMenu(string cssClass, SecondaryMenuModuleEnum module = SecondaryMenuModuleEnum.SecondaryMenuGeneral, string toolTip = null)
    {
        // Does nothing if the navigation bar is null.
        NavigationBarViewModel?.SetSecondary(cssClass, module, toolTip);
    }

    public MeasurementsViewModel MeasurementsViewModel
    {
        get => measurementsViewModel;
        private set => SetValue(ref measurementsViewModel, value);
    }

    /// <summary>
    /// Returns only the message part of the trigger result; the success flag is discarded. A null
    /// API or an exception gives the `ERROR` literal.
    /// </summary>
    public override async Task<string> MeasureAsync(CancellationToken ct = default)
    {
        try
        {
            if (measurementApi != null)
            {
                var (_, resultMessage) = await measurementApi.TriggerMeasurementAsync(ct).ConfigureAwait(false);

                return resultMessage;
            }

            return LiteralsResx.ERROR;
        }
        catch (Exception e)
        {
            ShowErrorAndLogDetails(log, e, ColibriModule.ColibriModuleEnum.Ui, nameof(MeasureAsync));
            return LiteralsResx.ERROR;
        }
    }

    public override string CalibrateSpectrometer()
    {
        try
        {
            // A null API falls back to a (false, `ERROR`) tuple, so the caller always receives a
            // message.
            var (success, resultMessage) = measurementApi?.TriggerCalibration() ?? new Tuple<bool, string>(false, LiteralsResx.ERROR);

            // For now this will generate no toast!
            return resultMessage;
        }
        catch (Exception e)
        {
            ShowErrorAndLogDetails(log, e, ColibriModule.ColibriModuleEnum.Ui, nameof(CalibrateSpectrometer));
            return LiteralsResx.ERROR;
        }
    }

    /// <summary>
    /// Opens the spectrometer configuration through the command. If opening fails, the command's
    /// message is returned. If it succeeds, the API is told the settings changed and an empty
    /// string is returned, so an empty result means success. Exceptions, including those from a
    /// null API, give the `ERROR` literal.
    /// </summary>
    public override async Task<string> ConfigureSpectrometerAsync()
    {
        try
        {
            string errorMsg = string.Empty;
            var resultOpenModal = openSpectroConfigCommand.Execute();

            if (!resultOpenModal.Success)
            {
                errorMsg = resultOpenModal.Message;

                return errorMsg;
            }

            await measurementApi.SettingChangedAsync().ConfigureAwait(false);

            return errorMsg;
        }
        catch (Exception e)
        {
            ShowErrorAndLogDetails(log, e, ColibriModule.ColibriModuleEnum.Ui, nameof(ConfigureSpectrometerAsync));
            return LiteralsResx.ERROR;
        }
    }

    public override string GetActiveSpectroIdentifier()
    {
        try
        {
            // Null when the API or the identifier is null. The `ERROR` literal is returned only
            // when an exception is thrown.
            return measurementApi?.GetActiveSpectroIdentifier()?.DisplayString;
        }
        catch (Exception e)
        {
            ShowErrorAndLogDetails(log, e, ColibriModule.ColibriModuleEnum.Ui, nameof(GetActiveSpectroIdentifier));
            return LiteralsResx.ERROR;
        }
    }

    public void SetStandardSpectraOnSpectroDevice(IList<OverwhiteSpectrum> referenceStandardSpectra)
    {
        // Null is rejected. An API that cannot take standards is only logged at debug level and
        // left unchanged.
        if (referenceStandardSpectra == null)
            throw new ArgumentNullException(nameof(referenceStandardSpectra));

        if (measurementApi is not ICanSetStandardsOnSpectroDevice setter)
        {
            log.DebugFormat("{0} is not a {1}, cannot set standard spectra", nameof(measurementApi), nameof(ICanSetStandardsOnSpectroDevice));
            return;
        }

        setter.SetStandards(new HasStandardSpectra(referenceStandardSpectra));
    }

    public override SpectrumCondition GetSpectrumConditionOfActiveSpectro()
    {
        try
        {
            // Null when the API is null or reading the condition throws.
            return measurementApi?.SpectrumConditionOfActiveSpectro;
        }
        catch (Exception e)
        {
            ShowErrorAndLogDetails(log, e, ColibriModule.ColibriModuleEnum.Ui, nameof(GetSpectrumConditionOfActiveSpectro));
            return null;
        }
    }

    /// <summary>
    /// Needs a selected spectrometer; otherwise an info toast is shown and null is returned. The
    /// load result is only logged, and the API's `MeasurementMetaData` property is returned after
    /// the load.
    /// </summary>
    public override async Task<MeasurementMetaData> GetMeasurementMetaDataAsync()
    {
        try
        {
            if (!IsSpectroSelected())
            {
                CreateToastr(LiteralsResx.NoSpectrometerSelected, LiteralsResx.Info, ToastrTypeEnum.Information, ToastrMessageTypeEnum.ToastInfo);
                return null;
            }

            if (measurementApi != null)
            {
                var (_, result) = await measurementApi.LoadMeasurementMetaDataAsync();

                log.Debug(result);
            }

            return measurementApi?.MeasurementMetaData;
        }
        catch (Exception e)
        {
            ShowErrorAndLogDetails(log, e, ColibriModule.ColibriModuleEnum.Ui, nameof(GetMeasurementMetaDataAsync));
            return null;
        }
    }

    public override async Task SetMeasurementMetaDataAsync(MeasurementMetaData measurementMetaData)
    {
        try
        {
            // Uses the same selection guard as the getter, so without a device no write is
            // attempted.
            if (!IsSpectroSelected())
            {
                CreateToastr(LiteralsResx.NoSpectrometerSelected, LiteralsResx.Info, ToastrTypeEnum.Information, ToastrMessageTypeEnum.ToastInfo);
                return;
            }

            if (measurementApi != null)
            {
                // The result message is only logged at debug level. A failed write is not reported
                // to the caller.
                var (_, result) = await measurementApi.TriggerSetMeasurementMetaDataAsync(measurementMetaData);

                log.Debug(result);
            }
        }
        catch (Exception e)
        {
            ShowErrorAndLogDetails(log, e, ColibriModule.ColibriModuleEnum.Ui, nameof(SetMeasurementMetaDataAsync));
        }
    }

    /// <summary>
    /// A device id that is null, empty or only whitespace counts as no spectrometer selected.
    /// </summary>
    private bool IsSpectroSelected()
    {
        var device = measurementApi?.GetActiveSpectroIdentifier()?.DeviceId;

        return !string.IsNullOrWhiteSpace(device);
    }

    public override void SetTheme(UiStyleEnumeration styleEnumeration)
    {
        // Ignored without the permission, under custom branding or in live-edit mode. These are
        // the same conditions that stop `InitUiSettingsAsync` from continuing.
        if (!ChangeStyleAllowed ||
            ((application as IApplicationCustomBranding)?.UseCustomBranding ?? false) ||
            ((application as IApplicationLiveEdit)?.LiveEditModeEnabled ?? false))
        {
            return;
        }

        CurrentStyle = styleEnumeration;

        // The derived style names have no setters of their own, so their changes are raised by
        // hand here.
        OnPropertyChanged(nameof(CurrentStyleIconCssClass));
        OnPropertyChanged(nameof(CurrentStyleName));
        OnPropertyChanged(nameof(CurrentStyleThemeCssClass));

        // changing to normal style (light or dark)
        if (styleEnumeration <= UiStyleEnumeration.Dark)
        {
            SpecialStyleActive = false;
        }
        else //changing to special style
        {
            ActiveSpecialStyle = styleEnumeration;
            SpecialStyleActive = true;
            OnPropertyChanged(nameof(ActiveSpecialStyleIconCssClass));
            OnPropertyChanged(nameof(ActiveSpecialStyleName));
            OnPropertyChanged(nameof(ActiveSpecialStyleThemeCssClass));
        }

        ((dynamic)JavaScriptViewModel).initializeTheme();
    }

    public override UiStyleEnumeration? GetCurrentStyle()
    {
        // The nullable return types come from the overridden signatures. In this class these
        // getters always return a value.
        return CurrentStyle;
    }

    public override UiStyleEnumeration? GetSpecialStyle()
    {
        return ActiveSpecialStyle;
    }

    public override bool IsSpecialStyleActive()
    {
        return SpecialStyleActive;
    }

    public override void UpdateStatusBar(UiSettings settings)
    {
        // Disabling only hides the status bar. `Initialize` on the status bar view model runs only
        // when it is enabled.
        ShowStatusBar = settings.StatusBarEnabled;

        if (settings.StatusBarEnabled)
        {
            StatusBarViewModel.Initialize(settings);
        }
    }

    public override void UpdateUserShortcuts(List<UserCommandShortcutsSettings> shortcutSettings)
    {
        // Replaces the custom shortcuts through the navigation bar's shortcut dictionary.
        NavigationBarViewModel.UpdateCustomUserShortcutsDictionary(shortcutSettings);
    }

    /// <summary>
    /// Heartbeat command for keep-alive. Called from HubAi via PostMessage.
    /// The second safety net if the OnUnload postMessage goes missing.
    /// </summary>
    [RamphastosCommand]
    public void HeartbeatCommand()
    {
        // Stored as UTC, so `WatchHeartbeatAsync` compares against `DateTime.UtcNow` without
        // local-time shifts.
        lastHeartbeatUtc = DateTime.UtcNow;
    }

    /// <summary>
    /// Checks once per second. After 12 seconds without a heartbeat it logs a debug line on every
    /// check until a heartbeat arrives. For example, with the last heartbeat at t=0, lines are
    /// logged at about 12 s, 13 s and so on. It takes no action other than logging.
    /// </summary>
    private async Task WatchHeartbeatAsync(CancellationToken ct)
    {
        var pollInterval = TimeSpan.FromSeconds(1); //can be higher, but 1s is a good compromise between responsiveness and load
        var timeout = TimeSpan.FromSeconds(12); //the keep-alive mechanism on the frontend is every 5 seconds.

        while (!ct.IsCancellationRequested)
        {
            try
            {
                await SleepService.WaitAsync(pollInterval, ct).ConfigureAwait(false);

                // A strict less-than check. A gap of exactly 12 seconds already counts as timed
                // out.
                if (DateTime.UtcNow - lastHeartbeatUtc < timeout)
                {
                    continue;
                }

                log.Debug("UI heartbeat timed out.");
            }
            catch (Exception ex)
            {
                log.Error("Heartbeat watcher error.", ex);
            }
        }
    }

    [RamphastosCommand]
    public Task<bool> HandlePostMessageCommand(int commandMessageId, string origin, string data)
    {
        // Passes this view model and its cancellation token to the command service. The returned
        // task reports whether a command was executed.
        return mainConcernCommandService.TryExecuteCommandAsync(this, commandMessageId, origin, data, RamphastosCancellationToken);
    }


    public void RespondToPostMessageCommand(int commandMessageId, object responseObject)
    {
        // Serialized with `MainConcernCommands.SerializeForUi`, then passed to the script side
        // together with the id of the message it answers.
        string serializedResponseObject = MainConcernCommands.SerializeForUi(responseObject);

        ((dynamic)JavaScriptViewModel).RespondToPostMessageCommand(commandMessageId, serializedResponseObject);
    }

    public void SendPostMessageCommand(object commandObjJson)
    {
        // Used by `SendDto` through the root view model to push unsolicited messages, such as
        // measurement results, to the script side.
        string serializedCommandObjJson = MainConcernCommands.SerializeForUi(commandObjJson);

        ((dynamic)JavaScriptViewModel).SendPostMessageCommand(serializedCommandObjJson);
    }

    #endregion
}
