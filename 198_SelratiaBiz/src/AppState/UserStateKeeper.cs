/*
 * Holds user state with no logic beyond field initializers; UserStateBase and its subclasses read
 * and write it through their properties. It carries the semaphore and the two settings DTO caches
 * with their last-clear time, plus the color quality cache and parsed custom naming. It also holds
 * tokens, settings objects, privileged SQL credentials and navigation data.
 */
using System.Collections.Concurrent;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Search;
using Selratia.Domain.Tuples;
using Selratia.Framework.CustomNaming;
using Selratia.Framework.Synchronization;

namespace Selratia.Biz.AppState;

// Purely for keeping data transcendent of scope
// Watch out for memory leaks!
public class UserStateKeeper
{
    /// <summary>
    /// GetExternalReferencesDependingOnConnection waits on this before expiring or filling the two
    /// caches below, for every user state that shares this keeper.
    /// </summary>
    internal SemaphoreSlimExtended semaphoreSlimExtended = new();

    // ReSharper disable once MemberCanBePrivate.Global
    internal readonly ColorQualityUserCache ColorQualityUserCache = new();
    /// <summary>
    /// Null means not yet loaded; the CustomNaming getter fills it on first read and never clears
    /// it.
    /// </summary>
    internal CustomNamingMap CustomNaming;

    /// <summary>
    /// Keyed by base URI; values may be null when the web settings load returned nothing.
    /// </summary>
    internal readonly ConcurrentDictionary<string, SettingsServerSettingsDto>
        WebAccessReferences = new();

    /// <summary>
    /// Keyed by connection string, with an empty string for a missing one.
    /// </summary>
    internal readonly ConcurrentDictionary<string, SettingsServerSettingsDto>
        DirectAccessReferences = new();

    /// <summary>
    /// Starting at creation time, the first expiry comes one timeout after construction unless a
    /// Principal assignment moves this to MinValue.
    /// </summary>
    internal DateTime LastCacheTime { get; set; } = DateTime.UtcNow;

    // Web user context, persisted to browser local storage or session
    internal string UserClipboard { get; set; }

    internal string WebApiDbAccessJwt { get; set; }
    /// <summary>
    /// When non-null, UserStateLocale.ConcernJwt returns this ahead of every other source;
    /// SetConcernJwt writes it.
    /// </summary>
    internal string ConcernJwtOverride { get; set; }
    internal string WebApiDbAccessRefreshToken { get; set; }
    internal GroupSettings GroupSettings { get; set; }
    internal LibraryStateSettings LibraryStateSettings { get; set; }
    internal UiSettings UiSettings { get; set; }
    internal WidgetSettings WidgetSettings { get; set; }
    internal ThicknessDefinitionEditorSettings ThicknessDefinitionEditorSettings { get; set; }
    internal AbsorbencyDefinitionEditorSettings AbsorbencyDefinitionEditorSettings { get; set; }
    internal AniloxRollerEditorSettings AniloxRollerEditorSettings { get; set; }
    internal SearchSettings SearchSettings { get; set; }
    internal ColorQualitySettings ColorQualitySettings { get; set; }
    internal ProductionAssessmentUserSettings ProductionAssessmentUserSettings { get; set; }
    internal SpectrometerSettings SpectrometerSettings { get; set; }

    internal UserImportExportSettings UserImportExportSettings { get; set; }


    internal bool IsTrustedSqlConnectionPrivileged { get; set; }

    internal string SqlUserIdPrivileged { get; set; }

    internal string SqlPasswordPrivileged { get; set; }

    // Application navigation context
    internal string ExternalUrlLastPath { get; set; }
}
