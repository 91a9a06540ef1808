/*
 * Decides whether the login behind a connection has enough server rights for a bacpac restore.
 * RestorePermissionCheckAsync runs three role-check scripts from IUserScripts one after another,
 * each through the script runner with its master flag set. It turns each integer result into a
 * bool and logs the three flags. The check passes if any one flag is true; otherwise it returns
 * false with a localized message. Errors are logged and rethrown.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;

namespace Selratia.Persistence.WinForms.Windows.BackupRestoreMigrate
{
    public class BacPacRestoreChecker : IBacPacRestoreChecker
    {
        private IColibriLoggerSingleton logger;

        private IUserScripts userScripts;
        private ISqlScriptRunner sqlScriptRunner;

        public BacPacRestoreChecker(IColibriLoggerSingleton logger, IUserScripts userScripts, ISqlScriptRunner sqlScriptRunner)
        {
            this.logger = logger;
            this.userScripts = userScripts;
            this.sqlScriptRunner = sqlScriptRunner;
        }
        /// <summary>
        /// Returns (true, "") when the login is permitted, else (false, localized message). Script
        /// failures are thrown, not turned into false.
        /// </summary>
        public async Task<Tuple<bool, string>> RestorePermissionCheckAsync(IReadonlyColibriDbConnection dbConnection, CancellationToken ct = default)
        {
            try
            {
                var isSysAdminScript = this.userScripts.IsSysAdminScript();
                // The awaits run in sequence, so a failing script stops the later checks.
                var isSysAdmin = await this.RunScriptWithResultToBool(dbConnection, isSysAdminScript, ct);

                var isDbCreatorScript = this.userScripts.IsDbCreatorScript();
                var isDbCreator = await this.RunScriptWithResultToBool(dbConnection, isDbCreatorScript, ct);

                var isDbManagerScript = this.userScripts.IsDbManagerScript();
                var isDbManager = await this.RunScriptWithResultToBool(dbConnection, isDbManagerScript, ct);

                this.logger.DebugFormat("Current SQL user for connection on '{0}' is: SysAdmin: '{1}'; DbCreator: '{2}', AzureAdmin: '{3}'.", dbConnection.DisplayName, isSysAdmin, isDbCreator, isDbManager);

                // Any one role is enough. For example, a login holding only the db creator role
                // yields (true, "").
                var isSufficientUser = isSysAdmin || isDbCreator || isDbManager;
                var errorMessage = isSufficientUser ? "" : LiteralsResx.NotEnoughPermissionsForBacPacRestore;

                return new Tuple<bool, string>(isSufficientUser, errorMessage);
            }
            catch (Exception e)
            {
                this.logger.Error("Could not do SQL bacpac restore check.", e);
                throw;
            }
        }


        /// <summary>
        /// Passes true as the runner's use-master flag and no extra argument, for every one of the
        /// three scripts.
        /// </summary>
        private async Task<bool> RunScriptWithResultToBool(IReadonlyColibriDbConnection dbConnection, FormattableString script, CancellationToken ct)
        {
            bool toUseMaster = true;
            int? intIsSysAdminResult = await this.sqlScriptRunner.ExecuteScriptWithIntResultAsync(dbConnection, toUseMaster, script, null, ct).ConfigureAwait(false);
            // A null or 0 result counts as false and any nonzero value as true, so 1 gives true.
            return intIsSysAdminResult.HasValue && intIsSysAdminResult.Value != 0;
        }
    }
}
