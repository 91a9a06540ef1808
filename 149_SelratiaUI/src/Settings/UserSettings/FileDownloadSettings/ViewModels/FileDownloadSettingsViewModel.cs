/*
 * Exposes the current user's export file names for eight formats as bindable properties and writes
 * each change straight to storage. Initialize takes the UserImportExportSettings object from an
 * IUserState created through the object factory. Each getter reads from that object and returns
 * null until Initialize has run. Each setter updates the object and calls Save, which persists the
 * whole object synchronously.
 */
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.RepositoryExtensions.Settings;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Ui.Settings.UserSettings.FileDownloadSettings.ViewModels;

public class FileDownloadSettingsViewModel : ColibriViewModel
{
    private readonly ISettingsRepository settingsRepository;
    private readonly IObjectFactory objectFactory;
    
    /// <summary>
    /// Null until Initialize runs; the setters use it without a null check, so Initialize must be
    /// called before any of them.
    /// </summary>
    private UserImportExportSettings userImportExportSettings;

    private string title;

    public FileDownloadSettingsViewModel(
        IColibriLogger logger,
        ISettingsRepository settingsRepository,
        IWhiteLabelService whiteLabelService,
        IObjectFactory objectFactory)
    {
        this.settingsRepository = settingsRepository;
        this.objectFactory = objectFactory;
        WatchPropertyChanges = true;
        Title = whiteLabelService.Whiten(LiteralsResx.FileDownloadSettings);
    }

    public void Initialize()
    {
        // IUserState is obtained from the factory at this point, not injected through the
        // constructor.
        var userState = objectFactory.Create<IUserState>();
        userImportExportSettings = userState.UserImportExportSettings;
    }

    public string Title
    {
        get => title;
        private set => SetValue(ref title, value);
    }
    /// <summary>
    /// Returns the same whitened text as Title.
    /// </summary>
    public string DisplayName => title;
    public string PdfFileName
    {
        get => userImportExportSettings?.PdfFileName;
        set
        {
            userImportExportSettings.PdfFileName = value;
            Save();
        }
    }
    public string CxfFileName
    {
        get => userImportExportSettings?.CxfFileName;
        set
        {
            userImportExportSettings.CxfFileName = value;
            Save();
        }
    }
    public string GseFileName
    {
        get => userImportExportSettings?.GseFileName;
        set
        {
            userImportExportSettings.GseFileName = value;
            Save();
        }
    }
    public string ValetechRexsonFileName
    {
        get => userImportExportSettings?.ValetechRexsonFileName;
        set
        {
            userImportExportSettings.ValetechRexsonFileName = value;
            Save();
        }
    }
    public string InkMakerFileName
    {
        get => userImportExportSettings?.InkMakerFileName;
        set
        {
            userImportExportSettings.InkMakerFileName = value;
            Save();
        }
    }
    public string InovexFileName
    {
        get => userImportExportSettings?.InovexFileName;
        set
        {
            userImportExportSettings.InovexFileName = value;
            Save();
        }
    }
    
    public string DrGraphicsFileName
    {
        get => userImportExportSettings?.DrGraphicsFileName;
        set
        {
            userImportExportSettings.DrGraphicsFileName = value;
            Save();
        }
    }

    public string FluidFileName
    {
        get => userImportExportSettings?.FluidFileName;
        set
        {
            userImportExportSettings.FluidFileName = value;
            Save();
        }
    }

    private void Save()
    {
        // Runs the repository save as a thread-pool task and blocks until it finishes, so each
        // setter returns only after the whole settings object is saved; CancellationToken.None
        // means the save cannot be cancelled.
        Task.Run(() => settingsRepository.SaveImportExportSettingsForCurrentUserAsync(userImportExportSettings,CancellationToken.None)).Wait();
    }
}
