/*
 * Edits dealer margins as user groups. The base view model drives the grid and the selection, and
 * this class supplies the margin-specific steps for creating, assigning, checking, removing and
 * saving entries. A margin's external user groups are link rows that each hold a group Oid. Adding
 * skips an Oid that is already linked, and removing deletes the first matching link. Assignment
 * checks run against a fresh repository read in which entries loaded in AllGroupEntities replace
 * their stored copies, so unsaved edits count. Saving deletes the queued margins before it saves
 * every loaded margin.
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

public class EditDealerUserGroupViewModel : BaseEditUserGroupViewModel<DealerMargin>
{
    private readonly IObjectFactory objectFactory;
    private readonly IDealerMarginFactory dealerMarginFactory;
    private readonly IDealerMarginRepository dealerMarginRepository;

    public override string ViewModelTitle => LiteralsResx.AddEditDealerMargin;
    /// <summary>
    /// Evaluated on each read: it creates a user state through the object factory and checks the
    /// principal for the dealer-margin edit permission.
    /// </summary>
    public override bool AddGroupAllowed => objectFactory.Create<IUserState>().Principal.HasColibriPermission(Selratia.Permissions.Permission.PriceCalculationEditDealerMargin);
    protected override DealerMargin CreateNewUserGroup(string name) => dealerMarginFactory.CreateEmpty(name);
    /// <summary>
    /// Returning false means deleting the current margin needs no confirmation, which is why the
    /// question text below is empty.
    /// </summary>
    protected override bool RaiseQuestionOnCurrentUserGroupDeletion() => false;
    protected override string GetDeleteCurrentUserGroupQuestion() => "";

    protected override System.Collections.Generic.IList<DealerMargin> GetAllUserGroupUsersFromDbAndReplaceWithCurrent()
    {
        // A synchronous read of every stored margin. Each entry whose Oid is also in
        // AllGroupEntities is then replaced in place by the in-memory instance, so later checks
        // see unsaved link changes. For example, stored [A, B] with A loaded and edited gives
        // [A(edited), B]. Margins that exist only in memory are not appended. SingleOrDefault
        // throws if AllGroupEntities holds two entries with the same Oid.
        var allUserGroups = dealerMarginRepository.GetAll(System.Threading.CancellationToken.None);

        for (var i = 0; i < allUserGroups.Count; i++)
        {
            var current = AllGroupEntities.SingleOrDefault(d => d.Oid == allUserGroups[i].Oid);
            if (current != null)
            {
                allUserGroups[i] = current;
            }
        }

        return allUserGroups;
    }

    protected override bool IsGroupAlreadyAssigned(PriceCalculatorGroupModel selectedGroup, System.Collections.Generic.IList<DealerMargin> allAndCurrentDealerMargins) 
        => allAndCurrentDealerMargins.Any(u => u.ExternalUserGroups.Any(c => c.ColibriUserGroupOid == selectedGroup.Oid && c.DealerMarginOid != SelectedEntity.Oid));

    protected override void AddUsersToUserGroup(PriceCalculatorGroupModel selectedGroup)
    {
        // The Any check keeps one group Oid from being linked twice to the same margin.
        if (SelectedEntity.ExternalUserGroups.Any(i => i.ColibriUserGroupOid == selectedGroup.Oid) == false)
        {
            SelectedEntity.ExternalUserGroups.Add(new DealerMarginColibriUserGroup(SelectedEntity, selectedGroup.Oid));
        }
    }

    protected override void RemoveUsersFromUserGroup(PriceCalculatorGroupModel selectedGroup)
    {
        // Only the first matching link is removed; the guard in AddUsersToUserGroup keeps
        // duplicates from arising through this class.
        var element = SelectedEntity.ExternalUserGroups.FirstOrDefault(i => i.ColibriUserGroupOid == selectedGroup.Oid);
        if (element != null)
        {
            SelectedEntity.ExternalUserGroups.DeleteItem(element);
        }
    }

    protected override async Task SaveUserGroupAsync(System.Threading.CancellationToken cancellationToken)
    {
        // Deletions run before the save. The queue is cleared only after DeleteAsync completes, so
        // a second save does not repeat them, and a throwing delete leaves the queue intact.
        if (UserGroupsToDelete.Count > 0)
        {
            await dealerMarginRepository.DeleteAsync(UserGroupsToDelete, cancellationToken, null).ConfigureAwait(false);
            UserGroupsToDelete.Clear();
        }

        // Hands every loaded margin to the repository, not only the edited ones.
        await dealerMarginRepository.SaveAsync(AllGroupEntities, cancellationToken).ConfigureAwait(false);
    }

    protected override async Task<System.Collections.Generic.IList<DealerMargin>> InitUserGroupsGridDataAsync(System.Threading.CancellationToken cancellationToken)
        => await dealerMarginRepository.GetAllAsync(System.Threading.CancellationToken.None);

    /// <summary>
    /// Produces one group Oid per link row of the selected margin.
    /// </summary>
    protected override System.Collections.Generic.List<Guid> GetSelectedUserGroupUserIds() => SelectedEntity.ExternalUserGroups.Select(u => u.ColibriUserGroupOid).ToList();

    public EditDealerUserGroupViewModel(
        GenericUserGroupContextMenuUiService<DealerMargin> genericUserGroupContextMenuUiService,
        IColibriLogger logger,
        IColibriUserGroupRepository selratiaUserGroupRepository,
        IDealerMarginFactory dealerMarginFactory,
        IDealerMarginRepository dealerMarginRepository,
        IObjectFactory objectFactory) : base(logger, genericUserGroupContextMenuUiService, selratiaUserGroupRepository)
    {
        this.dealerMarginFactory = dealerMarginFactory;
        this.dealerMarginRepository = dealerMarginRepository;
        this.objectFactory = objectFactory;
    }
}
