/*
 * Opens a sample for editing after checking the user's permissions. IsEnabled asks the current
 * user state whether the principal holds any of the command's Permissions. Execution awaits the
 * loading delay and then reads the sample's folder type. For five folder types it requires a
 * matching read permission and returns a failure result when that permission is missing. Otherwise
 * it navigates to the sample and reports success.
 */
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.DependencyInjection;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;
using Selratia.Ui.Interfaces;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Ui.Commands
{
  public class OpenSampleCommand : BaseCommandAsyncWithBaseResult<IOpenEntityCommandParameters>, IOpenSampleCommand
  {
    private readonly IMainControllerPoco mainController;
    /// <summary>
    /// Kept separately so this class can resolve IUserState both in IsEnabled and during execution.
    /// </summary>
    private readonly IObjectFactory objectFactory;

    public OpenSampleCommand(IColibriLoggerSingleton logger, 
                              IMainControllerPoco mainController,
                              IObjectFactory objectFactory) : base(logger,
                              objectFactory)
    {
      this.mainController = mainController;
      this.objectFactory = objectFactory;
    }

    public override ColibriCommandType ColibriCommandType => ColibriCommandType.OpenSampleColibriCommand;

    /// <summary>
    /// A fresh IUserState is resolved on every read, so the answer follows the currently signed-in
    /// principal.
    /// </summary>
    public override bool IsEnabled =>
      this.objectFactory.Create<IUserState>()
        .Principal.HasOneOfColibriPermissions(Permissions);

    protected override async Task<ICommandResultBase> OnExecuteAsync(IOpenEntityCommandParameters parameters, CancellationToken cancellationToken)
    {
      await parameters.MainViewModel.StartArtificialDelayForLoadingAnimation(500).ConfigureAwait(true);
      // A null folder type, or any type that the checks below do not list, skips every permission
      // check and goes straight to navigation.
      FolderType? folderType = parameters.FolderType;
      ClaimsPrincipal principal = objectFactory.Create<IUserState>().Principal;
      // Each folder type maps to its own read permission. For example, FolderType.Backing requires
      // Permission.SubstrateR, and without it this method returns a failure result with
      // USER_HAS_NO_PERMISSIONS, and the sample does not open.
      if (folderType == FolderType.Catalog && !principal.HasColibriPermission(Permission.CatalogR))
      {
        return ErrorResult(LiteralsResx.USER_HAS_NO_PERMISSIONS);
      }
      else if (folderType == FolderType.Standard && !principal.HasColibriPermission(Permission.StandardR))
      {
        return ErrorResult(LiteralsResx.USER_HAS_NO_PERMISSIONS);
      }
      else if (folderType == FolderType.StandardTemplate && !principal.HasColibriPermission(Permission.StandardTemplateR))
      {
        return ErrorResult(LiteralsResx.USER_HAS_NO_PERMISSIONS);
      }
      else if (folderType == FolderType.Backing && !principal.HasColibriPermission(Permission.SubstrateR))
      {
        return ErrorResult(LiteralsResx.USER_HAS_NO_PERMISSIONS);
      }
      else if (folderType == FolderType.CalibrationBacking && !principal.HasColibriPermission(Permission.CalibrationSubstrateR))
      {
        return ErrorResult(LiteralsResx.USER_HAS_NO_PERMISSIONS);
      }

      // Reached only when the folder type's read permission is present, or when no check applies.
      this.mainController.ToEditSample(parameters.Oid);
      return CommandResult.CreateSuccessCommandResult();
    }

    /// <summary>
    /// Wraps a failure message in a CommandResult whose success flag is false.
    /// </summary>
    private static CommandResult ErrorResult(string reason)
    {
      return new CommandResult(false, reason);
    }
  }
}
