using System;
using System.ComponentModel;
using System.Windows.Forms;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework.Interfaces;
using Selratia.Framework.SequentialGuids;
using Selratia.Permissions;
using Selratia.Ui.Message.Windows;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;

namespace Selratia.Client.MenuCommands
{
  /// <summary>
  /// Class NewRecipeFromTemplateCommand.
  /// </summary>
  /// <seealso cref="Colibri.Framework.AbstractCommand" />
  public class NewRecipeFromTemplateCommand : Selratia.Framework.AbstractCommand
  {
    /// <summary>
    /// Logger
    /// </summary>
    private static readonly IColibriLogger Log = ServiceLocator.ObjectFactory?.Create<IColibriLogger>();

    /// <summary>
    /// The Recipe Calculation From Template Allowed permission
    /// </summary>
    private static readonly Permission RecipeCalculationFromTemplateAllowed =
      Permission.RecipeCalculationFromTemplateAllowed;

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="state">State.</param>
    /// <param name="key">Key.</param>
    public NewRecipeFromTemplateCommand(State state, string key)
        : base(state, key)
    {
    }

    /// <summary>
    /// Handles the initialisation of the command.
    /// — runs BEFORE Execute(Controller, Worker)
    /// </summary>
    public override void Init()
    {
      // RecipeCalculationFromTemplateAllowed alone controls visibility, read once in Init.
      IsVisible = ServiceLocator.ObjectFactory.Create<IUserState>().Principal
        .HasColibriPermission(RecipeCalculationFromTemplateAllowed);
      // The log text uses the name NewRecipeCommand, not this class name.
      Log?.Debug("NewRecipeCommand.IsVisible = " + IsVisible);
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
    /// Starts the recipe calculation task; with Ctrl held the default colour-match template is used.
    /// </summary>
    /// <param name="args">The task arguments.</param>
    public void Execute(TaskArgumentsHolder args)
    {
      // The permission is rechecked for direct callers; without it the call returns silently.
      if (!ServiceLocator.ObjectFactory.Create<IUserState>().Principal
        .HasColibriPermission(RecipeCalculationFromTemplateAllowed))
        return;

      // Holding Ctrl as the command runs, together with RecipeCalculationFromDefaultAllowed,
      // replaces the DataObject with the default colour-match template id; without that
      // permission, Ctrl is ignored. The cast assumes TaskArguments is a TaskArgumentContainer.
      if ((Control.ModifierKeys & Keys.Control) == Keys.Control && ServiceLocator.ObjectFactory.Create<IUserState>()
        .Principal.HasColibriPermission(Permission.RecipeCalculationFromDefaultAllowed))
      {
        ((Selratia.Framework.TaskArgumentContainer)args.TaskArguments).DataObject =
          Selratia.Domain.Constants.DEFAULT_ITEMS.DEFAULT_COLORMATCH_TEMPLATE_OID;
      }

      try
      {
        // A fresh sequential GUID gives each launch its own recipe calculation task.
        UIPManager.StartUserControlsTask("ColibriRecipeCalculationTask", SequentialGuidCreator.NewGuid(), args);
      }
      catch (Exception ex)
      {
        MessageBoxHelper.Instance.FatalError(ex);
      }
    }
  }
}
