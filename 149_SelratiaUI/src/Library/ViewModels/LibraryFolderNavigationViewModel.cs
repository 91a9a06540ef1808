using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Constants;
using Selratia.Domain.DbModelFragments.Folder;
using Selratia.Domain.Events;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Framework.Time;
using ObriLin.Core;
using Selratia.Permissions;
using Newtonsoft.Json;
using ObriLin.Core.Commands;
using ObriLin.Core.Serialization;
using Selratia.Domain.Exceptions;

namespace Selratia.Ui.Library.ViewModels;

/// <summary>
/// Owns one folder tree per module and keeps at most one selected folder across them, forwards
/// selection to SelectFolderChanged, and folds the trees' loading flags into Loading.
/// </summary>
public class LibraryFolderNavigationViewModel : RamphastosViewModel, IDisposable
{
    private readonly IObjectFactory objectFactory;
    private readonly IWhiteLabelService whiteLabelService;
    private readonly IColibriLoggerSingleton logger;
    public event SelectedFolderEventHandler SelectFolderChanged;

    private FolderNavigationViewModel colorSpecFolderNavigationViewModel;
    public FolderNavigationViewModel ColorSpecFolderNavigationViewModel { 
        get => colorSpecFolderNavigationViewModel;
        private set 
        {
            // Moves the loading listener from the old tree to the new one before the field is
            // replaced, so the old tree cannot keep driving Loading after it is swapped out.
            UpdateLoadingPropertyChangedEvents(colorSpecFolderNavigationViewModel, value);
            SetValue(ref colorSpecFolderNavigationViewModel, value, nameof(ColorSpecFolderNavigationViewModel));    
        }                
    }

    private FolderNavigationViewModel colorMatchFolderNavigationViewModel;
    public FolderNavigationViewModel ColorMatchFolderNavigationViewModel { 
        get => colorMatchFolderNavigationViewModel;
        private set 
        {
            UpdateLoadingPropertyChangedEvents(colorMatchFolderNavigationViewModel, value);
            SetValue(ref colorMatchFolderNavigationViewModel, value, nameof(ColorMatchFolderNavigationViewModel));    
        }                
    }

    private FolderNavigationViewModel colorQualityFolderNavigationViewModel;
    public FolderNavigationViewModel ColorQualityFolderNavigationViewModel { 
        get => colorQualityFolderNavigationViewModel;
        private set 
        {
            UpdateLoadingPropertyChangedEvents(colorQualityFolderNavigationViewModel, value);
            SetValue(ref colorQualityFolderNavigationViewModel, value, nameof(ColorQualityFolderNavigationViewModel));    
        }                
    }

    private FolderNavigationViewModel colorTintFolderNavigationViewModel;
    public FolderNavigationViewModel ColorTintFolderNavigationViewModel { 
        get => colorTintFolderNavigationViewModel;
        private set 
        {
            UpdateLoadingPropertyChangedEvents(colorTintFolderNavigationViewModel, value);
            SetValue(ref colorTintFolderNavigationViewModel, value, nameof(ColorTintFolderNavigationViewModel));    
        }                
    }

    private FolderNavigationViewModel generalFolderNavigationViewModel;
    public FolderNavigationViewModel GeneralFolderNavigationViewModel { 
        get => generalFolderNavigationViewModel;
        private set 
        {
            UpdateLoadingPropertyChangedEvents(generalFolderNavigationViewModel, value);
            SetValue(ref generalFolderNavigationViewModel, value, nameof(GeneralFolderNavigationViewModel));    
        }                
    }

    private bool quickSearchSettingsVisible;
    [RamphastosWatchOnClient]
    public bool QuickSearchSettingsVisible { 
        get => quickSearchSettingsVisible;
        set => SetValue (ref quickSearchSettingsVisible, value, nameof(QuickSearchSettingsVisible));
    }

