/*
 * Edits price lists as user groups. The base view model owns the grid and the selection, while
 * this class supplies the price-list steps for creating, confirming deletion, assigning, checking,
 * removing and saving. Each price list holds link rows carrying an external group Oid. Adding
 * skips an Oid already linked, and removing drops the first match. Assignment checks use a fresh
 * repository read in which in-memory entries replace their stored copies. Saving first deletes the
 * queued price lists, passing the logger and parallel options along, then saves all loaded price
 * lists.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Compute.Abstractions;
using Selratia.CustomProperties.Abstractions;
using Selratia.Domain.DbEntities.PriceCalculationAggregate;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.RepositoryExtensions.Delete;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Ui.ContextMenu;
using Selratia.Ui.PriceCalculatorEditor.Models;

namespace Selratia.Ui.PriceCalculatorEditor.ViewModels;

public class EditPriceListUserGroupViewModel : BaseEditUserGroupViewModel<PriceList>
{
    private readonly IObjectFactory objectFactory;
    private readonly IPriceListFactory priceListFactory;
    private readonly IPriceListRepository priceListRepository;
    private readonly IColibriLogger logger;
    private readonly IParallelOptionsProvider parallelOptionsProvider;

    public override string ViewModelTitle => LiteralsResx.AddEditPriceList;
    /// <summary>
    /// Read on every access: it creates a user state via the object factory and checks the
    /// principal for the price-list edit permission.
    /// </summary>
    public override bool AddGroupAllowed => objectFactory.Create<IUserState>().Principal.HasColibriPermission(Selratia.Permissions.Permission.PriceCalculationEditPriceList);

    protected override PriceList CreateNewUserGroup(string name) => priceListFactory.Create(name);
    protected override string GetDeleteCurrentUserGroupQuestion() => LiteralsResx.DELETING_PRICELISTS_ARE_YOU_SURE;
    /// <summary>
    /// A question is raised only when the selected price list is not in the Added tracking state. A
    /// list still marked Added is removed without the question shown by
    /// GetDeleteCurrentUserGroupQuestion.
    /// </summary>
    protected override bool RaiseQuestionOnCurrentUserGroupDeletion() => SelectedEntity.TrackingState != Selratia.Domain.Abstractions.Tracking.TrackingState.Added;
    protected override bool IsGroupAlreadyAssigned(PriceCalculatorGroupModel selectedGroup, System.Collections.Generic.IList<PriceList> allAndCurrentPriceList) 
        => allAndCurrentPriceList.Any(u => u.ExternalUserGroups.Any(c => c.ColibriUserGroupOid == selectedGroup.Oid && c.PriceListOid != SelectedEntity.Oid));

    protected override System.Collections.Generic.IList<PriceList> GetAllUserGroupUsersFromDbAndReplaceWithCurrent()
    {
        // Reads all stored price lists synchronously, then swaps each entry for the instance in
        // AllGroupEntities with the same Oid. This way the assignment check sees unsaved link
        // edits: stored [P1, P2] with P1 edited in memory yields [P1(edited), P2]. Price lists not
        // yet stored are not added. Duplicate Oids in AllGroupEntities make SingleOrDefault throw.
        var allPriceLists = priceListRepository.GetAll(System.Threading.CancellationToken.None);

        for (var i = 0; i < allPriceLists.Count; i++)
        {
            var current = AllGroupEntities.SingleOrDefault(d => d.Oid == allPriceLists[i].Oid);
            if (current != null)
            {
                allPriceLists[i] = current;
            }
        }

        return allPriceLists;
    }

    protected override void AddUsersToUserGroup(PriceCalculatorGroupModel selectedGroup)
    {
        // Prevents a second link row for a group Oid the selected price list already has.
        if (SelectedEntity.ExternalUserGroups.Any(i => i.ColibriUserGroupOid == selectedGroup.Oid) == false)
        {
            SelectedEntity.ExternalUserGroups.Add(new PriceListColibriUserGroup(SelectedEntity, selectedGroup.Oid));
        }
    }

    protected override void RemoveUsersFromUserGroup(PriceCalculatorGroupModel selectedGroup)
    {
        // Removes at most one link, the first with the group's Oid.
        var element = SelectedEntity.ExternalUserGroups.FirstOrDefault(i => i.ColibriUserGroupOid == selectedGroup.Oid);
        if (element != null)
        {
            SelectedEntity.ExternalUserGroups.DeleteItem(element);
        }
    }

    protected override async Task SaveUserGroupAsync(System.Threading.CancellationToken cancellationToken)
    {
        // The delete runs before the save and is skipped when nothing is queued. The queue is
        // cleared only after DeleteAsync completes without throwing, so the same lists are not
        // deleted again on the next save.
        if (UserGroupsToDelete.Count > 0)
        {
            await priceListRepository.DeleteAsync(UserGroupsToDelete, cancellationToken, null, logger, parallelOptionsProvider).ConfigureAwait(false);
            UserGroupsToDelete.Clear();
        }

        // Every loaded price list is passed to the repository, edited or not.
        await priceListRepository.SaveAsync(AllGroupEntities, cancellationToken).ConfigureAwait(false);
    }

    protected override async Task<System.Collections.Generic.IList<PriceList>> InitUserGroupsGridDataAsync(System.Threading.CancellationToken cancellationToken) 
        => await priceListRepository.GetAllAsync(RamphastosCancellationToken).ConfigureAwait(false);

    /// <summary>
    /// Yields one group Oid per link row of the selected price list, in link order.
    /// </summary>
    protected override System.Collections.Generic.List<Guid> GetSelectedUserGroupUserIds() => SelectedEntity.ExternalUserGroups.Select(u => u.ColibriUserGroupOid).ToList();

    public EditPriceListUserGroupViewModel(
        GenericUserGroupContextMenuUiService<PriceList> genericUserGroupContextMenuUiService,
        IColibriLogger logger,
        IPriceListFactory priceListFactory,
        IPriceListRepository priceListRepository,
        IColibriUserGroupRepository selratiaUserGroupRepository,
        IObjectFactory objectFactory,
        IParallelOptionsProvider parallelOptionsProvider) : base(logger, genericUserGroupContextMenuUiService, selratiaUserGroupRepository)
    {
        this.priceListFactory = priceListFactory;
        this.priceListRepository = priceListRepository;
        this.objectFactory = objectFactory;
        this.logger = logger;
        this.parallelOptionsProvider = parallelOptionsProvider;
    }
}
