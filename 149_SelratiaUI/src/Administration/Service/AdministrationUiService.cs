/*
 * Maps the settings, user and user group repositories to administration UI models. Every user read
 * goes through GetUsersInternalAsync, which loads group settings for a list of user ids and turns
 * each entry into a ColibriUserWithDefaultGroupsUiModel. Group reads become name and Oid pairs.
 * Saving loads the user's existing group settings, overwrites the five default group Oids and
 * writes them back. When the saved user is the one held in the current user state, it then pushes
 * the same five values into that state.
 */
using Selratia.Domain.DbEntities.UserAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework;
using Selratia.Framework.Architecture;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Administration.Models;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Extensions;
using Selratia.Domain.RepositoryExtensions.Settings;

namespace Selratia.Ui.Administration.Service;

public class AdministrationUiService
{
	private readonly IColibriLoggerSingleton logger;
	private readonly IUserRepository colibriUserRepository;
	private readonly ISettingsRepository settingsRepository;
	private readonly IColibriUserGroupRepository colibriUserGroupRepository;
	/// <summary>
	/// Used only to obtain an IUserState during each save.
	/// </summary>
	private readonly IObjectFactory objectFactory;

	public AdministrationUiService(
		ISettingsRepository settingsRepository,
		IColibriUserGroupRepository colibriUserGroupRepository,
		IColibriLoggerSingleton logger,
		IUserRepository colibriUserRepository,
		IObjectFactory objectFactory)
	{
		this.settingsRepository = settingsRepository;
		this.colibriUserGroupRepository = colibriUserGroupRepository;
		this.logger = logger;
		this.colibriUserRepository = colibriUserRepository;
		this.objectFactory = objectFactory;
	}

	/// <summary>
	/// Gets the user with the given id and its default groups.
	/// </summary>
	public async Task<ColibriUserWithDefaultGroupsUiModel?> GetUserAsync(string userId, CancellationToken cancellationToken)
	{
		// A single id is wrapped in a one-element array so the shared path is reused; if that path
		// returns an empty list, the result is null.
		return (await GetUsersInternalAsync(new[] { userId }, cancellationToken).ConfigureAwait(false)).FirstOrDefault();
	}

	/// <summary>
	/// Gets all user groups.
	/// </summary>
	public async Task<IReadOnlyCollection<ColibriUserGroupUiModel>> GetUserGroupsAsync(CancellationToken cancellationToken)
	{
		return GetColibriUserGroupUiModels(await colibriUserGroupRepository.GetAllAsync(cancellationToken).ConfigureAwait(false));
	}
	/// <summary>
	/// Gets all user groups with the given Oids.
	/// </summary>
	public async Task<IReadOnlyCollection<ColibriUserGroupUiModel>> GetUserGroupsAsync(IEnumerable<Guid> userGroupOids, CancellationToken cancellationToken)
	{
		Check.ArgumentNullCheck(userGroupOids, nameof(userGroupOids), nameof(GetUserGroupsAsync));

		ColibriUserGroupFilterSet filterSet = new();
		// The filter holds the given Oids as primary keys; the count and order of the result
		// follow whatever GetByFilterAsync returns.
		filterSet.AddPrimaryKeys(userGroupOids);
		return GetColibriUserGroupUiModels(await colibriUserGroupRepository.GetByFilterAsync(filterSet, cancellationToken).ConfigureAwait(false));
	}
	/// <summary>
	/// Keeps the input order and count, one model per entity; an empty list gives an empty
	/// collection.
	/// </summary>
	private static IReadOnlyCollection<ColibriUserGroupUiModel> GetColibriUserGroupUiModels(IList<ColibriUserGroup> groups)
	{
		List<ColibriUserGroupUiModel> colibriUserGroupUiModels = new();
		foreach (ColibriUserGroup group in groups)
		{
			colibriUserGroupUiModels.Add(new ColibriUserGroupUiModel(group.Name, group.Oid));
		}
		return colibriUserGroupUiModels;
	}

