/*
 * Lets the current user pick or clear the colour quality templates used for quick jobs and quick
 * corrections. InitAsync makes sure userState holds a ColorQualitySettings object, copies its two
 * template Oids into private fields and looks up each name in the repository. The Select commands
 * open a modal library whose callback updates an Oid and name pair, and the Reset commands empty
 * one. Every path ends in SaveColorQualitySettingsAsync, which writes the fields back into
 * userState and persists them. InitAsync must finish before any save, because saving reads
 * userState.ColorQualitySettings without a null check.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.Events;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Domain.RepositoryExtensions.Settings;
using Selratia.Framework.Architecture;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Interfaces;
using ObriLin.Core.Commands;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ColibriModule = Selratia.Domain.Constants.ColibriModule;

namespace Selratia.Ui.Settings.UserSettings.ColorQualityUserSettings.ViewModels;

public class ColorQualityUserSettingsViewModel : ColibriViewModel
{
    private readonly IColibriLogger logger;
    private readonly IColorQualityRepository colorQualityRepository;
    private readonly ILibraryUiService libraryUiService;
    private readonly IWhiteLabelService whiteLabelService;
    private readonly IUserState userState;
    private readonly ColorQualityUserSettingsSaveLoadService colorQualityUserSettingsSaveLoadService;
    /// <summary>
    /// Owns the token that is passed to repository lookups and to the modal library, which the
    /// property below reads through this source.
    /// </summary>
    private readonly SelratiaCancellationTokenSource colibriCancellationTokenSource = new();
    private CancellationToken CancellationToken => colibriCancellationTokenSource.CancellationTokenSource.Token;
    private string title;
    /// <summary>
    /// Working copy of the quick job template Oid, where Guid.Empty means none is set; it reaches
    /// userState only when SaveColorQualitySettingsAsync runs.
    /// </summary>
    private Guid colorQualityTemplateOidAssociatedToQuickJob;
    private string colorQualityTemplateNameAssociatedToQuickJob;
    private Guid colorQualityTemplateOidAssociatedToQuickCorrection;
    private string colorQualityTemplateNameAssociatedToQuickCorrection;

    public ColorQualityUserSettingsViewModel(
        IColibriLogger logger,
        IWhiteLabelService whiteLabelService,
        IColorQualityRepository colorQualityRepository,
        ILibraryUiService libraryUiService,
        IUserState userState,
        ColorQualityUserSettingsSaveLoadService colorQualityUserSettingsSaveLoadService)
    {
        this.logger = logger;
        this.whiteLabelService = whiteLabelService;
        this.colorQualityRepository = colorQualityRepository;
        this.libraryUiService = libraryUiService;
        this.userState = userState;
        this.colorQualityUserSettingsSaveLoadService = colorQualityUserSettingsSaveLoadService;

        WatchPropertyChanges = true;

        // The title is whitened once here, and its private setter is not called anywhere else in
        // this class.
        Title = whiteLabelService.Whiten(LiteralsResx.ColorQuality);
    }

    public string Title
    {
        get => title;
        private set => SetValue(ref title, value);
    }
    public Task InitAsync()
    {
        return InitColorQualitySettingsAsync();
    }
    
    private async Task InitColorQualitySettingsAsync()
    {
        // Creates empty settings when the user has none yet, so the reads below and later saves
        // have an object to work on.
        userState.ColorQualitySettings ??= new ColorQualitySettings();
        
        var colorQualitySettings = userState.ColorQualitySettings;

        // Quick Job
        colorQualityTemplateOidAssociatedToQuickJob = colorQualitySettings.TemplateOidUsedForQuickJob;
        // The two lookups run one after the other, and an Oid of Guid.Empty yields an empty name
        // without touching the repository.
        var templateName = await GetCorrespondingColorQualityTemplateName(colorQualityTemplateOidAssociatedToQuickJob).ConfigureAwait(false);
        // This assigns the backing field directly, so SetValue is not called for the name during
        // initialisation.
        colorQualityTemplateNameAssociatedToQuickJob = templateName;
        
        colorQualityTemplateOidAssociatedToQuickCorrection = colorQualitySettings.TemplateOidUsedForQuickCorrection;
        templateName = await GetCorrespondingColorQualityTemplateName(colorQualityTemplateOidAssociatedToQuickCorrection).ConfigureAwait(false);
        colorQualityTemplateNameAssociatedToQuickCorrection = templateName;
    }
    
    /// <summary>
    /// Resolves a template Oid to its display name and turns both an empty Oid and a null
    /// repository result into string.Empty.
    /// </summary>
    private async Task<string> GetCorrespondingColorQualityTemplateName(Guid colorTemplateOid)
    {
        if(Guid.Empty == colorTemplateOid)
            return string.Empty;

        var colorQualityTemplate = await GetCorrespondingColorQualityAsync(colorTemplateOid, CancellationToken).ConfigureAwait(false);
        return colorQualityTemplate?.Name ?? string.Empty;
    }

    /// <summary>
    /// Returns null for Guid.Empty and otherwise whatever GetSingleAsync returns for that Oid,
    /// which callers here treat as possibly null.
    /// </summary>
    private async Task<ColorQuality> GetCorrespondingColorQualityAsync(Guid colorQualityTemplateOid, CancellationToken cancellationToken)
    {
        if (colorQualityTemplateOid == Guid.Empty)
            return null;

        var colorQualityTemplate = await colorQualityRepository.GetSingleAsync(colorQualityTemplateOid, cancellationToken).ConfigureAwait(false);

        return colorQualityTemplate;
    }
    
    /// <summary>
    /// Copies the working Oids into userState only where they differ, then persists the whole
    /// settings object every time, even when neither Oid changed.
    /// </summary>
    private async Task SaveColorQualitySettingsAsync()
    {
        var colorQualitySettings = userState.ColorQualitySettings;

        // Quick Job
        if (colorQualitySettings.TemplateOidUsedForQuickJob != colorQualityTemplateOidAssociatedToQuickJob)
            colorQualitySettings.TemplateOidUsedForQuickJob = colorQualityTemplateOidAssociatedToQuickJob;
      
        // Quick Correction
        if (colorQualitySettings.TemplateOidUsedForQuickCorrection != colorQualityTemplateOidAssociatedToQuickCorrection)
            colorQualitySettings.TemplateOidUsedForQuickCorrection = colorQualityTemplateOidAssociatedToQuickCorrection;
        
        // Saving uses RamphastosCancellationToken, not the token from this class's own source.
        await colorQualityUserSettingsSaveLoadService.SaveSettingsForCurrentUserAsync(colorQualitySettings, RamphastosCancellationToken).ConfigureAwait(false);
    }
    
    public string ColorQualityTemplateNameAssociatedToQuickJob
    {
        get => colorQualityTemplateNameAssociatedToQuickJob;
        private set => SetValue(ref colorQualityTemplateNameAssociatedToQuickJob, value);
    }

    [RamphastosCommand]
    public async Task ResetColorQualityTemplateAssociatedToQuickJob()
    {
        // Clearing sets the Oid to Guid.Empty, the value InitAsync treats as no template, and
        // empties the shown name before saving.
        colorQualityTemplateOidAssociatedToQuickJob = Guid.Empty;
        ColorQualityTemplateNameAssociatedToQuickJob = string.Empty;

        await SaveColorQualitySettingsAsync();
    }

    [RamphastosCommand]
    public async Task SelectColorQualityTemplateAssociatedToQuickJob()
    {
        // Only the selection callback changes settings, by running the quick job handler on the
        // chosen element.
        await libraryUiService.SelectColorQualityTemplateFromModalLibraryAsync(
                this,
                async (_, e) => await OpenElementEventHandlerQuickJobTemplateAsync(e).ConfigureAwait(false),
                null,
                CancellationToken)
            .ConfigureAwait(false);
    }

    private async Task OpenElementEventHandlerQuickJobTemplateAsync(ElementSelectedEventArgsGeneric<IPreviewElement> elementSelectedEventArgsGeneric)
    {
        try
        {
            // An empty selection, or a first element that is not IPreviewColorQuality, throws
            // NoElementSelectedException, which the general catch below logs and reports.
            if (elementSelectedEventArgsGeneric.Elements.FirstOrDefault() is not IPreviewColorQuality colorQualityPreview)
                throw new NoElementSelectedException();
            
            // Unlike the quick correction path, this accepts any colour quality template without
            // checking its job type.
            colorQualityTemplateOidAssociatedToQuickJob = colorQualityPreview.Oid;
            ColorQualityTemplateNameAssociatedToQuickJob = colorQualityPreview.Name;

            await SaveColorQualitySettingsAsync().ConfigureAwait(false);
        }
        catch (OperationCanceledException e)
        {
            // Cancellation is only logged at debug level, and no error is shown to the user.
            logger.Debug(e);
        }
        catch (Exception e)
        {
            // Any other failure is logged and shown to the user; the working fields stay unchanged
            // only if the failure happens before they are assigned.
            logger.Error(e);
            ShowErrorAndLogDetails(logger, e, ColibriModule.ColibriModuleEnum.ColorQuality, nameof(OpenElementEventHandlerQuickJobTemplateAsync));
        }
    }

    public string ColorQualityTemplateNameAssociatedToQuickCorrection
    {
        get => colorQualityTemplateNameAssociatedToQuickCorrection;
        private set => SetValue(ref colorQualityTemplateNameAssociatedToQuickCorrection, value);
    }

    [RamphastosCommand]
    public async Task ResetColorQualityTemplateAssociatedToQuickCorrection()
    {
        colorQualityTemplateOidAssociatedToQuickCorrection = Guid.Empty;
        ColorQualityTemplateNameAssociatedToQuickCorrection = string.Empty;

        await SaveColorQualitySettingsAsync().ConfigureAwait(false);
    }

    [RamphastosCommand]
    public async Task SelectColorQualityTemplateAssociatedToQuickCorrection()
    {
        await libraryUiService.SelectColorQualityTemplateFromModalLibraryAsync(
                this,
                async (_, e) => await OpenElementEventHandlerQuickCorrectionTemplateAsync(e, CancellationToken).ConfigureAwait(false),
                null,
                CancellationToken)
            .ConfigureAwait(false);
    }

    private async Task OpenElementEventHandlerQuickCorrectionTemplateAsync(ElementSelectedEventArgsGeneric<IPreviewElement> elementSelectedEventArgsGeneric, CancellationToken cancellationToken)
    {
        try
        {
            if (elementSelectedEventArgsGeneric.Elements.FirstOrDefault() is not IPreviewColorQuality colorQualityPreview)
                throw new NoElementSelectedException();
            
            // The full ColorQuality entity is fetched so that its JobType can be checked, which
            // the preview alone does not allow.
            var colorQuality = await GetCorrespondingColorQualityAsync(colorQualityPreview.Oid, cancellationToken).ConfigureAwait(false);

            // The pattern fails when the entity is null, its JobType is null or IsCorrection is
            // false; each case shows a warning toast and returns without changing or saving
            // settings.
            if (colorQuality is not { JobType.IsCorrection: true })
            {
                CreateToastrInternal(LiteralsResx.CQDefaultSettingsNotACorrectionTemplate, ToastModel.ToastrMessageTypeEnum.ToastWarning);
                return;
            }
            
            colorQualityTemplateOidAssociatedToQuickCorrection = colorQualityPreview.Oid;
            ColorQualityTemplateNameAssociatedToQuickCorrection = colorQualityPreview.Name;

            await SaveColorQualitySettingsAsync().ConfigureAwait(false);
        }
        catch (OperationCanceledException e)
        {
            logger.Debug(e);
        }
        catch (Exception e)
        {
            logger.Error(e);
            ShowErrorAndLogDetails(logger, e, ColibriModule.ColibriModuleEnum.ColorQuality, nameof(OpenElementEventHandlerQuickCorrectionTemplateAsync));
        }
    }

    /// <summary>
    /// Wraps CreateToastr with the whitened default settings title and the CommitTransaction toast
    /// type, passing e along, which defaults to null.
    /// </summary>
    private void CreateToastrInternal(string message, ToastModel.ToastrMessageTypeEnum messageType, Exception e = null)
    {
        CreateToastr(message, whiteLabelService.Whiten(LiteralsResx.CQDefaultSettings), ToastModel.ToastrTypeEnum.CommitTransaction, messageType, e);
    }  
}
