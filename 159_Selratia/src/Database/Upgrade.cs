using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tuples;
using Selratia.Framework.Abstractions.Dtos;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;
using Selratia.Ui.Message.Windows;

namespace Selratia.Database;

/// <summary>
/// The check of the connected database's version against the program's, made after login, and the
/// texts the upgrade dialog shows.
/// </summary>
public static class Upgrade
{
    /// <summary>
    /// True when the connected database fits the program. A database that needs an upgrade is
    /// upgraded by a user holding the database admin permission (in <paramref name="permissions"/>)
    /// through the UpgradeDatabase dialog, whose outcome decides; other users are told that an
    /// administrator has to do it. A database the program cannot use (newer or obsolete) is refused.
    /// </summary>
    public static bool CheckDatabaseSignature(ISet<string> permissions)
    {
        var objectFactory = ServiceLocator.ObjectFactory;
        var connection = objectFactory.Create<IUserState>().GetCurrentUserDbConnection().ReadonlyColibriDbConnection;
        var migrationService = objectFactory.Create<IAllConcernsMigrationService>();
        // Blocks through Task.Run so the async comparison does not capture the UI context.
        var upgradeInfo = Task.Run(() => migrationService.CompareDbToAssemblyVersionAsync(connection, CancellationToken.None)).Result;

        switch (upgradeInfo.RelevantDbVersion)
        {
            case DatabaseVersionState.VersionsMatch:
                return true;

            case DatabaseVersionState.NeedsUpgrade:
                // Permission ids are compared without case: the permission lists hold them upper-cased.
                bool mayUpgrade = permissions != null
                                  && permissions.Any(p => string.Equals(p, Permission.AdminDbAllowed.Id, StringComparison.OrdinalIgnoreCase));
                if (!mayUpgrade)
                {
                    MessageBoxHelper.Instance.Warning(LiteralsResx.DB_UPGRADE_NEED_ADMINROLE);
                    return false;
                }

                var oldDbVersionInfo = objectFactory.Create<IColibriStatusPoco>().DbVersion;
                using (var upgradeDatabase = new UpgradeDatabase(oldDbVersionInfo, upgradeInfo, connection))
                {
                    upgradeDatabase.ShowDialog();
                    return upgradeDatabase.WasLastUpgradeSuccessful;
                }

            default:
                MessageBoxHelper.Instance.Warning(LiteralsResx.DB_NEWER_THAN_COLIBRI);
                return false;
        }
    }

    /// <summary>
    /// What the upgrade changes: the database's present version and the parts (concerns) that need
    /// the upgrade, e.g. "27.3 (Colibri, Match)".
    /// </summary>
    public static string GetUpdateInfo(IVersionHelper versionHelper, DboSchemaVersionInfo oldDbVersionInfo, AllConcernUpgradeInfo concern)
    {
        var concerns = concern?.IncompatibleConcerns
            .Select(c => c.Concern?.Trim().Trim('(', ')'))
            .Where(c => !string.IsNullOrEmpty(c))
            .ToArray() ?? Array.Empty<string>();
        var version = oldDbVersionInfo?.ToString() ?? string.Empty;
        return concerns.Length == 0 ? version : $"{version} ({string.Join(", ", concerns)})";
    }

    /// <summary>
    /// The program's version as the About box shows it; empty without a version helper.
    /// </summary>
    public static string GetColibriVersionString(IVersionHelper versionHelper)
    {
        return versionHelper?.VersionCaption() ?? string.Empty;
    }
}
