/*
 * Drives the web client's measurement page: it lists spectrometers from the measurement API,
 * activates, reconnects and configures the selected one, and builds the launch parameter for the
 * local measurement application. Some property getters call async services and block on them
 * through Task.Run, so each read of SpectroIdentifiers or SetupDownloadPath goes back to the
 * service. A download fallback turns on when, two seconds after OpenWebCommand, no device is
 * selected and no measAppStarted event has arrived. That event, handled in OnEvent, hides the
 * fallback and stops OpenWebCommand from showing it again. Each member catches its errors and
 * turns them into toasts or logged details instead of rethrowing.
 */
namespace Selratia.Ui.Measurements.ViewModels;

using Domain.Computation;
using Grid.GridOptionsProviders;
using Commands;
using ContextMenu;
using Domain.Constants;
using static Selratia.Domain.Constants.ToastModel;
using Main.App;
using Selratia.Auth.Abstractions;
using Selratia.Framework.Interfaces;
using Selratia.Services.Concerns.Abstractions;
using Selratia.Ui.Interfaces;
using Localization.Abstractions;
using ObriLin.Core;
using ObriLin.Core.Commands;
using ObriLin.Core.Serialization;
using ObriLin.Core.Threading;
using Biz;
using Domain.DataContext.DataSource;
using Domain.Exceptions;
using Domain.Extensions;
using Domain.Interfaces.Biz;
using Domain.Interfaces.Biz.AppState;
using Domain.Interfaces.Computation;
using Domain.Interfaces.Factory;
using Domain.Interfaces.Services;
using Selratia.Ui.Widgets.SpectrumChart.ViewModels;
using Selratia.Auth.Infrastructure.Extensions;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Domain.SpectroAbstraction.Dto;
using Domain.SpectroAbstraction.Interfaces;
using Domain.SpectroAbstraction.Interfaces.V2;
using Domain.Interfaces.Ui;
using Framework.DependencyInjection;

public class WebMeasurementsViewModel : MeasurementsViewModel {

    private readonly IWebPlatformSpectroClientState webPlatformSpectroClientState;
    private readonly IEmeasDownloadPathService emeasDownloadPathService;
    private readonly IWebMeasurementsService webMeasurementsService;
    private readonly IObjectFactory objectFactory;

    private readonly IApplicationHelper applicationHelper;
    /// <summary>
    /// One shared entry with blank id and text, inserted at index 0 of every successful
    /// SpectroIdentifiers result to give the list a blank first choice.
    /// </summary>
    private readonly WebSpectroDevice emptyDevice = new(string.Empty, string.Empty);

    /// <summary>
    /// Null means not fetched yet; ProtocolHandlerAppName fills it once and returns the cached
    /// value after that.
    /// </summary>
    private string? protocolHandlerAppName = null;
    /// <summary>
    /// Only OnEvent writes this field, and only true, so once it is set OpenWebCommand no longer
    /// turns the download fallback on.
    /// </summary>
    private bool weKnowMeasAppHasStarted = false;
    private bool showDownloadFallback;
    /// <summary>
    /// Starts as null despite the non-nullable type; OpenWebCommand tests it with IsNullOrEmpty,
    /// which treats null and an empty string alike.
    /// </summary>
    private string selectedSpectroDeviceId = null!;

    public WebMeasurementsViewModel(
        IMeasurementApiV1 measurementApiV1,
        SpectrumFromAbstractSamplesSource spChartDataSource,
        SpectrumChartViewModel s,
        ILibraryUiService libraryUiService,
        IColibriLogger logger,
        OpenLibraryCommand openLibraryCommand,
        IDataBrowserBizService dataBrowserBizService,
        MeasurementContextMenuUiService measurementContextMenuUiService,
        IColorCoordinateCalculator colorCoordinateCalculator,
        ISpectrumConditionFactory spectrumConditionFactory,
        IWebPlatformSpectroClientState webPlatformSpectroClientState,
        IObjectFactory objectFactory,
        MeasurementHistoryModelGridOptionsProvider measurementHistoryModelGridOptionsProvider,
        IApplicationHelper applicationHelper,
        IEmeasDownloadPathService emeasDownloadPathService,
        IWebMeasurementsService webMeasurementsService
    ) : base(
        measurementApiV1,
        spChartDataSource,
        s,
        libraryUiService,
        logger,
        openLibraryCommand,
        dataBrowserBizService,
        measurementContextMenuUiService,
        colorCoordinateCalculator,
        spectrumConditionFactory,
        objectFactory,
        measurementHistoryModelGridOptionsProvider
    ) {
        this.webPlatformSpectroClientState = webPlatformSpectroClientState;
        this.objectFactory = objectFactory;
        this.applicationHelper = applicationHelper;
        this.emeasDownloadPathService = emeasDownloadPathService;
        this.webMeasurementsService = webMeasurementsService;
    }

