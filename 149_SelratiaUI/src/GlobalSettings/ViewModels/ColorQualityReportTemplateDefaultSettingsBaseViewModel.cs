/*
 * Base view model for editing the default settings of a ColorQualityReportTemplate, with the same
 * load-then-save flow as the ColorQuality base but with synchronous hooks. InitAsync stores the
 * template and calls InitInternal. SaveCommand runs SaveSettingsAsync, which calls
 * TakeOverUiValues, stamps the modification date and saves through the repository. Single-slot
 * semaphores guard both operations and back the Loading and Saving flags. Errors raised inside the
 * try blocks are logged and reported through toasts or the error display, not rethrown.
 */
using static Selratia.Domain.Constants.ToastModel;
using Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.Architecture;
using Selratia.Localization.Abstractions;
using Selratia.Ui.ColorQualityEditor.Interfaces;
using ObriLin.Core.Commands;

using Selratia.Domain.Constants;
using static Selratia.Domain.Constants.ColibriModule;

namespace Selratia.Ui.GlobalSettings.ViewModels;

public abstract class ColorQualityReportTemplateDefaultSettingsBaseViewModel<TColorQualityReportTemplateSubViewModel> 
    : ColibriViewModel, IDisposable, ISavableUiToColorQuality
{
    private readonly IColibriLoggerSingleton log;
    private readonly IWhiteLabelService whiteLabelService;
    private readonly IColorQualityReportTemplateRepository colorQualityReportTemplateRepository;
    private readonly IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider;

    /// <summary>
    /// Template under edit: null until InitAsync assigns it, then used by InitInternal,
    /// TakeOverUiValues and the save.
    /// </summary>
    protected ColorQualityReportTemplate ColorQualityReportTemplate;

    private const int LoadingSemaphoreCount = 1;
    /// <summary>
    /// Holds one initialisation at a time. Loading reads its count instead of keeping a separate
    /// flag.
    /// </summary>
    private readonly SemaphoreSlim loadingSemaphoreSlim = new SemaphoreSlim(LoadingSemaphoreCount, LoadingSemaphoreCount);

    private const int SavingSemaphoreCount = 1;
    private readonly SemaphoreSlim savingSemaphoreSlim = new SemaphoreSlim(SavingSemaphoreCount, SavingSemaphoreCount);

    private readonly SelratiaCancellationTokenSource colibriCancellationTokenSource = new SelratiaCancellationTokenSource();
    private CancellationToken CancellationToken => colibriCancellationTokenSource.CancellationTokenSource.Token;

    /// <summary>
    /// True only while the slot is taken: CurrentCount 0 is below the maximum of 1, so the result
    /// is true; back at 1 it is false.
    /// </summary>
    public bool Loading => loadingSemaphoreSlim.CurrentCount < LoadingSemaphoreCount;

    public bool Saving => savingSemaphoreSlim.CurrentCount < SavingSemaphoreCount;

    private TColorQualityReportTemplateSubViewModel colorQualityReportTemplateSubViewModel;

    public TColorQualityReportTemplateSubViewModel ColorQualityReportTemplateSubViewModel
    {
        get => colorQualityReportTemplateSubViewModel;
        protected set => SetValue(ref colorQualityReportTemplateSubViewModel, value);
    }

    private RamphastosVoidCommand saveCommand;

    public RamphastosVoidCommand SaveCommand => saveCommand ??= CreateCommand(ref saveCommand, async () =>
    {
        await this.SaveSettingsAsync()
            .ConfigureAwait(false);
    });

    protected ColorQualityReportTemplateDefaultSettingsBaseViewModel(IColibriLoggerSingleton log,
                                                                     IColorQualityReportTemplateRepository colorQualityReportTemplateRepository,
                                                                     IWhiteLabelService whiteLabelService,
                                                                     IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider)
    {
        WatchPropertyChanges = true;

        this.log = log;
        this.colorQualityReportTemplateRepository = colorQualityReportTemplateRepository;
        this.whiteLabelService = whiteLabelService;
        this.colibriClaimsPrincipalProvider = colibriClaimsPrincipalProvider;
    }

    public async Task InitAsync(ColorQualityReportTemplate colorQualityReportTemplateToEdit)
    {
        Check.ArgumentNullCheck(colorQualityReportTemplateToEdit, nameof(colorQualityReportTemplateToEdit), nameof(InitAsync));
        var waitSuccess = false;
        try
        {
            // A call during loading throws here. The general catch shows it as an error, and since
            // waitSuccess stays false, the other call's slot is not released.
            if (Loading)
            {
                throw new InvalidOperationException();
            }

            // Waits without a time limit. A cancelled token raises OperationCanceledException,
            // which is only logged.
            waitSuccess = await loadingSemaphoreSlim.WaitAsync(-1, CancellationToken)
                                                        .ConfigureAwait(false);
            OnPropertyChanged(nameof(Loading));

            // Assigned first so InitInternal, called synchronously next, reads the new template.
            this.ColorQualityReportTemplate = colorQualityReportTemplateToEdit;

            this.InitInternal();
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
            // Releases only a slot this call acquired, keeping the count within its maximum of
            // one.
            if (waitSuccess)
            {
                loadingSemaphoreSlim.Release();
            }

            OnPropertyChanged(nameof(Loading));
        }
    }

    protected abstract void InitInternal();

    private async Task SaveSettingsAsync()
    {
        var waitSuccess = false;
        try
        {
            // A second save is skipped with an info log instead of waiting. The finally block
            // still raises the Saving change.
            if (Saving)
            {
                log.Info("Saving already in progress.");
                return;
            }

            waitSuccess = await savingSemaphoreSlim.WaitAsync(-1, CancellationToken)
                                                   .ConfigureAwait(false);
            OnPropertyChanged(nameof(Saving));

            // Copies UI values into the template before the modification date and the save, so
            // both reach the repository together.
            TakeOverUiValues();

            ColorQualityReportTemplate.UpdateModificationDate(colibriClaimsPrincipalProvider);

            await this.colorQualityReportTemplateRepository.SaveAsync(ColorQualityReportTemplate, CancellationToken)
                      .ConfigureAwait(false);

            CreateToastrInternal(LiteralsResx.CQRTDefaultSettingsSuccessfullySaved, ToastrMessageTypeEnum.ToastSuccess);
        }
        catch (UserFriendlyException ex)
        {
            log.Debug(ex);
            CreateToastrInternal(ex.Reason, ToastrMessageTypeEnum.Attention);
        }
        catch (Exception e)
        {
            log.Error(e);
            // Unexpected failures are logged as errors and shown as the generic save-error toast
            // with the exception.
            CreateToastrInternal(LiteralsResx.CQRTDefaultSettingsErrorSaving, ToastrMessageTypeEnum.Attention, e);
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
    /// TakeOverUiValues is synchronous, so it runs to completion before this returns an already
    /// completed task. No date is set and nothing is saved.
    /// </summary>
    public Task SaveUiValuesToColorQualityAsync()
    {
        TakeOverUiValues();
        return Task.CompletedTask;
    }

    protected abstract void TakeOverUiValues();

    private void CreateToastrInternal(string message, ToastrMessageTypeEnum messageType, Exception e = null)
    {
        CreateToastr(message, whiteLabelService.Whiten(LiteralsResx.CQRTDefaultSettings),
                     ToastrTypeEnum.Ui, messageType, e);
    }

    public void Dispose()
    {
        this.TryTriggerDispose(true);
        colibriCancellationTokenSource.Dispose();
    }
}
