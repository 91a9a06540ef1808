/*
 * Bundles one user's default-group settings with a collection of user groups, passing both
 * constructor arguments through Check.ArgumentNullCheck before storing them.
 */
using Selratia.Framework.Architecture;

namespace Selratia.Ui.Administration.Models;

public class ColibriUserWithGroupsUiModel
{
	public ColibriUserWithDefaultGroupsUiModel UserWithDefaultGroups { get; }
	public IReadOnlyCollection<ColibriUserGroupUiModel> Groups { get; }

	public ColibriUserWithGroupsUiModel(ColibriUserWithDefaultGroupsUiModel userWithDefaultGroups,
		IReadOnlyCollection<ColibriUserGroupUiModel> groups)
	{
		Check.ArgumentNullCheck(userWithDefaultGroups, nameof(userWithDefaultGroups), $".ctor");
		Check.ArgumentNullCheck(groups, nameof(groups), $".ctor");
		UserWithDefaultGroups = userWithDefaultGroups;
		Groups = groups;
	}
}
