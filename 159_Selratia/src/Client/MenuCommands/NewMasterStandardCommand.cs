using System;
using System.ComponentModel;
using System.Windows.Forms;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Biz.Interfaces;
using Selratia.BusinessObject;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.EditSample;
using Selratia.EditSample.Model;
using Selratia.Framework.Interfaces;
using Selratia.Permissions;
using Selratia.Ui.Message.Windows;
using Microsoft.ApplicationBlocks.UIProcess;

namespace Selratia.Client.MenuCommands
{
  /// <summary>
  /// Class NewMasterStandardCommand.
  /// </summary>
  /// <seealso cref="Colibri.Framework.AbstractCommand" />
  public class NewMasterStandardCommand : Selratia.Framework.AbstractCommand
  {
    /// <summary>
    /// Logger
    /// </summary>
    private static readonly IColibriLogger Log = ServiceLocator.ObjectFactory?.Create<IColibriLogger>();

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="state">State.</param>
    /// <param name="key">Key.</param>
    public NewMasterStandardCommand(State state, string key)
        : base(state, key)
    {
    }

    /// <summary>
    /// Handles the initialisation of the command.
    /// — runs BEFORE Execute(Controller, Worker)
    /// </summary>
    public override void Init()
    {
      // NewMasterstandardFromDefaultAllowed alone controls visibility, evaluated in Init.
      IsVisible = ServiceLocator.ObjectFactory.Create<IUserState>().Principal
        .HasColibriPermission(Permission.NewMasterstandardFromDefaultAllowed);
      Log?.Debug("NewMasterStandardCommand.IsVisible = " + IsVisible);
    }

    /// <summary>
    /// Executes the specified controller.
    /// — runs AFTER Init()
    /// </summary>
    /// <param name="controller">Controller.</param>
    /// <param name="worker">The background worker used by the controller class to execute tasks asynchronously.</param>
    public override void Execute(Microsoft.ApplicationBlocks.UIProcess.WinForms.ControllerBase controller,
      BackgroundWorker worker)
    {
      // Not implemented & not used.
    }

    /// <summary>
    /// Opens the editor for a new master standard based on the default standard.
    /// </summary>
    /// <param name="args">The task arguments.</param>
    /// <param name="showInTaskbar">Whether the editor is shown in the taskbar.</param>
    public void Execute(TaskArgumentsHolder args, bool showInTaskbar = false)
    {
      // Direct callers face the same permission gate, which returns silently when the user lacks
      // it.
      if (!ServiceLocator.ObjectFactory.Create<IUserState>().Principal
        .HasColibriPermission(Permission.NewMasterstandardFromDefaultAllowed))
        return;

      // Any exception while cloning or opening the editor is reported as a fatal error.
      try
      {
        StandardDefForm standardDefForm = new StandardDefForm();
        // The user must choose a target folder for the new standard.
        standardDefForm.ForceSelectTargetFolder = TRI_STATE_BOOL.TRUE;
        // The default standard is cloned so it is never edited in place; the three flags are
        // passed to Clone as they stand.
        IStandard standard = (IStandard)((SampleImpl)ColibriBusinessObjectFactory.GetDefaultStandard()).Clone(false, true, false);
        // The copy always starts in Development status, whatever status the default standard has.
        standard.Status = SampleLifeCycleStatus.Development;
        standardDefForm.StandardData = new StandardData(standard);

        if (showInTaskbar)
        {
          standardDefForm.ShowInTaskbar = true;
        }

        // Show is non-modal.
        standardDefForm.Show();
      }
      catch (Exception ex)
      {
        MessageBoxHelper.Instance.FatalError(ex);
      }
    }
  }
}
