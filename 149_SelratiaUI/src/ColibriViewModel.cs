/*
 * Base view model that passes UI and device requests up to Root and watches for rendering to
 * finish. Toast, modal, secondary menu, measurement, theme, status bar and shortcut calls are
 * forwarded to Root when Root implements the matching interface. Otherwise they fall back to a
 * message box, a null or Guid.Empty result, or nothing. Most forwarders first return early when
 * this instance is Root, so a root built on this class does not call itself without end. Two
 * render events arm background timers that raise an Error status when the matching completion
 * command has not arrived in time. Helpers dispose child properties, convert the first sample of a
 * list and format process memory use.
 */
#region

using System.Diagnostics;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.DbEntities.Settings.UserShortcuts;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Converters;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.SpectroAbstraction.Dto;
using Selratia.Domain.SpectroAbstraction.Interfaces;
using Selratia.Framework.Collections;
using Selratia.Framework.Interfaces;
using Selratia.Licensing.Abstractions;
using Selratia.Localization.Abstractions;
using Selratia.SpectroServer.Abstraction.Dto;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Main;
using Selratia.Ui.Modal;
using Selratia.Ui.Modal.Models;
using Selratia.Ui.Modal.ViewModels;
using Selratia.Ui.Toastr;
using ObriLin.Core;
using ObriLin.Core.Commands;
using ObriLin.Core.MessageBox;
using static Selratia.Domain.Constants.ColibriModule;
using static Selratia.Domain.Constants.ToastModel;

#endregion

namespace Selratia.Ui;

