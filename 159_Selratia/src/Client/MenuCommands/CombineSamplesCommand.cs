/*
 * Shows the sample-combination menu entry only to users with CombineSamples and opens a
 * StandardCloudForm through the TaskArgumentsHolder overload; the controller-and-worker override
 * does nothing.
 */
using System.ComponentModel;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.StandardCloud;
using Selratia.Ui.Message.Windows;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Permissions;

namespace Selratia.Client.MenuCommands;

public class CombineSamplesCommand : AbstractCommand
{
    public CombineSamplesCommand(State state, string key) : base(state, key)
    {
    }
    public override void Init()
    {
      IsVisible = ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.CombineSamples);

      Log?.Debug("CombineSamplesCommand.IsVisible = " + IsVisible);
    }

    public override void Execute(ControllerBase controller, BackgroundWorker worker)
    {
    }

    /// <summary>
    /// args is not read; every call that passes the permission check creates and shows a new form.
    /// </summary>
    public void Execute(TaskArgumentsHolder args)
    {
      if (!ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.CombineSamples))
      {
        return;
      }

      try
      {
        Control control = new StandardCloudForm();
        control.Show();
        // BringToFront after Show places the newly shown form at the front of the z-order.
        control.BringToFront();
      }
      catch (Exception ex)
      {
        // Errors from constructing or showing the form end here and are reported as a fatal error.
        MessageBoxHelper.Instance.FatalError(ex);
      }
    }

    private static readonly IColibriLogger? Log = ServiceLocator.ObjectFactory?.Create<IColibriLogger>();
  }
