/*
 * Holds the state of a modal dialog for editing one user's five default groups: folder access,
 * cost, tinting cost, tint strength and ingredient visibility. SetUser fills the user's group
 * list, sorted by name, and the five selected ids. GetEditedUser builds a new model from the
 * current values, and Reset clears everything to Guid.Empty and an empty name. The ingredient
 * visibility selection accepts writes through its setter only when the current principal holds the
 * SwitchIngredientVisibilityGroup permission. SetUser and Reset bypass that check by writing the
 * field directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Interfaces;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework.Architecture;
using Selratia.Framework.DependencyInjection;
using Selratia.Permissions;
using Selratia.Ui.Administration.Models;
using Selratia.Ui.Modal;
using ObriLin.Core.Serialization;

namespace Selratia.Ui.Administration.ViewModels;

public class EditDefaultGroupViewModel : ColibriViewModel, IModalDialogViewModel
{
    private readonly IObjectFactory objectFactory;
    private string? userName;
    private Guid selectedFolderAccessDefaultGroupOid;
    private Guid selectedCostDefaultGroupOid;
    private Guid selectedTintingCostDefaultGroupOid;
    private Guid selectedTintingStrengthDefaultGroupOid;
    private Guid selectedIngredientVisibilityGroupOid;
    /// <summary>
    /// Refilled in place by SetUser and cleared by Reset, so GroupsOfUser notifications are raised
    /// manually after each change.
    /// </summary>
    private readonly List<ColibriUserGroupUiModel> groupsOfUser = [];

    public EditDefaultGroupViewModel(IObjectFactory objectFactory)
    {
        this.objectFactory = objectFactory;
        WatchPropertyChanges = false;
    }

    public IReadOnlyCollection<ColibriUserGroupUiModel> GroupsOfUser => groupsOfUser;

    public string UserName
    {
        // Never returns null; before SetUser or after Reset it yields an empty string.
        get => userName ?? "";
        private set => SetValue(ref userName, value);
    }

    [RamphastosWatchOnClient]
    public Guid SelectedFolderAccessDefaultGroupOid
    {
        get => selectedFolderAccessDefaultGroupOid;
        set => SetValue(ref selectedFolderAccessDefaultGroupOid, value);
    }

    [RamphastosWatchOnClient]
    public Guid SelectedCostDefaultGroupOid
    {
        get => selectedCostDefaultGroupOid;
        set => SetValue(ref selectedCostDefaultGroupOid, value);
    }

    [RamphastosWatchOnClient]
    public Guid SelectedTintingCostDefaultGroupOid
    {
        get => selectedTintingCostDefaultGroupOid;
        set => SetValue(ref selectedTintingCostDefaultGroupOid, value);
    }

    [RamphastosWatchOnClient]
    public Guid SelectedTintingStrengthDefaultGroupOid
    {
        get => selectedTintingStrengthDefaultGroupOid;
        set => SetValue(ref selectedTintingStrengthDefaultGroupOid, value);
    }

    [RamphastosWatchOnClient]
    public Guid SelectedIngredientVisibilityGroupOid
    {
        get => selectedIngredientVisibilityGroupOid;
        set
        {
            // The permission is checked on every write, and a write without it is dropped, leaving
            // the previous id in place.
            if (CanSwitchIngredientVisibilityGroup)
            {
                SetValue(ref selectedIngredientVisibilityGroupOid, value);                
            }
        }
    }

    public bool CanSwitchIngredientVisibilityGroup
    {
        get
        {
            // A user state is created on each read, so the permission is evaluated fresh rather
            // than cached.
            var userState = objectFactory.Create<IUserState>();
            return userState.Principal.HasColibriPermission(Permission.SwitchIngredientVisibilityGroup);
        }
    }

    public void SetUser(ColibriUserWithGroupsUiModel userWithGroups)
    {
        Check.ArgumentNullCheck(userWithGroups, nameof(userWithGroups));
        
        var userWithDefaultGroups = userWithGroups.UserWithDefaultGroups;
        var groups = userWithGroups.Groups;
        Check.ArgumentNullCheck(userWithDefaultGroups, nameof(userWithDefaultGroups));
        Check.ArgumentNullCheck(groups, nameof(groups));

        groupsOfUser.Clear();
        // Groups are stored sorted by Name for display, not in the order the model supplies them.
        groupsOfUser.AddRange(groups.OrderBy(i=>i.Name));
        OnPropertyChanged(nameof(GroupsOfUser));
        
        UserName = userWithDefaultGroups.UserId;
        SelectedFolderAccessDefaultGroupOid = userWithDefaultGroups.FolderAccessDefaultGroup;
        SelectedCostDefaultGroupOid = userWithDefaultGroups.CostGroup;
        SelectedTintingCostDefaultGroupOid = userWithDefaultGroups.TintingCostGroup;
        SelectedTintingStrengthDefaultGroupOid = userWithDefaultGroups.TintStrengthGroup;
        // Written to the field rather than the property so loading a user shows the stored id even
        // when the principal cannot switch it; the notification on the next line replaces the one
        // SetValue would raise.
        selectedIngredientVisibilityGroupOid = userWithDefaultGroups.IngredientVisibilityGroup;
        OnPropertyChanged(nameof(SelectedIngredientVisibilityGroupOid));
    }

    public ColibriUserWithDefaultGroupsUiModel GetEditedUser()
    {
        // Arguments follow the model constructor's positional order, so swapping two Guid values
        // here would compile but store groups under the wrong role.
        return new ColibriUserWithDefaultGroupsUiModel(UserName, SelectedFolderAccessDefaultGroupOid,
            SelectedCostDefaultGroupOid, SelectedTintingCostDefaultGroupOid, SelectedTintingStrengthDefaultGroupOid,
            SelectedIngredientVisibilityGroupOid);
    }
    
    public void Reset()
    {
        // Fields are reset directly, which skips the setters' notifications and the permission
        // check; TriggerUiUpdate then announces the changes together.
        selectedFolderAccessDefaultGroupOid = Guid.Empty;
        selectedCostDefaultGroupOid = Guid.Empty;
        selectedTintingCostDefaultGroupOid = Guid.Empty;
        selectedTintingStrengthDefaultGroupOid = Guid.Empty;
        selectedIngredientVisibilityGroupOid = Guid.Empty;
        UserName = "";
        groupsOfUser.Clear();
        TriggerUiUpdate();
    }

    private void TriggerUiUpdate()
    {
        OnPropertyChanged(nameof(GroupsOfUser));
        OnPropertyChanged(nameof(SelectedFolderAccessDefaultGroupOid));
        OnPropertyChanged(nameof(SelectedCostDefaultGroupOid));
        OnPropertyChanged(nameof(SelectedTintingCostDefaultGroupOid));
        OnPropertyChanged(nameof(SelectedTintingStrengthDefaultGroupOid));
    }
    
    /// <summary>
    /// Fixed at true for this dialog.
    /// </summary>
    public bool ModalModeActive => true;
}