public class ColibriViewModel : RamphastosViewModel, IMeasurementSubscriber, INotifyDestruction, IToastProvider, IModalDialogProvider,
                                ISecondaryMenuProvider, IMeasurementProvider, ICanReceiveMeasurements, IThemesProvider, IStatusBarProvider,
                                ICustomModalDialogProvider, IShortcutsHandler
{
    /// <summary>
    /// Nullable backing fields let the getters below supply a default until a value has been set.
    /// </summary>
    private TimeSpan? maxWaitTimeForAngularRender;
    private long? expectedMillisToRender;
    private TimeSpan? maxWaitTimeForContentRender;
    private bool tryWaitForAnimationsToFinish;
    private bool fireRenderEvents;
    
    public TimeSpan MaxWaitTimeForAngularRender
    {
        // Falls back to one minute while no value has been assigned.
        get { return maxWaitTimeForAngularRender ?? TimeSpan.FromMinutes(1); }
        set
        {
            SetValue(ref maxWaitTimeForAngularRender, value);
        }
    }
    
    public long ExpectedMillisToRender
    {
        // Falls back to 3500 while no value has been assigned.
        get { return expectedMillisToRender ?? 3500; }
        set
        {
            SetValue(ref expectedMillisToRender, value);
        }
    }
    
    public TimeSpan MaxWaitTimeForContentRender
    {
        get { return maxWaitTimeForContentRender ?? TimeSpan.FromMinutes(1); }
        set
        {
            SetValue(ref maxWaitTimeForContentRender, value);
        }
    }
    
    public bool TryWaitForAnimationsToFinish
    {
        get { return tryWaitForAnimationsToFinish; }
        set
        {
            SetValue(ref tryWaitForAnimationsToFinish, value);
        }
    }
    
    public bool FireRenderEvents
    {
        get { return fireRenderEvents; }
        set
        {
            SetValue(ref fireRenderEvents, value);
        }
    }
    
    /// <summary>
    /// Subscribing also sets FireRenderEvents to true.
    /// </summary>
    public event EventHandler<FinishedRenderingEventArgs> AngularRenderFinished
    {
        add
        {
            FireRenderEvents = true;
            // Only the first subscriber, when the internal event is still null, attaches
            // OnAngularContentRendered and starts the timer. After MaxWaitTimeForAngularRender,
            // the timer raises Error unless AngularRendered was set. Later subscribers share that
            // timer.
            if (InternAngularRenderFinished == null)
            {
                // Added before the caller's handler, so multicast order runs it first and
                // AngularRendered is already true when subscribers see Success.
                InternAngularRenderFinished += OnAngularContentRendered;
                Task.Run(async () =>
                {
                    await Task.Delay(MaxWaitTimeForAngularRender, RamphastosCancellationToken);

                    if (!AngularRendered)
                    {
                        InternAngularRenderFinished?.Invoke(this, new FinishedRenderingEventArgs((FinishedRenderingStatus.Error)));
                    }
                });
            }
            
            InternAngularRenderFinished += value;
        }
        remove
        {
            InternAngularRenderFinished -= value;
            // Once a single handler is left, OnAngularContentRendered is taken off. If that
            // handler was the last one, the event becomes null and the next subscription starts a
            // new timer.
            if (InternAngularRenderFinished != null && InternAngularRenderFinished.GetInvocationList().Length == 1)
            {
                InternAngularRenderFinished -= OnAngularContentRendered;
            }
        }
    }

    private event EventHandler<FinishedRenderingEventArgs> InternAngularRenderFinished;
    
    /// <summary>
    /// The first subscriber links this event to the Angular one. When AngularRenderFinished fires
    /// with either status, FireContentRenderEventOnError starts the content timer. With the
    /// defaults, an Error arrives at most about two minutes after subscribing if neither command
    /// comes.
    /// </summary>
    public event EventHandler<FinishedRenderingEventArgs> RenderFinished
    {
        add
        {
            FireRenderEvents = true;

            if (InternRenderFinished == null)
            {
                AngularRenderFinished += FireContentRenderEventOnError;
                InternRenderFinished += OnContentRendered;
            }
            InternRenderFinished += value;
        }
        remove
        {
            InternRenderFinished -= value;
            if (InternRenderFinished != null && InternRenderFinished.GetInvocationList().Length == 1)
            {
                InternRenderFinished -= OnContentRendered;
                AngularRenderFinished -= FireContentRenderEventOnError;
            }
        }
    }

    private event EventHandler<FinishedRenderingEventArgs> InternRenderFinished;

    /// <summary>
    /// Set only by the completion handlers. Nothing in this class sets them back to false.
    /// </summary>
    private bool AngularRendered { get; set; }
        
    private bool ContentRendered { get; set; }
    
    private void OnAngularContentRendered(object sender, FinishedRenderingEventArgs e)
    {
        AngularRendered = true;
        // Removes itself through the public remove accessor, so it handles just one completion.
        // Handlers already in the invocation being run still receive it.
        AngularRenderFinished -= OnAngularContentRendered;
    }
    
    /// <summary>
    /// Runs for both Success and Error from the Angular stage. It starts the second wait only while
    /// someone still listens to RenderFinished.
    /// </summary>
    private void FireContentRenderEventOnError(object sender, FinishedRenderingEventArgs e)
    {
        if (InternRenderFinished != null)
        {
            Task.Run(async () =>
            {
                await Task.Delay(MaxWaitTimeForContentRender, RamphastosCancellationToken);

                if (!ContentRendered)
                {
                    InternRenderFinished?.Invoke(this, new FinishedRenderingEventArgs((FinishedRenderingStatus.Error)));
                }
            });
        }
    }
    
    private void OnContentRendered(object sender, FinishedRenderingEventArgs e)
    {
        ContentRendered = true;
        InternRenderFinished -= OnContentRendered;
    }

    /// <summary>
    /// Silently does nothing when this is Root or while HideWarnings is set. The flag is checked
    /// regardless of the toast type.
    /// </summary>
    public virtual void CreateToastr(string message, string title, ToastrTypeEnum type, ToastrMessageTypeEnum messageType, Exception exception = null)
    {
        if (Root == this)
        {
            return;
        }

        if (DoNotShowWarningToastrContext.HideWarnings)
        {
            return;
        }

        if (Root is IToastProvider toastProvider)
        {
            toastProvider.CreateToastr(message, title, type, messageType, exception);
        }
        else
        {
            // The message box fallback shows only message and title. Type, message type and
            // exception are dropped.
            RamphastosMessageBox?.Show(message, title, MessageBoxButtons.Ok);
        }
    }

    /// <summary>
    /// Guid.Empty means no toast was created, either because this is Root or because Root is not a
    /// toast provider. Unlike CreateToastr, HideWarnings is not consulted here.
    /// </summary>
    public virtual async Task<Guid> CreateToastrAsync(string message, string title, ToastrTypeEnum type, ToastrMessageTypeEnum messageType, int progressMax, int progressValue, Action onCancelAction = null)
    {
        if (this.Root == this)
        {
            return Guid.Empty;
        }

        if (Root is IToastProvider toastProvider)
        {
            return await toastProvider.CreateToastrAsync(message, title, type, messageType, progressMax, progressValue, onCancelAction).ConfigureAwait(false);
        }

        RamphastosMessageBox?.Show(message, title, MessageBoxButtons.Ok);
        return Guid.Empty;
    }

    public virtual async Task UpdateToastrProgressAsync(Guid toastId, string message, int progressMax, int progressValue)
    {
        if (Root == this)
        {
            return;
        }

        if (Root is IToastProvider toastProvider)
        {
            await toastProvider.UpdateToastrProgressAsync(toastId, message, progressMax, progressValue).ConfigureAwait(false);
        }
    }

    /// <inheritdoc />
    public CustomModalViewModel PushCustomModalDialog(CustomDialogSettings customDialogSettings)
    {
        // Returns null when Root provides no modal stack.
        return (Root as IModalStackProvider)?.ModalStackViewModel?.PushCustomModalViewModel(customDialogSettings);
    }

    /// <inheritdoc />
    public ModalViewModel PushModalDialog(string title, IModalDialogViewModel viewModel, string actionButtonName,
                                          string cancelButtonName, Func<Task<bool>> action, Func<Task<bool>> cancelAction, ModalDialogSize size)
    {
        return (Root as IModalStackProvider)?.ModalStackViewModel.PushModalDialog(title, viewModel, actionButtonName,
                                                                                  cancelButtonName, action, cancelAction, size);
    }

    public ModalViewModel PushModalDialog(string title, IModalDialogViewModel viewModel, string actionButtonName, Func<bool> action, ModalDialogSize size)
    {
        // Has no cancel button name, and the same callback is passed as both action and cancel
        // action.
        return (Root as IModalStackProvider)?.ModalStackViewModel.PushModalDialog(title, viewModel, actionButtonName, null, action, action, size);
    }

    /// <inheritdoc />
    public ModalViewModel PushModalDialog(string title, IModalDialogViewModel viewModel, string actionButtonName, string cancelButtonName, Func<bool> action,
                                          Func<bool> cancelAction, ModalDialogSize size)
    {
        return (Root as IModalStackProvider)?.ModalStackViewModel.PushModalDialog(title, viewModel, actionButtonName, cancelButtonName, action, cancelAction, size);
    }

    /// <inheritdoc />
    public HeadlessModalViewModel PushHeadlessModalDialog(IClosableModalDialogViewModel viewModel, ModalDialogSize size)
    {
        return (Root as IModalStackProvider)?.ModalStackViewModel.PushHeadlessModalDialog(viewModel, size);
    }

    /// <summary>
    /// Returns null when Root offers no modal stack, instead of throwing.
    /// </summary>
    public T GetTopModalDialogAs<T>() where T : RamphastosViewModel
    {
        if (Root is not IModalStackProvider stackProvider)
        {
            return null;
        }
        
        return stackProvider.ModalStackViewModel.GetTopModalDialogAs<T>();
    }

    public ModalViewModel GetTopModal()
    {
        return (Root as IModalStackProvider)?.ModalStackViewModel.GetTopModal();
    }

    public bool PopModalDialog(ModalViewModel aModalViewModel)
    {
        // Returns false when Root has no modal stack.
        return (Root as IModalStackProvider)?.ModalStackViewModel.Remove(aModalViewModel) ?? false;
    }
    
    public virtual void SetSecondaryMenu(string cssClass, SecondaryMenuModuleEnum module = SecondaryMenuModuleEnum.SecondaryMenuGeneral, string toolTip = null)
    {
        // Compares runtime types, not references. Any instance of the same concrete type as Root
        // returns here, not just Root itself.
        if (Root.GetType() == this.GetType())
        {
            return;
        }

        (Root as ISecondaryMenuProvider)?.SetSecondaryMenu(cssClass, module, toolTip);
    }

    public virtual void ShowMessage(string message, string title,
           ToastrTypeEnum toastrTypeEnum = ToastrTypeEnum.Information,
           ToastrMessageTypeEnum toastrMessageTypeEnum = ToastrMessageTypeEnum.Toast,
           Exception e = null)
    {
        // Defaults to an information toast, and all behaviour comes from CreateToastr.
        this.CreateToastr(message, title, toastrTypeEnum, toastrMessageTypeEnum, e);
    }
    
    /// <summary>
    /// Cancellations are only logged at debug level and never shown to the user.
    /// </summary>
    public void ShowErrorAndLogDetails(IColibriLogger logger, Exception e, ColibriModuleEnum colibriModule = ColibriModuleEnum.Technical, [System.Runtime.CompilerServices.CallerMemberName] string callerMemberName = null)
    {
        if (e is OperationCanceledException)
        {
            logger.Debug(callerMemberName, e);
            return;
        }

        // Shows the exception's own Reason when it is an IUserFriendlyException, else the generic
        // support text. The toast type comes from the module, and the message is displayed as a
        // dialog.
        this.ShowMessage((e as IUserFriendlyException)?.Reason ?? LiteralsResx.SomethingWentWrongPleaseContactSupport, LiteralsResx.ERROR,
                         ToastModel.FromColibriModule(ColibriModule.FromEnumOrDefault(colibriModule)).TypeEnum, ToastrMessageTypeEnum.Dialog, e);
        // CallerMemberName fills in the calling method. The placeholder is used only when null is
        // passed explicitly.
        logger.Error(callerMemberName ?? "<?>", e);
    }
    
    /// <summary>
    /// Unlike the exception overload, this does no cancellation filtering and logs only the
    /// message, without the caller's name.
    /// </summary>
    public void ShowErrorAndLogDetails(IColibriLogger logger, string message, ColibriModuleEnum colibriModule = ColibriModuleEnum.Technical, [System.Runtime.CompilerServices.CallerMemberName] string callerMemberName = null)
    {
        this.ShowMessage(message, LiteralsResx.ERROR,
                         ToastModel.FromColibriModule(ColibriModule.FromEnumOrDefault(colibriModule)).TypeEnum, ToastrMessageTypeEnum.Dialog);
        logger.Error(message);
    }

    /// <summary>
    /// Exposed as a command. Raising Success here runs OnAngularContentRendered first, which sets
    /// AngularRendered so the pending timer does not also report Error.
    /// </summary>
    [RamphastosCommand]
    public void FinishedAngularRenderingCommand()
    {
        InternAngularRenderFinished?.Invoke(this, new FinishedRenderingEventArgs(FinishedRenderingStatus.Success));
    }

    /// <summary>
    /// Marks the content stage done in the same way, setting ContentRendered through
    /// OnContentRendered before subscribers run.
    /// </summary>
    [RamphastosCommand]
    public void FinishedProprietaryRenderingCommand()
    {
        this.InternRenderFinished?.Invoke(this, new FinishedRenderingEventArgs(FinishedRenderingStatus.Success));
    }

    /// <summary>
    /// The base implementation declines and reports its runtime type. Subclasses override it to
    /// handle samples.
    /// </summary>
    public virtual MeasurementReceivedHandler MeasurementReceived(ImprovedObservableCollection<AbstractSample> sampleList, SpectroPipelineSourceEnum spectroPipelineSourceEnum)
    {
        return new MeasurementReceivedHandler() { MeasurementWasHandled = false, ResponsibleObjectType = GetType() };
    }

    public virtual MeasurementReceivedHandler MeasurementMetaDataReceived(MeasurementMetaData measurementMetaData)
    {
        return new MeasurementReceivedHandler() { MeasurementWasHandled = false, ResponsibleObjectType = GetType() };
    }

    /// <inheritdoc />
    public virtual void SelectedSpectrometerChanged(WebSpectroDevice spectrometer)
    {
    }

    protected void TrySetStandardSpectraOnSpectroDevice(IList<OverwhiteSpectrum> referenceStandardSpectra)
    {
        (Root as IMeasurementReferenceSpectraSetter)?.SetStandardSpectraOnSpectroDevice(referenceStandardSpectra);
    }
            
    /// <summary>
    /// Returns the ERROR literal when this is Root, but an empty string when Root cannot measure.
    /// </summary>
    public virtual async Task<string> MeasureAsync(CancellationToken ct = default)
    {
        if (this == Root)
        {
            return LiteralsResx.ERROR;
        }

        if (Root is IMeasurementProvider measurementProvider)
        {
            return await measurementProvider.MeasureAsync(ct).ConfigureAwait(false);
        }
        return "";
    }

    public virtual string CalibrateSpectrometer()
    {
        if (this == Root)
        {
            return LiteralsResx.ERROR;
        }

        // Yields null when Root is not a measurement provider.
        return (Root as IMeasurementProvider)?.CalibrateSpectrometer();
    }

    /// <summary>
    /// Returns the ERROR literal both when this is Root and when Root cannot configure.
    /// </summary>
    public virtual async Task<string?> ConfigureSpectrometerAsync()
    {
        if (this == Root)
        {
            return LiteralsResx.ERROR;
        }

        if (Root is IMeasurementProvider measurementProvider)
        {
            return await measurementProvider.ConfigureSpectrometerAsync();
        }
        return LiteralsResx.ERROR;
    }

    public virtual string GetActiveSpectroIdentifier()
    {
        if (this == Root)
        {
            return LiteralsResx.ERROR;
        }

        return (Root as IMeasurementProvider)?.GetActiveSpectroIdentifier();
    }
    
    /// <summary>
    /// Each call creates a license manager through ObjectFactory.
    /// </summary>
    public string GetRemainingLicensePeriod()
    {
        if (!ObjectFactory.Create<ILicenseManager>().TryGetLicense(out var activeLicense))
        {
            return LiteralsResx.NoLicense;
        }
                                
        // TimeSpan.Days is the whole-day part, so 2 days 23 hours shows as 2.
        var remainingDays = (int)activeLicense.RemainingTestPeriod.Days;
        return $"{string.Format(LiteralsResx._0days, remainingDays)}";
    }

    public virtual SpectrumCondition GetSpectrumConditionOfActiveSpectro()
    {
        if (this == Root)
        {
            return null;
        }
        
        // Null when this is Root or Root cannot measure.
        return (Root as IMeasurementProvider)?.GetSpectrumConditionOfActiveSpectro();
    }

    public virtual async Task<MeasurementMetaData> GetMeasurementMetaDataAsync()
    {
        if (this == Root)
        {
            return null;
        }

        if (Root is IMeasurementProvider measurementProvider)
        {
            return await measurementProvider.GetMeasurementMetaDataAsync();
        }
        return null;
    }

    public virtual async Task SetMeasurementMetaDataAsync(MeasurementMetaData measurementMetaData)
    {
        if (this == Root)
        {
            return;
        }

        if (Root is IMeasurementProvider measurementProvider)
        {
            await measurementProvider.SetMeasurementMetaDataAsync(measurementMetaData);
        }
    }
    
    /// <summary>
    /// Plain text replacement of every "tt" with "a", so "hh:mm tt" becomes "hh:mm a". A "tt"
    /// inside literal text changes too.
    /// </summary>
    public static string MakeDateTimeFormatAngularCompatible(string msDateTime)
    {
        var dynamicValuesReplaced = msDateTime.Replace("tt", "a");
        return dynamicValuesReplaced;
    }

    public virtual void SetTheme(UiStyleEnumeration styleEnumeration)
    {
        if (Root == this)
        {
            return;
        }

        (Root as IThemesProvider)?.SetTheme(styleEnumeration);
    }

    public virtual UiStyleEnumeration? GetCurrentStyle()
    {
        return Root == this 
                ? null 
                : (Root as IThemesProvider)?.GetCurrentStyle();
    }

    public virtual bool IsSpecialStyleActive()
    {
        // False when this is Root or Root has no theme support.
        return Root is IThemesProvider provider && Root != this && provider.IsSpecialStyleActive();
    }

    public virtual UiStyleEnumeration? GetSpecialStyle()
    {
        return Root == this 
                ? null 
                : (Root as IThemesProvider)?.GetSpecialStyle();
    }

    /// <summary>
    /// Ignored when this is Root, and a no-op when Root does not handle status bars.
    /// </summary>
    public virtual void UpdateStatusBar(UiSettings uiSettings)
    {
        if (Root == this)
        {
            return;
        }

        (Root as IStatusBarProvider)?.UpdateStatusBar(uiSettings);
    }
    
    public virtual void UpdateUserShortcuts(List<UserCommandShortcutsSettings> shortcutSettings)
    {
        if (Root == this)
        {
            return;
        }

        (Root as IShortcutsHandler)?.UpdateUserShortcuts(shortcutSettings);
    }

    /// <summary>
    /// Does nothing, not even setAction, when the property is already null. Otherwise the property
    /// is reset before disposal, so it no longer exposes the object being disposed.
    /// </summary>
    protected void SafeChildPropertyNullAndDispose<T>(Func<T> getter, Action setAction) where T : class
    {
        var property = getter();
        if (property == null)
        {
            return;
        }
        
        setAction();

        (property as IDisposable)?.Dispose();
    }
    
    /// <summary>
    /// Example: three disposable items. The items are copied, the collection is cleared, setAction
    /// resets the property, the three items are disposed, then the collection itself.
    /// </summary>
    protected void SafeChildPropertiesNullAndDispose<T>(Func<IEnumerable<T>> getter, Action setAction) where T : class
    {
        var property = getter();
        if (property == null)
        {
            return;
        }
        
        // The copy is needed because Clear below empties the collection before its items are
        // disposed.
        var copy = new List<T>(property);

        (property as ImprovedObservableCollection<T>)?.Clear();
        
        setAction();
        
        foreach (var propertyValue in copy)
        {
            (propertyValue as IDisposable)?.Dispose();
        }

        (property as IDisposable)?.Dispose();
    }
    
    /// <summary>
    /// The sample list checks come first, so an empty list throws even when the converter is null.
    /// </summary>
    protected ISingleMeasurementModel ConvertOverWhiteAndBlackToSingleMeasurement(IOverWhiteAndBlackModelConverter overWhiteAndBlackModelConverter, ImprovedObservableCollection<AbstractSample> sampleList, IFactsCondition factsCondition)
    {
        if (sampleList == null)
        {
            throw new Exception($" sampleList is null");
        }
        
        if (!sampleList.Any())
        {
            throw new Exception($" sampleList is empty");
        }

        if (overWhiteAndBlackModelConverter == null)
        {
            return null;
        }
        
        // Only the first sample is converted, and the rest are ignored.
        return overWhiteAndBlackModelConverter.Convert(sampleList[0], factsCondition);
    }
    
    public string GetMemoryUsage()
    {
        try
        {
            var process = Process.GetCurrentProcess();
            
            // Get actual memory used by the current process
            long processUsedBytes = process.PrivateMemorySize64;
            // Divides by 1,048,576, so 524,288,000 private bytes give 500.00 MB.
            float processMemoryMb = processUsedBytes / (1024f * 1024f);
            
            // Get system memory info
            // GC.GetGCMemoryInfo is not part of netstandard2.0, so it is looked up on the running
            // runtime; where it is missing (.NET Framework, Mono) the total stays 0.
            var gcMemoryInfo = typeof(GC).GetMethod("GetGCMemoryInfo", System.Type.EmptyTypes)?.Invoke(null, null);
            // A missing method or property leaves null, which becomes 0 and disables the
            // percentage.
            long totalMemoryBytes = (long?)gcMemoryInfo?.GetType().GetProperty("TotalAvailableMemoryBytes")?.GetValue(gcMemoryInfo) ?? 0;
            // Example: 500 MB of 16 GiB available is about 3.05, shown as 3.
            float percentMemUsed = totalMemoryBytes > 0 
                ? ((float)processUsedBytes / totalMemoryBytes) * 100f 
                : 0f;
            
            // Values up to 1 MB show as "???".
            string memoryString = processMemoryMb > 1
                ? processMemoryMb.ToString("f2")
                : "???";

            // Percentages of 1 or less, 100 or more, or 0 because no total was found, show as
            // "???".
            string percentageString = percentMemUsed is > 1f and < 100f
                ? percentMemUsed.ToString("f0")
                : "???";

            return $"{LiteralsResx.MEMORY} {memoryString}{LiteralsResx.MEGABYTE} = {percentageString}%";
        }
        catch
        {
            // Any exception gives the fully unknown string instead of failing the caller.
            return $"{LiteralsResx.MEMORY} ???{LiteralsResx.MEGABYTE} = ???%";
        }
    }
}
