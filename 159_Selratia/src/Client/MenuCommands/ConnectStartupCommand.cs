/*
 * Performs the connection step at application start. ExecuteInternal requires a device license,
 * copies its time-based values to MainController and records the usage timestamp. If the user is
 * already logged in, it initializes persistence and stops. Otherwise it can log an authenticated
 * Windows user in automatically against the first configured connection, building a claims
 * principal from directory groups, Selratia groups, permissions and group settings. It then
 * refreshes the commands of MainController and saves UIP state. Execute then hides the
 * RamphastosCefForm when a classic or classic hybrid mode is active.
 */
using System.ComponentModel;
using System.Security.Claims;
using System.Security.Principal;
using Selratia.Auth.Adapters.Facades;
using Selratia.Biz.Datasets;
using Selratia.Biz.UserAdmin;
using Selratia.BusinessLayer;
using Selratia.DataLayer;
using Selratia.Database;
using Selratia.Domain;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.RepositoryExtensions.Settings;
using Selratia.Licensing.Abstractions;
using Selratia.Services.Legacy.ApplicationUtils;
using Selratia.Ui.Message.Windows;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using Selratia.Framework;
using Selratia.Framework.Interfaces;

namespace Selratia.Client.MenuCommands;

public class ConnectStartupCommand : AbstractCommand
{
    private MainController? mainController;

    public ConnectStartupCommand(State state, string key) : base(state, key)
    {
    }

    public override void Init()
    {
    }

    public override void Execute(ControllerBase controller, BackgroundWorker? worker)
    {
      ExecuteInternal(controller, worker);

      // Runs even when ExecuteInternal returned early for a missing license or reported a caught
      // error.
      HideRamphastosFormIfRequired();
    }

    private void HideRamphastosFormIfRequired()
    {
      // A missing IColibriClassicUi counts as neither mode, so nothing is hidden.
      bool hideRamphastosForm = (ServiceLocator.ObjectFactory.Create<IColibriClassicUi>()?.UseClassicMode() ?? false)
                                || (ServiceLocator.ObjectFactory.Create<IColibriClassicUi>()?.UseClassicHybridMode() ?? false);

      if (!hideRamphastosForm) return;

      var openForms = Application.OpenForms;
      foreach (Form open in openForms)
      {
        if (open.Name == "RamphastosCefForm")
        {
          // Hide leaves the form open, so it stays in Application.OpenForms.
          open.Hide();
        }
      }
    }

