/*
 * Main-menu command that switches the main view to a brand-and-design view model. It clears the
 * user's last external URL path and waits for the rich client's non-login subprocess tasks when
 * they exist. If the brand-and-design frontend is not running after those tasks, it fails with a
 * localized message; otherwise it creates the view model and sets it as current.
 */
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Localization.Abstractions;
using Selratia.Ui.BrandAndDesign.ViewModels;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Commands;

public class CreateBrandAndDesignCommand :
  BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>,
  IMainMenuCommand
{
  private readonly IObjectFactory objectFactory;

  public CreateBrandAndDesignCommand(IColibriLoggerSingleton logger, IObjectFactory objectFactory) : base(logger,
    objectFactory)
  {
    this.objectFactory = objectFactory;
  }

  public override ColibriCommandType ColibriCommandType => ColibriCommandType.CreateBrandAndDesignCommand;


  protected override async Task<ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel mainViewModel,
    CancellationToken cancellationToken)
  {
    var userState = objectFactory.Create<IUserState>();
    userState.ExternalUrlLastPath = string.Empty;

    var applicationRichClient = objectFactory.Create<IApplicationRichClient>();
    // When no task is set, the frontend check is skipped and the view opens directly.
    if (applicationRichClient.NotRequiredForLoginSubProcessTasks != null)
    {
      await applicationRichClient.NotRequiredForLoginSubProcessTasks.ConfigureAwait(false);

      if (!applicationRichClient.BrandAndDesignFrontendRunning)
      {
        return CommandResult.CreateFailedCommandResult(LiteralsResx.CouldNotStartRequiredSubProcesses);
      }
    }

    var brandAndDesignViewModel = objectFactory.Create<BrandAndDesignViewModel>();
    await mainViewModel.SetCurrentViewModelAsync(brandAndDesignViewModel, cancellationToken).ConfigureAwait(false);

    return CommandResult.CreateSuccessCommandResult();
  }
}
