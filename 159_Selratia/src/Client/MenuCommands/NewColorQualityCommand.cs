using System.ComponentModel;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Permissions;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;

namespace Selratia.Client.MenuCommands
{
  /// <summary>
  /// Clas NewColorQualityCommand
  /// </summary>
  /// <seealso cref="Colibri.Framework.AbstractCommand" />
  public partial class NewColorQualityCommand : Selratia.Framework.AbstractCommand
  {
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="state">State.</param>
    /// <param name="key">Key.</param>
    public NewColorQualityCommand(Microsoft.ApplicationBlocks.UIProcess.State state, string key)
        : base(state, key)
    {
    }

    /// <summary>
    /// Handles the initialisation of the command.
    /// — runs BEFORE Execute(Controller, Worker)
    /// </summary>
    public override void Init()
    {
      // ColorQualityEdit alone controls visibility; the permission is not checked again before
      // running.
      IsVisible = ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.ColorQualityEdit);
    }

    /// <summary>
    /// Executes the specified controller.
    /// — runs AFTER Init()
    /// </summary>
    /// <param name="controller">Controller.</param>
    /// <param name="worker">The background worker used by the controller class to execute tasks asynchronously.</param>
    public override void Execute(ControllerBase controller, BackgroundWorker worker)
    {
      // This calls the parameterless Execute, which is declared in the other part of this partial
      // class.
      Execute();
    }
  }
}
