/*
 * Base view model for editing the default settings of a ColorQuality. InitAsync stores the entity
 * and lets the subclass load its sub view model. SaveCommand runs SaveSettingsAsync, which has the
 * subclass copy UI values back, stamps the modification date and saves through the repository. Two
 * single-slot semaphores guard loading and saving, and the Loading and Saving flags are read from
 * their counts. The subclass hooks all work on the shared ColorQuality field, so they expect
 * InitAsync to have set it. Errors raised inside either try block are logged and shown to the user
 * rather than rethrown.
 */
using static Selratia.Domain.Constants.ToastModel;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.Architecture;
using Selratia.Localization.Abstractions;
using Selratia.Ui.ColorQualityEditor.Interfaces;
using Selratia.Framework.Collections;
using Selratia.SpectroServer.Abstraction.Dto;
using ObriLin.Core.Commands;
using Selratia.Domain.Constants;
using static Selratia.Domain.Constants.ColibriModule;

namespace Selratia.Ui.GlobalSettings.ViewModels;

public abstract class ColorQualityDefaultSettingsBaseViewModel<TColorQualitySubViewModel> : ColibriViewModel, IDisposable, ISavableUiToColorQuality
{
    private readonly IColibriLoggerSingleton log;
    private readonly IWhiteLabelService whiteLabelService;
    private readonly IColorQualityRepository colorQualityRepository;
    private readonly IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider;

    /// <summary>
    /// Entity under edit: null until InitAsync assigns it, then read and changed by the subclass
    /// hooks and written by SaveSettingsAsync.
    /// </summary>
    protected ColorQuality ColorQuality;

    private const int LoadingSemaphoreCount = 1;
    /// <summary>
    /// A count of 1 lets one initialisation hold the slot: CurrentCount 1 means idle and Loading
    /// false, while 0 means taken and Loading true.
    /// </summary>
    private readonly SemaphoreSlim loadingSemaphoreSlim = new SemaphoreSlim(LoadingSemaphoreCount, LoadingSemaphoreCount);

    private const int SavingSemaphoreCount = 1;
    private readonly SemaphoreSlim savingSemaphoreSlim = new SemaphoreSlim(SavingSemaphoreCount, SavingSemaphoreCount);

    private readonly SelratiaCancellationTokenSource colibriCancellationTokenSource = new SelratiaCancellationTokenSource();
    private CancellationToken CancellationToken => colibriCancellationTokenSource.CancellationTokenSource.Token;

    public bool Loading => loadingSemaphoreSlim.CurrentCount < LoadingSemaphoreCount;

    public bool Saving => savingSemaphoreSlim.CurrentCount < SavingSemaphoreCount;

    private TColorQualitySubViewModel colorQualitySubViewModel;

    public TColorQualitySubViewModel ColorQualitySubViewModel
    {
        get => colorQualitySubViewModel;
        protected set => SetValue(ref colorQualitySubViewModel, value);
    }

    private RamphastosVoidCommand saveCommand;

    public RamphastosVoidCommand SaveCommand => saveCommand ??= CreateCommand(ref saveCommand, async () =>
    {
        await this.SaveSettingsAsync()
            .ConfigureAwait(false);
    });

    protected ColorQualityDefaultSettingsBaseViewModel(
        IColibriLoggerSingleton log,
        IColorQualityRepository colorQualityRepository,
        IWhiteLabelService whiteLabelService,
        IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider)
    {
        WatchPropertyChanges = true;

        this.log = log;
        this.colorQualityRepository = colorQualityRepository;
        this.whiteLabelService = whiteLabelService;
        this.colibriClaimsPrincipalProvider = colibriClaimsPrincipalProvider;
    }

    public bool ShowAllUiParts
    {
        // Returns false while ColorQuality or its Settings is still null, that is, before
        // InitAsync.
        get => ColorQuality?.Settings?.TemplateData.JobVisibilitySettings.ShowAllUiParts ?? false;
        set
        {
            // Dereferences without null checks, so InitAsync must have run. The flag is written
            // before UpdateVisibility so the subclass reads the new value.
            ColorQuality.Settings.TemplateData.JobVisibilitySettings.ShowAllUiParts = value;
            UpdateVisibility();
            OnPropertyChanged();
        }
    }

    [RamphastosCommand]
    public void ShowAllUiPartsCommand()
    {
        ShowAllUiParts = true;
    }