    public bool QuickSearchAllowed => objectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.QuickSearchAllowed);

    public string ColorSpecModuleName => whiteLabelService.ModuleName(SelratiaModule.ColorSpec);
    public string ColorMatchModuleName => whiteLabelService.ModuleName(SelratiaModule.ColorMatch);
    public string ColorQualityModuleName => whiteLabelService.ModuleName(SelratiaModule.ColorQuality);
    public string ColorTintModuleName => whiteLabelService.ModuleName(SelratiaModule.ColorTint);
        
    /// <summary>
    /// Stores the module and folder types first so the rebuild below uses them; existing trees are
    /// updated in place, then all trees are rebuilt anyway. A null collection is passed through
    /// unchanged to every tree.
    /// </summary>
    public async Task SetAllowedFolderTypesAsync(SelratiaModule newSelratiaModule, IReadOnlyCollection<FolderType> value = null)
    {
        RamphastosCancellationToken.ThrowIfCancellationRequested();
        SelratiaModule = newSelratiaModule;
        folderTypes = value;

        if (colorSpecFolderNavigationViewModel != null)
            await colorSpecFolderNavigationViewModel.SetModuleAndFolderTypeAsync(SelratiaModule.ColorSpec, value).ConfigureAwait(false);
            
        if (colorMatchFolderNavigationViewModel != null)
            await colorMatchFolderNavigationViewModel.SetModuleAndFolderTypeAsync(SelratiaModule.ColorMatch, value).ConfigureAwait(false);
            
        if (colorQualityFolderNavigationViewModel != null)
            await colorQualityFolderNavigationViewModel.SetModuleAndFolderTypeAsync(SelratiaModule.ColorQuality, value).ConfigureAwait(false);
                        
        if (colorTintFolderNavigationViewModel != null)
            await colorTintFolderNavigationViewModel.SetModuleAndFolderTypeAsync(SelratiaModule.ColorTint, value).ConfigureAwait(false);
            
        if (generalFolderNavigationViewModel != null)
            await generalFolderNavigationViewModel.SetModuleAndFolderTypeAsync(SelratiaModule.General, value).ConfigureAwait(false);

        await UpdateAfterModuleChangedAsync().ConfigureAwait(false);
    }

    private bool colorSpecVisible;
    public bool ColorSpecVisible { 
        get => colorSpecVisible;
        private set => SetValue (ref colorSpecVisible, value, nameof(ColorSpecVisible));
    }

    private bool colorMatchVisible;
    public bool ColorMatchVisible { 
        get => colorMatchVisible;
        private set => SetValue (ref colorMatchVisible, value, nameof(ColorMatchVisible));
    }

    private bool colorQualityVisible;
    public bool ColorQualityVisible { 
        get => colorQualityVisible;
        private set => SetValue (ref colorQualityVisible, value, nameof(ColorQualityVisible));
    }

    private bool colorTintVisible;
    public bool ColorTintVisible { 
        get => colorTintVisible;
        private set => SetValue (ref colorTintVisible, value, nameof(ColorTintVisible));
    }

    private bool generalVisible;
    public bool GeneralVisible { 
        get => generalVisible;
        private set => SetValue (ref generalVisible, value, nameof(GeneralVisible));
    }

    private SelratiaModule selratiaModule;
    /// <summary>
    /// Serialized for the session only, so a restored session rebuilds the same module's trees.
    /// </summary>
    [JsonProperty, RamphastosSerializeSessionOnly]
    public SelratiaModule SelratiaModule { 
        get => selratiaModule;
        private set => SetValue (ref selratiaModule, value, nameof(SelratiaModule));
    }

    private IReadOnlyCollection<FolderType> folderTypes;

    private bool loading;
    public bool Loading { 
        get => loading;
        private set => SetValue (ref loading, value, nameof(Loading));
    }

    private RamphastosVoidCommand refreshAllCommand;
    /// <summary>
    /// Loading is raised before the wait so the animation shows even when the rebuild is quick; if
    /// the rebuild throws, Loading stays true.
    /// </summary>
    public RamphastosVoidCommand RefreshAllCommand => refreshAllCommand ?? CreateCommand(ref refreshAllCommand, async () =>
    {
        Loading = true;
        await SleepService.WaitForLoadingAnimationAsync(RamphastosCancellationToken).ConfigureAwait(false);
        await UpdateAfterModuleChangedAsync().ConfigureAwait(false);
        Loading = false;
    });

    public LibraryFolderNavigationViewModel(IObjectFactory objectFactory, IWhiteLabelService whiteLabelService, IColibriLoggerSingleton logger)
    {
        this.objectFactory = objectFactory;
        this.whiteLabelService = whiteLabelService;
        this.logger = logger;
        WatchPropertyChanges = false;
    }

    /// <summary>
    /// Rebuilds each tree allowed by the module as a fresh view model and restores a previously
    /// selected folder in its new tree. Events are unhooked first so the old trees stop feeding
    /// selection and loading changes into this view model while they are replaced.
    /// </summary>
    private async Task UpdateAfterModuleChangedAsync()
    {
        UnregisterEvents();
            
        // If selections exist in several trees, the last tree checked wins; normally
        // OnSelectedFolderChangedAsync keeps only one selected.
        FolderNavigationViewModel previouslyViewModelWithSelectedFolder = null;
        FolderNavigationViewModel newViewModelWithSelectedFolder = null;

        if (selratiaModule == SelratiaModule.AllModules || selratiaModule == SelratiaModule.ColorSpec)
        {
            var tmpViewModel = objectFactory.Create<FolderNavigationViewModel>();
              
            // Read before the property is replaced; after the assignment below the old tree and
            // its selection are no longer reachable.
            if (ColorSpecFolderNavigationViewModel?.SelectedFolder != null)
            {
                previouslyViewModelWithSelectedFolder = ColorSpecFolderNavigationViewModel;
                newViewModelWithSelectedFolder = tmpViewModel;
            }
            // Loaded and hooked before being assigned, so the public property never exposes a
            // half-initialised tree.
            await tmpViewModel.SetModuleAndFolderTypeAsync(SelratiaModule.ColorSpec, folderTypes).ConfigureAwait(false);
            tmpViewModel.SelectFolderChanged += OnSelectedFolderChangedAsync;
            tmpViewModel.ShowFolderIcon = true;
            // The setter also moves the loading listener onto the new tree.
            ColorSpecFolderNavigationViewModel = tmpViewModel;
            ColorSpecVisible = ColorSpecFolderNavigationViewModel.Visible;
        }
                    
        if (selratiaModule == SelratiaModule.AllModules || selratiaModule == SelratiaModule.ColorMatch)
        {
            var tmpViewModel = objectFactory.Create<FolderNavigationViewModel>();
              
            if (ColorMatchFolderNavigationViewModel?.SelectedFolder != null)
            {
                previouslyViewModelWithSelectedFolder = ColorMatchFolderNavigationViewModel;
                newViewModelWithSelectedFolder = tmpViewModel;
            }

            await tmpViewModel.SetModuleAndFolderTypeAsync(SelratiaModule.ColorMatch, folderTypes).ConfigureAwait(false);
            tmpViewModel.SelectFolderChanged += OnSelectedFolderChangedAsync;
            tmpViewModel.ShowFolderIcon = true;
            ColorMatchFolderNavigationViewModel = tmpViewModel;
            ColorMatchVisible = ColorMatchFolderNavigationViewModel.Visible;
        }
            
        if (selratiaModule == SelratiaModule.AllModules || selratiaModule == SelratiaModule.ColorQuality)
        {
            var tmpViewModel = objectFactory.Create<FolderNavigationViewModel>();
              
            if (ColorQualityFolderNavigationViewModel?.SelectedFolder != null)
            {
                previouslyViewModelWithSelectedFolder = ColorQualityFolderNavigationViewModel;
                newViewModelWithSelectedFolder = tmpViewModel;
            }

            await tmpViewModel.SetModuleAndFolderTypeAsync(SelratiaModule.ColorQuality, folderTypes).ConfigureAwait(false);
            tmpViewModel.SelectFolderChanged += OnSelectedFolderChangedAsync;
            tmpViewModel.ShowFolderIcon = true; 
            ColorQualityFolderNavigationViewModel = tmpViewModel;
            ColorQualityVisible = ColorQualityFolderNavigationViewModel.Visible;
        }
            
        if (selratiaModule == SelratiaModule.AllModules || selratiaModule == SelratiaModule.ColorTint)
        {
            var tmpViewModel = objectFactory.Create<FolderNavigationViewModel>();
              
            if (ColorTintFolderNavigationViewModel?.SelectedFolder != null)
            {
                previouslyViewModelWithSelectedFolder = ColorTintFolderNavigationViewModel;
                newViewModelWithSelectedFolder = tmpViewModel;
            }
            await tmpViewModel.SetModuleAndFolderTypeAsync(SelratiaModule.ColorTint, folderTypes).ConfigureAwait(false);
            tmpViewModel.SelectFolderChanged += OnSelectedFolderChangedAsync;
            tmpViewModel.ShowFolderIcon = true;
            ColorTintFolderNavigationViewModel = tmpViewModel;
            ColorTintVisible = ColorTintFolderNavigationViewModel.Visible;
        }
            
        if (selratiaModule == SelratiaModule.AllModules || selratiaModule == SelratiaModule.General)
        {
            var tmpViewModel = objectFactory.Create<FolderNavigationViewModel>();
              
            if (GeneralFolderNavigationViewModel?.SelectedFolder != null)
            {
                previouslyViewModelWithSelectedFolder = GeneralFolderNavigationViewModel;
                newViewModelWithSelectedFolder = tmpViewModel;
            }
            await tmpViewModel.SetModuleAndFolderTypeAsync(SelratiaModule.General, folderTypes).ConfigureAwait(false);
            tmpViewModel.SelectFolderChanged += OnSelectedFolderChangedAsync;
            tmpViewModel.ShowFolderIcon = true;
            GeneralFolderNavigationViewModel = tmpViewModel;
            GeneralVisible = GeneralFolderNavigationViewModel.Visible;
        }

        // Restores the selection only once all trees exist, so the selection event it may raise
        // finds every sibling in place to clear.
        if (previouslyViewModelWithSelectedFolder?.SelectedFolder != null && newViewModelWithSelectedFolder != null)
            await newViewModelWithSelectedFolder.SetFolderAsync(previouslyViewModelWithSelectedFolder?.SelectedFolder, true).ConfigureAwait(false);            
        
        // Recomputed explicitly because unhooking happened before the new trees finished loading
        // and their loading changes could be missed.
        SetLoading();
    }

    /// <summary>
    /// Clears the selection in every tree of another module so only one folder is selected across
    /// trees, then notifies listeners unless cancelled. An event with no folder is logged and
    /// ignored without clearing anything.
    /// </summary>
    public async Task OnSelectedFolderChangedAsync(object sender, SelectedFolderEventArgs e, CancellationToken cancellationToken)
    {
        if (e.SelectedFolder == null)
        {
            logger.Debug("Folder changed event, but no folder selected.");
            return;
        }

        if (colorSpecFolderNavigationViewModel != null && e.SelratiaModule != SelratiaModule.ColorSpec)
            colorSpecFolderNavigationViewModel.SelectedFolder = null;
            
        if (colorMatchFolderNavigationViewModel != null && e.SelratiaModule != SelratiaModule.ColorMatch)
            colorMatchFolderNavigationViewModel.SelectedFolder = null;
            
        if (colorTintFolderNavigationViewModel != null && e.SelratiaModule != SelratiaModule.ColorTint)
            colorTintFolderNavigationViewModel.SelectedFolder = null;
            
        if (generalFolderNavigationViewModel != null && e.SelratiaModule != SelratiaModule.General)
            generalFolderNavigationViewModel.SelectedFolder = null;
            
        if (colorQualityFolderNavigationViewModel != null && e.SelratiaModule != SelratiaModule.ColorQuality)
            colorQualityFolderNavigationViewModel.SelectedFolder = null;
            
        // Checked for null because nobody may have subscribed; the clearing above still happens
        // even when cancellation is requested.
        if (SelectFolderChanged != null && !cancellationToken.IsCancellationRequested)
            await SelectFolderChanged.Invoke(this, e, cancellationToken).ConfigureAwait(false);
    }

    private void UpdateLoadingPropertyChangedEvents(RamphastosViewModel oldViewModel, RamphastosViewModel newViewModel)
    {
        // Same instance on both sides means the listener is already in place; re-adding it would
        // make SetLoading run twice per change.
        if (oldViewModel == newViewModel)
            return;

        UnRegisterLoadingPropertyChangedEvent(oldViewModel);
        RegisterLoadingPropertyChangedEvent(newViewModel);
    }

    private void RegisterLoadingPropertyChangedEvent(RamphastosViewModel viewModel)
    {
        if (viewModel == null)
            return;
        viewModel.PropertyChanged += LoadingPropertyChangedHandler;
    }

    private void UnRegisterLoadingPropertyChangedEvent(RamphastosViewModel viewModel)
    {
        if (viewModel == null)
            return;
        viewModel.PropertyChanged -= LoadingPropertyChangedHandler;
    }

    private void LoadingPropertyChangedHandler(object sender, PropertyChangedEventArgs e)
    {
        // Compares against this class's own Loading name, which matches the child's property of
        // the same name.
        if (e.PropertyName == nameof(Loading))
            SetLoading(); 
    }

    private void SetLoading()
    {
        var tmpLoading = colorTintFolderNavigationViewModel?.Loading == true ||
                         colorMatchFolderNavigationViewModel?.Loading == true ||
                         colorQualityFolderNavigationViewModel?.Loading == true ||
                         colorSpecFolderNavigationViewModel?.Loading == true ||
                         generalFolderNavigationViewModel?.Loading == true;

        // With no tree built yet the screen counts as loading, so the view does not show an empty
        // library as finished.
        if (!tmpLoading && colorTintFolderNavigationViewModel == null && colorMatchFolderNavigationViewModel == null && 
            colorQualityFolderNavigationViewModel == null && colorSpecFolderNavigationViewModel == null && generalFolderNavigationViewModel == null)
            tmpLoading = true;
        
        Loading = tmpLoading;
    }

    /// <summary>
    /// Unhooks before disposing so disposal of a tree cannot call back into this view model.
    /// </summary>
    public void Dispose()
    {
        UnregisterEvents();
        colorTintFolderNavigationViewModel?.Dispose();
        colorMatchFolderNavigationViewModel?.Dispose();
        colorQualityFolderNavigationViewModel?.Dispose();
        colorSpecFolderNavigationViewModel?.Dispose();
        generalFolderNavigationViewModel?.Dispose();
    }

    private void UnregisterEvents()
    {
        UnRegisterLoadingPropertyChangedEvent(colorTintFolderNavigationViewModel);
        UnRegisterLoadingPropertyChangedEvent(colorMatchFolderNavigationViewModel);
        UnRegisterLoadingPropertyChangedEvent(colorQualityFolderNavigationViewModel);
        UnRegisterLoadingPropertyChangedEvent(colorSpecFolderNavigationViewModel);
        UnRegisterLoadingPropertyChangedEvent(generalFolderNavigationViewModel);

        UnRegisterSelectedFolderChangedEvent(colorSpecFolderNavigationViewModel);
        UnRegisterSelectedFolderChangedEvent(colorMatchFolderNavigationViewModel);
        UnRegisterSelectedFolderChangedEvent(colorQualityFolderNavigationViewModel);
        UnRegisterSelectedFolderChangedEvent(colorTintFolderNavigationViewModel);
        UnRegisterSelectedFolderChangedEvent(generalFolderNavigationViewModel);
    }
    
    private void UnRegisterSelectedFolderChangedEvent(FolderNavigationViewModel folderNavigationViewModel)
    {
        if (folderNavigationViewModel != null)
            folderNavigationViewModel.SelectFolderChanged -= OnSelectedFolderChangedAsync;
    }

    public FolderNavigationViewModel GetViewModel(FolderType folderType)
    {
        ArgumentNullException.ThrowIfNull(folderType);
        // Picks the tree from the folder type's module; a module outside the five trees throws
        // ArgumentOutOfRangeException. The chosen tree may still be null if the current module did
        // not build it.
        var selratiaModule = Selratia.Domain.Constants.FolderModuleType.FromFolderType (folderType);
        FolderNavigationViewModel result = selratiaModule.EnumValue switch
        {
            SelratiaModule.SelratiaModuleEnum.ColorSpec => ColorSpecFolderNavigationViewModel,
            SelratiaModule.SelratiaModuleEnum.ColorMatch => ColorMatchFolderNavigationViewModel,
            SelratiaModule.SelratiaModuleEnum.ColorQuality => ColorQualityFolderNavigationViewModel,
            SelratiaModule.SelratiaModuleEnum.ColorTint => ColorTintFolderNavigationViewModel,
            SelratiaModule.SelratiaModuleEnum.General => GeneralFolderNavigationViewModel,
            _ => throw new ArgumentOutOfRangeException("selratiaModule1", selratiaModule, @"Unsupported module")
        };

        return result;
    }
        
    /// <summary>
    /// async void: the caller cannot await this or catch its exceptions; a null folder or a missing
    /// tree fails inside here.
    /// </summary>
    public async void SetFolderAsync(LibraryFolder libraryFolder)
    {
        var viewModel = GetViewModel(libraryFolder.FolderTypeClass);
        await viewModel.SetFolderAsync(libraryFolder, true);
    }
}
