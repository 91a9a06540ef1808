/*
 * Routes the loading and saving of many settings objects through save/load services resolved from
 * ObjectFactory, exposed as extension methods on ISettingsRepository so callers can reach them
 * from a repository reference. Each method resolves its service with ObjectFactory.Create on every
 * call and forwards the cancellation token, plus a user id or settings object where one is given.
 * It then awaits the service with ConfigureAwait(false) and returns the result unchanged. The
 * methods share no state and need no call order among themselves. Methods named ForCurrentUser
 * leave the choice of user to the service, while overloads taking a user id pass it through as
 * given.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.DbEntities.Settings.UserShortcuts;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.PowerBi;
using Selratia.Domain.Search;

namespace Selratia.Domain.RepositoryExtensions.Settings;

/// <summary>
/// Extension methods for <see cref="ISettingsRepository"/> that provide convenient
/// access to commonly used setting roots:
/// <list type="bullet">
///   <item><description><see cref="SearchSettings"/>: Search filter state.</description></item>
///   <item><description><see cref="LibraryStateSettings"/>: Navigation, selections, search replace history.</description></item>
/// </list>
/// </summary>
public static class SettingsRepositoryExtension
{
    /// <summary>
    /// Loads saved <see cref="SearchSettings"/> (filter state) for the current user.
    /// </summary>
    /// <param name="settingsRepository">The settings repository.</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    /// <returns>The loaded <see cref="SearchSettings"/>.</returns>
    public static async Task<SearchSettings> LoadSearchFilterSettingsForCurrentUserAsync(
		this ISettingsRepository settingsRepository,
		CancellationToken cancellationToken)
	{
		// The service comes from ObjectFactory rather than from the receiver, so the factory's
		// registration for SearchUserSettingsSaveLoadService decides where the data is read from.
		// ConfigureAwait(false) lets the continuation resume without the caller's synchronization
		// context, which nothing after the await needs.
		return await ObjectFactory.Create<SearchUserSettingsSaveLoadService>().LoadSettingsForCurrentUserAsync(cancellationToken).ConfigureAwait(false);
	}

	/// <summary>
	/// Saves the provided <see cref="SearchSettings"/> to the repository under the active user.
	/// </summary>
	/// <param name="settingsRepository">The settings repository.</param>
	/// <param name="searchSettings">Filter settings to persist.</param>
	/// <param name="cancellationToken">Cancellation token.</param>
	/// <returns>True if the save succeeded; otherwise false.</returns>
	public static async Task<bool> SaveSearchFilterSettingsForCurrentUserAsync(
		this ISettingsRepository settingsRepository,
		SearchSettings searchSettings,
		CancellationToken cancellationToken)
	{
		// The service's bool is returned as is, so the caller must handle false. An exception
		// thrown by the service is not caught here and reaches the caller through the returned
		// task.
		return await ObjectFactory.Create<SearchUserSettingsSaveLoadService>().SaveSettingsForCurrentUserAsync(searchSettings, cancellationToken).ConfigureAwait(false);
	}

	/// <summary>
	/// Loads <see cref="LibraryStateSettings"/> (navigation / selections / replace history).
	/// </summary>
	/// <param name="settingsRepository">The settings repository.</param>
	/// <param name="ct">Cancellation token.</param>
	/// <returns>The loaded <see cref="LibraryStateSettings"/>.</returns>
	public static async Task<LibraryStateSettings> LoadLibraryStateSettingsForCurrentUserAsync(
		this ISettingsRepository settingsRepository,
		CancellationToken ct)
	{
		// Same shape as the search loader, but it resolves
		// LibraryStateUserSettingsSaveLoadService, so only the type argument selects which
		// settings root is read.
		return await ObjectFactory.Create<LibraryStateUserSettingsSaveLoadService>().LoadSettingsForCurrentUserAsync(ct).ConfigureAwait(false);
	}

	/// <summary>
	/// Saves <see cref="LibraryStateSettings"/> for the active user.
	/// </summary>
	/// <param name="settingsRepository">The settings repository.</param>
	/// <param name="libraryStateSettings">Settings instance to persist.</param>
	/// <param name="ct">Cancellation token.</param>
	/// <returns>True if save succeeded.</returns>
	public static async Task<bool> SaveLibraryStateSettingsForCurrentUserAsync(
		this ISettingsRepository settingsRepository,
		LibraryStateSettings libraryStateSettings,
		CancellationToken ct)
	{
		// The settings instance is forwarded without a null check, so whatever the caller passes
		// reaches the service unchanged.
		return await ObjectFactory.Create<LibraryStateUserSettingsSaveLoadService>().SaveSettingsForCurrentUserAsync(libraryStateSettings, ct).ConfigureAwait(false);
	}

#region ThicknessDefinitionEditor

    /// <summary>
    /// Unlike the documented loaders above, this one returns a nullable
    /// ThicknessDefinitionEditorSettings, so callers must be ready for null coming back from the
    /// service.
    /// </summary>
    public static async Task<ThicknessDefinitionEditorSettings?> LoadThicknessDefinitionEditorSettingsForCurrentUserAsync(
        this ISettingsRepository settingsRepository,
        CancellationToken ct)
    {
        return await ObjectFactory.Create<ThicknessDefinitionEditorUserSettingsSaveLoadService>().LoadSettingsForCurrentUserAsync(ct).ConfigureAwait(false);
    }

    /// <summary>
    /// Resolves the same service type as the loader above, so load and save for this editor depend
    /// on one factory registration.
    /// </summary>
    public static async Task<bool> SaveThicknessDefinitionEditorSettingsForCurrentUserAsync(
        this ISettingsRepository settingsRepository,
        ThicknessDefinitionEditorSettings settings,
        CancellationToken ct)
    {
        return await ObjectFactory.Create<ThicknessDefinitionEditorUserSettingsSaveLoadService>().SaveSettingsForCurrentUserAsync(settings, ct).ConfigureAwait(false);
    }
    #endregion
    
    #region AbsorbencyDefinitionEditor
    
    /// <summary>
    /// Mirrors the thickness editor pair with its own service type; the nullable return means a
    /// missing result surfaces as null rather than as an exception raised here.
    /// </summary>
    public static async Task<AbsorbencyDefinitionEditorSettings?> LoadAbsorbencyDefinitionEditorSettingsForCurrentUserAsync(
        this ISettingsRepository settingsRepository,
        CancellationToken ct)
    {
        return await ObjectFactory.Create<AbsorbencyDefinitionEditorUserSettingsSaveLoadService>().LoadSettingsForCurrentUserAsync(ct).ConfigureAwait(false);
    }

    /// <summary>
    /// Returns the service's success flag unchanged; nothing here retries or logs a false result.
    /// </summary>
    public static async Task<bool> SaveAbsorbencyDefinitionEditorSettingsForCurrentUserAsync(
        this ISettingsRepository settingsRepository,
        AbsorbencyDefinitionEditorSettings settings,
        CancellationToken ct)
    {
        return await ObjectFactory.Create<AbsorbencyDefinitionEditorUserSettingsSaveLoadService>().SaveSettingsForCurrentUserAsync(settings, ct).ConfigureAwait(false);
    }
    #endregion

    #region AniloxRollerEditor

    /// <summary>
    /// Current-user variant; the pair below does the same work for a user id supplied by the
    /// caller.
    /// </summary>
    public static async Task<AniloxRollerEditorSettings?> LoadAniloxRollerEditorSettingsForCurrentUserAsync(
        this ISettingsRepository settingsRepository,
        CancellationToken ct)
    {
        return await ObjectFactory.Create<AniloxRollerEditorUserSettingsSaveLoadService>().LoadSettingsForCurrentUserAsync(ct).ConfigureAwait(false);
    }

    /// <summary>
    /// Saves under whichever user the service treats as current, not under an id given here.
    /// </summary>
    public static async Task<bool> SaveAniloxRollerEditorSettingsForCurrentUserAsync(
        this ISettingsRepository settingsRepository,
        AniloxRollerEditorSettings settings,
        CancellationToken ct)
    {
        return await ObjectFactory.Create<AniloxRollerEditorUserSettingsSaveLoadService>().SaveSettingsForCurrentUserAsync(settings, ct).ConfigureAwait(false);
    }

    /// <summary>
    /// The userId is not checked here, so an empty string reaches the service as is.
    /// </summary>
    public static async Task<AniloxRollerEditorSettings?> LoadAniloxRollerEditorSettingsAsync(
        this ISettingsRepository settingsRepository,
        string userId,
        CancellationToken ct)
    {
        return await ObjectFactory.Create<AniloxRollerEditorUserSettingsSaveLoadService>().LoadSettingsAsync(userId, ct).ConfigureAwait(false);
    }

    /// <summary>
    /// The argument order, userId then settings, matches the service's SaveSettingsAsync order, so
    /// they are forwarded in the same sequence.
    /// </summary>
    public static async Task<bool> SaveAniloxRollerEditorSettingsAsync(
        this ISettingsRepository settingsRepository,
        string userId,
        AniloxRollerEditorSettings settings,
        CancellationToken ct)
    {
        return await ObjectFactory.Create<AniloxRollerEditorUserSettingsSaveLoadService>().SaveSettingsAsync(userId, settings, ct).ConfigureAwait(false);
    }
    #endregion
    
    #region GroupSettings

    /// <summary>
    /// Current-user load; the two LoadGroupSettingsAsync overloads below take explicit user ids
    /// instead.
    /// </summary>
    public static async Task<GroupSettings?> LoadGroupSettingsForCurrentUserAsync(
        this ISettingsRepository settingsRepository,        
        CancellationToken ct)
    {
        return await ObjectFactory.Create<GroupUserSettingsSaveLoadService>().LoadSettingsForCurrentUserAsync(ct).ConfigureAwait(false);
    }

    /// <summary>
    /// Loads settings for several users in one service call and returns the service's list of
    /// string and GroupSettings pairs, or null, as it is. An empty userIds collection is forwarded
    /// rather than short-circuited here.
    /// </summary>
    public static async Task<IList<Tuple<string, GroupSettings>>?> LoadGroupSettingsAsync(
        this ISettingsRepository settingsRepository,
        IReadOnlyCollection<string> userIds,
        CancellationToken ct)
    {
        return await ObjectFactory.Create<GroupUserSettingsSaveLoadService>().LoadSettingsAsync(userIds, ct).ConfigureAwait(false);
    }
    
    /// <summary>
    /// Shares its name with the multi-user overload; a single string argument selects this one,
    /// since a string is not an IReadOnlyCollection&lt;string&gt;.
    /// </summary>
    public static async Task<GroupSettings?> LoadGroupSettingsAsync(
        this ISettingsRepository settingsRepository,
        string userId,
        CancellationToken ct)
    {
        return await ObjectFactory.Create<GroupUserSettingsSaveLoadService>().LoadSettingsAsync(userId, ct).ConfigureAwait(false);
    }

    /// <summary>
    /// Saves under the current user; SaveGroupSettingsAsync below takes an explicit id.
    /// </summary>
    public static async Task<bool> SaveGroupSettingsForCurrentUserAsync(
        this ISettingsRepository settingsRepository,
        GroupSettings groupSettings,
        CancellationToken ct)
    {
        return await ObjectFactory.Create<GroupUserSettingsSaveLoadService>().SaveSettingsForCurrentUserAsync(groupSettings, ct).ConfigureAwait(false);
    }
    
    /// <summary>
    /// This method takes the settings before the userId, while the service call below takes the
    /// userId first. Callers must follow this signature's order, not the service's.
    /// </summary>
    public static async Task<bool> SaveGroupSettingsAsync(
        this ISettingsRepository settingsRepository,
        GroupSettings groupSettings,
        string userId,
        CancellationToken ct)
    {
        // The arguments are swapped relative to this method's parameters so that they fit
        // SaveSettingsAsync(userId, settings, ct).
        return await ObjectFactory.Create<GroupUserSettingsSaveLoadService>().SaveSettingsAsync(userId, groupSettings, ct).ConfigureAwait(false);
    }
    #endregion

    #region UiSettings
    
    /// <summary>
    /// UI settings go through dedicated service methods named LoadUiSettingsForCurrentUserAsync and
    /// SaveUiSettingsForCurrentUserAsync, rather than the generic LoadSettingsForCurrentUserAsync
    /// used by most regions.
    /// </summary>
    public static async Task<UiSettings?> LoadUiSettingsForCurrentUserAsync(
        this ISettingsRepository settingsRepository,
        CancellationToken ct)
    {
        return await ObjectFactory.Create<UiSettingsSaveLoadService>().LoadUiSettingsForCurrentUserAsync(ct).ConfigureAwait(false);
    }

    /// <summary>
    /// Returns the service's bool; a null uiSettings is not rejected here.
    /// </summary>
    public static async Task<bool> SaveUiSettingsForCurrentUserAsync(
        this ISettingsRepository settingsRepository,
        UiSettings uiSettings,
        CancellationToken ct)
    {
        return await ObjectFactory.Create<UiSettingsSaveLoadService>().SaveUiSettingsForCurrentUserAsync(uiSettings, ct).ConfigureAwait(false);
    }
    #endregion
    
    #region CommandShortcuts

    /// <summary>
    /// Shortcut settings are loaded as one nullable List rather than a single object, so callers
    /// must handle both a null list and an empty one.
    /// </summary>
    public static async Task<List<UserCommandShortcutsSettings>?> LoadUserCommandShortcutsSettingsForCurrentUserAsync(
        this ISettingsRepository settingsRepository,
        CancellationToken ct)
    {
        return await ObjectFactory.Create<UserCommandShortcutsSettingsSaveLoadService>().LoadUserCommandShortcutsSettingsForCurrentUserAsync(ct).ConfigureAwait(false);
    }

    /// <summary>
    /// Takes the whole list in one call rather than individual shortcut entries.
    /// </summary>
    public static async Task<bool> SaveUserCommandShortcutsSettingsForCurrentUserAsync(
        this ISettingsRepository settingsRepository,        
        List<UserCommandShortcutsSettings> settings, 
        CancellationToken ct)
    {
        return await ObjectFactory.Create<UserCommandShortcutsSettingsSaveLoadService>().SaveUserCommandShortcutsSettingsForCurrentUserAsync(settings, ct).ConfigureAwait(false);
    }
    
    #endregion

    #region Widget

    /// <summary>
    /// Parameterless overload; the overload below shares this name but passes an explicit user id.
    /// </summary>
    public static async Task<WidgetSettings?> LoadWidgetSettingsForCurrentUserAsync(
        this ISettingsRepository settingsRepository,
        CancellationToken ct)
    {
        return await ObjectFactory.Create<WidgetSettingsSaveLoadService>().LoadWidgetSettingsForCurrentUserAsync(ct).ConfigureAwait(false);
    }
    
    /// <summary>
    /// Despite the ForCurrentUser name, this overload forwards a nullable userId to the service's
    /// matching overload, and that overload alone decides what a null id means.
    /// </summary>
    public static async Task<WidgetSettings?> LoadWidgetSettingsForCurrentUserAsync(
        this ISettingsRepository settingsRepository,
        string? userId,
        CancellationToken ct)
    {
        return await ObjectFactory.Create<WidgetSettingsSaveLoadService>().LoadWidgetSettingsForCurrentUserAsync(userId, ct).ConfigureAwait(false);
    }

    /// <summary>
    /// Saves without a user id, leaving the user to the service.
    /// </summary>
    public static async Task<bool> SaveWidgetSettingsForCurrentUserAsync(
        this ISettingsRepository settingsRepository,
        WidgetSettings widgetSettings,
        CancellationToken ct)
    {
        return await ObjectFactory.Create<WidgetSettingsSaveLoadService>().SaveWidgetSettingsForCurrentUserAsync(widgetSettings, ct).ConfigureAwait(false);
    }
    
    /// <summary>
    /// Same pattern as the loader with an id: the nullable userId goes to the service unchanged,
    /// placed before the settings to match its argument order.
    /// </summary>
    public static async Task<bool> SaveWidgetSettingsForCurrentUserAsync(
        this ISettingsRepository settingsRepository,
        string? userId,
        WidgetSettings widgetSettings,
        CancellationToken ct)
    {
        return await ObjectFactory.Create<WidgetSettingsSaveLoadService>().SaveWidgetSettingsForCurrentUserAsync(userId, widgetSettings, ct).ConfigureAwait(false);
    }
    #endregion
    #region ColorQualitySettings

    /// <summary>
    /// Color quality settings follow the generic per-user pattern with a nullable result.
    /// </summary>
    public static async Task<ColorQualitySettings?> LoadColorQualitySettingsForCurrentUserAsync(
        this ISettingsRepository settingsRepository,
        CancellationToken ct)
    {
        return await ObjectFactory.Create<ColorQualityUserSettingsSaveLoadService>().LoadSettingsForCurrentUserAsync(ct).ConfigureAwait(false);
    }

    /// <summary>
    /// Returns the service's success flag without interpretation.
    /// </summary>
    public static async Task<bool> SaveColorQualitySettingsForCurrentUserAsync(
        this ISettingsRepository settingsRepository,
        ColorQualitySettings settings,
        CancellationToken ct)
    {
        return await ObjectFactory.Create<ColorQualityUserSettingsSaveLoadService>().SaveSettingsForCurrentUserAsync(settings, ct).ConfigureAwait(false);
    }
    #endregion
    
    #region PowerBi
    /// <summary>
    /// Calls LoadSettingsAsync without any user id, unlike the per-user loaders, so the result does
    /// not depend on a user chosen here. The nullable return type leaves the null case to callers.
    /// </summary>
    public static async Task<PowerBiSettings?> GetPowerBiSettingsAsync(
        this ISettingsRepository settingsRepository,
        CancellationToken ct)
    {
        return await ObjectFactory.Create<PowerBiUserSettingsSaveLoadService>().LoadSettingsAsync(ct).ConfigureAwait(false);
    }
    
    /// <summary>
    /// Returns a plain Task with no success flag, so failure can only surface as an exception from
    /// the service. The parameter named jobMigrationSettings holds the PowerBiSettings being saved.
    /// </summary>
    public static async Task SavePowerBiSettingsAsync(
        this ISettingsRepository settingsRepository,
        PowerBiSettings jobMigrationSettings,
        CancellationToken ct)
    {
        await ObjectFactory.Create<PowerBiUserSettingsSaveLoadService>().SaveSettingsAsync(jobMigrationSettings, ct).ConfigureAwait(false);
    }

    #endregion
	
	#region OnLoginSettings
	
	/// <summary>
	/// Uses LoadSettingsOrCreateDefaultAsync, and the return type is non-nullable, unlike the
	/// per-user loaders that return T?.
	/// </summary>
	public static async Task<OnLoginSettings> GetOnLoginSettingsAsync(
		this ISettingsRepository settingsRepository,
		CancellationToken ct)
	{
		return await ObjectFactory.Create<OnLoginSettingsSaveLoadService>().LoadSettingsOrCreateDefaultAsync(ct).ConfigureAwait(false);
	}
	
	/// <summary>
	/// Like the PowerBi save, this returns no bool, so callers get no success indication beyond
	/// completion of the task.
	/// </summary>
	public static async Task SaveOnLoginSettingsAsync(
		this ISettingsRepository settingsRepository,
		OnLoginSettings settings,
		CancellationToken ct)
	{
		await ObjectFactory.Create<OnLoginSettingsSaveLoadService>().SaveSettingsAsync(settings, ct).ConfigureAwait(false);
	}
	
	#endregion
	
	#region LibraryGlobalSettings

	/// <summary>
	/// Another non-nullable loader built on LoadSettingsOrCreateDefaultAsync, with no user id
	/// passed, so callers get a LibraryGlobalSettings instance to work with.
	/// </summary>
	public static async Task<LibraryGlobalSettings> GetLibraryGlobalSettingsAsync(
		this ISettingsRepository settingsRepository,
		CancellationToken ct)
	{
		return await ObjectFactory.Create<LibraryGlobalSettingsSaveLoadService>().LoadSettingsOrCreateDefaultAsync(ct).ConfigureAwait(false);
	}
	
	/// <summary>
	/// Forwards the settings to SaveSettingsAsync without a user id and returns only completion.
	/// </summary>
	public static async Task SaveLibraryGlobalSettingsAsync(
		this ISettingsRepository settingsRepository,
		LibraryGlobalSettings settings,
		CancellationToken ct)
	{
		await ObjectFactory.Create<LibraryGlobalSettingsSaveLoadService>().SaveSettingsAsync(settings, ct).ConfigureAwait(false);
	}

	/// <summary>
	/// The GetOrCreate name reflects the LoadSettingsOrCreateDefaultAsync call underneath; the
	/// result type is non-nullable.
	/// </summary>
	public static async Task<GlobalMaintenanceMessageSettings> GetOrCreateGlobalMaintenanceMessageSettingsAsync(
		this ISettingsRepository settingsRepository,
		CancellationToken ct)
	{
		return await ObjectFactory.Create<GlobalMaintenanceMessageSettingsSaveLoadService>().LoadSettingsOrCreateDefaultAsync(ct).ConfigureAwait(false);
	}
	
	/// <summary>
	/// Save counterpart for the maintenance message settings; no result value comes back.
	/// </summary>
	public static async Task SaveGlobalMaintenanceMessageSettingsAsync(
		this ISettingsRepository settingsRepository,
		GlobalMaintenanceMessageSettings settings,
		CancellationToken ct)
	{
		await ObjectFactory.Create<GlobalMaintenanceMessageSettingsSaveLoadService>().SaveSettingsAsync(settings, ct).ConfigureAwait(false);
	}

	/// <summary>
	/// Same load-or-create pattern as the other entries in this region, with a non-nullable
	/// ProductionRecipeSettings result.
	/// </summary>
	public static async Task<ProductionRecipeSettings> GetOrCreateProductionRecipeSettingsAsync(
		this ISettingsRepository settingsRepository,
		CancellationToken ct)
	{
		return await ObjectFactory.Create<ProductionRecipeSettingsSaveLoadService>().LoadSettingsOrCreateDefaultAsync(ct).ConfigureAwait(false);
	}
	
	/// <summary>
	/// Saves through ProductionRecipeSettingsSaveLoadService and returns only completion.
	/// </summary>
	public static async Task SaveProductionRecipeSettingsAsync(
		this ISettingsRepository settingsRepository,
		ProductionRecipeSettings settings,
		CancellationToken ct)
	{
		await ObjectFactory.Create<ProductionRecipeSettingsSaveLoadService>().SaveSettingsAsync(settings, ct).ConfigureAwait(false);
	}	
	
	#endregion

	#region Spectrometer

	/// <summary>
	/// Although it uses the per-user LoadSettingsForCurrentUserAsync, this loader declares a
	/// non-nullable SpectrometerSettings return, unlike most per-user loaders above.
	/// </summary>
	public static async Task<SpectrometerSettings> LoadSpectrometerSettingsForCurrentUserAsync(
		this ISettingsRepository settingsRepository,
		CancellationToken ct
	)
	{
		return await ObjectFactory.Create<SpectrometerSettingsSaveLoadService>().LoadSettingsForCurrentUserAsync(ct).ConfigureAwait(false);
	}
	
	/// <summary>
	/// The parameter named uiSettings holds the SpectrometerSettings to persist; the service's bool
	/// is returned unchanged.
	/// </summary>
	public static async Task<bool> SaveSpectrometerSettingsForCurrentUserAsync(
		this ISettingsRepository settingsRepository,
		SpectrometerSettings uiSettings,
		CancellationToken ct
	)
	{
		return await ObjectFactory.Create<SpectrometerSettingsSaveLoadService>().SaveSettingsForCurrentUserAsync(uiSettings, ct).ConfigureAwait(false);
	}

	#endregion

	#region ImportExport

	/// <summary>
	/// Import/export settings also come back through a non-nullable return type from the per-user
	/// service load.
	/// </summary>
	public static async Task<UserImportExportSettings> LoadUserImportExportSettingsForCurrentUserAsync(
		this ISettingsRepository settingsRepository,
		CancellationToken ct
	)
	{
		return await ObjectFactory.Create<UserImportExportSettingsSaveLoadService>().LoadSettingsForCurrentUserAsync(ct).ConfigureAwait(false);
	}
	
	/// <summary>
	/// The method name drops the leading "User" used by its loader, and the parameter named
	/// uiSettings holds UserImportExportSettings; both go to the same service type.
	/// </summary>
	public static async Task<bool> SaveImportExportSettingsForCurrentUserAsync(
		this ISettingsRepository settingsRepository,
		UserImportExportSettings uiSettings,
		CancellationToken ct
	)
	{
		return await ObjectFactory.Create<UserImportExportSettingsSaveLoadService>().SaveSettingsForCurrentUserAsync(uiSettings, ct).ConfigureAwait(false);
	}

	#endregion
}