    public override string SpectrometerTemplate => "ramphastos/File/Colibri.Ui/Colibri.Ui/Measurements/template/selectedSpectrometersWeb.html";

    /// <summary>
    /// Reads the last selected spectrometer id and activates it through
    /// SetActiveSpectroDeviceIdAsync. That method catches its own exceptions, so this catch mainly
    /// sees failures from reading the last selected id.
    /// </summary>
    public override async Task SetLastActiveSpectroAsync() {
        try {
            string? resultLastSelectedSpectro = await MeasurementApi.GetLastSelectedSpectroIdentifierAsync().ConfigureAwait(false);
            await SetActiveSpectroDeviceIdAsync(resultLastSelectedSpectro).ConfigureAwait(false);
        } catch (Exception e) {
            ShowErrorAndLogDetails(
                Logger,
                e,
                ColibriModule.ColibriModuleEnum.Ui,
                nameof(SetLastActiveSpectroAsync)
            );
        }
    }
    
    #region Commands
    
    [RamphastosCommand]
    public void RefreshSpectroDevices() {
        try {
            // Only raises a change notification; the new list comes from the SpectroIdentifiers
            // getter, which queries the API every time it is read.
            OnPropertyChanged(nameof(SpectroIdentifiers));
        } catch (Exception e) {
            ShowErrorAndLogDetails(
                Logger,
                e,
                ColibriModule.ColibriModuleEnum.Ui,
                nameof(RefreshSpectroDevices)
            );
        }
    }
    
    #endregion

    #region Properties

    public IReadOnlyCollection<WebSpectroDevice> SpectroIdentifiers {
        get {
            try {
                // Task.Run moves the async call off the current synchronization context before
                // blocking on it, which avoids the deadlock a direct GetResult on that context can
                // cause. The devices are then sorted by DisplayString.
                List<WebSpectroDevice> ids = new(Task.Run(() => MeasurementApi.GetSpectroIdentifiersAsync()).GetAwaiter().GetResult().OrderBy(x => x.DisplayString));
                // Example: if the API returns devices shown as B and A, the result is the empty
                // entry, then A, then B.
                ids.Insert(0, emptyDevice);
                return ids;
            } catch (Exception e) {
                ShowErrorAndLogDetails(
                    Logger,
                    e,
                    ColibriModule.ColibriModuleEnum.Ui,
                    nameof(SpectroIdentifiers)
                );

                // On error the list is empty and lacks even the blank entry.
                return new List<WebSpectroDevice>();
            }
        }
    }

    /// <summary>
    /// Lowercased with the invariant culture, so the value does not change with the user's locale.
    /// </summary>
    public string MeasureAppName => applicationHelper.MeasurementApplicationName.ToLowerInvariant();

    public string ProtocolHandlerAppName {
        get {
            // A null service result becomes an empty string, so even a null answer is cached and
            // not fetched again. An exception is not caught here and leaves the field null, so the
            // next read tries again.
            if (protocolHandlerAppName == null) {
                var task = Task.Run(() => webMeasurementsService.GetProtocolHandlerApplicationNameAsync());
                protocolHandlerAppName = task.GetAwaiter().GetResult() ?? "";
            }
            
            return protocolHandlerAppName;
        }
    }

    public string SetupDownloadPath {
        get {
            try {
                // task.Result rethrows a failed task's error wrapped in an AggregateException,
                // which the catch below handles like any other exception.
                var task = Task.Run(() => emeasDownloadPathService.MeasurementApplicationDownloadFullPathAsync(default));
                return task.Result;
            } catch(Exception e) {
                ShowErrorAndLogDetails(
                    Logger,
                    e,
                    ColibriModule.ColibriModuleEnum.Ui,
                    nameof(SetupDownloadPath)
                );

                // Returns the localized error text in place of a path, so the getter still yields
                // a string.
                return LiteralsResx.ERROR;
            }
        }
    }

    public bool ShowDownloadFallback {
        get => showDownloadFallback;
        set => SetValue(ref showDownloadFallback, value);
    }

