/*
 * Navigates to a new recipe calculation for a given template. The parameters class pairs the
 * template Oid with the host view model. OnExecuteAsync runs the host's artificial loading delay
 * with the argument 500, then passes the Oid to the main controller's ToNewRecipeCalculation and
 * returns success with an empty message.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Commands;

/// <summary>
/// The Oid is stored as given; Guid.Empty is not rejected here.
/// </summary>
public class NewRecipeFromTemplateCommandParameters
{
    public Guid TemplateOid { get; }
    public IModalStackProviderAndMainViewModel ModalStackProviderAndMainViewModel { get; }

    public NewRecipeFromTemplateCommandParameters(Guid templateOid, IModalStackProviderAndMainViewModel modalStackProviderAndMainViewModel)
    {
        TemplateOid = templateOid;
        ModalStackProviderAndMainViewModel = modalStackProviderAndMainViewModel;
    }
}

public class NewRecipeFromTemplateCommand : BaseCommandAsyncWithBaseResult<NewRecipeFromTemplateCommandParameters>, INewRecipeFromTemplateCommand
{
    private readonly IMainControllerPoco mainController;

    public NewRecipeFromTemplateCommand(IColibriLoggerSingleton logger, IMainControllerPoco mainController, IObjectFactory objectFactory) : base(logger, objectFactory)
    {
        this.mainController = mainController;
    }

    public override ColibriCommandType ColibriCommandType => ColibriCommandType.NewRecipeFromTemplateColibriCommand;

    protected override async Task<ICommandResultBase> OnExecuteAsync(NewRecipeFromTemplateCommandParameters parameters, CancellationToken cancellationToken)
    {
        // The delay runs on the view model taken from the parameters, and the continuation stays
        // on the captured context for the controller call.
        await parameters.ModalStackProviderAndMainViewModel.StartArtificialDelayForLoadingAnimation(500).ConfigureAwait(true);

        mainController.ToNewRecipeCalculation(parameters.TemplateOid);

        return new CommandResult(true, string.Empty);
    }
}
