/*
 * Drives a two-level editor for custom properties: a grid of property types filtered by entity
 * type, and a second grid of the enumeration values of the selected type. Selection flows from the
 * grids' SelectionChanged events into CurrentPropertyTypeOid, whose setter refills
 * PropertyEnumerations and rebuilds the enumeration grid. Add, edit, clone, translate and delete
 * actions fill one of three injected editor view models and open it in a modal dialog. The
 * dialog's OK or Cancel callback saves or discards the changes, then calls LoadPropertyTypesAsync
 * to refresh the lists and restore the selection. InitAsync must run before the grids exist;
 * Dispose detaches the event handlers and disposes the token source, and a later InitAsync
 * recreates the token.
 */
namespace Selratia.Ui.CustomPropertyEditor.ViewModels
{
    using Selratia.Domain.CustomProperty;
    using Selratia.Domain.DbEntities.CustomProperties;
    using Selratia.Domain.DbEntities.UserAggregate;
    using Selratia.Domain.EntitySearchParameters;
    using Selratia.Domain.Interfaces.Biz;
    using Selratia.Framework.Architecture;
    using Selratia.Localization.Abstractions;
    using Selratia.Ui.CustomPropertyEditor.Models;
    using Selratia.Ui.Interfaces;
    using Selratia.Ui.Main.Models;
    using ObriLin.Core;
    using ObriLin.Core.Commands;
    using ObriLin.Core.MessageBox;
    using Selratia.Domain.Abstractions.Tracking;
    using Selratia.Domain.Constants;
    using Selratia.Domain.Extensions;
    using Selratia.Domain.Interfaces.Factory;
    using Selratia.Domain.Interfaces.Persistence.Repositories;
    using Selratia.Domain.Interfaces.Services;
    using Selratia.Framework.Collections;
    using Selratia.Ui.ContextMenu;
    using Selratia.Ui.Grid.uiGrid;
    using Selratia.Ui.Grid.ViewModels;
    using Selratia.Domain.Events;
    using System.Collections.Specialized;
    using static Selratia.Domain.Constants.ToastModel;
    using Selratia.Framework.Interfaces;
    using Logging = Framework.Logging;
    using Selratia.Domain.RepositoryExtensions.Delete;
    using System.Linq;
    using Newtonsoft.Json;
    using Selratia.Domain.DbEntities.SystemManagement;
    using Selratia.Domain.Commands;
    using Selratia.Ui.Modal.Models;
    using Selratia.Domain.Interfaces.Ui;
    using Selratia.Domain.ExecutionContexts;

    /// <summary>
    /// Defines the <see cref="CustomPropertyEditorBaseViewModel" />.
    /// </summary>
    public class CustomPropertyEditorBaseViewModel : ColibriViewModel, IHasContextMenu, IDisposable
    {
        /// <summary>
        /// Injected services are kept for the lifetime of the view model; the IWhiteLabelService
        /// parameter is used only inside the constructor and is not stored.
        /// </summary>
        private readonly IColibriLogger logger;
        private readonly IPropertyTypeFactory propertyTypeFactory;
        private readonly IPropertyTypeRepository propertyTypeRepository;
        private readonly ITranslationRepository translationRepository;
        private readonly IPropertyEnumerationTranslationRepository propertyEnumerationTranslationRepository;
        private readonly ICustomPropertyBizService customPropertyBizService;
        private readonly IPropertyEnumerationFactory propertyEnumerationFactory;
        private readonly CustomPropertyContextMenuUiService customPropertyContextMenuUiService;
        private readonly IFileContainerService fileContainerService;
        private readonly IColibriUserGroupRepository selratiaUserGroupRepository;
        private readonly IPropertyEnumerationUserGroupRepository propertyEnumerationUserGroupRepository;
        private readonly IPropertyTypeUserGroupRepository propertyTypeUserGroupRepository;
        /// <summary>
        /// Cache of every user group, filled on first use by SetAllUserGroupsInEditors and never
        /// refreshed afterwards. The same list instance is handed to both editors and is used to
        /// map group names to Oids when associations are saved.
        /// </summary>
        private List<ColibriUserGroup>? allSelratiaUserGroups = null;
        private GenericGridViewModel<PropertyTypeGridModel>? propertyTypeGridViewModel;
        private GenericGridViewModel<PropertyEnumerationGridModel>? propertyEnumerationGridViewModel;
        private bool showPropertyEnumerations;
        private bool loadingPropertyTypes;
        private bool savingCustomProperties;
        private string customPropertiesTypeName;
        private Guid currentPropertyTypeOid;
        private Guid currentPropertyEnumerationOid;
        /// <summary>
        /// Full domain objects of the types currently listed. PropertyTypesCollectionChanged
        /// mirrors every change into propertyTypeGridModels, which is the row source the type grid
        /// displays.
        /// </summary>
        private ImprovedObservableCollection<PropertyType>? propertyTypes;
        private ImprovedObservableCollection<PropertyTypeGridModel>? propertyTypeGridModels;
        /// <summary>
        /// Sorted by LabelText once, at construction, so the entity-type filter list always appears
        /// in label order.
        /// </summary>
        private readonly IList<CustomPropertiesType> allCustomPropertiesTypes = CustomPropertiesType.ALL_CUSTOMPROPERTIES_LIST.OrderBy(c => c.LabelText).ToList();
        private readonly ImprovedObservableCollection<ColumnDefiniton> propertyTypeColumns = new ImprovedObservableCollection<ColumnDefiniton>();
        private ImprovedObservableCollection<PropertyEnumeration>? propertyEnumerations;
        private readonly ImprovedObservableCollection<ColumnDefiniton> propertyEnumerationColumns = new();
        private EditPropertyEnumerationViewModel? editPropertyEnumerationViewModel;
        private EditPropertyTypeViewModel? editPropertyTypeViewModel;
        private EditPropertyTranslationViewModel? editPropertyTranslationViewModel;
        private string? settingsTitle;
        /// <summary>
        /// Translations copied by CloneCurrentPropertyTypeAsync and waiting for the clone to be
        /// saved. SaveEditedPropertyTypeAsync consumes them and CancelEditedPropertyType discards
        /// them; null means no clone is pending.
        /// </summary>
        private List<Translation>? clonedTranslations;
        /// <summary>
        /// Wraps the token source that is used for repository calls and context-menu tasks. Dispose
        /// disposes it and InitAsync recreates it.
        /// </summary>
        private readonly SelratiaCancellationTokenSource selratiaCancellationTokenSource;
        /// <summary>
        /// Initializes a new instance of the <see cref="CustomPropertyEditorBaseViewModel"/> class.
        /// </summary>
        /// <param name="editPropertyEnumerationVm">The editPropertyEnumerationVm<see cref="EditPropertyEnumerationViewModel"/>.</param>
        /// <param name="editPropertyTypeVm">The editPropertyTypeVm<see cref="EditPropertyTypeViewModel"/>.</param>
        /// <param name="logger">The logger<see cref="IColibriLogger"/>.</param>
        /// <param name="propertyTypeRepository">The propertyTypeRepository<see cref="IPropertyTypeRepository"/>.</param>
        /// <param name="propertyTypeFactory">The propertyTypeFactory<see cref="IPropertyTypeFactory"/>.</param>
        /// <param name="propertyEnumerationFactory">The propertyEnumerationFactory<see cref="IPropertyEnumerationFactory"/>.</param>
        /// <param name="customPropertyBizService">The customPropertyBizService<see cref="ICustomPropertyBizService"/>.</param>
        /// <param name="fileContainerService">The fileContainerService<see cref="IFileContainerService"/>.</param>
        /// <param name="customPropertyContextMenuUiService">The customPropertyContextMenuUiService<see cref="CustomPropertyContextMenuUiService"/>.</param>
        /// <param name="propertyEnumerationTranslationRepository">The propertyEnumerationTranslationRepository<see cref="IPropertyEnumerationTranslationRepository"/>.</param>
        /// <param name="translationRepository">The translationRepository<see cref="ITranslationRepository"/>.</param>
        /// <param name="editPropertyTranslationVm">The editPropertyTranslationVm<see cref="EditPropertyTranslationViewModel"/>.</param>
        /// <param name="selratiaUserGroupRepository">The selratiaUserGroupRepository<see cref="IColibriUserGroupRepository"/>.</param>
        /// <param name="propertyEnumerationUserGroupRepository">The propertyEnumerationUserGroupRepository<see cref="IPropertyEnumerationUserGroupRepository"/>.</param>
        public CustomPropertyEditorBaseViewModel(
            EditPropertyEnumerationViewModel editPropertyEnumerationVm,
            EditPropertyTypeViewModel editPropertyTypeVm,
            EditPropertyTranslationViewModel editPropertyTranslationVm,
            IColibriLogger logger,
            IPropertyTypeRepository propertyTypeRepository,
            IPropertyTypeFactory propertyTypeFactory,
            IPropertyEnumerationFactory propertyEnumerationFactory,
            ICustomPropertyBizService customPropertyBizService,
            IFileContainerService fileContainerService,
            CustomPropertyContextMenuUiService customPropertyContextMenuUiService,
            IPropertyEnumerationTranslationRepository propertyEnumerationTranslationRepository,
            ITranslationRepository translationRepository,
            IColibriUserGroupRepository selratiaUserGroupRepository,
            IPropertyEnumerationUserGroupRepository propertyEnumerationUserGroupRepository,
            IWhiteLabelService whiteLabelService,
            IPropertyTypeUserGroupRepository propertyTypeUserGroupRepository)
        {
            // The collections are created before the handler is attached and before
            // CurrentPropertyTypeOid is set below, because that setter clears PropertyEnumerations
            // and would throw on a null collection.
            EditPropertyTypeViewModel = editPropertyTypeVm;
            EditPropertyTranslationViewModel = editPropertyTranslationVm;
            EditPropertyEnumerationViewModel = editPropertyEnumerationVm;
            PropertyTypes = new ImprovedObservableCollection<PropertyType>();
            PropertyTypeGridModels = new ImprovedObservableCollection<PropertyTypeGridModel>();
            // Every change to PropertyTypes, including each Clear and AddRange in
            // LoadPropertyTypesAsync, rebuilds the grid rows through this handler.
            PropertyTypes.CollectionChanged += PropertyTypesCollectionChanged;
            PropertyEnumerations = new ImprovedObservableCollection<PropertyEnumeration>();
            selratiaCancellationTokenSource = new SelratiaCancellationTokenSource();
            this.logger = logger;
            this.propertyTypeRepository = propertyTypeRepository;
            this.propertyTypeFactory = propertyTypeFactory;
            this.propertyEnumerationFactory = propertyEnumerationFactory;
            this.customPropertyBizService = customPropertyBizService;
            this.fileContainerService = fileContainerService;
            this.customPropertyContextMenuUiService = customPropertyContextMenuUiService;
            this.propertyEnumerationTranslationRepository = propertyEnumerationTranslationRepository;
            this.translationRepository = translationRepository;
            this.selratiaUserGroupRepository = selratiaUserGroupRepository;
            this.propertyEnumerationUserGroupRepository = propertyEnumerationUserGroupRepository;
            this.propertyTypeUserGroupRepository = propertyTypeUserGroupRepository;
            // WatchPropertyChanges is set on the base class; the SetValue calls below depend on it
            // for change notification.
            this.WatchPropertyChanges = true;
            this.LoadingPropertyTypes = false;
            this.ShowPropertyEnumerations = false;
            // Goes through the property setter, not the field. With nothing selected the setter
            // only clears PropertyEnumerations and hides the enumeration grid, so the logger must
            // already be assigned for its catch block.
            this.CurrentPropertyTypeOid = Guid.Empty;
            // Column definitions are built once here and reused by every grid that
            // InitPropertyTypeGrid and InitPropertyEnumerationGrid create later.
            this.propertyTypeColumns.AddRange(CreatePropertyTypeColumns());
            this.propertyEnumerationColumns.AddRange(CreatePropertyEnumerationColumns());
            // Starts on the NONE entity type. Whether GetFilteredTypes then filters depends on
            // whether TryGetFromStringName resolves that name.
            this.CustomPropertiesTypeName = CustomPropertiesType.NONE.Name;

            // Both title parts pass through Whiten. In the global settings context the result
            // becomes "<ColorTools> - <EditCustomProperties>"; otherwise it is the PropertyTypes
            // literal alone.
            var patternTypeTitle =
                GlobalSettingsContext.GlobalSettingsContextActive
                ? whiteLabelService.Whiten(LiteralsResx.EditCustomProperties)
                : whiteLabelService.Whiten(LiteralsResx.PropertyTypes);

            this.SettingsTitle =
                GlobalSettingsContext.GlobalSettingsContextActive
                ? $"{whiteLabelService.Whiten(LiteralsResx.ColorTools)} - {patternTypeTitle}"
                : patternTypeTitle;
        }

