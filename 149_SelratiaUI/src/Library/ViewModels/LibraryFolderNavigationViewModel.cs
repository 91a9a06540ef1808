/*
 * Holds one folder-tree view model per module (ColorSpec, ColorMatch, ColorQuality, ColorTint,
 * General) and shows them as a single navigation panel. SetAllowedFolderTypesAsync records the
 * active module and allowed folder types. UpdateAfterModuleChangedAsync then rebuilds the tree for
 * that module, or all five for AllModules, carries an existing folder selection into the rebuilt
 * tree and hooks every tree again. Selecting a folder in one tree clears the selection in the
 * others and is re-raised as SelectFolderChanged. The panel's Loading flag is recomputed whenever
 * a child reports a Loading change.
 */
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

public class LibraryFolderNavigationViewModel : RamphastosViewModel, IDisposable
{
    private readonly IObjectFactory objectFactory;
    private readonly IWhiteLabelService whiteLabelService;
    private readonly IColibriLoggerSingleton logger;
    /// <summary>
    /// Raised from OnSelectedFolderChangedAsync only after the other trees' selections have been
    /// cleared. It is not raised when the token is already cancelled.
    /// </summary>
    public event SelectedFolderEventHandler SelectFolderChanged;

    private FolderNavigationViewModel colorSpecFolderNavigationViewModel;
    /// <summary>
    /// All five tree setters work the same way: the PropertyChanged subscription moves from the old
    /// tree to the new one before the field is replaced. This keeps the panel's Loading aggregation
    /// listening only to the trees it currently holds.
    /// </summary>
    public FolderNavigationViewModel ColorSpecFolderNavigationViewModel { 
        get => colorSpecFolderNavigationViewModel;
        private set 
        {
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

    /// <summary>
    /// Evaluated on every read from a new user state, as in the browse view model.
    /// </summary>
    public bool QuickSearchAllowed => objectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.QuickSearchAllowed);

    /// <summary>
    /// Display names come from the white-label service on every read, so they are not cached here.
    /// </summary>
    public string ColorSpecModuleName => whiteLabelService.ModuleName(ColibriModule.ColorSpec);
    public string ColorMatchModuleName => whiteLabelService.ModuleName(ColibriModule.ColorMatch);
    public string ColorQualityModuleName => whiteLabelService.ModuleName(ColibriModule.ColorQuality);
    public string ColorTintModuleName => whiteLabelService.ModuleName(ColibriModule.ColorTint);
        
    /// <summary>
    /// Throws at once if the view model's cancellation token is already cancelled, before any state
    /// changes. The value default of null is stored and passed to the trees unchanged.
    /// </summary>
    public async Task SetAllowedFolderTypesAsync(ColibriModule newSelratiaModule, IReadOnlyCollection<FolderType> value = null)
    {
        RamphastosCancellationToken.ThrowIfCancellationRequested();
        ColibriModule = newSelratiaModule;
        folderTypes = value;

        // Each existing tree is given its own fixed module, not newSelratiaModule, together with
        // the new folder types. This happens before the rebuild below replaces the trees that
        // belong to the new module.
        if (colorSpecFolderNavigationViewModel != null)
            await colorSpecFolderNavigationViewModel.SetModuleAndFolderTypeAsync(ColibriModule.ColorSpec, value).ConfigureAwait(false);
            
        if (colorMatchFolderNavigationViewModel != null)
            await colorMatchFolderNavigationViewModel.SetModuleAndFolderTypeAsync(ColibriModule.ColorMatch, value).ConfigureAwait(false);
            
        if (colorQualityFolderNavigationViewModel != null)
            await colorQualityFolderNavigationViewModel.SetModuleAndFolderTypeAsync(ColibriModule.ColorQuality, value).ConfigureAwait(false);
                        
        if (colorTintFolderNavigationViewModel != null)
            await colorTintFolderNavigationViewModel.SetModuleAndFolderTypeAsync(ColibriModule.ColorTint, value).ConfigureAwait(false);
            
        if (generalFolderNavigationViewModel != null)
            await generalFolderNavigationViewModel.SetModuleAndFolderTypeAsync(ColibriModule.General, value).ConfigureAwait(false);

        // Rebuilds the trees for the new module and then recomputes Loading.
        await UpdateAfterModuleChangedAsync().ConfigureAwait(false);
    }

    /// <summary>
    /// The five visibility flags are copied only from trees rebuilt in
    /// UpdateAfterModuleChangedAsync. A module that was not rebuilt keeps its last flag.
    /// </summary>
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

    private ColibriModule selratiaModule;
    [JsonProperty, RamphastosSerializeSessionOnly]
    public ColibriModule ColibriModule { 
        get => selratiaModule;
        private set => SetValue (ref selratiaModule, value, nameof(ColibriModule));
    }

    /// <summary>
    /// Kept so that each rebuild in UpdateAfterModuleChangedAsync configures new trees with the
    /// same folder types that were last given to SetAllowedFolderTypesAsync.
    /// </summary>
    private IReadOnlyCollection<FolderType> folderTypes;

    private bool loading;
    public bool Loading { 
        get => loading;
        private set => SetValue (ref loading, value, nameof(Loading));
    }

    private RamphastosVoidCommand refreshAllCommand;
    /// <summary>
    /// The command is built once through CreateCommand into the backing field and reused
    /// afterwards.
    /// </summary>
    public RamphastosVoidCommand RefreshAllCommand => refreshAllCommand ?? CreateCommand(ref refreshAllCommand, async () =>
    {
        // Loading is raised before the animation wait so the indicator shows during the refresh.
        // After the rebuild it is forced to false, whatever SetLoading computed inside
        // UpdateAfterModuleChangedAsync.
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
    /// Every tree is unhooked first, so trees that are dropped here stop feeding events into this
    /// panel. Each matching module then gets a brand-new tree instead of reusing the old instance.
    /// </summary>
    private async Task UpdateAfterModuleChangedAsync()
    {
        UnregisterEvents();
            
        FolderNavigationViewModel previouslyViewModelWithSelectedFolder = null;
        FolderNavigationViewModel newViewModelWithSelectedFolder = null;

        // With AllModules all five blocks run; with ColorMatch only the ColorMatch block runs, and
        // the other four trees stay as they are.
        if (selratiaModule == ColibriModule.AllModules || selratiaModule == ColibriModule.ColorSpec)
        {
            var tmpViewModel = objectFactory.Create<FolderNavigationViewModel>();
              
            // The old tree is read before the property is replaced, so its selected folder can
            // still be handed to the new tree afterwards.
            if (ColorSpecFolderNavigationViewModel?.SelectedFolder != null)
            {
                previouslyViewModelWithSelectedFolder = ColorSpecFolderNavigationViewModel;
                newViewModelWithSelectedFolder = tmpViewModel;
            }
            // The new tree is configured and hooked before it is assigned. The property setter
            // then moves the Loading subscription from the old tree to it.
            await tmpViewModel.SetModuleAndFolderTypeAsync(ColibriModule.ColorSpec, folderTypes).ConfigureAwait(false);
            tmpViewModel.SelectFolderChanged += OnSelectedFolderChangedAsync;
            tmpViewModel.ShowFolderIcon = true;
            ColorSpecFolderNavigationViewModel = tmpViewModel;
            ColorSpecVisible = ColorSpecFolderNavigationViewModel.Visible;
        }
                    
        if (selratiaModule == ColibriModule.AllModules || selratiaModule == ColibriModule.ColorMatch)
        {
            var tmpViewModel = objectFactory.Create<FolderNavigationViewModel>();
              
            if (ColorMatchFolderNavigationViewModel?.SelectedFolder != null)
            {
                previouslyViewModelWithSelectedFolder = ColorMatchFolderNavigationViewModel;
                newViewModelWithSelectedFolder = tmpViewModel;
            }

            await tmpViewModel.SetModuleAndFolderTypeAsync(ColibriModule.ColorMatch, folderTypes).ConfigureAwait(false);
            tmpViewModel.SelectFolderChanged += OnSelectedFolderChangedAsync;
            tmpViewModel.ShowFolderIcon = true;
            ColorMatchFolderNavigationViewModel = tmpViewModel;
            ColorMatchVisible = ColorMatchFolderNavigationViewModel.Visible;
        }
            
        if (selratiaModule == ColibriModule.AllModules || selratiaModule == ColibriModule.ColorQuality)
        {
            var tmpViewModel = objectFactory.Create<FolderNavigationViewModel>();
              
            if (ColorQualityFolderNavigationViewModel?.SelectedFolder != null)
            {
                previouslyViewModelWithSelectedFolder = ColorQualityFolderNavigationViewModel;
                newViewModelWithSelectedFolder = tmpViewModel;
            }

            await tmpViewModel.SetModuleAndFolderTypeAsync(ColibriModule.ColorQuality, folderTypes).ConfigureAwait(false);
            tmpViewModel.SelectFolderChanged += OnSelectedFolderChangedAsync;
            tmpViewModel.ShowFolderIcon = true; 
            ColorQualityFolderNavigationViewModel = tmpViewModel;
            ColorQualityVisible = ColorQualityFolderNavigationViewModel.Visible;
        }
            
        if (selratiaModule == ColibriModule.AllModules || selratiaModule == ColibriModule.ColorTint)
        {
            var tmpViewModel = objectFactory.Create<FolderNavigationViewModel>();
              
            if (ColorTintFolderNavigationViewModel?.SelectedFolder != null)
            {
                previouslyViewModelWithSelectedFolder = ColorTintFolderNavigationViewModel;
                newViewModelWithSelectedFolder = tmpViewModel;
            }
            await tmpViewModel.SetModuleAndFolderTypeAsync(ColibriModule.ColorTint, folderTypes).ConfigureAwait(false);
            tmpViewModel.SelectFolderChanged += OnSelectedFolderChangedAsync;
            tmpViewModel.ShowFolderIcon = true;
            ColorTintFolderNavigationViewModel = tmpViewModel;
            ColorTintVisible = ColorTintFolderNavigationViewModel.Visible;
        }
            
        if (selratiaModule == ColibriModule.AllModules || selratiaModule == ColibriModule.General)
        {
            var tmpViewModel = objectFactory.Create<FolderNavigationViewModel>();
              
            if (GeneralFolderNavigationViewModel?.SelectedFolder != null)
            {
                previouslyViewModelWithSelectedFolder = GeneralFolderNavigationViewModel;
                newViewModelWithSelectedFolder = tmpViewModel;
            }
            await tmpViewModel.SetModuleAndFolderTypeAsync(ColibriModule.General, folderTypes).ConfigureAwait(false);
            tmpViewModel.SelectFolderChanged += OnSelectedFolderChangedAsync;
            tmpViewModel.ShowFolderIcon = true;
            GeneralFolderNavigationViewModel = tmpViewModel;
            GeneralVisible = GeneralFolderNavigationViewModel.Visible;
        }

        // Only one previous selection is carried over. If several trees had a folder selected, the
        // last one checked wins, in the order ColorSpec, ColorMatch, ColorQuality, ColorTint,
        // General. For example, if ColorMatch and General both had one, only the General folder is
        // set in the new General tree.
        if (previouslyViewModelWithSelectedFolder?.SelectedFolder != null && newViewModelWithSelectedFolder != null)
            await newViewModelWithSelectedFolder.SetFolderAsync(previouslyViewModelWithSelectedFolder?.SelectedFolder, true).ConfigureAwait(false);            
        
        // Trees that were not rebuilt were unhooked above as well; hook every current tree again.
        RegisterEvents();

        // Loading is recomputed from the current set of trees, because the replacements may have
        // changed which children are loading.
        SetLoading();
    }

    /// <summary>
    /// Removing a handler before adding it leaves exactly one subscription per tree. Removing a
    /// handler that was never added is a no-op in C#. New trees were already subscribed to
    /// SelectFolderChanged during the rebuild and end up with a single subscription. This also
    /// hooks again the trees that were not rebuilt.
    /// </summary>
    private void RegisterEvents()
    {
        foreach (var viewModel in new[] { colorSpecFolderNavigationViewModel, colorMatchFolderNavigationViewModel,
                     colorQualityFolderNavigationViewModel, colorTintFolderNavigationViewModel, generalFolderNavigationViewModel })
        {
            if (viewModel == null)
                continue;
            UnRegisterLoadingPropertyChangedEvent(viewModel);
            RegisterLoadingPropertyChangedEvent(viewModel);
            UnRegisterSelectedFolderChangedEvent(viewModel);
            viewModel.SelectFolderChanged += OnSelectedFolderChangedAsync;
        }
    }

    /// <summary>
    /// An event without a folder is only logged and does not clear the other trees. If clearing a
    /// tree below makes it raise this event with no folder, that call ends here.
    /// </summary>
    public async Task OnSelectedFolderChangedAsync(object sender, SelectedFolderEventArgs e, CancellationToken cancellationToken)
    {
        if (e.SelectedFolder == null)
        {
            logger.Debug("Folder changed event, but no folder selected.");
            return;
        }

        // The tree whose module matches e.ColibriModule keeps its selection, so at most that one
        // tree stays selected after this handler.
        if (colorSpecFolderNavigationViewModel != null && e.ColibriModule != ColibriModule.ColorSpec)
            colorSpecFolderNavigationViewModel.SelectedFolder = null;
            
        if (colorMatchFolderNavigationViewModel != null && e.ColibriModule != ColibriModule.ColorMatch)
            colorMatchFolderNavigationViewModel.SelectedFolder = null;
            
        if (colorTintFolderNavigationViewModel != null && e.ColibriModule != ColibriModule.ColorTint)
            colorTintFolderNavigationViewModel.SelectedFolder = null;
            
        if (generalFolderNavigationViewModel != null && e.ColibriModule != ColibriModule.General)
            generalFolderNavigationViewModel.SelectedFolder = null;
            
        if (colorQualityFolderNavigationViewModel != null && e.ColibriModule != ColibriModule.ColorQuality)
            colorQualityFolderNavigationViewModel.SelectedFolder = null;
            
        // The event is forwarded with this panel as the sender, so listeners see one source for
        // all five trees.
        if (SelectFolderChanged != null && !cancellationToken.IsCancellationRequested)
            await SelectFolderChanged.Invoke(this, e, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Passing the same instance twice leaves the subscription alone. Either argument may be null,
    /// because both helpers skip null.
    /// </summary>
    private void UpdateLoadingPropertyChangedEvents(RamphastosViewModel oldViewModel, RamphastosViewModel newViewModel)
    {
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

    /// <summary>
    /// Reacts only to a child's Loading property. nameof(Loading) gives "Loading", which is also
    /// the name of the child property read in SetLoading.
    /// </summary>
    private void LoadingPropertyChangedHandler(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(Loading))
            SetLoading(); 
    }

    /// <summary>
    /// True if any existing tree is loading. For example, if only the ColorMatch tree reports
    /// Loading true and the other four are false or missing, the result is true.
    /// </summary>
    private void SetLoading()
    {
        var tmpLoading = colorTintFolderNavigationViewModel?.Loading == true ||
                         colorMatchFolderNavigationViewModel?.Loading == true ||
                         colorQualityFolderNavigationViewModel?.Loading == true ||
                         colorSpecFolderNavigationViewModel?.Loading == true ||
                         generalFolderNavigationViewModel?.Loading == true;

        // When no tree exists yet, Loading is true, so the panel shows as loading until the first
        // rebuild creates trees.
        if (!tmpLoading && colorTintFolderNavigationViewModel == null && colorMatchFolderNavigationViewModel == null && 
            colorQualityFolderNavigationViewModel == null && colorSpecFolderNavigationViewModel == null && generalFolderNavigationViewModel == null)
            tmpLoading = true;
        
        Loading = tmpLoading;
    }

    /// <summary>
    /// Events are removed before the trees are disposed, so no handler here runs on a disposed
    /// tree.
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

    /// <summary>
    /// Unhooks both the Loading and the folder-selection handlers from every current tree. Null
    /// trees are skipped by the helpers.
    /// </summary>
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

    /// <summary>
    /// Maps the folder type to its module with FolderModuleType.FromFolderType and returns that
    /// module's tree. The result is null if that tree has not been built yet.
    /// </summary>
    public FolderNavigationViewModel GetViewModel(FolderType folderType)
    {
        ArgumentNullException.ThrowIfNull(folderType);
        var selratiaModule = Selratia.Domain.Constants.FolderModuleType.FromFolderType (folderType);
        // Only the five tree modules are accepted; any other module value throws
        // ArgumentOutOfRangeException.
        FolderNavigationViewModel result = selratiaModule.EnumValue switch
        {
            ColibriModule.ColibriModuleEnum.ColorSpec => ColorSpecFolderNavigationViewModel,
            ColibriModule.ColibriModuleEnum.ColorMatch => ColorMatchFolderNavigationViewModel,
            ColibriModule.ColibriModuleEnum.ColorQuality => ColorQualityFolderNavigationViewModel,
            ColibriModule.ColibriModuleEnum.ColorTint => ColorTintFolderNavigationViewModel,
            ColibriModule.ColibriModuleEnum.General => GeneralFolderNavigationViewModel,
            _ => throw new ArgumentOutOfRangeException("selratiaModule1", selratiaModule, @"Unsupported module")
        };

        return result;
    }
        
    /// <summary>
    /// async void: the caller cannot await this or catch its exceptions; a null folder fails inside
    /// here, and a missing tree is skipped.
    /// </summary>
    public async void SetFolderAsync(LibraryFolder libraryFolder)
    {
        var viewModel = GetViewModel(libraryFolder.FolderTypeClass);
        if (viewModel == null)
            return;
        // Passes true, the same second argument the rebuild uses when it carries a selection into
        // a new tree.
        await viewModel.SetFolderAsync(libraryFolder, true);
    }
}