	/// <summary>
	/// Saves the specified user with the default groups.
	/// </summary>
	public async Task SaveDefaultGroupsAsync(ColibriUserWithDefaultGroupsUiModel userWithDefaultGroupsToBeSaved, CancellationToken cancellationToken)
	{
		Check.ArgumentNullCheck(userWithDefaultGroupsToBeSaved, nameof(userWithDefaultGroupsToBeSaved), nameof(SaveDefaultGroupsAsync));

		string userId = userWithDefaultGroupsToBeSaved.UserId;

		// Loading the existing settings first means any GroupSettings fields not assigned below
		// keep their stored values when the object is saved again.
		Selratia.Domain.DbEntities.Settings.GroupSettings groupSettings = await settingsRepository.LoadGroupSettingsAsync(userId, cancellationToken).ConfigureAwait(false);

		groupSettings.FolderAccessGroupOid = userWithDefaultGroupsToBeSaved.FolderAccessDefaultGroup;
		groupSettings.CostGroupOid = userWithDefaultGroupsToBeSaved.CostGroup;
		groupSettings.TintingCostGroupOid = userWithDefaultGroupsToBeSaved.TintingCostGroup;
		groupSettings.TintStrengthGroupOid = userWithDefaultGroupsToBeSaved.TintStrengthGroup;
		groupSettings.IngredientVisibilityGroupOid = userWithDefaultGroupsToBeSaved.IngredientVisibilityGroup;

		// Persisting comes before the user state update, so if the save throws, the exception
		// propagates and the state is left unchanged.
		await settingsRepository.SaveGroupSettingsAsync(groupSettings, userId, cancellationToken).ConfigureAwait(false);
		IUserState userState = objectFactory.Create<IUserState>();
		// The ids are compared with ordinal, case-sensitive string equality, so an id differing
		// only in letter case is treated as a different user and the state is not updated.
		if (userState.GetUserId() == userWithDefaultGroupsToBeSaved.UserId)
		{
			logger.DebugFormat($"The groups of the current user are updated. We also update it on the thread.");
			userState.SetFolderAccessDefaultGroupOid(userWithDefaultGroupsToBeSaved.FolderAccessDefaultGroup, cancellationToken);
			userState.SetCostDefaultGroupOid(userWithDefaultGroupsToBeSaved.CostGroup, cancellationToken);
			userState.SetTintingCostDefaultGroupOid(userWithDefaultGroupsToBeSaved.TintingCostGroup, cancellationToken);
			userState.SetTintStrengthGroupOid(userWithDefaultGroupsToBeSaved.TintStrengthGroup, cancellationToken);
			userState.SetIngredientVisibilityGroupOid(userWithDefaultGroupsToBeSaved.IngredientVisibilityGroup, cancellationToken);
		}
	}

	/// <summary>
	/// Gets all users of the given groups with their default groups.
	/// </summary>
	public async Task<IList<ColibriUserWithDefaultGroupsUiModel>> GetUsersAsync(IReadOnlyCollection<Guid> userGroupOids, CancellationToken cancellationToken)
	{
		Check.ArgumentNullCheck(userGroupOids, nameof(userGroupOids), nameof(GetUsersAsync));

		ColibriUserFilterSet filterSet = new();
		// Users are selected by group membership; only their Name survives, and it serves as the
		// user id for the settings lookup.
		filterSet.AddUserGroupOids(userGroupOids);
		IList<ColibriUser> userEntities = await colibriUserRepository.GetByFilterAsync(filterSet, cancellationToken).ConfigureAwait(false);
		// For example, users named "anna" and "ben" lead to GetUsersInternalAsync(["anna",
		// "ben"]), which returns one model per settings entry the repository yields.
		return await GetUsersInternalAsync(userEntities.Select(i => i.Name).ToList(), cancellationToken)
			.ConfigureAwait(false);
	}
	private async Task<IList<ColibriUserWithDefaultGroupsUiModel>> GetUsersInternalAsync(
		IReadOnlyCollection<string> userIds,
		CancellationToken cancellationToken)
	{
		Check.ArgumentNullCheck(userIds, nameof(userIds), nameof(GetUsersInternalAsync));

		// The repository returns one (user id, settings) tuple per user it resolves; the output
		// list follows that order.
		IList<Tuple<string, Selratia.Domain.DbEntities.Settings.GroupSettings>>? groupsSettings 
            = await settingsRepository.LoadGroupSettingsAsync(userIds, cancellationToken).ConfigureAwait(false);
		List<ColibriUserWithDefaultGroupsUiModel> output = new();
		foreach ((string userId, Selratia.Domain.DbEntities.Settings.GroupSettings groupSettings) in groupsSettings)
		{
			// Each model is built fresh here, so it receives a new Oid on every load.
			output.Add(new ColibriUserWithDefaultGroupsUiModel(userId, groupSettings.FolderAccessGroupOid, groupSettings.CostGroupOid,
				groupSettings.TintingCostGroupOid, groupSettings.TintStrengthGroupOid,
				groupSettings.IngredientVisibilityGroupOid));
		}

		return output;
	}
}
