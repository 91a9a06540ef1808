/*
 * Shows the third-party license text in a large modal dialog. The async entry point wraps a
 * synchronous helper in a completed task. The helper returns a failure result when no modal stack
 * provider is given. Otherwise it pushes an inline frame view model, pointed at FileUrl, onto the
 * provider's modal stack with a Close button.
 */
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Main.ViewModels;
using Selratia.Ui.Modal;
using Selratia.Ui.Modal.Models;

namespace Selratia.Ui.Commands
{
  public class
    OpenThirdPartyLicensesFromLoginCommand : BaseCommandAsyncWithBaseResult<IModalStackProvider>
  {
    /// <summary>
    /// The relative path of the license file, which the inline frame view model loads.
    /// </summary>
    private const string FileUrl = "/ramphastos/File/Colibri.Ui/Colibri.Ui/LICENSE-3RD-PARTY.txt";

    public OpenThirdPartyLicensesFromLoginCommand(IColibriLoggerSingleton logger, IObjectFactory objectFactory) : base(
      logger, objectFactory)
    {
    }

    public override ColibriCommandType ColibriCommandType => ColibriCommandType.OpenThirdPartyLicensesColibriCommand;

    public override string DisplayName => LiteralsResx.ThirdPartyLicenses;

    /// <summary>
    /// Always enabled, with no permission check against user state.
    /// </summary>
    public override bool IsEnabled => true;

    protected override Task<ICommandResultBase> OnExecuteAsync(IModalStackProvider modalStackProvider, CancellationToken cancellationToken)
    {
      // No awaiting is needed, because the work is synchronous and the result is returned as an
      // already completed task.
      return Task.FromResult<ICommandResultBase>(OnExecute(modalStackProvider));
    }

    private static CommandResult OnExecute(IModalStackProvider modalStackProvider)
    {
      if (modalStackProvider == null)
      {
        // A null provider produces a failure result with the EMPTY literal, and no dialog is
        // shown.
        return new CommandResult(false, LiteralsResx.EMPTY);
      }

      var frameViewModel = new InlineFrameViewModel(FileUrl)
      {
        Title = LiteralsResx.ThirdPartyLicenses
      };

      // Both callbacks always return true, and the second button label is empty.
      modalStackProvider.ModalStackViewModel.PushModalDialog(LiteralsResx.ThirdPartyLicenses, frameViewModel,
        LiteralsResx.CLOSE, string.Empty,
        () => true,
        () => true,
        ModalDialogSize.Large);

      return CommandResult.CreateSuccessCommandResult();
    }
  }
}