        /// <summary>
        /// Gets the PropertyTypeGridViewModel.
        /// </summary>
        public GenericGridViewModel<PropertyTypeGridModel>? PropertyTypeGridViewModel
        {
            get => this.propertyTypeGridViewModel;
            // Only InitPropertyTypeGrid replaces this grid, and it moves the SelectionChanged
            // subscription to the new instance at the same time.
            private set => this.SetValue(ref this.propertyTypeGridViewModel, value);
        }

        /// <summary>
        /// Gets the PropertyEnumerationGridViewModel.
        /// </summary>
        public GenericGridViewModel<PropertyEnumerationGridModel>? PropertyEnumerationGridViewModel
        {
            get => this.propertyEnumerationGridViewModel;
            set => this.SetValue(ref this.propertyEnumerationGridViewModel, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether ShowPropertyEnumerations.
        /// </summary>
        public bool ShowPropertyEnumerations
        {
            get => this.showPropertyEnumerations;

            set => this.SetValue(ref this.showPropertyEnumerations, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether LoadingPropertyTypes.
        /// </summary>
        public bool LoadingPropertyTypes
        {
            get => this.loadingPropertyTypes;

            set => this.SetValue(ref this.loadingPropertyTypes, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether SavingCustomProperties.
        /// </summary>
        public bool SavingCustomProperties
        {
            get => this.savingCustomProperties;

            set => this.SetValue(ref this.savingCustomProperties, value);
        }

        /// <summary>
        /// Gets or sets the CustomPropertiesTypeName.
        /// </summary>
        public string CustomPropertiesTypeName
        {
            get => this.customPropertiesTypeName;

            set => this.SetValue(ref this.customPropertiesTypeName, value);
        }

        /// <summary>
        /// Gets or sets the CurrentPropertyTypeOid.
        /// </summary>
        public Guid CurrentPropertyTypeOid
        {
            get => this.currentPropertyTypeOid;

            set
            {
                // The field is stored first, because SelectedPropertyType looks up the new Oid
                // through the getter, and the rest of the setter depends on that lookup.
                this.SetValue(ref this.currentPropertyTypeOid, value);

                try
                {
                    // Fires for Guid.Empty and for any Oid that is not in PropertyTypes, so the
                    // enumeration list is always emptied when no real type is selected.
                    if (this.SelectedPropertyType == null)
                    {
                        this.PropertyEnumerations.Clear();
                        this.ShowPropertyEnumerations = false;
                        return;
                    }

                    // The enumeration grid is shown only for data types whose enhanced kind
                    // reports IsNormalEnumKind. PropertyEnumerations is still filled for every
                    // other type, and SelectedPropertyEnumeration relies on that.
                    this.ShowPropertyEnumerations = this.SelectedPropertyType.DataTypeEnhanced.IsNormalEnumKind;
                    
                    this.PropertyEnumerations.Clear();
                    // Rows are ordered by SortOrder. For example, values with sort orders 3, 1, 2
                    // are listed as 1, 2, 3.
                    this.PropertyEnumerations.AddRange(this.SelectedPropertyType.PropertyEnumeration.OrderBy(pe => pe.SortOrder).ToList());

                    if (this.ShowPropertyEnumerations)
                    {
                        // A new grid is built on every selection because
                        // CreatePropertyEnumerationGridOptions snapshots PropertyEnumerations into
                        // a fresh model collection and queries the user-group associations again.
                        this.InitPropertyEnumerationGrid();
                    }
                }
                catch (Exception ex)
                {
                    this.logger.Error("Could not update selection.", ex);
                }
            }
        }

        /// <summary>
        /// Gets or sets the CurrentPropertyEnumerationOid.
        /// </summary>
        public Guid CurrentPropertyEnumerationOid
        {
            get => this.currentPropertyEnumerationOid;
            set => this.SetValue(ref this.currentPropertyEnumerationOid, value);
        }

        /// <summary>
        /// Gets a helper property for clearing selections in list views
        /// </summary>
        public Guid GuidEmpty => Guid.Empty;

        internal PropertyType SelectedPropertyType
        {
            get
            {
                // Linear search by Oid each time it is read; it returns null when nothing is
                // selected or the selected type is no longer in the list after a reload.
                return this.PropertyTypes?.FirstOrDefault(pt => pt.Oid == this.CurrentPropertyTypeOid);
            }
        }

        internal PropertyEnumeration SelectedPropertyEnumeration
        {
            get
            {
                // Resolved only against the enumerations of the currently selected type, so it is
                // null after the type selection changes until the enumeration grid selects a row
                // again.
                return this.PropertyEnumerations?.FirstOrDefault(pe => pe.Oid == this.CurrentPropertyEnumerationOid);
            }
        }

        /// <summary>
        /// Gets or sets the PropertyTypes.
        /// </summary>
        public ImprovedObservableCollection<PropertyType>? PropertyTypes
        {
            get => this.propertyTypes;
            set => this.SetValue(ref this.propertyTypes, value);
        }

        /// <summary>
        /// Gets or sets the PropertyTypeGridModels.
        /// </summary>
        public ImprovedObservableCollection<PropertyTypeGridModel>? PropertyTypeGridModels
        {
            get => this.propertyTypeGridModels;
            set => this.SetValue(ref this.propertyTypeGridModels, value);
        }

        /// <summary>
        /// Gets or sets the PropertyEnumerations.
        /// </summary>
        public ImprovedObservableCollection<PropertyEnumeration>? PropertyEnumerations
        {
            get => this.propertyEnumerations;
            set => this.SetValue(ref this.propertyEnumerations, value);
        }

        /// <summary>
        /// Gets the AllCustomPropertiesTypes.
        /// </summary>
        public IList<CustomPropertiesType>? AllCustomPropertiesTypes => this.allCustomPropertiesTypes;

        /// <summary>
        /// Gets or sets the EditPropertyEnumerationViewModel.
        /// </summary>
        public EditPropertyEnumerationViewModel? EditPropertyEnumerationViewModel
        {
            get => this.editPropertyEnumerationViewModel;

            set => this.SetValue(ref this.editPropertyEnumerationViewModel, value);
        }
        
        /// <summary>
        /// Gets or sets the EditPropertyTypeViewModel.
        /// </summary>
        public EditPropertyTypeViewModel? EditPropertyTypeViewModel
        {
            get => this.editPropertyTypeViewModel;

            set => this.SetValue(ref this.editPropertyTypeViewModel, value);
        }

        /// <summary>
        /// Gets or sets the EditPropertyTranslationViewModel.
        /// </summary>
        public EditPropertyTranslationViewModel? EditPropertyTranslationViewModel
        {
            get => this.editPropertyTranslationViewModel;

            set => this.SetValue(ref this.editPropertyTranslationViewModel, value);
        }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        public string? SettingsTitle
        {
            get => this.settingsTitle;

            set => this.SetValue(ref this.settingsTitle, value);
        }

        /// <summary>
        /// This token is separate from the base class's RamphastosCancellationToken; the methods
        /// below use one or the other depending on the call.
        /// </summary>
        private CancellationTokenSource CancellationTokenSource => this.selratiaCancellationTokenSource.CancellationTokenSource;

        /// <summary>
        /// The FilterCustomPropertiesByEntityTypeCommand.
        /// </summary>
        /// <param name="customPropertiesTypeName">The customPropertiesTypeName<see cref="string"/>.</param>
        /// <returns>The <see cref="Task"/>.</returns>
        [RamphastosCommand]
        public async Task FilterCustomPropertiesByEntityTypeCommand(string customPropertiesTypeName)
        {
            try
            {
                // The name is stored before the reload, because GetFilteredTypes reads it to
                // decide which types to keep.
                this.CustomPropertiesTypeName = customPropertiesTypeName;
                await this.LoadPropertyTypesAsync().ConfigureAwait(false);
            }
            catch (Exception e)
            {
                this.CreateToastr(LiteralsResx.ERROR, ColibriModule.ColorTools.DisplayName, ToastrTypeEnum.Error, ToastrMessageTypeEnum.ToastError, e);
                this.logger.Error("FilterCustomPropertiesByEntityTypeCommand", e);
            }
        }

        private RamphastosVoidCommand? addNewPropertyTypeCommand;
        /// <summary>
        /// Gets the AddNewPropertyTypeCommand.
        /// </summary>
        public RamphastosVoidCommand AddNewPropertyTypeCommand
        {
            // The command is created lazily on first access and cached in the backing field, so
            // bindings always get the same instance.
            get => this.addNewPropertyTypeCommand ??= this.CreateCommand(ref this.addNewPropertyTypeCommand,
                () =>
                {
                    try
                    {
                        this.CreateAndEditPropertyType();
                    }
                    catch (Exception e)
                    {
                        this.CreateToastr(LiteralsResx.ERROR, ColibriModule.ColorTools.DisplayName, ToastrTypeEnum.Error, ToastrMessageTypeEnum.ToastError, e);
                        this.logger.Error("AddNewPropertyTypeCommand", e);
                    }
                });
        }

        private RamphastosVoidCommand? deletePropertyTypeCommand;
        /// <summary>
        /// Gets the DeletePropertyTypeCommand.
        /// </summary>
        public RamphastosVoidCommand DeletePropertyTypeCommand
        {
            // The async lambda awaits the deletion inside the try, so errors from the repository
            // calls end up in the toast and the log here, not in the message-box callback that
            // starts this command.
            get => this.deletePropertyTypeCommand ??= this.CreateCommand(ref this.deletePropertyTypeCommand,
                async () =>
                {
                    try
                    {
                        await this.DeleteCurrentPropertyTypeAsync().ConfigureAwait(false);
                    }

                    catch (Exception e)
                    {
                        this.CreateToastr(LiteralsResx.ERROR, ColibriModule.ColorTools.DisplayName, ToastrTypeEnum.Error, ToastrMessageTypeEnum.ToastError, e);
                        this.logger.Error("DeletePropertyTypeCommand", e);
                    }
                });
        }

        private RamphastosVoidCommand? addNewPropertyEnumerationCommand;
        /// <summary>
        /// Gets the AddNewPropertyEnumerationCommand.
        /// </summary>
        public RamphastosVoidCommand AddNewPropertyEnumerationCommand
        {
            get => this.addNewPropertyEnumerationCommand ??= this.CreateCommand(ref this.addNewPropertyEnumerationCommand,
                () =>
                {
                    try
                    {
                        this.AddNewPropertyEnumeration();
                    }
                    catch (Exception e)
                    {
                        this.CreateToastr(LiteralsResx.ERROR, ColibriModule.ColorTools.DisplayName, ToastrTypeEnum.Error, ToastrMessageTypeEnum.ToastError, e);
                        this.logger.Error("AddNewPropertyEnumerationCommand", e);
                    }
                });
        }

        private RamphastosVoidCommand? deletePropertyEnumerationCommand;
        /// <summary>
        /// Gets the DeletePropertyEnumerationCommand.
        /// </summary>
        public RamphastosVoidCommand DeletePropertyEnumerationCommand
        {
            get => this.deletePropertyEnumerationCommand ??= this.CreateCommand(ref this.deletePropertyEnumerationCommand,
                async () =>
                {
                    try
                    {
                        await this.DeleteCurrentPropertyEnumerationAsync().ConfigureAwait(false);
                    }
                    catch (Exception e)
                    {
                        this.CreateToastr(LiteralsResx.ERROR, ColibriModule.ColorTools.DisplayName, ToastrTypeEnum.Error, ToastrMessageTypeEnum.ToastError, e);
                        this.logger.Error("DeletePropertyEnumerationCommand", e);
                    }
                });
        }

        /// <summary>
        /// The InitAsync.
        /// </summary>
        /// <returns>The <see cref="Task"/>.</returns>
        public async Task InitAsync()
        {
            // IsDisposed is checked first; the || short-circuit then skips reading the disposed
            // source. A fresh token is needed after Dispose or after a cancellation so that
            // InitAsync can reopen the editor.
            if (this.selratiaCancellationTokenSource.IsDisposed || this.CancellationTokenSource.IsCancellationRequested)
            {
                this.selratiaCancellationTokenSource.RecreateToken();
            }

            // The grids are created before the load so that the collection changes raised by
            // LoadPropertyTypesAsync reach an existing grid through TriggerOptionsChanged. The
            // enumeration grid starts empty because nothing is selected yet.
            this.InitPropertyTypeGrid();
            this.InitPropertyEnumerationGrid();

            await this.LoadPropertyTypesAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// The Dispose.
        /// </summary>
        public void Dispose()
        {
            // Any later InitAsync sees IsDisposed and recreates the token. The grid subscriptions
            // are removed so that the grid view models no longer call back into this instance.
            this.selratiaCancellationTokenSource.Dispose();

            if (this.PropertyTypeGridViewModel != null)
            {
                this.PropertyTypeGridViewModel.SelectionChanged -= this.PropertyTypeGridChanged;
            }

            if (this.PropertyEnumerationGridViewModel != null)
            {
                this.PropertyEnumerationGridViewModel.SelectionChanged -= this.PropertyEnumerationGridChanged;
            }

            // Balances the subscription made in the constructor; PropertyTypes is assumed to be
            // non-null here.
            this.PropertyTypes.CollectionChanged -= this.PropertyTypesCollectionChanged;
        }

        private void PropertyTypesCollectionChanged(object sender, NotifyCollectionChangedEventArgs eventArgs)
        {
            // Every row is rebuilt from scratch on each notification. The entity-type labels are
            // joined with ", ", so a type used for two entity types shows something like "LabelA,
            // LabelB".
            var propertyTypeGridModels = this.PropertyTypes
                .Select(pt => new PropertyTypeGridModel
                (
                    pt.Oid,
                    pt.PropertyTypeId,
                    pt.ParentId,
                    string.Join(", ", pt.CustomPropertiesTypes.Select(i => i.LabelText).ToList()),
                    pt.DefaultLabel,
                    pt.DataType,
                    pt.DataTypeEnhanced,
                    pt.MinValue,
                    pt.MaxValue,
                    pt.RegEx,
                    pt.ParentValueRegEx,
                    pt.SortOrder,
                    pt.Private,
                    pt.Mandatory,
                    pt.DefaultValue
                )).ToList();
            // The collection instance is cleared and refilled, never replaced, because the type
            // grid's options hold a reference to this exact collection from
            // CreatePropertyTypeGridOptions.
            this.PropertyTypeGridModels.Clear();
            this.PropertyTypeGridModels.AddRange(propertyTypeGridModels);
            // Tells the grid that its row source changed; the call is skipped while no grid exists
            // yet, for example during construction.
            this.PropertyTypeGridViewModel?.TriggerOptionsChanged();
        }

        /// <summary>
        /// Loads the property types from the database
        /// </summary>
        private async Task<bool> LoadPropertyTypesAsync()
        {
            // Both selections are remembered before the reset. Clearing CurrentPropertyTypeOid
            // empties PropertyEnumerations through its setter, so the grids are empty while the
            // load runs.
            var lastSelectedPropertyTypeOid = this.CurrentPropertyTypeOid;
            var lastSelectedPropertyEnumerationOid = this.CurrentPropertyEnumerationOid;
            this.CurrentPropertyTypeOid = Guid.Empty;
            this.CurrentPropertyEnumerationOid = Guid.Empty;
            this.LoadingPropertyTypes = true;
            // Hidden until a type is selected again; the CurrentPropertyTypeOid setter turns the
            // grid back on for enum-kind types.
            this.ShowPropertyEnumerations = false;

            var propertyTypes = await this.propertyTypeRepository
                .GetAllAsync(RamphastosCancellationToken)
                .ConfigureAwait(false);

            // Sorted by TableName first. GetFilteredTypes re-sorts by SortOrder only when a filter
            // applies, and because OrderBy is stable, types with equal SortOrder keep their
            // TableName order.
            var filteredTypes = this.GetFilteredTypes(propertyTypes.OrderBy(t => t.TableName).ToList());
            
            this.PropertyTypes.Clear();
            // Each of these two calls raises CollectionChanged, so the grid rows are rebuilt from
            // the filtered list.
            this.PropertyTypes.AddRange(filteredTypes);

            // Select all grid elements below if they still exist
            if (this.PropertyTypes.FirstOrDefault(pt => pt.Oid == lastSelectedPropertyTypeOid) != null)
            {
                // Restoring the type first matters, because the setter refills
                // PropertyEnumerations; only then can the enumeration check below find the
                // previously selected value.
                this.CurrentPropertyTypeOid = lastSelectedPropertyTypeOid;
            }

            // If the type was deleted or filtered out, PropertyEnumerations is empty at this point
            // and the enumeration selection stays Guid.Empty.
            if (this.PropertyEnumerations.FirstOrDefault(pe => pe.Oid == lastSelectedPropertyEnumerationOid) != null)
            {
                this.CurrentPropertyEnumerationOid = lastSelectedPropertyEnumerationOid;
            }

            // The method returns true whenever it finishes; callers that test the result only see
            // false if their own code returns it.
            this.LoadingPropertyTypes = false;
            return true;
        }

        private IList<PropertyType> GetFilteredTypes(IList<PropertyType> types)
        {
            // If the current name does not resolve to a CustomPropertiesType, the list is returned
            // unchanged in its TableName order.
            if (!CustomPropertiesType.TryGetFromStringName(this.CustomPropertiesTypeName, out var propertyType))
            {
                return types;
            }

            
            var res = new List<PropertyType>();
            
            // Keeps only the types whose CustomPropertiesTypes contains the chosen entity type, in
            // SortOrder order. For example, with types of SortOrder 5 and 2 that both match, the
            // result is ordered 2, then 5.
            foreach (var currentPropType in types.OrderBy(t => t.SortOrder))
            {
                if (currentPropType.CustomPropertiesTypes.Contains(propertyType))
                {
                    res.Add(currentPropType);
                }
            }

            return res;
        }

        private async Task<PropertyType?> LoadSelectedPropertyTypeAsync()
        {
            // Fetches the selected type by Oid through the repository, not from PropertyTypes, so
            // the editors work on what the repository returns.
            return await this.propertyTypeRepository
                .GetSingleAsync(this.CurrentPropertyTypeOid, this.CancellationTokenSource.Token)
                .ConfigureAwait(false);
        }

        private void CreateAndEditPropertyType()
        {
            // isAlreadyOnDatabase is false so the editor treats the type as new.
            var prop = this.CreatePropertyType();
            this.EditPropertyType(prop, false);
        }

        public async Task<bool> EditCurrentPropertyTypeAsync()
        {
            // Always returns true; failures surface as exceptions to the caller.
            var prop = await this.LoadSelectedPropertyTypeAsync().ConfigureAwait(false);
            this.EditPropertyType(prop, true);
            return true;
        }

        /// <summary>
        /// Builds a new type from a copy of the selected type's fields and opens it in the editor.
        /// The translations of the original are copied with new ids and saved with the new type,
        /// under the PropertyTypeId it is saved with.
        /// </summary>
        public async Task<bool> CloneCurrentPropertyTypeAsync()
        {
            // The original is loaded from the repository, not from the list, so the fields copied
            // below reflect the stored values.
            var originalType = await this.LoadSelectedPropertyTypeAsync().ConfigureAwait(false);
            
            // Only the fields assigned below are taken from the original; everything else keeps
            // the values CreatePropertyType and the factory gave the new type, including a fresh
            // Oid.
            var newPropertyType = CreatePropertyType();
            newPropertyType.ParentId = originalType.ParentId;
            newPropertyType.MinValue = originalType.MinValue;
            newPropertyType.MaxValue = originalType.MaxValue;
            newPropertyType.DefaultValue = originalType.DefaultValue;
            newPropertyType.DefaultLabel = originalType.DefaultLabel;
            newPropertyType.DataType = originalType.DataType;
            newPropertyType.SortOrder = originalType.SortOrder;
            newPropertyType.SortOrder = originalType.SortOrder;
            newPropertyType.Private = originalType.Private;
            newPropertyType.Mandatory = originalType.Mandatory;
            newPropertyType.TableName = originalType.TableName;

            // make sure we use a valid translation
            await this.EditPropertyTranslationViewModel.SetPropertyTypeAsync(originalType);

            // Opened as new (false), so saving adds the clone instead of updating the original.
            EditPropertyType(newPropertyType, false);
       
            // The editor's lists now hold the original type's translations, because
            // SetPropertyTypeAsync was called with the original above; they are copied into
            // separate lists before being cloned.
            var originalEnqTranslations = new List<PropertyEnumerationTranslation>(this.EditPropertyTranslationViewModel.EnumerationTranslations);

            var newPropertyEnumerationTranslations = new List<PropertyEnumerationTranslation>();
            // Each enumeration translation gets a new Oid but keeps its LanguageCode, text and
            // PropertyEnumerationOid.
            foreach (var originalEnqTranslation in originalEnqTranslations)
            {
                var translation = new PropertyEnumerationTranslation();
                translation.Oid = Guid.NewGuid();
                translation.LanguageCode = originalEnqTranslation.LanguageCode;
                translation.TranslationText = originalEnqTranslation.TranslationText;
                translation.PropertyEnumerationOid = originalEnqTranslation.PropertyEnumerationOid;
                newPropertyEnumerationTranslations.Add(translation);
            }

            // Property translations are copied the same way; they are not saved here but parked in
            // clonedTranslations for SaveEditedPropertyTypeAsync.
            var originalTranslations = new List<Translation>(EditPropertyTranslationViewModel.Translations);

            var translations = new List<Translation>();

            foreach (var originalTranslation in originalTranslations)
            {
                var translation = new Translation();
                translation.Oid = Guid.NewGuid();
                translation.LanguageCode = originalTranslation.LanguageCode;
                // The key is taken from the new type when it is saved, so these translations
                // belong to the clone and not to the original.
                translation.TranslationKey = newPropertyType.PropertyTypeId;
                translation.TranslationText = originalTranslation.TranslationText;
                translations.Add(translation);
            }

            // Picked up on OK by SaveEditedPropertyTypeAsync; CancelEditedPropertyType clears it.
            this.clonedTranslations = translations;
            // These copies are written right away, independently of whether the clone dialog is
            // later confirmed or cancelled.
            await this.propertyEnumerationTranslationRepository.SaveAsync(newPropertyEnumerationTranslations, this.CancellationTokenSource.Token).ConfigureAwait(false);

            return true;
        }

        private void EditPropertyType(PropertyType propertyType, bool isAlreadyOnDatabase)
        {
            // The editor receives the full current list of types, refreshed on each open.
            this.EditPropertyTypeViewModel.AllPropertyTypes.Clear();
            this.EditPropertyTypeViewModel.AllPropertyTypes.AddRange(this.PropertyTypes);
            this.EditPropertyTypeViewModel.PropertyType = propertyType;
            this.EditPropertyTypeViewModel.FileContainerSettings.Clear();
            // File container settings are reloaded synchronously on every open.
            this.EditPropertyTypeViewModel.FileContainerSettings.AddRange(this.fileContainerService.LoadFileContainerSettings(RamphastosCancellationToken));
            // true for existing types (edit) and false for new ones and clones.
            this.EditPropertyTypeViewModel.IsExistingPropertyType = isAlreadyOnDatabase;

            // Makes sure AllUserGroups is set on the editor before its user groups are loaded for
            // this type.
            this.SetAllUserGroupsInEditors();

            // For a new or cloned type the Oid is fresh, so any lookup by it finds no stored
            // associations.
            this.EditPropertyTypeViewModel.LoadPropertyTypeUserGroups(propertyType.Oid);

            // The OK button runs SaveEditedPropertyTypeAsync and Cancel runs
            // CancelEditedPropertyType; the cancel lambda always reports true.
            PushModalDialog(
                LiteralsResx.PropertyType,
                this.EditPropertyTypeViewModel,
                LiteralsResx.OK,
                LiteralsResx.CANCEL,
                this.SaveEditedPropertyTypeAsync,
                async () =>
                {
                    CancelEditedPropertyType();
                    
                    return true;
                },
                ModalDialogSize.Large);
        }


        private void SetAllUserGroupsInEditors()
        {
            // The list is loaded only once per view model instance; later calls leave both editors
            // pointing at the first list loaded.
            if (this.allSelratiaUserGroups == null)
            {
                // A synchronous repository call that runs on whichever thread first needs the
                // groups.
                this.allSelratiaUserGroups = this.selratiaUserGroupRepository.GetAll(RamphastosCancellationToken).ToList();
                this.EditPropertyEnumerationViewModel.AllUserGroups = this.allSelratiaUserGroups;
                this.EditPropertyTypeViewModel.AllUserGroups = this.allSelratiaUserGroups;
            }
        }

        public async Task<bool> EditCurrentPropertyTranslationAsync()
        {
            // The translation editor is given the stored type, not the list instance.
            var prop = await this.LoadSelectedPropertyTypeAsync().ConfigureAwait(false);
            await this.EditPropertyTranslation(prop);
            return true;
        }

        private async Task EditPropertyTranslation(PropertyType propertyType)
        {
            // Loads the type's translations into the editor before the dialog shows them.
            await this.EditPropertyTranslationViewModel.SetPropertyTypeAsync(propertyType);

            // OK runs SaveEditedPropertyTranslationAsync and Cancel clears the translation editor.
            PushModalDialog(
                LiteralsResx.PropertyTranslation,
                this.EditPropertyTranslationViewModel,
                LiteralsResx.OK,
                LiteralsResx.CANCEL,
                this.SaveEditedPropertyTranslationAsync,
                async () =>
                {
                    CancelEditedPropertyTranslation();
                    return true;
                },
                ModalDialogSize.Large);
        }

        public void ConfirmDeleteOfCurrentPropertyType()
        {
            // Only checks the selection; the deletion itself runs later, after confirmation,
            // through DeletePropertyTypeCommand.
            var propType = this.SelectedPropertyType;

            if (propType == null)
            {
                this.logger.WarnFormat("No PropertyType selected.");
                return;
            }

            // The stronger warning is used when the type has at least one enumeration value,
            // because those values are removed along with it.
            var message = propType.PropertyEnumeration.Count > 0 ? LiteralsResx.DoYouReallyWantDeletePropertyTypeAndPropertyEnums : LiteralsResx.DoYouReallyWantDeletePropertyType;

            this.RamphastosMessageBox.Show(
                message,
                string.Empty,
                MessageBoxButtons.YesNo,
                this.PropertyTypeDeleteQuestionCallback);
        }

        private void PropertyTypeDeleteQuestionCallback(MessageBoxButton button)
        {
            // Anything other than Yes, including closing the box, leaves the data untouched.
            if (button != MessageBoxButton.Yes)
            {
                return;
            }

            // Started on the thread pool and not awaited, so the callback returns at once; errors
            // are caught inside the command's lambda.
            Task.Run(this.DeletePropertyTypeCommand.Execute);
        }

        private async Task DeleteCurrentPropertyTypeAsync()
        {
            // The selection is read again here, so a change of selection between the question and
            // the answer changes which type is deleted.
            var prop = this.SelectedPropertyType;
            if (prop == null)
            {
                this.logger.WarnFormat("No PropertyType selected.");
                return;
            }

            // The enumeration Oids are captured before the type is deleted, because they are
            // needed afterwards to find the user-group associations.
            var hasEnumerations = false;
            IList<Guid> propertyEnumerationOids = new List<Guid>();
            // Enumerations are fully on database. They must be loaded before removing parent property type
            if (prop.DataType == PropertyDataType.ENUM)
            {
                // Only types whose DataType is ENUM have their enumerations collected; for other
                // data types no enumeration associations are looked up.
                if (prop.PropertyEnumeration?.Count > 0)
                {
                    foreach (var pro in prop.PropertyEnumeration)
                    {
                        propertyEnumerationOids.Add(pro.Oid);
                    }

                    hasEnumerations = true;
                }
            }

            // The whole type is deleted through the type repository.
            var result = await this.propertyTypeRepository.DeleteAsync(prop, RamphastosCancellationToken).ConfigureAwait(false);
            // A false result is only logged; the association cleanup and the reload below still
            // run.
            if (!result)
            {
                this.logger.WarnFormat("Could not delete PropertyType.");
            }

            // There could be user group associations that need to be deleted
            if (hasEnumerations)
            {
                // One filter holding every collected enumeration Oid, so the associations are
                // fetched in a single query.
                var propertyEnumerationUserGroupFilterSet = new PropertyEnumerationUserGroupFilterSet();
                foreach (var propertyEnumerationOid in propertyEnumerationOids)
                {
                    propertyEnumerationUserGroupFilterSet.AddPropertyEnumerationOids(propertyEnumerationOid);
                }
                // The matching associations are then removed through
                // DeleteExistingPropertyEnumerationUserGroupsAsync, which skips an empty result.
                var associationsToBeDeleted = await this.propertyEnumerationUserGroupRepository.GetByFilterAsync(propertyEnumerationUserGroupFilterSet, RamphastosCancellationToken).ConfigureAwait(false);
                await this.DeleteExistingPropertyEnumerationUserGroupsAsync(associationsToBeDeleted.ToList()).ConfigureAwait(false);
            }

            // The reload clears the selection, and the deleted type cannot be restored as the
            // selection.
            if (!await this.LoadPropertyTypesAsync().ConfigureAwait(false))
            {
                this.logger.Debug("Could not load property types.");
            }
        }

        private PropertyType CreatePropertyType()
        {
            // SAMPLE is the fallback when the current filter name does not resolve to a
            // CustomPropertiesType.
            if (!CustomPropertiesType.TryGetFromStringName(this.CustomPropertiesTypeName, out var customType))
            {
                customType = CustomPropertiesType.SAMPLE;
            }

            // Creates a Text-typed type with empty strings, sort order 0, both flags false and the
            // match-all pattern ".*"; the entity type is the current filter or SAMPLE.
            return this.propertyTypeFactory.Create(
                string.Empty,
                customType,
                PropertyDataType.Text,
                string.Empty,
                string.Empty,
                ".*",
                string.Empty,
                0,
                false,
                false,
                null,
                string.Empty,
                string.Empty);
        }

        /// <summary>
        /// The SaveEditedPropertyTypeAsync.
        /// </summary>
        /// <returns>The <see cref="bool"/>.</returns>
        public async Task<bool> SaveEditedPropertyTypeAsync()
        {
            try
            {
                // The same object the dialog edited; it was set by EditPropertyType.
                var editedPropertyType = this.EditPropertyTypeViewModel.PropertyType;
                
                // do not save invalid property
                var (isValid, error) = this.customPropertyBizService.IsValid(editedPropertyType);

                // An invalid type is neither saved nor reloaded; the error text is logged and
                // shown, and the method returns false.
                if (!isValid)
                {
                    this.logger.Debug(error);
                    RamphastosMessageBox.Show(error, "", MessageBoxButtons.Ok, null);
                    return false;
                }

                // The type is saved before the cloned translations, because their key is read from
                // the saved type's PropertyTypeId.
                var res = await this.propertyTypeRepository.SaveAsync(editedPropertyType, this.CancellationTokenSource.Token).ConfigureAwait(false);
                this.logger.DebugFormat("Saving of edited property type affected {0} row(s).", res);
                // Only set after a clone. Each copy's TranslationKey is overwritten with the
                // PropertyTypeId the user gave the clone, and the list is then cleared so that a
                // later plain edit does not save it again.
                if (this.clonedTranslations != null)
                {
                    this.clonedTranslations.ForEach(t => t.TranslationKey = editedPropertyType.PropertyTypeId);
                    await this.translationRepository.SaveAsync(this.clonedTranslations, this.CancellationTokenSource.Token).ConfigureAwait(false);
                    this.clonedTranslations = null;
                }

                // The reload resets the selection, so the edited type is selected explicitly right
                // after it.
                var success = await this.LoadPropertyTypesAsync().ConfigureAwait(false);

                // Re-selects the saved type, including a newly added one, and refills its
                // enumeration list through the setter.
                this.CurrentPropertyTypeOid = editedPropertyType.Oid;

                // There could be user group associations that need to be deleted
                var propertyTypeUserGroupFilterSet = new PropertyTypeUserGroupFilterSet();
                // The filter uses the just-selected Oid, which equals the edited type's Oid.
                propertyTypeUserGroupFilterSet.AddPropertyOids(this.CurrentPropertyTypeOid);
                var associationsToBeDeleted = await this.propertyTypeUserGroupRepository.GetByFilterAsync(propertyTypeUserGroupFilterSet, RamphastosCancellationToken).ConfigureAwait(false);
                // User groups are replaced, not merged: all stored associations of the type are
                // deleted first, then the groups currently selected in the editor are inserted.
                await this.DeleteExistingPropertyTypeUserGroupsAsync(associationsToBeDeleted.ToList()).ConfigureAwait(false);

                // Save selected user groups
                await this.SaveCurrentPropertyTypeUserGroupsAsync().ConfigureAwait(false);

                // The editor is cleared only after SaveCurrentPropertyTypeUserGroupsAsync, because
                // that method reads the type's Oid from it.
                this.EditPropertyTypeViewModel.PropertyType = null;

                // Reports the reload result. Validation failures and exceptions return false.
                return success;
            }
            catch (Exception e)
            {
                this.CreateToastr(LiteralsResx.ERROR, ColibriModule.ColorTools.DisplayName, ToastrTypeEnum.Error, ToastrMessageTypeEnum.ToastError, e);
                this.logger.Error("Could not save edited property type.", e);
            }

            return false;
        }

        /// <summary>
        /// The CancelEditedPropertyType.
        /// </summary>
        public void CancelEditedPropertyType()
        {
            // Also drops any clone translations that were waiting, so they are never saved for a
            // cancelled clone.
            this.EditPropertyTypeViewModel.PropertyType = null;
            this.clonedTranslations = null;
        }

        /// <summary>
        /// The SaveEditedPropertyTranslationAsync.
        /// </summary>
        /// <returns>The <see cref="bool"/>.</returns>
        public async Task<bool> SaveEditedPropertyTranslationAsync()
        {
            try
            {
                // Must run first so that EnumerationTranslations holds the latest edits before the
                // lists are read.
                this.EditPropertyTranslationViewModel.CollectCurrentEnumerationTranslations();

                var translations = this.EditPropertyTranslationViewModel.Translations;
                var enumerationTranslations = this.EditPropertyTranslationViewModel.EnumerationTranslations;
                var translationsToDelete = this.EditPropertyTranslationViewModel.TranslationsToDelete;
                var enumerationTranslationsToDelete = EditPropertyTranslationViewModel.EnumerationTranslationsToDelete;

                // Translations still in the Added state are skipped, because they were never
                // stored and there is nothing to delete.
                if (translationsToDelete != null)
                {
                    // The same Added filter is applied to enumeration translations below.
                    await this.translationRepository.DeleteAsync(translationsToDelete.Where(i => i.TrackingState != TrackingState.Added).ToList(), this.CancellationTokenSource.Token).ConfigureAwait(false);
                }

                if (enumerationTranslationsToDelete != null)
                {
                    await this.propertyEnumerationTranslationRepository.DeleteAsync(enumerationTranslationsToDelete.Where(i => i.TrackingState != TrackingState.Added).ToList(), RamphastosCancellationToken).ConfigureAwait(false);
                }

                // Row counts from both saves are added together for the log line only.
                var res = await this.translationRepository.SaveAsync(translations, this.CancellationTokenSource.Token).ConfigureAwait(false);
                res += await this.propertyEnumerationTranslationRepository.SaveAsync(enumerationTranslations, this.CancellationTokenSource.Token).ConfigureAwait(false);

                this.logger.DebugFormat("Saving of edited property type affected {0} row(s).", res);
                // The reload restores the previous selection if it still exists.
                var success = await this.LoadPropertyTypesAsync().ConfigureAwait(false);

                // The editor is cleared on success; on an exception it keeps its state.
                this.CancelEditedPropertyTranslation();
                return success;
            }
            catch (Exception e)
            {
                this.CreateToastr(LiteralsResx.ERROR, ColibriModule.ColorTools.DisplayName, ToastrTypeEnum.Error, ToastrMessageTypeEnum.ToastError, e);
                this.logger.Error("Could not save edited property type.", e);
            }

            return false;
        }

        /// <summary>
        /// The CancelEditedPropertyTranslation.
        /// </summary>
        public void CancelEditedPropertyTranslation()
        {
            this.EditPropertyTranslationViewModel.Clear();
        }

        private void AddNewPropertyEnumeration()
        {
            // A new value can only be added under a selected type, because the factory needs that
            // type's PropertyTypeId.
            var prop = this.SelectedPropertyType;

            if (prop == null)
            {
                this.logger.WarnFormat("Cannot add PropertyEnumeration, no PropertyType selected.");
                return;
            }

            // Starts with empty value, label and pattern, and sort order 0.
            var propEnum = this.propertyEnumerationFactory.Create(prop.PropertyTypeId, string.Empty, string.Empty, 0, string.Empty);

            // isNew = true keeps the value field editable; for existing values SetEditEnum makes
            // it read-only.
            this.SetEditEnum(propEnum, true);
        }

        /// <summary>
        /// The EditPropertyEnumeration.
        /// </summary>
        public void EditPropertyEnumeration()
        {
            var propEnum = this.SelectedPropertyEnumeration;

            if (propEnum == null)
            {
                this.logger.WarnFormat("No PropertyEnumeration selected for edit.");
                return;
            }

            this.SetEditEnum(propEnum, false);
        }

        private void SetEditEnum(PropertyEnumeration propertyEnumeration, bool isNew)
        {
            // Cleared on every open, so a type without a parent shows no parent values.
            this.EditPropertyEnumerationViewModel.AllParentValues.Clear();

            // Relies on a selected type; both callers only reach this point after they have
            // checked one.
            var parentId = this.SelectedPropertyType.ParentId;

            // Only set parentvalues if this is a child property type
            if (!string.IsNullOrEmpty(parentId))
            {
                // ParentId is compared with the parent's Oid in Guid.ToString() form, which is
                // lowercase and hyphenated, and the comparison is case-sensitive.
                var parent = this.PropertyTypes.FirstOrDefault(pt => pt.Oid.ToString().Equals(parentId));
                if (parent != null)
                {
                    this.EditPropertyEnumerationViewModel.AllParentValues.AddRange(parent.PropertyEnumeration);
                }
                else
                {
                    this.CreateToastr(LiteralsResx.NoParentFoundForId + " " + parentId, LiteralsResx.ParentNotFound, ToastrTypeEnum.Error, ToastrMessageTypeEnum.ToastWarning, null);
                }

                // Computed from the enumeration and the parent found above; when no parent was
                // found, parent is null here.
                this.EditPropertyEnumerationViewModel.AllowedParentValues.Clear();
                this.EditPropertyEnumerationViewModel.AllowedParentValues.AddRange(this.customPropertyBizService.GetValidParentEnumsFromRegEx(propertyEnumeration, parent));
            }
            
            this.SetAllUserGroupsInEditors();

            this.EditPropertyEnumerationViewModel.PropertyEnumeration = propertyEnumeration;
            // Existing values keep their PropertyValue fixed; only new ones may set it.
            this.EditPropertyEnumerationViewModel.IsPropertyValueReadonly = !isNew;

            // OK runs SaveEditedPropertyEnumerationAsync and Cancel runs
            // CancelEditedPropertyEnumerationAsync, whose reload result becomes the cancel
            // callback's result.
            PushModalDialog(
                LiteralsResx.PropertyEnumeration, 
                this.EditPropertyEnumerationViewModel,
                LiteralsResx.OK, 
                LiteralsResx.CANCEL,
                this.SaveEditedPropertyEnumerationAsync, 
                async () =>
                {
                    return await this.CancelEditedPropertyEnumerationAsync();
                },
                ModalDialogSize.Large);
        }

        public void ConfirmDeleteOfCurrentPropertyEnumeration()
        {
            // Like the type version, this only checks the selection;
            // DeletePropertyEnumerationCommand does the work after a Yes.
            if (this.SelectedPropertyEnumeration == null)
            {
                this.logger.WarnFormat("No PropertyEnumeration selected.");
                return;
            }

            var message = LiteralsResx.DoYouReallyWantDeletePropertyEnum;
            this.RamphastosMessageBox.Show(
                message,
                string.Empty,
                MessageBoxButtons.YesNo,
                this.PropertyEnumerationDeleteQuestionCallback);
        }

        private void PropertyEnumerationDeleteQuestionCallback(MessageBoxButton button)
        {
            if (button != MessageBoxButton.Yes)
            {
                return;
            }

            // Runs on the thread pool without being awaited; the command lambda catches and
            // reports any failure.
            Task.Run(this.DeletePropertyEnumerationCommand.Execute);
        }

        private async Task DeleteCurrentPropertyEnumerationAsync()
        {
            var prop = this.SelectedPropertyType;
            if (prop == null)
            {
                this.logger.WarnFormat("No PropertyType selected, cannot delete PropertyEnumeration.");
                return;
            }

            // Both the type and the enumeration must still be selected when the confirmed deletion
            // runs.
            var propEnum = this.SelectedPropertyEnumeration;
            if (propEnum == null)
            {
                this.logger.WarnFormat("No PropertyEnumeration selected, cannot delete it.");
                return;
            }

            // Removal goes through the aggregate: the value is marked Deleted and then the owning
            // type is saved, instead of being deleted on its own.
            propEnum.SetTrackingStateToDeleted();

            // The affected row count is only logged; it is not checked.
            var result = await this.propertyTypeRepository.SaveAsync(prop, RamphastosCancellationToken).ConfigureAwait(false);
            this.logger.DebugFormat("Delete of PropertyEnumeration ({0}) affected {1} row(s).", propEnum.Oid, result);

            // Now remove any user group associations
            await DeleteExistingPropertyEnumerationUserGroupsAsync(this.EditPropertyEnumerationViewModel.PropertyEnumerationUserGroups).ConfigureAwait(false);

            // The reload clears the selection and rebuilds the grids without the deleted value.
            if (!await this.LoadPropertyTypesAsync().ConfigureAwait(false))
            {
                this.logger.Debug("Could not reload property types.");
            }
        }

        /// <summary>
        /// The SaveEditedPropertyEnumeration.
        /// </summary>
        /// <returns>The <see cref="bool"/>.</returns>
        public async Task<bool> SaveEditedPropertyEnumerationAsync()
        {
            try
            {
                // The owning type must be selected, because new values are attached to it and the
                // whole type is what gets saved.
                var prop = this.SelectedPropertyType;

                if (prop == null)
                {
                    this.logger.Error("No PropertyType selected!");
                    return false;
                }

                var propertyEnumeration = this.EditPropertyEnumerationViewModel.PropertyEnumeration;

                // do not save invalid property
                var (isValid, error) = this.customPropertyBizService.IsValid(propertyEnumeration);

                if (!isValid)
                {
                    this.logger.Debug(error);
                    RamphastosMessageBox.Show(error, "", MessageBoxButtons.Ok, null);
                    return false;
                }

                // there was an edit, but nothing changed
                if (propertyEnumeration.TrackingState == TrackingState.Unchanged)
                {
                    // Unchanged means the value's own fields were not modified, but its user
                    // groups may still have been, so they are replaced before returning true.
                    this.logger.DebugFormat("Nothing to be saved.");

                    // user group associations should be deleted even in this case
                    await DeleteExistingPropertyEnumerationUserGroupsAsync(this.EditPropertyEnumerationViewModel.PropertyEnumerationUserGroups).ConfigureAwait(false);

                    // Now save the selected ones in db
                    await SaveCurrentPropertyEnumerationUserGroupsAsync().ConfigureAwait(false);

                    // Rebuilt so that the grid's user-group column reflects the replaced
                    // associations.
                    InitPropertyEnumerationGrid();
                    return true;
                }

                // Only new values need attaching; modified ones are already in the type's
                // PropertyEnumeration collection.
                if (propertyEnumeration.TrackingState == TrackingState.Added)
                {
                    this.logger.DebugFormat("It is a new PropertyEnumeration. Add it.");
                    // The value becomes part of the type so that the type save below writes it.
                    prop.AddPropertyEnumeration(propertyEnumeration);
                }

                // The enumeration is saved through its owning type.
                var result = await this.propertyTypeRepository.SaveAsync(this.SelectedPropertyType, RamphastosCancellationToken).ConfigureAwait(false);
                this.logger.DebugFormat("Edit of PropertyEnumeration ({0}) affected {1} row(s).", propertyEnumeration.Oid, result);

                // Associations held by the editor are deleted and the selected groups inserted,
                // which is the same replace strategy as for types.
                await DeleteExistingPropertyEnumerationUserGroupsAsync(this.EditPropertyEnumerationViewModel.PropertyEnumerationUserGroups).ConfigureAwait(false);

                // Now save the selected ones in db
                await SaveCurrentPropertyEnumerationUserGroupsAsync().ConfigureAwait(false);

                // The editor's PropertyEnumeration is cleared only after
                // SaveCurrentPropertyEnumerationUserGroupsAsync has read its Oid.
                var success = await this.LoadPropertyTypesAsync().ConfigureAwait(false);

                this.EditPropertyEnumerationViewModel.PropertyEnumeration = null;

                InitPropertyEnumerationGrid();
                // Both parts must hold: a save that affects 0 rows returns false even when the
                // reload succeeds.
                return (result != 0) && success;
            }
            catch (Exception e)
            {
                this.CreateToastr(LiteralsResx.ERROR, ColibriModule.ColorTools.DisplayName, ToastrTypeEnum.Error, ToastrMessageTypeEnum.ToastError, e);
                this.logger.Error("Could not save edited PropertyEnumeration.", e);
            }

            return false;
        }

        /// <summary>
        /// The CancelEditedPropertyEnumeration.
        /// </summary>
        public async Task<bool> CancelEditedPropertyEnumerationAsync()
        {
            // The reload rebuilds the lists from the repository instead of keeping the instances
            // the editor worked on.
            this.EditPropertyEnumerationViewModel.PropertyEnumeration = null;
            return await this.LoadPropertyTypesAsync().ConfigureAwait(false);
        }

        private void PropertyTypeGridChanged(object sender, SelectionChangedEventArgs args)
        {
            try
            {
                // An empty selection is ignored, so the current type stays selected; with
                // noUnselect set in the grid options a row cannot normally be deselected anyway.
                if (this.PropertyTypeGridViewModel.FirstSelectedElementOid == Guid.Empty)
                {
                    return;
                }

                // Goes through the setter, which refills the enumeration list and rebuilds its
                // grid.
                this.CurrentPropertyTypeOid = this.PropertyTypeGridViewModel.FirstSelectedElementOid;
            }
            catch (Exception e)
            {
                this.CreateToastr(LiteralsResx.ERROR, ColibriModule.ColorTools.DisplayName, ToastrTypeEnum.Error, ToastrMessageTypeEnum.ToastError, e);
                this.logger.Error("PropertyTypeGridChanged", e);
            }
        }

        private void PropertyEnumerationGridChanged(object sender, SelectionChangedEventArgs args)
        {
            try
            {
                // Same rule as for the type grid: an empty selection keeps the current
                // enumeration.
                if (this.PropertyEnumerationGridViewModel.FirstSelectedElementOid == Guid.Empty)
                {
                    return;
                }

                this.CurrentPropertyEnumerationOid = this.PropertyEnumerationGridViewModel.FirstSelectedElementOid;
            }
            catch (Exception e)
            {
                this.CreateToastr(LiteralsResx.ERROR, ColibriModule.ColorTools.DisplayName, ToastrTypeEnum.Error, ToastrMessageTypeEnum.ToastError, e);
                this.logger.Error("PropertyEnumerationGridChanged", e);
            }
        }

        private void InitPropertyTypeGrid()
        {
            // The handler is detached from the old grid before it is replaced, so only the newest
            // grid drives the selection.
            if (this.PropertyTypeGridViewModel != null)
            {
                this.PropertyTypeGridViewModel.SelectionChanged -= this.PropertyTypeGridChanged;
            }

            // The new grid's options wrap the shared PropertyTypeGridModels collection, so later
            // reloads update it in place.
            this.PropertyTypeGridViewModel = new GenericGridViewModel<PropertyTypeGridModel>(this.CreatePropertyTypeGridOptions());
            this.PropertyTypeGridViewModel.SelectionChanged += this.PropertyTypeGridChanged;
        }

        private GridOptions<PropertyTypeGridModel> CreatePropertyTypeGridOptions()
        {
            // Single-row selection with filtering; the row template makes rows respond to double
            // clicks.
            var gridOptions = new GridOptions<PropertyTypeGridModel>(this.propertyTypeColumns, this.PropertyTypeGridModels)
            {
                enableGridMenu = false,
                enableExpandable = false,
                flatEntityAccess = false,
                fastWatch = true,
                excessRows = 30,
                enableColumnResizing = true,
                enableRowHeaderSelection = false,
                enableRowSelection = true,
                noUnselect = true,
                multiSelect = false,
                enableFiltering = true,
                enableVerticalScrollbar = AbstractGridOptionsBase.ScrollConstants.Always,
                enableHorizontalScrollbar = AbstractGridOptionsBase.ScrollConstants.Never,
                rowTemplate = "ramphastos/File/Selratia.Ui/Selratia.Ui/Grid/template/doubleClickRowTemplate.html"
            };

            return gridOptions;
        }

        private ColumnDefiniton[] CreatePropertyTypeColumns()
        {
            // Each name must match a member path of PropertyTypeGridModel; with flatEntityAccess
            // off, "DataTypeEnhanced.DisplayName" reads a nested value.
            var columns = new ColumnDefiniton[]
            {
                new()
                {
                    name = "PropertyTypeId", displayName = LiteralsResx.PropertyTypeId
                },
                new()
                {
                    name = "ParentId", displayName = LiteralsResx.ParentId
                },
                new()
                {
                    name = "EntityName", displayName = LiteralsResx.EntityType
                },
                new()
                {
                    name = "DefaultLabel", displayName = LiteralsResx.DefaultLabel
                },
                new()
                {
                    name = "DataTypeEnhanced.DisplayName", displayName = LiteralsResx.DataType
                },
                new()
                {
                    name = "MinValue", displayName = LiteralsResx.MinValue
                },
                new()
                {
                    name = "MaxValue", displayName = LiteralsResx.MaxValue
                },
                new()
                {
                    name = "RegEx", displayName = LiteralsResx.RegEx
                },
                new()
                {
                    name = "ParentValueRegEx", displayName = LiteralsResx.ParentRegEx
                },
                new()
                {
                    name = "SortOrder", displayName = LiteralsResx.SortOrder, DataType = UiGridDataType.Number
                },
                new()
                {
                    name = "Private", displayName = LiteralsResx.Private, DataType = UiGridDataType.Boolean
                },
                new()
                {
                    name = "Mandatory", displayName = LiteralsResx.Mandatory, DataType = UiGridDataType.Boolean
                },
                new()
                {
                    name = "DefaultValue", displayName = LiteralsResx.DefaultValue
                }
            };

            return columns;
        }

        private void InitPropertyEnumerationGrid()
        {
            // As with the type grid, the old subscription is removed first, because this method
            // runs on every selection of an enum-kind type and after each enumeration save.
            if (this.PropertyEnumerationGridViewModel != null)
            {
                this.PropertyEnumerationGridViewModel.SelectionChanged -= this.PropertyEnumerationGridChanged;
            }

            // A fresh grid is needed each time, because its options hold a model collection built
            // only once, in CreatePropertyEnumerationGridOptions.
            this.PropertyEnumerationGridViewModel = new GenericGridViewModel<PropertyEnumerationGridModel>(this.CreatePropertyEnumerationGridOptions());
            this.PropertyEnumerationGridViewModel.SelectionChanged += this.PropertyEnumerationGridChanged;
        }

        private GridOptions<PropertyEnumerationGridModel> CreatePropertyEnumerationGridOptions()
        {
            // One filter containing every listed enumeration Oid fetches all their associations in
            // a single synchronous query.
            var propertyEnumerationUserGroupFilterSet = new PropertyEnumerationUserGroupFilterSet();
            foreach (var propertyEnumeration in this.PropertyEnumerations)
            {
                propertyEnumerationUserGroupFilterSet.AddPropertyEnumerationOids(propertyEnumeration.Oid);
            }
            var propertyEnumerationUserGroups = this.propertyEnumerationUserGroupRepository.GetByFilter(propertyEnumerationUserGroupFilterSet, RamphastosCancellationToken);

            // Called before the loop below, because the loop reads allSelratiaUserGroups and that
            // cache may not have been loaded yet.
            this.SetAllUserGroupsInEditors();

            // A new collection per grid, unlike the type grid's shared one; later changes to
            // PropertyEnumerations do not reach this grid until it is rebuilt.
            var propertyEnumerationModels = new ImprovedObservableCollection<PropertyEnumerationGridModel>();

            foreach (var propertyEnumeration in this.PropertyEnumerations)
            {
                var userGroupsString = "";

                foreach (var propertyEnumerationUserGroup in propertyEnumerationUserGroups)
                {
                    if (propertyEnumerationUserGroup.PropertyEnumerationOid == propertyEnumeration.Oid)
                    {
                        // Appends "Name, " for every group matching an association of this value.
                        // With groups Red and Blue the text becomes "Red, Blue, ", which the Trim
                        // and TrimEnd(',') below turn into "Red, Blue".
                        userGroupsString = this.allSelratiaUserGroups.Where(selratiaUserGroup => selratiaUserGroup.Oid == propertyEnumerationUserGroup.UserGroupOid).Aggregate(userGroupsString, (current, selratiaUserGroup) => current + selratiaUserGroup.Name + ", ");
                    }
                }

                // One row per enumeration, in the SortOrder order of PropertyEnumerations; a value
                // without groups shows an empty string.
                propertyEnumerationModels.Add(new PropertyEnumerationGridModel()
                {
                    Oid = propertyEnumeration.Oid,
                    PropertyValue = propertyEnumeration.PropertyValue,
                    Label = propertyEnumeration.Label,
                    SortOrder = propertyEnumeration.SortOrder,
                    AllowedParentValuesRegEx = propertyEnumeration.AllowedParentValuesRegEx,
                    UserGroupString = userGroupsString.Trim().TrimEnd(','),
                });
            }

            // Same behaviour settings as the type grid, so both grids select, scroll and filter
            // alike.
            var gridOptions =
                new GridOptions<PropertyEnumerationGridModel>(this.propertyEnumerationColumns, propertyEnumerationModels)
                {
                    enableGridMenu = false,
                    enableExpandable = false,
                    flatEntityAccess = false,
                    fastWatch = true,
                    excessRows = 30,
                    enableColumnResizing = true,
                    enableRowHeaderSelection = false,
                    enableRowSelection = true,
                    noUnselect = true,
                    multiSelect = false,
                    enableFiltering = true,
                    enableVerticalScrollbar = AbstractGridOptionsBase.ScrollConstants.Always,
                    enableHorizontalScrollbar = AbstractGridOptionsBase.ScrollConstants.Never,
                    rowTemplate = "ramphastos/File/Selratia.Ui/Selratia.Ui/Grid/template/doubleClickRowTemplate.html"
                };

            return gridOptions;
        }

        private ColumnDefiniton[] CreatePropertyEnumerationColumns()
        {
            // The names match the members of PropertyEnumerationGridModel set in
            // CreatePropertyEnumerationGridOptions; UserGroupString is the joined list of group
            // names.
            var columns = new ColumnDefiniton[]
            {
                new()
                {
                    name = "PropertyValue", displayName = LiteralsResx.PropertyValue,
                },
                new()
                {
                    name = "Label", displayName = LiteralsResx.Label
                },
                new()
                {
                    name = "SortOrder", displayName = LiteralsResx.SortOrder, DataType = UiGridDataType.Number
                },
                new()
                {
                    name = "AllowedParentValuesRegEx", displayName = LiteralsResx.AllowedParentValuesRegEx
                },
                new()
                {
                    name = "UserGroupString", displayName = LiteralsResx.UserGroups
                }
            };

            return columns;
        }

        /// <summary>
        /// The DeleteExistingPropertyEnumerationUserGroupsAsync.
        /// </summary>
        /// <param name="propertyEnumerationUserGroups">The propertyEnumerationUserGroups<see cref="List{PropertyEnumerationUserGroup}"/>.</param>
        /// <returns>The <see cref="Task"/>.</returns>
        private async Task DeleteExistingPropertyEnumerationUserGroupsAsync(List<PropertyEnumerationUserGroup> propertyEnumerationUserGroups)
        {
            // Null or empty lists are skipped, so no repository call is made when nothing is
            // associated.
            if (propertyEnumerationUserGroups?.Count > 0)
            {
                await this.propertyEnumerationUserGroupRepository.DeleteAsync(propertyEnumerationUserGroups, RamphastosCancellationToken).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// The SaveCurrentPropertyEnumerationUserGroupsAsync.
        /// </summary>
        /// <returns>The <see cref="Task"/>.</returns>
        private async Task SaveCurrentPropertyEnumerationUserGroupsAsync()
        {
            // Groups are matched by Name against the cached list, so a name missing from the
            // cache, or an empty entry, is dropped silently. If two cached groups share a name,
            // Find takes the first one.
            IList<PropertyEnumerationUserGroup> propertyEnumerationUserGroupsToBeSaved = new List<PropertyEnumerationUserGroup>();

            foreach (var selectedUserGroup in this.EditPropertyEnumerationViewModel.SelectedUserGroups)
            {
                if (!string.IsNullOrEmpty(selectedUserGroup))
                {
                    var userGroup = this.allSelratiaUserGroups.Find(ug => ug.Name == selectedUserGroup);
                    if (userGroup != null)
                    {
                        propertyEnumerationUserGroupsToBeSaved.Add(new PropertyEnumerationUserGroup()
                        {
                            PropertyEnumerationOid = this.EditPropertyEnumerationViewModel.PropertyEnumeration.Oid,
                            UserGroupOid = userGroup.Oid
                        });
                    }
                }
            }

            // Called even when the list is empty; whatever the repository does then is its own
            // behaviour.
            await this.propertyEnumerationUserGroupRepository.SaveAsync(propertyEnumerationUserGroupsToBeSaved, RamphastosCancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// The DeleteExistingPropertyTypeUserGroupsAsync.
        /// </summary>
        /// <param name="propertyTypeUserGroups">The propertyTypeUserGroups<see cref="List{PropertyTypeUserGroup}"/>.</param>
        /// <returns>The <see cref="Task"/>.</returns>
        private async Task DeleteExistingPropertyTypeUserGroupsAsync(List<PropertyTypeUserGroup> propertyTypeUserGroups)
        {
            // Same empty guard as for enumerations; this overload also passes the logger to the
            // repository's DeleteAsync.
            if (propertyTypeUserGroups?.Count > 0)
            {
                await this.propertyTypeUserGroupRepository.DeleteAsync(propertyTypeUserGroups, this.logger, RamphastosCancellationToken).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// The SaveCurrentPropertyTypeUserGroupsAsync.
        /// </summary>
        /// <returns>The <see cref="Task"/>.</returns>
        private async Task SaveCurrentPropertyTypeUserGroupsAsync()
        {
            // Mirrors the enumeration version, but takes the type's Oid and its selected group
            // names from the type editor.
            IList<PropertyTypeUserGroup> propertyTypeUserGroupsToBeSaved = new List<PropertyTypeUserGroup>();

            foreach (var selectedUserGroup in this.EditPropertyTypeViewModel.SelectedUserGroups)
            {
                if (!string.IsNullOrEmpty(selectedUserGroup))
                {
                    var userGroup = this.allSelratiaUserGroups.Find(ug => ug.Name == selectedUserGroup);
                    if (userGroup != null)
                    {
                        propertyTypeUserGroupsToBeSaved.Add(new PropertyTypeUserGroup()
                        {
                            PropertyTypeOid = this.EditPropertyTypeViewModel.PropertyType.Oid,
                            UserGroupOid = userGroup.Oid
                        });
                    }
                }
            }

            // Runs after DeleteExistingPropertyTypeUserGroupsAsync in SaveEditedPropertyTypeAsync,
            // so the stored associations end up equal to the editor's selection.
            await this.propertyTypeUserGroupRepository.SaveAsync(propertyTypeUserGroupsToBeSaved, RamphastosCancellationToken).ConfigureAwait(false);
        }

        private void InitContextMenu()
        {
            // Both menus are rebuilt on every call, and only the SubItems of each returned branch
            // are exposed to the view.
            var groupBranch = this.customPropertyContextMenuUiService.InitPropertyTypeContextMenu(this, this.RamphastosMessageBox);
            this.ContextMenuPropertyTypeItems = new ImprovedObservableCollection<MenuNode>(groupBranch.SubItems.ToList());
            var branch = this.customPropertyContextMenuUiService.InitPropertyEnumerationContextMenu(this, this.RamphastosMessageBox);
            this.ContextMenuPropertyEnumerationItems = new ImprovedObservableCollection<MenuNode>(branch.SubItems.ToList());
           
        }
        private RamphastosVoidCommand? updateContextMenuCommand;
        /// <summary>
        /// Gets the UpdateContextMenuCommand.
        /// </summary>
        public RamphastosVoidCommand UpdateContextMenuCommand
        {
            // Runs both triggers in turn; each rebuilds both menus and then renders one of them.
            get => this.updateContextMenuCommand ??= this.CreateCommand(ref this.updateContextMenuCommand,
                () =>
                {
                    this.TypeTriggerContextMenuUpdate();
                    this.EnumTriggerContextMenuUpdate();
                });
        }

        /// <summary>
        /// The TriggerContextMenuUpdate.
        /// </summary>
        private void TypeTriggerContextMenuUpdate()
        {
            try
            {
                // The menu is rebuilt before rendering so it reflects the current selection; the
                // render call goes through dynamic dispatch to the JavaScript view model, and a
                // failure is only logged.
                this.InitContextMenu();
                ((dynamic)this.JavaScriptViewModel).renderContextMenuCallBack(this.ContextMenuPropertyTypeItems);
            }
            catch (Exception e)
            {
                this.logger.Error(e);
            }
        }
        private void EnumTriggerContextMenuUpdate()
        {
            try
            {
                // Same as the type trigger, but renders the enumeration menu list.
                this.InitContextMenu();
                ((dynamic)this.JavaScriptViewModel).renderContextMenuCallBack(this.ContextMenuPropertyEnumerationItems);
            }
            catch (Exception e)
            {
                this.logger.Error(e);
            }
        }

        private RamphastosCommand? executeContextMenuCommand;
        /// <summary>
        /// Gets the ExecuteContextMenuCommand.
        /// </summary>
        public RamphastosCommand ExecuteContextMenuCommand
        {
            // Takes the clicked menu item's id as a string and hands it on unchanged.
            get => this.executeContextMenuCommand ??= this.CreateCommand<string>(ref this.executeContextMenuCommand,
                (itemId) =>
                {
                    this.ExecuteContextMenuCommandItem(itemId);
                });
        }

        /// <summary>
        /// The ExecuteContextMenuCommandItem.
        /// </summary>
        /// <param name="itemId">The itemId<see cref="string"/>.</param>
        private void ExecuteContextMenuCommandItem(string itemId)
        {
            try
            {
                // Runs the menu action apart from the UI call and uses the view model's token.
                // Exceptions inside the task are handled by the continuation, not the surrounding
                // try.
                Task.Factory.StartNew(async () =>
                {
                    // The service receives this view model and the message box, so the menu
                    // actions can call the public edit, clone and delete methods above.
                    var cmdResult = await this.customPropertyContextMenuUiService.ExecuteContextMenuCommandsAsync(itemId, this, this.RamphastosMessageBox, this.CancellationTokenSource.Token).ConfigureAwait(false);

                    // Successful commands end quietly; otherwise the result's Message is shown as
                    // a warning.
                    if (cmdResult.Success)
                    {
                        return;
                    }

                    this.RamphastosMessageBox.Show(cmdResult.Message, LiteralsResx.WARNING, MessageBoxButtons.Ok, null);
                }, this.CancellationTokenSource.Token, TaskCreationOptions.None, TaskScheduler.Current).Unwrap().ContinueWith(t =>
                {
                    // OnlyOnFaulted: this continuation runs only when the unwrapped task throws,
                    // and it shows a generic error and logs the innermost exception.
                    this.RamphastosMessageBox.Show(LiteralsResx.ERROR, String.Empty, MessageBoxButtons.Ok, null);
                    this.logger.Error("Error while executing ExecuteContextMenuCommand command", t.Exception!.GetBaseException());
                }, TaskContinuationOptions.OnlyOnFaulted);
            }
            catch (Exception e)
            {
                // Covers only failures while starting the task, such as a disposed token source.
                this.RamphastosMessageBox.Show(LiteralsResx.ERROR, String.Empty, MessageBoxButtons.Ok, null);
                this.logger.Error("Error while executing ExecuteContextMenuCommand command", e);
            }
        }

        /// <summary>
        /// Replaced wholesale by InitContextMenu on each menu update, which raises change
        /// notification through SetValue.
        /// </summary>
        private ImprovedObservableCollection<MenuNode>? contextMenuPropertyTypeItems;
        /// <summary>
        /// Gets or sets the ContextMenuPropertyTypeItems.
        /// </summary>
        public ImprovedObservableCollection<MenuNode> ContextMenuPropertyTypeItems
        {
            get
            {
                return this.contextMenuPropertyTypeItems;
            }

            set
            {
                this.SetValue(ref this.contextMenuPropertyTypeItems, value);
            }
        }
        /// <summary>
        /// Filled the same way from the enumeration branch of the context menu service.
        /// </summary>
        private ImprovedObservableCollection<MenuNode>? contextMenuPropertyEnumerationItems;
        /// <summary>
        /// Gets or sets the ContextMenuPropertyEnumerationItems.
        /// </summary>
        public ImprovedObservableCollection<MenuNode> ContextMenuPropertyEnumerationItems
        {
            get
            {
                return this.contextMenuPropertyEnumerationItems;
            }

            set
            {
                this.SetValue(ref this.contextMenuPropertyEnumerationItems, value);
            }
        }

    }
}
