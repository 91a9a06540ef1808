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
using Microsoft.ApplicationBlocks.UIProcess.WinForms;

namespace Selratia.Client.MenuCommands
{
  /// <summary>
  /// Class NewCalibrationSubstrateCommand.
  /// </summary>
  /// <seealso cref="Colibri.Framework.AbstractCommand" />
  public class NewCalibrationSubstrateCommand : Selratia.Framework.AbstractCommand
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
    public NewCalibrationSubstrateCommand(State state, string key)
        : base(state, key)
    {
    }

    /// <summary>
    /// Handles the initialisation of the command.
    /// — runs BEFORE Execute(Controller, Worker)
    /// </summary>
    public override void Init()
    {
      // SubstrateW alone controls visibility, and it is evaluated only when Init runs.
      IsVisible = ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.SubstrateW);
      // The log text uses the name NewSubstrateCommand, not this class name, so search for that
      // when reading the logs.
      Log?.Debug("NewSubstrateCommand.IsVisible = " + IsVisible);
    }

    /// <summary>
    /// Executes the specified controller.
    /// — runs AFTER Init()
    /// </summary>
    /// <param name="controller">Controller.</param>
    /// <param name="worker">The background worker used by the controller class to execute tasks asynchronously.</param>
    public override void Execute(ControllerBase controller, BackgroundWorker worker)
    {
      // Not implemented & not used.
    }

    /// <summary>
    /// Opens the editor for a new calibration substrate.
    /// </summary>
    /// <param name="args">The task arguments.</param>
    /// <param name="showInTaskbar">Whether the editor is shown in the taskbar.</param>
    public void Execute(TaskArgumentsHolder args, bool showInTaskbar = false)
    {
      // The permission is rechecked because this overload can be invoked directly; without it, the
      // call returns with no message.
      if (!ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.SubstrateW))
        return;

      try
      {
        // Any exception from creating the substrate or building the form is shown as a fatal
        // error.
        StandardDefForm standardDefForm = new StandardDefForm();
        // The user must pick a target folder, because a new substrate has no folder yet.
        standardDefForm.ForceSelectTargetFolder = TRI_STATE_BOOL.TRUE;
        ISubstrate calibrationSubstrate = ColibriBusinessObjectFactory.CreateCalibrationSubstrate();
        // The substrate is wrapped before the form is shown, so the form opens with the data
        // already in place.
        standardDefForm.StandardData = new StandardData(calibrationSubstrate);
        // The form stays out of the taskbar unless the caller asks for it.
        if (showInTaskbar)
        {
          standardDefForm.ShowInTaskbar = true;
        }

        // Show is non-modal, so this method returns while the editor is still open.
        standardDefForm.Show();
      }
      catch (Exception ex)
      {
        MessageBoxHelper.Instance.FatalError(ex);
      }
    }
  }
}
