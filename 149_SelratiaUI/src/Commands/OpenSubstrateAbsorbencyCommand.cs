/*
 * Shows the substrate absorbency editor for a preview element. It resolves a new
 * EditSubstrateAbsorbencyViewModel from the object factory and makes it the main view model's
 * current view. It then loads the substrate data for the element's Oid into the view model.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.EditSubstrateAbsorbency.ViewModels;
using Selratia.Ui.Interfaces;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Ui.Commands
{
  public class OpenSubstrateAbsorbencyCommand : BaseCommandAsyncWithBaseResult<OpenPreviewElementCommandParameters>
  {
    private readonly IObjectFactory objectFactory;

    public OpenSubstrateAbsorbencyCommand(IColibriLoggerSingleton logger,
      IObjectFactory objectFactory) : base(logger, objectFactory)
    {
      this.objectFactory = objectFactory;
    }

    public override ColibriCommandType ColibriCommandType => ColibriCommandType.OpenSubstrateAbsorbencyColibriCommand;

    /// <summary>
    /// Each call resolves a view model through the factory, so each execution gets whatever
    /// instance the factory provides.
    /// </summary>
    private EditSubstrateAbsorbencyViewModel Create()
    {
      return objectFactory.Create<EditSubstrateAbsorbencyViewModel>();
    }

    protected override async Task<ICommandResultBase> OnExecuteAsync(OpenPreviewElementCommandParameters parameters, CancellationToken cancellationToken)
    {
      EditSubstrateAbsorbencyViewModel viewModel = Create();
      // The view model becomes current before its data is loaded. Because of
      // ConfigureAwait(false), the next line may continue on a thread-pool thread rather than the
      // original context.
      await parameters.MainViewModel.SetCurrentViewModelAsync(viewModel, cancellationToken).ConfigureAwait(false);
      // Loads the data using the Oid of the element passed in the parameters.
      await viewModel.SetSubstrateDataAsync(parameters.Element.Oid);
      return new CommandResult(true, string.Empty);
    }
  }
}
