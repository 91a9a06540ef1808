/*
 * Per-user session contract: the principal, access tokens, settings objects for each area,
 * privileged SQL credentials and identity queries. Beside the Principal setter,
 * UpdatePrincipalFromToken is the second member that changes the principal, taking an access token
 * string.
 */
using System;
using System.Collections.Generic;
using System.Security.Claims;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Search;
using Selratia.Domain.Tuples;
using Selratia.Framework.CustomNaming;

namespace Selratia.Domain.Interfaces.Biz.AppState;

/// <summary>
///     Holds objects, data and status flags that are associated with the application users current state e.g. current
///     user, current online db, readonly mode, runtime values
/// </summary>
public interface IUserState
{
    ClaimsPrincipal Principal { get; set; }

    /// <summary>
    /// Nullable, so callers must treat an empty clipboard as null.
    /// </summary>
    string? UserClipboard { get; set; }

    /// <summary>
    /// Each settings area is a separately settable object; ILoginStateController loads and saves
    /// them by taking the whole IUserState.
    /// </summary>
    GroupSettings GroupSettings { get; set; }
    LibraryStateSettings LibraryStateSettings { get; set; }
    UiSettings UiSettings { get; set; }
    UserImportExportSettings UserImportExportSettings { get; set; }
    WidgetSettings WidgetSettings { get; set; }
    SearchSettings SearchSettings { get; set; }
    ThicknessDefinitionEditorSettings ThicknessDefinitionEditorSettings { get; set; }
    AniloxRollerEditorSettings AniloxRollerEditorSettings { get; set; }
    AbsorbencyDefinitionEditorSettings AbsorbencyDefinitionEditorSettings { get; set; }
    ColorQualitySettings ColorQualitySettings { get; set; }
    ProductionAssessmentUserSettings ProductionAssessmentUserSettings { get; set; }
    SpectrometerSettings SpectrometerSettings { get; set; }

    /// <summary>
    /// Both tokens are nullable and settable, so they can be replaced together; ConcernJwt, by
    /// contrast, has only a getter.
    /// </summary>
    string? WebApiDbAccessJwt { get; set; }
    string? WebApiDbAccessRefreshToken { get; set; }
    string? ConcernJwt { get; }

    CustomNamingMap CustomNaming { get; }

    string SqlUserIdPrivileged { get; set; }
    string SqlPasswordPrivileged { get; set; }

    /// <summary>
    /// Nullable and read-only here; IWebApiDbAccessSettingsReadService returns the same DTO type,
    /// also nullable.
    /// </summary>
    SettingsServerSettingsDto? SettingsServerSettings { get; }

    string ExternalUrlLastPath { get; set; }

    string GetUserId();

    string GetDisplayName();

    bool IsLoggedIn();

    /// <summary>
    /// Nullable result: callers must handle having no current user database connection.
    /// </summary>
    IUserDbConnection? GetCurrentUserDbConnection();

    IList<Guid> GetUserGroups();

    TimeZoneInfo GetUserTimeZone();

    Guid GetUserOid();

    bool IsInColibriGroup(Guid groupOid);

    IList<Guid> GetPermissions();

    bool HasColibriPermissionForFolderType(FolderType folderType);

    void UpdatePrincipalFromToken(string accessToken);

    /// <summary>
    /// Read-only handle; the cache itself supports add, lookup by Guid and remove.
    /// </summary>
    IColorQualityUserCache ColorQualityUserCache { get; }
}
