/*
 * Combines a quick-search panel and a library folder tree in one view model and keeps the two in
 * step. Choosing a folder sets the quick-search type from that folder's type class. Showing or
 * hiding the quick-search settings is copied into the folder tree. Init must run before
 * measurements or events arrive, because both children are created there and are used without null
 * checks.
 */
using System.Threading.Tasks;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework.DependencyInjection;
using Selratia.Permissions;
using ObriLin.Core;
using Selratia.Ui.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Domain.Events;

namespace Selratia.Ui.Library.ViewModels;

public class LibraryBrowseViewModel : ColibriViewModel, IMeasurementReceiver, IDisposable
{
    private QuickSearchViewModel quickSearchViewModel;
    public QuickSearchViewModel QuickSearchViewModel { 
        get => quickSearchViewModel;
        private set => SetValue (ref quickSearchViewModel, value, nameof(QuickSearchViewModel));
    }

    private LibraryFolderNavigationViewModel libraryFolderNavigationViewModel;
    public LibraryFolderNavigationViewModel LibraryFolderNavigationViewModel {
        get => libraryFolderNavigationViewModel;
        private set => SetValue (ref libraryFolderNavigationViewModel, value, nameof(LibraryFolderNavigationViewModel));
    }

    private readonly IObjectFactory objectFactory;
    /// <summary>
    /// Checked again on every read against a freshly created user state, so a permission change
    /// shows on the next binding refresh.
    /// </summary>
    public bool QuickSearchAllowed => objectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.QuickSearchAllowed);

    public LibraryBrowseViewModel(IObjectFactory objectFactory)
    {
        this.objectFactory = objectFactory;
        WatchPropertyChanges = false;
    }

    /// <summary>
    /// Both handlers are hooked before QuickSearchViewModel.Init runs, so a settings-visibility
    /// change raised during Init already reaches the folder tree.
    /// </summary>
    public void Init()
    {
        QuickSearchViewModel = objectFactory.Create<QuickSearchViewModel>();
        QuickSearchViewModel.SettingsVisibility += OnQuickSearchSettingsVisibilityChanged;
        QuickSearchViewModel.Init();

        LibraryFolderNavigationViewModel = objectFactory.Create<LibraryFolderNavigationViewModel>(); 
        LibraryFolderNavigationViewModel.SelectFolderChanged += OnFolderChanged;
    }
        
    /// <summary>
    /// A cleared selection, or a folder without a type class, leaves the current search type as it
    /// is. Otherwise the type class is mapped to a generic search type through
    /// FolderTypeToGenericSearchTypeMap.
    /// </summary>
    private Task OnFolderChanged(object sender, SelectedFolderEventArgs e, CancellationToken ct)
    {
        if (e.SelectedFolder?.FolderTypeClass == null)
            return Task.CompletedTask;
        QuickSearchViewModel.SearchTypeEnum = FolderTypeToGenericSearchTypeMap.Get(e.SelectedFolder.FolderTypeClass).TypeEnum;
        return Task.CompletedTask;
    }

    /// <summary>
    /// The null checks let Dispose run even if Init never did. Handlers are removed before the
    /// folder tree is disposed.
    /// </summary>
    public void Dispose()
    {
        if (QuickSearchViewModel != null)
            QuickSearchViewModel.SettingsVisibility -= OnQuickSearchSettingsVisibilityChanged;
        if (LibraryFolderNavigationViewModel != null)
            LibraryFolderNavigationViewModel.SelectFolderChanged -= OnFolderChanged;
        LibraryFolderNavigationViewModel?.Dispose();
    }

    /// <summary>
    /// Forwards measured spectra to the quick search unchanged, so it needs Init to have run first.
    /// </summary>
    public void OnMeasurement(IList<OverwhiteSpectrum> spectra) => QuickSearchViewModel.OnMeasurement(spectra);

    private void OnQuickSearchSettingsVisibilityChanged(object sender, QuickSearchSettingsActiveEventArgs e)
    {
        LibraryFolderNavigationViewModel.QuickSearchSettingsVisible = e.SettingsActive;
    }
}
