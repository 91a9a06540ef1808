/*
 * Synchronous command whose result is the read-only database connection returned by the main
 * controller's create-database routine; it only delegates to that controller and names its command
 * type.
 */
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.DependencyInjection;

namespace Selratia.Ui.Commands;

public class CreateDatabaseCommand : BaseCommandSync<IReadonlyColibriDbConnection>
{
  private readonly IMainControllerPoco mainController;

  public CreateDatabaseCommand(IColibriLoggerSingleton logger, IMainControllerPoco mainController,
    IObjectFactory objectFactory) : base(logger,
    objectFactory)
  {
    this.mainController = mainController;
  }

  /// <summary>
  /// Takes no parameters; the controller supplies the connection.
  /// </summary>
  protected override IReadonlyColibriDbConnection OnExecute()
  {
    return mainController.ToCreateDatabaseSlim();
  }

  public override ColibriCommandType ColibriCommandType => ColibriCommandType.CreateDatabaseColibriCommand;
}
