using System;
using System.ComponentModel;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Biz.Interfaces;
using Selratia.BusinessObject;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Factory;
using Selratia.Framework.Interfaces;
using Selratia.Permissions;
using Selratia.Ui.Message.Windows;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;

namespace Selratia.Client.MenuCommands
{
  /// <summary>
  /// Class NewQCTemplateCommand.
  /// </summary>
  /// <seealso cref="Colibri.Framework.AbstractCommand" />
  public class NewQCTemplateCommand : Selratia.Framework.AbstractCommand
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
    public NewQCTemplateCommand(State state, string key)
        : base(state, key)
    {
    }

    /// <summary>
    /// Handles the initialisation of the command.
    /// — runs BEFORE Execute(Controller, Worker)
    /// </summary>
    public override void Init()
    {
      IsVisible = ServiceLocator.ObjectFactory.Create<IUserState>().Principal
        .HasColibriPermission(Permission.QcTemplateW);
      Log?.Debug("NewQCTemplateCommand.IsVisible = " + IsVisible);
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
    /// Opens the QC editor for a new QC template based on the default job template.
    /// </summary>
    /// <param name="args">The task arguments.</param>
    /// <param name="showInTaskbar">Whether the editor is shown in the taskbar.</param>
    public void Execute(TaskArgumentsHolder args, bool showInTaskbar = false)
    {
      if (!ServiceLocator.ObjectFactory.Create<IUserState>().Principal
        .HasColibriPermission(Permission.QcTemplateW))
        return;

      try
      {
        // The default job template is cloned so the QC editor works on a copy and never on the
        // default itself.
        IJob targetInstance = (IJob)ColibriBusinessObjectFactory.GetDefaultJobTemplate().Clone(false);
        // Any exception in cloning or creating the editor is shown as a fatal error.
        IBOEditor editor = SelratiaInstanceFactory.CreateInstanceQCMainForm();
        // The business object is assigned before MyShow, so the editor displays the cloned
        // template.
        editor.BO = targetInstance;

        // The editor stays out of the taskbar unless the caller asks for it.
        if (showInTaskbar)
        {
          editor.ShowInTaskbar = true;
        }

        editor.MyShow();
      }
      catch (Exception ex)
      {
        MessageBoxHelper.Instance.FatalError(ex);
      }
    }
  }
}