    public void ExecuteInternal(ControllerBase controller, BackgroundWorker? worker)
    {
      // This cast and the factory call below sit outside the try, so a controller that is not a
      // MainController throws out of Execute instead of reaching the fatal error box.
      mainController = (MainController)controller;
      var loginStateController = ServiceLocator.ObjectFactory.Create<ILoginStateController>();
      try
      {
        // Without a license only the status is logged; no message is shown and the rest of
        // startup, including the timestamp update, is skipped.
        if (!ServiceLocator.ObjectFactory.Create<ILicenseManager>().TryGetLicense(out ISelratiaDeviceLicense? deviceLicense))
        {
          Log?.Debug(deviceLicense.LicenseFileStatus);

          return;
        }

        mainController.IsLicenseTimeBased = deviceLicense.IsTimeBased;
        mainController.RemainingTestPeriodPercent = deviceLicense.RemainingTestPeriodPercent;

        RegistryReaderWriter.Instance.UpdateLastUsageTimeStamp();

        IUserDbConnection uc = ServiceLocator.ObjectFactory.Create<IUserState>().GetCurrentUserDbConnection();

        // For an existing login, persistence is initialized from the read-only connection of the
        // current user connection, with ConnectionString.EndInit after Init, the same order as in
        // the Windows login path.
        if (loginStateController.IsInState(AppStates.LoggedIn))
        {
          SelratiaPersistenceManager.Init(uc.ReadonlyColibriDbConnection.ConnectionString);
          Selratia.DataLayer.ConnectionString.Instance.EndInit();
          return;
        }

        //Check if Windows login is enabled. Check if anonymous user and set login state.
        var identity = WindowsIdentity.GetCurrent();
        // Only an authenticated Windows identity is tried; otherwise the method ends with the
        // login state unchanged.
        if (identity.IsAuthenticated)
        {
          string windowsUserName = identity.Name;
          Log?.DebugFormat("Windows User Name: '{0}'.", windowsUserName);
          // The full windowsUserName is used for the directory and authentication lookups, while
          // the extracted userName is used for group settings and the claims identity.
          string userName = ServiceLocator.ObjectFactory.Create<IAdsService>().ExtractUserName(windowsUserName);
          IReadonlyColibriDbConnection? firstConnection = ((IApplication)ServiceLocator.ObjectFactory.Create<IApplicationRichClient>()).Connections.FirstOrDefault();

          //Try to login automatically with current active directory user, when function enabled.
          if (firstConnection is { UseWindowsIdentityForColibriLogin: true, ForceLoginWindow: false })
          {
            uc.TrySetColibriDbConnection(firstConnection);

            SelratiaPersistenceManager.Init(firstConnection.ConnectionString);
            Selratia.DataLayer.ConnectionString.Instance.EndInit();

            ISet<string> windowsUserGroupNames = new HashSet<string>();
            LDAPConfigDS ldapConfigDS = AuthenticationHelper.GetLdapConfig();
            // The directory group lookup runs unless the first LDAP config row has
            // TokenAuthenticationOnly set to true. With no rows, a null value or false it runs; in
            // the token-only case the group set stays empty.
            if (ldapConfigDS.LDAPConfig.Count <= 0 || ldapConfigDS.LDAPConfig[0].IsTokenAuthenticationOnlyNull() ||
                !ldapConfigDS.LDAPConfig[0].TokenAuthenticationOnly)
            {
                // With no LDAP config rows the lookup uses an empty root.
                string rootDse = ldapConfigDS.LDAPConfig.Count > 0 ? ldapConfigDS.LDAPConfig[0].Root : string.Empty;
                windowsUserGroupNames = ServiceLocator.ObjectFactory.Create<IAdsService>().GetAdUserGroupNames(windowsUserName, rootDse);
            }

            IDictionary<Guid, string> userGroups = ServiceLocator.ObjectFactory.Create<IWindowsAuthenticationService>().GetSelratiaUserGroupIDs(windowsUserGroupNames, identity, CancellationToken.None);
            // With no matching Selratia user groups, no principal is set and nothing further
            // happens here.
            if (userGroups.Count > 0)
            {
              IDictionary<Guid, string> roleIdentifierDictionary = new Dictionary<Guid, string>();
              ISet<string> permissions = ServiceLocator.ObjectFactory.Create<IAuthenticationService>().GetAuthentication(windowsUserName, userGroups, roleIdentifierDictionary, CancellationToken.None);

              // The principal is built only when Upgrade.CheckDatabaseSignature accepts the
              // permission set.
              if (Upgrade.CheckDatabaseSignature(permissions))
              {
                DataBaseGarbageCollector collector = new();
                collector.DoWork();
                ISettingsRepository settingsRepository = ServiceLocator.ObjectFactory.Create<ISettingsRepository>();
                // Task.Run moves the async load onto the thread pool, so blocking on Result here
                // does not rely on the synchronization context of the calling thread. A failure
                // surfaces as AggregateException and is caught below.
                GroupSettings? groupSettings = Task.Run(() => settingsRepository.LoadGroupSettingsAsync(userName, CancellationToken.None)).Result;
                // Missing group settings leave all three group OIDs null.
                Guid? folderAccessGroupOid = groupSettings?.FolderAccessGroupOid;
                Guid? inkMatchDefaultGroupOid = groupSettings?.InkMatchDefaultGroupOid;
                Guid? evaluationDefaultGroupOid = groupSettings?.EvaluationDefaultGroupOid;
                ClaimsPrincipal principal =
                    new(DiContainer.CreateScoped<IClaimsIdentityFactory>().CreateClaimsIdentity(userName, string.Empty, userGroups, permissions, null, createFromAd: false, new List<Tuple<IDictionary<Guid, string>, string>>(), string.Empty, string.Empty, folderAccessGroupOid, CancellationToken.None, inkMatchDefaultGroupOid, evaluationDefaultGroupOid));
                // The principal is stored in IUserState before UpdatePrincipal and
                // InitCommandsWithPermissions because the Init methods of the commands read their
                // visibility from that principal.
                ServiceLocator.ObjectFactory.Create<IUserState>().SetPrincipal(principal);
                mainController.UpdatePrincipal();

                mainController.InitCommandsWithPermissions();

                mainController.State.Save();
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        MessageBoxHelper.Instance.FatalError(ex);
      }
    }

    private static readonly IColibriLogger? Log = ServiceLocator.ObjectFactory?.Create<IColibriLogger>();
  }
