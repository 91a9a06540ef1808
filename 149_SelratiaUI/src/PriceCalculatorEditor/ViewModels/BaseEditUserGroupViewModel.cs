/*
 * Base view model for editing a set of named group entities (a price list when TEntity is
 * PriceList, dealer margin otherwise) and choosing which ColibriUserGroup records each one holds.
 * Three grids are bound to observable collections: one single-select grid of the entities, and two
 * multi-select grids splitting all user groups into members of the selected entity and the rest.
 * Picking an entity in the first grid sets SelectedEntity and rebuilds both user-group grids from
 * a cached repository list, using the subclass's member ids. Add, remove, create and delete work
 * on in-memory state; deletions of saved entities are queued in UserGroupsToDelete until the
 * subclass saves. InitAsync must run after construction to load the entities and hook up grid
 * selection.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Commands;
using static Selratia.Domain.Constants.ToastModel;
using Selratia.Domain.DbEntities.PriceCalculationAggregate;
using Selratia.Domain.DbEntities.UserAggregate;
using Selratia.Domain.Events;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Framework.Architecture;
using Selratia.Framework.Collections;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Ui.ContextMenu;
using Selratia.Ui.Grid.uiGrid;
using Selratia.Ui.Grid.ViewModels;
using Selratia.Ui.Main.Models;
using Selratia.Ui.PriceCalculatorEditor.Models;
using ObriLin.Core.Commands;
using ObriLin.Core.MessageBox;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Ui.PriceCalculatorEditor.ViewModels
{
    /// <summary>
    /// Subclasses supply the entity-specific parts through the abstract members: loading, creating,
    /// saving, reading and changing member ids, and the already-assigned check.
    /// </summary>
    public abstract class BaseEditUserGroupViewModel<TEntity> : ColibriViewModel, IPriceCalculationViewModel, IDisposable
       where TEntity : ModelBase, INameable
    {
        #region Fields

        /// <summary>
        /// Entity whose members are shown; it can be an unsaved entity not in AllGroupEntities, as
        /// InitAsync creates when the list is empty.
        /// </summary>
        private TEntity selectedEntity;
        private string name;

        private GenericGridViewModel<TEntity> userGroupsGridViewModel;
        /// <summary>
        /// Data source of the entity grid; replaced by a new collection on reload, after which the
        /// grid's Options.data is pointed at it again.
        /// </summary>
        [DoNotSerializeToUi]
        public ImprovedObservableCollection<TEntity> AllGroupEntities;
        /// <summary>
        /// Saved entities removed in the UI and waiting for SaveUserGroupAsync; entities in the
        /// Added state are never queued here.
        /// </summary>
        [DoNotSerializeToUi]
        public IList<TEntity> UserGroupsToDelete;

        private GenericGridViewModel<PriceCalculatorGroupModel> memberUsersGridViewModel;
        /// <summary>
        /// User groups assigned to SelectedEntity; replaced wholesale by InitUsersGridDataAsync and
        /// edited in place by add and remove.
        /// </summary>
        [DoNotSerializeToUi]
        public ImprovedObservableCollection<PriceCalculatorGroupModel> MemberUsers;
        private GenericGridViewModel<PriceCalculatorGroupModel> availableUsersGridViewModel;
        /// <summary>
        /// User groups not assigned to SelectedEntity; together with MemberUsers it partitions the
        /// cached allGroups.
        /// </summary>
        [DoNotSerializeToUi]
        public ImprovedObservableCollection<PriceCalculatorGroupModel> AvailableGroups;
        /// <summary>
        /// Token for the repository load of user groups; recreated at the start of each load so a
        /// load can run again after CancelAll.
        /// </summary>
        private readonly SelratiaCancellationTokenSource usersCancellationToken = new SelratiaCancellationTokenSource();

        /// <summary>
        /// Cache of every user group; fetched from the repository on the first load only and reused
        /// afterwards.
        /// </summary>
        private IList<ColibriUserGroup> allGroups;

        private readonly IColibriUserGroupRepository selratiaUserGroupRepository;
        private readonly IColibriLogger logger;
        private readonly GenericUserGroupContextMenuUiService<TEntity> genericUserGroupContextMenuUiService;

        #endregion

        #region PropertyViewModels

        public abstract string ViewModelTitle { get; }
        #endregion

        #region Properties

        public TEntity SelectedEntity
        {
            get { return selectedEntity; }
            set { SetValue(ref selectedEntity, value); }
        }

        /// <summary>
        /// Computed with no setter, so its change notification is raised by hand after loads and
        /// re-initialisation.
        /// </summary>
        public bool UserButtonsEnabled
        { get { return AllGroupEntities != null && AllGroupEntities.Count > 0 && SelectedEntity != null; } }

        public string Name
        {
            get { return name; }
            set { SetValue(ref name, value); }
        }

        public GenericGridViewModel<TEntity> UserGroupsGridViewModel
        {
            get { return userGroupsGridViewModel; }
            private set { SetValue(ref userGroupsGridViewModel, value); }
        }

        public GenericGridViewModel<PriceCalculatorGroupModel> MemberUsersGridViewModel
        {
            get { return memberUsersGridViewModel; }
            private set { SetValue(ref memberUsersGridViewModel, value); }
        }

        public GenericGridViewModel<PriceCalculatorGroupModel> AvailableUsersGridViewModel
        {
            get { return availableUsersGridViewModel; }
            private set { SetValue(ref availableUsersGridViewModel, value); }
        }

        #endregion
        #region RamphastosCommands

        private RamphastosVoidCommand addSelectedUser;
        public RamphastosVoidCommand AddSelectedUserCommand => addSelectedUser ??= CreateCommand(ref addSelectedUser, () =>
        {
            AddSelectedUser();

        });

        private RamphastosVoidCommand removeSelectedUserCommand;
        public RamphastosVoidCommand RemoveSelectedUserCommand => removeSelectedUserCommand ??= CreateCommand(ref removeSelectedUserCommand, () =>
        {
            RemoveSelectedUser();
        });

        private RamphastosVoidCommand updateContextMenuCommand;
        public RamphastosVoidCommand UpdateContextMenuCommand => updateContextMenuCommand ??= CreateCommand(ref updateContextMenuCommand, () =>
        {
            // The menu is rebuilt before the items are handed to the client-side callback, so the
            // callback always gets items built for the current state.
            InitContextMenu();
            ((dynamic)JavaScriptViewModel).renderContextMenuCallBackWithMenuItems(ContextMenuUserGroupItems);
        });

        private RamphastosVoidCommand createUserGroupCommand;
        public RamphastosVoidCommand CreateUserGroupCommand => createUserGroupCommand ??= CreateCommand(ref createUserGroupCommand, async () =>
        {
            // Lacking permission throws instead of showing a toast; an empty name only shows an
            // error toast and creates nothing.
            if (AddGroupAllowed)
            {
                if (!string.IsNullOrEmpty(Name))
                {
                    TEntity newUserGroup = CreateNewUserGroup(Name);
                    // Clears the name input so the next group starts empty.
                    Name = "";
                    // Adds the new entity to the current list without reloading, so other unsaved
                    // entities stay in place.
                    await InitUserGroupsAsync(newUserGroup, true, false)
                        .ConfigureAwait(false);

                }
                else
                {
                    CreateToastr(LiteralsResx.NAME_MISSING, LiteralsResx.NotAllowed, ToastrTypeEnum.Error, ToastrMessageTypeEnum.ExclamationSign);
                }
            }
            else
            {
                throw new NotEnoughPermissionsException();
            }
        });

        #endregion
        #region Abstracts

        public abstract bool AddGroupAllowed { get; }
        protected abstract void AddUsersToUserGroup(PriceCalculatorGroupModel selectedGroup);
        protected abstract void RemoveUsersFromUserGroup(PriceCalculatorGroupModel selectedGroup);
        /// <summary>
        /// The ids returned decide which entries of allGroups count as members of SelectedEntity.
        /// </summary>
        protected abstract List<Guid> GetSelectedUserGroupUserIds();
        protected abstract Task SaveUserGroupAsync(CancellationToken cancellationToken);
        protected abstract Task<IList<TEntity>> InitUserGroupsGridDataAsync(CancellationToken cancellationToken);
        protected abstract TEntity CreateNewUserGroup(string name);
        protected abstract string GetDeleteCurrentUserGroupQuestion();
        /// <summary>
        /// Receives the list from GetAllAndCurrentUserGroups, which already reflects unsaved
        /// additions and pending deletions.
        /// </summary>
        protected abstract bool IsGroupAlreadyAssigned(PriceCalculatorGroupModel selectedGroup, IList<TEntity> allAndCurrentPriceList);
        /// <summary>
        /// The caller adds to and removes from the returned list, so it has to be a modifiable
        /// list.
        /// </summary>
        protected abstract IList<TEntity> GetAllUserGroupUsersFromDbAndReplaceWithCurrent();
        protected abstract bool RaiseQuestionOnCurrentUserGroupDeletion();

        #endregion

        #region Initializsation

        /// <summary>
        /// The three collections are created before the grids because the grid options are built
        /// around those instances.
        /// </summary>
        protected BaseEditUserGroupViewModel(IColibriLogger logger, GenericUserGroupContextMenuUiService<TEntity> genericUserGroupContextMenuUiService, IColibriUserGroupRepository selratiaUserGroupRepository)
        {
            this.logger = logger;
            this.genericUserGroupContextMenuUiService = genericUserGroupContextMenuUiService;
            this.selratiaUserGroupRepository = selratiaUserGroupRepository;
            UserGroupsToDelete = new List<TEntity>();
            AllGroupEntities = new ImprovedObservableCollection<TEntity>();
            MemberUsers = new ImprovedObservableCollection<PriceCalculatorGroupModel>();
            AvailableGroups = new ImprovedObservableCollection<PriceCalculatorGroupModel>();
            InitializeMemberUsersGrid();
            InitializeAvailableUsersGrid();
            InitializeUserGroupsGrid();
        }

        public async Task InitAsync()
        {
            // Loads entities from the subclass, replacing AllGroupEntities.
            await InitUserGroupsGridDataAsync(true)
                 .ConfigureAwait(false);
            if (AllGroupEntities.Count > 0)
            {
                SelectedEntity = AllGroupEntities[0];
            }
            else
            {
                // With no entities, an empty-named unsaved entity is selected but not added to the
                // grid's collection.
                SelectedEntity = CreateNewUserGroup("");
            }
            // Calls the selection handler directly, which loads the user-group grids for the
            // chosen entity.
            SelectCurrentUserGroupInGrid();
            // Removing before adding keeps a single subscription if InitAsync runs more than once.
            UserGroupsGridViewModel.SelectionChanged -= UserGroupsGridSelectionChanged;
            UserGroupsGridViewModel.SelectionChanged += UserGroupsGridSelectionChanged;
        }

        #endregion

        #region GeneralActions

        /// <summary>
        /// newUserGroup adds the entity to the list; reloadUserGroups replaces the list from the
        /// subclass's source.
        /// </summary>
        public async Task InitUserGroupsAsync(TEntity userGroupToEdit, bool newUserGroup, bool reloadUserGroups)
        {
            // Set first so the member and available lists below are built for this entity.
            SelectedEntity = userGroupToEdit;
            if (newUserGroup && userGroupToEdit != null)
            {
                AllGroupEntities.Add(userGroupToEdit);
            }
            await InitUserGroupsGridDataAsync(reloadUserGroups)
                    .ConfigureAwait(false);
            await InitUsersGridDataAsync()
                .ConfigureAwait(false);
            SelectCurrentUserGroupInGrid();
            // Notified here because the entity list and selection may have changed with no setter
            // running.
            OnPropertyChanged("UserButtonsEnabled");
        }

        private void SelectCurrentUserGroupInGrid()
        {
            if (SelectedEntity != null)
            {
                // Marks SelectedEntity as the only selected row in the entity grid.
                UserGroupsGridViewModel.UpdateViewWithSelections(null, new List<TEntity>() { SelectedEntity }, true);
                // Invoked with null arguments so the same path as a user click runs:
                // SelectedEntity is looked up by Oid and the user grids reload.
                UserGroupsGridSelectionChanged(null, null);
            }
        }

        public async Task DeleteUserGroup()
        {
            // The subclass decides whether to confirm; without confirmation the delete runs at
            // once.
            if (RaiseQuestionOnCurrentUserGroupDeletion())
            {
                RamphastosMessageBox.Show(GetDeleteCurrentUserGroupQuestion(), string.Empty, MessageBoxButtons.YesNo, DeleteUserGroupQuestionCallback);
            }
            else
            {
                await DeleteUserGroupAsync()
                    .ConfigureAwait(false);
            }
        }

        private void DeleteUserGroupQuestionCallback(MessageBoxButton button)
        {
            if (button == MessageBoxButton.Yes)
            {
                // Runs the delete on the thread pool and blocks until it completes, since the
                // callback returns void; any answer but Yes leaves everything unchanged.
                Task.Run(async () => await DeleteUserGroupAsync().ConfigureAwait(false))
                    .Wait();
            }
        }

        /// <summary>
        /// Needs a non-null SelectedEntity, as its TrackingState is read first.
        /// </summary>
        private async Task DeleteUserGroupAsync()
        {
            // Entities still in the Added state were never saved, so dropping them from the list
            // is enough.
            if (SelectedEntity.TrackingState != TrackingState.Added)
                UserGroupsToDelete.Add(SelectedEntity);
            AllGroupEntities.Remove(SelectedEntity);
            // With no selection the reload moves every user group to the available list and clears
            // the members.
            SelectedEntity = default(TEntity);
            await InitUsersGridDataAsync()
                .ConfigureAwait(false);
        }

        public async Task SaveUiValuesAsync(CancellationToken cancellationToken)
        {
            // The toast only appears if the subclass save completes without throwing.
            await SaveUserGroupAsync(cancellationToken)
                .ConfigureAwait(false);
            // The toast title is price lists when TEntity is PriceList and dealer margins
            // otherwise.
            CreateToastr(LiteralsResx.SuccessfullySaved, (typeof(TEntity) == typeof(PriceList) ? LiteralsResx.PriceLists : LiteralsResx.DealerMargins), ToastrTypeEnum.Error, ToastrMessageTypeEnum.ToastSuccess);
        }

        public virtual void CancelAll()
        {
            // Only stops the user-group repository load; the entity load runs on
            // RamphastosCancellationToken, which this base method does not cancel.
            usersCancellationToken.Cancel();
        }

        public void Dispose()
        {
            usersCancellationToken.Dispose();
            // Detached before the grids are disposed so no selection event reaches this instance
            // afterwards.
            UserGroupsGridViewModel.SelectionChanged -= UserGroupsGridSelectionChanged;
            AvailableUsersGridViewModel.TryTriggerDispose(true);
            MemberUsersGridViewModel.TryTriggerDispose(true);
            UserGroupsGridViewModel.TryTriggerDispose(true);
        }

        #endregion
        #region ActionsForUsers

        private ImprovedObservableCollection<PriceCalculatorGroupModel> ConvertUserToUiModel(IList<ColibriUserGroup> users)
        {
            // Wraps each ColibriUserGroup in a PriceCalculatorGroupModel for the grids.
            return new ImprovedObservableCollection<PriceCalculatorGroupModel>(users.Select(u => new PriceCalculatorGroupModel(u)).ToList());
        }

        private void AddSelectedUser()
        {
            // Both a user group and an entity must be selected; otherwise nothing happens.
            if (AvailableUsersGridViewModel.FirstSelectedElementOid == Guid.Empty || UserGroupsGridViewModel.FirstSelectedElementOid == Guid.Empty)
                return;

            string userGroupsAlreadyAssigned = string.Empty;

            ImprovedObservableCollection<Guid> addingSelectedUsersUiModels = AvailableUsersGridViewModel.AllSelectedElementOids;

            // Built once before the loop; an assignment made earlier in the same loop is recorded
            // only through AddUsersToUserGroup, not in this list.
            IList<TEntity> allAndCurrentPriceList = GetAllAndCurrentUserGroups();

            foreach (var addSelectedUserOid in addingSelectedUsersUiModels)
            {
                var userGroupFromAvailableUsers = AvailableGroups.SingleOrDefault(u => u.Oid == addSelectedUserOid);
                if (userGroupFromAvailableUsers != null)
                {
                    // Each selected group already assigned elsewhere is collected for one message
                    // instead of moving.
                    if (!IsGroupAlreadyAssigned(userGroupFromAvailableUsers, allAndCurrentPriceList))
                    {
                        //do not allow to add users twice
                        AvailableGroups.Remove(userGroupFromAvailableUsers);
                        // Matching by Oid with SingleOrDefault relies on Oids being unique in
                        // MemberUsers; a second match would throw.
                        if (MemberUsers.SingleOrDefault(u => u.Oid == addSelectedUserOid) == null)
                        {
                            MemberUsers.Add(userGroupFromAvailableUsers);
                            AddUsersToUserGroup(userGroupFromAvailableUsers);
                        }
                    }
                    else
                    {
                        // Names are joined with a trailing separator that is cut off after the
                        // loop.
                        userGroupsAlreadyAssigned += userGroupFromAvailableUsers.Name + ", ";
                    }
                }
            }

            if (userGroupsAlreadyAssigned.Length > 0)
            {
                // Drops the final ", ". For example "B, C, " becomes "B, C", which contains a
                // comma and picks the plural message; "B, " becomes "B" and picks the single
                // message.
                userGroupsAlreadyAssigned = userGroupsAlreadyAssigned.Substring(0, userGroupsAlreadyAssigned.Length - 2);
                string messageGroups;
                if (userGroupsAlreadyAssigned.Contains(','))
                {
                    messageGroups = string.Format(LiteralsResx.NotAllGroupsAllowedMessageMulti, userGroupsAlreadyAssigned);
                }
                else
                {
                    messageGroups = string.Format(LiteralsResx.NotAllGroupsAllowedMessage, userGroupsAlreadyAssigned);
                }

                CreateToastr(messageGroups, LiteralsResx.NotAllGroupsAllowed, ToastrTypeEnum.Error, ToastrMessageTypeEnum.ExclamationSign);
            }

        }

        /// <summary>
        /// Combines the subclass list with unsaved Added entities from the grid and leaves out
        /// those queued for deletion, so the check sees the state the user is editing.
        /// </summary>
        private IList<TEntity> GetAllAndCurrentUserGroups()
        {
            var allAndCurrentPriceList = GetAllUserGroupUsersFromDbAndReplaceWithCurrent();

            foreach (var entity in AllGroupEntities.Where(i => i.TrackingState == TrackingState.Added))
                allAndCurrentPriceList.Add(entity);

            foreach (var entity in UserGroupsToDelete)
                if (allAndCurrentPriceList.Any(i => i.Oid == entity.Oid))
                    allAndCurrentPriceList.Remove(entity);

            return allAndCurrentPriceList;
        }

        private void RemoveSelectedUser()
        {
            // Nothing is selected in the member grid, so there is nothing to remove.
            if (MemberUsersGridViewModel.FirstSelectedElementOid == Guid.Empty)
                return;

            ImprovedObservableCollection<Guid> removeSelectedUserOids = MemberUsersGridViewModel.AllSelectedElementOids;
            foreach (var removeSelectedUserOid in removeSelectedUserOids)
            {
                var userGroupFromMemberUsers = MemberUsers.SingleOrDefault(u => u.Oid == removeSelectedUserOid);
                if (userGroupFromMemberUsers != null)
                {
                    MemberUsers.Remove(userGroupFromMemberUsers);
                    RemoveUsersFromUserGroup(userGroupFromMemberUsers);
                    // Returned to the available list only when no entry with this Oid is left
                    // among the members.
                    if (MemberUsers.SingleOrDefault(u => u.Oid == removeSelectedUserOid) == null)
                        AvailableGroups.Add(userGroupFromMemberUsers);
                }
            }
        }

        #endregion

        #region Init Grids

        private void InitializeMemberUsersGrid()
        {
            // The member and available grids differ only in their column title and bound
            // collection.
            ObservableCollection<ColumnDefiniton> columnDefinitons = CreateOneColumnAsTitleForNameable(LiteralsResx.Members);
            GridOptions<PriceCalculatorGroupModel> memberUsersOptions = CreateSelratiaUsersGridOptions(columnDefinitons, MemberUsers);
            MemberUsersGridViewModel = new GenericGridViewModel<PriceCalculatorGroupModel>(memberUsersOptions);

        }

        private void InitializeAvailableUsersGrid()
        {
            ObservableCollection<ColumnDefiniton> columnDefinitons = CreateOneColumnAsTitleForNameable(LiteralsResx.AvailableGroups);
            GridOptions<PriceCalculatorGroupModel> availableUsersOptions = CreateSelratiaUsersGridOptions(columnDefinitons, AvailableGroups);
            AvailableUsersGridViewModel = new GenericGridViewModel<PriceCalculatorGroupModel>(availableUsersOptions);
        }

        private void InitializeUserGroupsGrid()
        {
            ObservableCollection<ColumnDefiniton> columnDefinitons = CreateOneColumnAsTitleForNameable(
                typeof(TEntity) == typeof(PriceList) ? LiteralsResx.PriceList : LiteralsResx.DealerMargin);
            GridOptions<TEntity> userGroupOptions = CreateUserGroupsGridOptions(columnDefinitons);
            UserGroupsGridViewModel = new GenericGridViewModel<TEntity>(userGroupOptions);
        }

        private void UserGroupsGridSelectionChanged(object sender, SelectionChangedEventArgs selectionchangedeventargs)
        {
            // An empty Oid means no row is selected; the current SelectedEntity stays.
            if (UserGroupsGridViewModel.FirstSelectedElementOid == Guid.Empty)
                return;

            var TEntity = AllGroupEntities.SingleOrDefault(p => p.Oid == UserGroupsGridViewModel.FirstSelectedElementOid);
            // If the Oid is not found in AllGroupEntities the previous SelectedEntity is kept, but
            // the user grids still reload.
            if (TEntity != null)
            {
                SelectedEntity = TEntity;
            }

            // The reload runs on the thread pool and is not awaited, so the handler returns before
            // the user grids are filled.
            Task.Run(() => InitUsersGridDataAsync().ConfigureAwait(false));
        }

        #endregion
        #region GridCreators

        private GridOptions<PriceCalculatorGroupModel> CreateSelratiaUsersGridOptions(ObservableCollection<ColumnDefiniton> columnDefinitons, ImprovedObservableCollection<PriceCalculatorGroupModel> users)
        {
            // Multi-select with unselect allowed, so several user groups can be moved at once.
            return new GridOptions<PriceCalculatorGroupModel>(columnDefinitons, users)
            {
                enableGridMenu = false,
                enableExpandable = false,
                flatEntityAccess = false,
                fastWatch = true,
                excessRows = 30,
                enableColumnResizing = true,
                enableRowHeaderSelection = false,
                enableRowSelection = true,
                noUnselect = false,
                multiSelect = true,
                enableFiltering = true,
                enableVerticalScrollbar = AbstractGridOptionsBase.ScrollConstants.WhenNeeded,
                enableHorizontalScrollbar = AbstractGridOptionsBase.ScrollConstants.Never,
                rowTemplate = "ramphastos/File/Selratia.Ui/Selratia.Ui/Grid/template/doubleClickRowTemplate.html"
            };
        }

        private GridOptions<TEntity> CreateUserGroupsGridOptions(ObservableCollection<ColumnDefiniton> columnDefinitons)
        {
            // Single-select with noUnselect, so once a row is chosen one entity always stays
            // selected.
            return new GridOptions<TEntity>(columnDefinitons, AllGroupEntities)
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
                enableVerticalScrollbar = AbstractGridOptionsBase.ScrollConstants.WhenNeeded,
                enableHorizontalScrollbar = AbstractGridOptionsBase.ScrollConstants.Never,
                rowTemplate = "ramphastos/File/Selratia.Ui/Selratia.Ui/Grid/template/doubleClickRowTemplate.html"
            };
        }

        private ObservableCollection<ColumnDefiniton> CreateOneColumnAsTitleForNameable(string title)
        {
            return new ObservableCollection<ColumnDefiniton>() {
                new ColumnDefiniton()
                {
                    // Binds to the Name property from INameable and sorts ascending by it.
                    name = "Name",
                    displayName = title,
                    enableSorting = true,
                    enableColumnMenu = false,
                    sort = new SortOptions()
                    {
                        SortDirection = SortOptions.Direction.Ascending,
                        priority = 0
                    }
                },
            };
        }

        #endregion
        #region UserGridData

        /// <summary>
        /// With reloadUserGroups false only the grid binding is refreshed, which is needed after
        /// AllGroupEntities has been replaced or added to.
        /// </summary>
        private async Task InitUserGroupsGridDataAsync(bool reloadUserGroups)
        {
            if (reloadUserGroups)
            {
                var priceListEntites = await InitUserGroupsGridDataAsync(RamphastosCancellationToken)
                    .ConfigureAwait(false);
                // A new collection instance, so the grid keeps the old one until the assignment
                // below.
                AllGroupEntities = new ImprovedObservableCollection<TEntity>(priceListEntites);
            }
            UserGroupsGridViewModel.Options.data = AllGroupEntities;
        }

        private async Task InitUsersGridDataAsync()
        {
            usersCancellationToken.RecreateToken();
            if (allGroups == null)
            {
                // Fetched only while the cache is empty; later calls reuse allGroups and do not
                // see repository changes.
                IEnumerable<ColibriUserGroup> result = await selratiaUserGroupRepository.GetAllAsync(usersCancellationToken.CancellationTokenSource.Token)
                .ConfigureAwait(false);
                allGroups = result.ToList();
            }

            if (SelectedEntity != null)
            {
                // Example: allGroups G1, G2, G3 and member ids G2 give members G2 and available
                // G1, G3.
                var memberUserOids = GetSelectedUserGroupUserIds();
                IList<ColibriUserGroup> groupAssignedUsers = new List<ColibriUserGroup>();
                IList<ColibriUserGroup> groupAvailableUsers = new List<ColibriUserGroup>();

                foreach (var group in allGroups)
                {
                    var memberUserOidIsGroupUser = memberUserOids.Contains(group.Oid);
                    if (memberUserOidIsGroupUser)
                    {
                        groupAssignedUsers.Add(group);
                    }
                    else
                    {
                        groupAvailableUsers.Add(group);
                    }
                }

                MemberUsers = new ImprovedObservableCollection<PriceCalculatorGroupModel>(ConvertUserToUiModel(groupAssignedUsers));
                AvailableGroups = new ImprovedObservableCollection<PriceCalculatorGroupModel>(ConvertUserToUiModel(groupAvailableUsers));
                // The grid options are repointed because both collections were replaced above.
                MemberUsersGridViewModel.Options.data = MemberUsers;
                AvailableUsersGridViewModel.Options.data = AvailableGroups;
            }
            else
            {
                AvailableGroups = new ImprovedObservableCollection<PriceCalculatorGroupModel>(ConvertUserToUiModel(allGroups));
                AvailableUsersGridViewModel.Options.data = AvailableGroups;
                // Cleared in place instead of replaced, so the member grid stays bound to the same
                // instance.
                MemberUsers.Clear();
            }
            OnPropertyChanged("UserButtonsEnabled");
        }

        #endregion
        #region ContextMenu

        private RamphastosCommand executeContextMenuCommand;

        public RamphastosCommand ExecuteContextMenuCommand
        {
            // The context menu item id is the command parameter.
            get { return executeContextMenuCommand ??= CreateCommand<string>(ref executeContextMenuCommand, itemId => ExecuteContextMenuCommandItem(itemId)); }
        }

        private void ExecuteContextMenuCommandItem(string itemId)
        {
            try
            {
                TaskFactory taskFactory = new TaskFactory();
                // The command runs in the background, and a failed result is shown as a warning.
                // The catch here only covers errors while starting the task; errors inside it are
                // handled by the continuation.
                _ = taskFactory.StartNew(async () =>
                {
                    // The service gets this view model and the message box so it can act on the
                    // current selection and ask questions.
                    ICommandResultBase result = await genericUserGroupContextMenuUiService.ExecuteContextMenuCommandsAsync(itemId, this, RamphastosMessageBox, RamphastosCancellationToken)
                      .ConfigureAwait(false);
                    if (!result.Success)
                    {
                        RamphastosMessageBox.Show(result.Message, LiteralsResx.WARNING, MessageBoxButtons.Ok);
                    }

                }, RamphastosCancellationToken, TaskCreationOptions.None, TaskScheduler.Current).Unwrap().ContinueWith(t =>
                {
                    // Unwrap makes this continuation follow the inner async work instead of the
                    // outer task, which finishes at the lambda's first await.
                    RamphastosMessageBox.Show(LiteralsResx.ERROR, "", MessageBoxButtons.Ok);
                    // GetBaseException logs the innermost exception rather than the aggregate
                    // wrapper.
                    logger.Error("Error while executing ExecuteContextMenuCommand command", t.Exception!.GetBaseException());
                }, TaskContinuationOptions.OnlyOnFaulted);
            }
            catch (Exception e)
            {
                RamphastosMessageBox.Show(LiteralsResx.ERROR, "", MessageBoxButtons.Ok);
                logger.Error("Error while executing ExecuteContextMenuCommand command", e);
            }

        }

        private ImprovedObservableCollection<MenuNode> contextMenuUserGroupItems;

        public ImprovedObservableCollection<MenuNode> ContextMenuUserGroupItems
        {
            get { return contextMenuUserGroupItems; }
            set { SetValue(ref contextMenuUserGroupItems, value); }
        }

        private void InitContextMenu()
        {
            MenuBranch contextMenuRoot = genericUserGroupContextMenuUiService.InitGenericUserGroupGridContextMenu(this, RamphastosMessageBox);
            // Only the root branch's children become top-level menu items; the root itself is not
            // shown.
            ContextMenuUserGroupItems = new ImprovedObservableCollection<MenuNode>(contextMenuRoot.SubItems.ToList());
        }
        #endregion
    }
}
