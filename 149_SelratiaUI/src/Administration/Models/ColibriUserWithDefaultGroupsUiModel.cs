/*
 * Holds a user id together with the Oids of five default groups, each set once in the constructor;
 * only Oid can be reassigned. AdministrationUiService builds instances from stored group settings
 * and reads the same five values back when saving, so a new group kind needs a property here, a
 * constructor argument and both mappings there.
 */
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Notification;
using Selratia.Framework.SequentialGuids;

namespace Selratia.Ui.Administration.Models;

/// <summary>
/// A UI model that contains the userId and the default groups associated with the user.
/// </summary>
public class ColibriUserWithDefaultGroupsUiModel : NotifyingObject, IEntity<Guid>
{
	public string UserId { get; }
	public Guid FolderAccessDefaultGroup { get; }
	public Guid CostGroup { get; }
	public Guid TintingCostGroup { get; }
	public Guid TintStrengthGroup { get; }
	public Guid IngredientVisibilityGroup { get; }
	public Guid Oid { get; set; }

	public ColibriUserWithDefaultGroupsUiModel(string userId, Guid folderAccessDefaultGroup, Guid costGroup, Guid tintingCostGroup, Guid tintStrengthGroup, Guid ingredientVisibilityGroup)
	{
		// A fresh sequential Guid on every construction means Oid identifies this model instance,
		// not the user: two models built for the same user have different Oids.
		Oid = SequentialGuidCreator.NewGuid();
		UserId = userId;
		FolderAccessDefaultGroup = folderAccessDefaultGroup;
		CostGroup = costGroup;
		TintingCostGroup = tintingCostGroup;
		TintStrengthGroup = tintStrengthGroup;
		IngredientVisibilityGroup = ingredientVisibilityGroup;
	}
}
