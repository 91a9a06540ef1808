/*
 * Navigates to a new job report template after a loading delay. The main view model runs its
 * artificial loading animation delay with the argument 500. The main controller then switches to a
 * new job report template with the flag true, and a success result with an empty message is
 * returned.
 */
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Commands;

public class NewJobReportTemplateCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel> , INewJobReportTemplateCommand
{
    private readonly IMainControllerPoco mainController;

    public NewJobReportTemplateCommand(IColibriLoggerSingleton logger, IMainControllerPoco mainController, IObjectFactory objectFactory) : base(logger, objectFactory)
    {
        this.mainController = mainController;
    }

    public override ColibriCommandType ColibriCommandType => ColibriCommandType.NewJobReportTemplateColibriCommand;

    protected override async Task<ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters, CancellationToken cancellationToken)
    {
        // ConfigureAwait(true) resumes on the captured context, so the controller call runs where
        // the command was started.
        await parameters.StartArtificialDelayForLoadingAnimation(500).ConfigureAwait(true);

        mainController.ToNewJobReportTemplate(true);

        return new CommandResult(true, string.Empty);
    }
}