    [RamphastosCommand]
    public void HideAllUiPartsCommand()
    {
        ShowAllUiParts = false;
    }

    protected abstract void UpdateVisibility();

    public async Task InitAsync(ColorQuality colorQualityToEdit)
    {
        Check.ArgumentNullCheck(colorQualityToEdit, nameof(colorQualityToEdit), nameof(InitAsync));
        var waitSuccess = false;
        try
        {
            // A second call during loading throws here. The general catch below shows it as an
            // error, and waitSuccess stays false, so the running call's slot is not released.
            if (Loading)
            {
                throw new InvalidOperationException();
            }

            // A timeout of -1 waits without limit. Cancelling the token throws
            // OperationCanceledException, which the first catch only logs.
            waitSuccess = await loadingSemaphoreSlim.WaitAsync(-1, CancellationToken)
                                                    .ConfigureAwait(false);
            // Loading is computed and has no setter, so its change is announced by hand after
            // taking and after releasing the slot.
            OnPropertyChanged(nameof(Loading));

            // Assigned before InitInternalAsync so the subclass hook reads the new entity.
            this.ColorQuality = colorQualityToEdit;

            await this.InitInternalAsync()
                      .ConfigureAwait(false);
        }
        catch (OperationCanceledException ex)
        {
            log.Debug(ex);
        }
        catch (UserFriendlyException ex)
        {
            log.Debug(ex);
            this.CreateToastrInternal(ex.Reason, ToastrMessageTypeEnum.Attention);
        }
        catch (Exception e)
        {
            ShowErrorAndLogDetails(log, e, ColibriModuleEnum.ColorAgent);
        }
        finally
        {
            // Releases only a slot this call took. Releasing more would push the count past its
            // maximum of one.
            if (waitSuccess)
            {
                loadingSemaphoreSlim.Release();
            }

            OnPropertyChanged(nameof(Loading));
        }
    }

    protected abstract Task InitInternalAsync();

    private async Task SaveSettingsAsync()
    {
        var waitSuccess = false;
        try
        {
            // A save requested while one is running is dropped, not queued. The return still
            // passes through finally, where waitSuccess is false.
            if (Saving)
            {
                log.Info("Saving already in progress.");
                return;
            }

            waitSuccess = await savingSemaphoreSlim.WaitAsync(-1, CancellationToken)
                                                   .ConfigureAwait(false);
            OnPropertyChanged(nameof(Saving));

            // UI values go into ColorQuality first, so the stored record carries both the edits
            // and the new modification date.
            await this.TakeOverUiValuesAsync()
                .ConfigureAwait(false);

            ColorQuality.UpdateModificationDate(colibriClaimsPrincipalProvider);

            await this.colorQualityRepository.SaveAsync(ColorQuality, CancellationToken)
                      .ConfigureAwait(false);

            this.CreateToastrInternal(LiteralsResx.CQDefaultSettingsSuccessfullySaved, ToastrMessageTypeEnum.ToastSuccess);
        }
        catch (UserFriendlyException ex)
        {
            log.Debug(ex);
            this.CreateToastrInternal(ex.Reason, ToastrMessageTypeEnum.Attention);
        }
        catch (Exception e)
        {
            log.Error(e);
            // Any other failure is logged as an error and shown as the generic save-error toast
            // with the exception attached.
            this.CreateToastrInternal(LiteralsResx.CQDefaultSettingsErrorSaving, ToastrMessageTypeEnum.Attention, e);
        }
        finally
        {
            if (waitSuccess)
            {
                savingSemaphoreSlim.Release();
            }

            OnPropertyChanged(nameof(Saving));
        }
    }

    /// <summary>
    /// Copies UI values into ColorQuality without stamping the date or saving, for callers that
    /// persist the entity themselves.
    /// </summary>
    public Task SaveUiValuesToColorQualityAsync()
    {
        return this.TakeOverUiValuesAsync();
    }

    protected abstract Task TakeOverUiValuesAsync();
    
    protected void CreateToastrInternal(string message, ToastrMessageTypeEnum messageType, Exception e = null)
    {
        CreateToastr(message, whiteLabelService.Whiten(LiteralsResx.CQDefaultSettings),
                     ToastrTypeEnum.Ui, messageType, e);
    }

    public void Dispose()
    {
        log.DebugFormat("{0} Dispose()", GetType());
        this.TryTriggerDispose(true);
        colibriCancellationTokenSource.Dispose();
    }
}