    public string AppParameter {
        get {
            try {
                var context = RamphastosExecutionContext.GetExecutionContextData();
                // Without an execution context there is no session id for the callback, so the
                // parameter is left empty.
                if (context == null) {
                    Logger.Debug("Could not get Ramphastos execution context info in web measurement view-model.");
                    return string.Empty;
                }
                
                // A missing user id becomes an empty string, which is then used both for the
                // secret lookup and for the userId query value.
                var userId = objectFactory.Create<IColibriClaimsPrincipalProvider>().ClaimsPrincipal.UserId() ?? "";

                var secretService = objectFactory.Create<ISpectroClientSecretService>();
                var clientSecret = secretService.GetSecret(userId);

                var sessionId = context.SessionId;
                var appUrl = WindowModel.ApplicationModel.ApplicationUrl.Authority;
                var platform = webPlatformSpectroClientState.SpectroPlatform ?? "";
                var spectroServerUrl = webPlatformSpectroClientState.SpectroServerUrl ?? "";
                var iotHubUri = webPlatformSpectroClientState.IotHubUri ?? "";
                
                // Applies when the hub URI is null, empty or whitespace only.
                if (string.IsNullOrWhiteSpace(iotHubUri)) {
                    Logger.Debug("IoT Hub URI not found. Using default.");
                    iotHubUri = "measurement-iot-hub.example";
                }

                // webAppUrl is https plus the authority of the application URL, that is its host
                // and port without a path.
                var webAppUrl = "https://" + appUrl;
                var measStartedUrl = webAppUrl + "/measStartupReport/?sessionId=" + sessionId;
                // The callback carries its own query string, so it is escaped as a whole to fit as
                // a single value in the outer query.
                var escapedMeasStartedUrl = Uri.EscapeDataString(measStartedUrl);

                // Resulting shape:
                // authority?measStartedCallback=…&userId=…&clientSecret=…&platform=…&ramSessionId=…&spectroServerUrl=…&iotHubUri=…&webAppUrl=….
                // Only the callback, userId, clientSecret and platform pass through
                // EscapeDataString; the other four are appended as they are.
                var parameter = appUrl + "?measStartedCallback=" + escapedMeasStartedUrl;
                parameter += $"&userId={Uri.EscapeDataString(userId)}";
                parameter += $"&clientSecret={Uri.EscapeDataString(clientSecret)}";
                parameter += $"&platform={Uri.EscapeDataString(platform)}";
                parameter += $"&ramSessionId={sessionId}";
                parameter += $"&spectroServerUrl={spectroServerUrl}";
                parameter += $"&iotHubUri={iotHubUri}";
                parameter += $"&webAppUrl={webAppUrl}";
                
                // Only the logged copy masks the escaped secret with ***; the returned parameter
                // keeps it. The empty check is needed because string.Replace throws on an empty
                // search string.
                var loggedParameter = string.IsNullOrEmpty(clientSecret)
                    ? parameter
                    : parameter.Replace(Uri.EscapeDataString(clientSecret), "***");
                Logger.DebugFormat("app parameter: '{0}'", loggedParameter);
                return parameter;
            } catch (Exception e) {
                ShowErrorAndLogDetails(
                    Logger,
                    e,
                    ColibriModule.ColibriModuleEnum.Ui,
                    nameof(AppParameter)
                );
                return string.Empty;
            }
        }
    }

    protected override void OnEvent(string eventName, EventArgs eventArgs) {
        // Any other event name is ignored here.
        if (eventName == "measAppStarted") {
            weKnowMeasAppHasStarted = true;
            // Hides the fallback even if OpenWebCommand has already shown it.
            ShowDownloadFallback = false;
        }
    }
    
    [RamphastosWatchOnClient]
    public string SelectedSpectroDeviceId {
        get => selectedSpectroDeviceId;
        set => SetValue(ref selectedSpectroDeviceId, value);
    }
    
    #endregion

    #region Commands

