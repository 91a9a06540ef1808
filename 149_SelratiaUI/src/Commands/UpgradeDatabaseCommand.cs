/*
 * A synchronous command whose result is the boolean returned by the main controller's
 * ToUpgradeDatabase call. It adds no checks or handling of its own around that call.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.DependencyInjection;

namespace Selratia.Ui.Commands;

public class UpgradeDatabaseCommand : BaseCommandSync<bool>
{
    private readonly IMainControllerPoco mainController;
    
    public UpgradeDatabaseCommand(
        IColibriLoggerSingleton logger,
        IObjectFactory objectFactory, IMainControllerPoco mainController) : base(logger, objectFactory)
    {
        this.mainController = mainController;
    }
    
    public override ColibriCommandType ColibriCommandType => ColibriCommandType.UpgradeDatabaseColibriCommand;

    protected override bool OnExecute()
    {
        return mainController.ToUpgradeDatabase();
    }
}