    /// <summary>
    /// Sets the selection before calling the API. On a false result the selection is cleared to an
    /// empty string, while on an exception it keeps the requested id. The finally block raises the
    /// change in every case.
    /// </summary>
    [RamphastosCommand]
    public async Task SetActiveSpectroDeviceIdAsync(string newActiveDeviceId) {
        try {
            SelectedSpectroDeviceId = newActiveDeviceId;
            // ConfigureAwait(true) resumes on the captured context, so the toasts and property
            // updates below run there, unlike the ConfigureAwait(false) in
            // SetLastActiveSpectroAsync.
            var (success, message) = await MeasurementApi.SetActiveSpectroIdentifierAsync(newActiveDeviceId).ConfigureAwait(true);

            if (success) {
                CreateToastr(string.Format(LiteralsResx.Device0SuccessfullyActivated, newActiveDeviceId), ToastrMessageTypeEnum.ToastSuccess);
            } else {
                SelectedSpectroDeviceId = "";
                CreateToastr(message, ToastrMessageTypeEnum.ToastWarning);
            }
        } catch (Exception e) {
            CreateToastr(string.Format(LiteralsResx.Device0CouldNotBeActived, newActiveDeviceId), ToastrMessageTypeEnum.ToastError, e);
            Logger.Error(e.Message, e);
        } finally {
            OnPropertyChanged(nameof(SelectedSpectroDeviceId));
        }
    }

    [RamphastosCommand]
    public void Configure() {
        try {
            // TriggerConfiguration is synchronous and reports failure through its result. Because
            // no exception exists on that path, a new ExceptionWithStacktrace is passed to the
            // error toast.
            var (success, message) = MeasurementApi.TriggerConfiguration();

            if (!success) {
                CreateToastr(message, ToastrMessageTypeEnum.ToastError, new ExceptionWithStacktrace());
            }
        } catch (Exception e) {
            ShowErrorAndLogDetails(
                Logger,
                e,
                ColibriModule.ColibriModuleEnum.Ui,
                nameof(Configure)                
            );
        }
    }

    /// <summary>
    /// Re-activates SelectedSpectroDeviceId, then reconnects the current device, and shows one
    /// toast for the outcome.
    /// </summary>
    [RamphastosCommand]
    public async Task Reconnect() {
        try {

            // re-activate device
            try {
                // A false result stops here with a warning and skips the reconnect, but an
                // exception only logs a warning, and the reconnect still runs.
                var (success, message) = await MeasurementApi.SetActiveSpectroIdentifierAsync(SelectedSpectroDeviceId);
                Logger.DebugFormat("Re-activate: '{0}'", message);
                
                if (!success) {
                    CreateToastr(string.Format(LiteralsResx.Device0CouldNotBeActived, SelectedSpectroDeviceId), ToastrMessageTypeEnum.ToastWarning);
                    return;
                }
            } catch (Exception e) {
                Logger.Warn("re-activate failed.", e);
            }

            // reconnect device
            var (reconnectSuccess, reconnectMessage) = MeasurementApi.ReconnectCurrentDevice();
            Logger.DebugFormat("Re-connect: '{0}'", reconnectMessage);
            
            // Both failure paths use the same "could not be activated" text, so the toast does not
            // show which step failed.
            if (!reconnectSuccess) {
                CreateToastr(string.Format(LiteralsResx.Device0CouldNotBeActived, SelectedSpectroDeviceId), ToastrMessageTypeEnum.ToastWarning);
                return;
            }
            
            CreateToastr(string.Format(LiteralsResx.Device0SuccessfullyActivated, SelectedSpectroDeviceId), ToastrMessageTypeEnum.ToastSuccess);
        } catch (Exception e) {
            ShowErrorAndLogDetails(
                Logger,
                e,
                ColibriModule.ColibriModuleEnum.Ui,
                nameof(Reconnect)                
            );
        }
    }

    [RamphastosCommand]
    public async Task OpenWebCommand() {
        try {
            // Waits 2000 ms, then turns the fallback on only if SelectedSpectroDeviceId is null or
            // empty and no measAppStarted event has arrived. An event that comes later still hides
            // it through OnEvent.
            await Task.Delay(2000);

            if (string.IsNullOrEmpty(SelectedSpectroDeviceId) && !weKnowMeasAppHasStarted) {
                ShowDownloadFallback = true;
            }
        } catch (Exception e) {
            ShowErrorAndLogDetails(
                Logger,
                e,
                ColibriModule.ColibriModuleEnum.Ui,
                nameof(OpenWebCommand)                
            );
        }
    }

    [RamphastosCommand]
    public void HideDownloadFallbackCommand() {
        try {
            // Only clears the flag and leaves weKnowMeasAppHasStarted untouched, so a later
            // OpenWebCommand can show the fallback again.
            ShowDownloadFallback = false;
        } catch (Exception e) {
            ShowErrorAndLogDetails(
                Logger,
                e,
                ColibriModule.ColibriModuleEnum.Ui,
                nameof(HideDownloadFallbackCommand)                
            );
        }
    }

    #endregion
}
