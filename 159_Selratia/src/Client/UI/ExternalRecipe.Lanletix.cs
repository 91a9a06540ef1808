/*
 * Defines two menu commands that are registered in the main task State. One opens the Lanletix
 * recipe module and the other opens its configuration form. Each command sets IsVisible in Init
 * from a permission of the current user's principal, then checks the same permission again in its
 * own Execute overload before opening anything. The overrides of Execute(ControllerBase,
 * BackgroundWorker) have empty bodies. The recipe command needs task arguments carrying a
 * MainController and a configured adapter, and it reports failures in message boxes instead of
 * throwing.
 */
using Selratia.Auth.Infrastructure.Extensions;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Biz.Interfaces;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.Permissions;
using Selratia.Ui.Message.Windows;
using Selratia.Reporting;
using ExternalRecipe.Lanletix.Adapter;
using ExternalRecipe.Lanletix.Biz;
using ExternalRecipe.Lanletix.UI;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using System;
using System.ComponentModel;


namespace Selratia.Client.UI
{
  /// <summary>
  /// Opens the customer recipe module. It is visible only for users with the Lanletix recipe
  /// permission.
  /// </summary>
  public class ExternalRecipeLanletixCommand : AbstractCommand
  {
    /// <summary>
    /// Created once per type through a null-conditional call. If ObjectFactory is null at that
    /// point, Log stays null, which is why every use is written Log?.
    /// </summary>
    private static readonly IColibriLogger Log = ObjectFactory?.Create<IColibriLogger>();

    private readonly IReportViewer reportViewer;

    public ExternalRecipeLanletixCommand(State state, string key) : base(state, key)
    {
      // One report viewer is resolved per command instance and passed to every recipe module this
      // command opens.
      this.reportViewer = ObjectFactory.Create<IReportViewer>();
    }

    public override void Init()
    {
      // Visibility reflects the permission at the moment Init runs. If the principal changes, Init
      // must be run again to update it.
      if (ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.ExternalRecipeLanletixAllowed))
      {
        base.IsVisible = true;
        Log?.Debug("ExternalRecipeLanletixCommand.IsVisible = " + base.IsVisible);
      }
      else
      {
        base.IsVisible = false;
      }
    }

    /// <summary>
    /// This override does nothing. The module opens only through the Execute(TaskArgumentsHolder)
    /// overload.
    /// </summary>
    public override void Execute(ControllerBase controller, BackgroundWorker worker)
    {

    }

    public void Execute(TaskArgumentsHolder args)
    {
      // Without the permission the call returns silently and shows no message.
      if (!ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.ExternalRecipeLanletixAllowed))
      {
        return;
      }
      try
      {

        // Both casts throw if TaskArguments is not a TaskArgumentContainer or if ParentController
        // is not a MainController. A null args throws as well. All of these end in the catch
        // below.
        IMainController controller = (MainController)((TaskArgumentContainer)args.TaskArguments).ParentController;
        LanletixColibriFLogicAdapter lanletixColibriFLogicAdapter = LanletixColibriFLogicAdapter.GetInstance(
          ExternalRecipeLanletixConfiguration.CreateInstance());

        // A null adapter is treated as missing custom properties. The user gets an error message
        // and no module is opened.
        if (lanletixColibriFLogicAdapter == null)
        {
          MessageBoxHelper.Instance.Error("PLEASE_INITIALIZE_THE_CUSTOM_PROPERTIES_FIRST");
          return;
        }
        // Every successful call creates and shows a new module, so repeated calls open several
        // modules.
        LanletixRecipeModul lanletixRecipeModule = new LanletixRecipeModul(controller, lanletixColibriFLogicAdapter, reportViewer);
        lanletixRecipeModule.Show();

      }
      catch (Exception e)
      {
        // Any exception from the steps above ends here and is shown to the user. Nothing is
        // rethrown to the caller.
        MessageBoxHelper.Instance.FatalError(e);
      }
    }
  }

  /// <summary>
  /// Opens the configuration screen for the Lanletix recipe module, gated by its own separate
  /// permission.
  /// </summary>
  public class ExternalRecipeLanletixConfigurationCommand : AbstractCommand
  {
    private static readonly IColibriLogger Log = ObjectFactory?.Create<IColibriLogger>();

    public ExternalRecipeLanletixConfigurationCommand(State state, string key) : base(state, key)
    {
    }

    public override void Init()
    {
      // The command is hidden first, so a re-run of Init hides it when the key or the permission
      // no longer matches.
      base.IsVisible = false;
      // The key comparison means only an instance constructed with exactly this key can become
      // visible. The same literal is used for this command when it is registered in
      // MainStatePersistence.Load, so both must be changed together.
      if ((base.Key == "{2879CB65-C274-4791-9797-C5D84C9587DF}") &&
          ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.ExternalRecipeConfigurationLanletixAllowed))
      {
        base.IsVisible = true;
        Log?.Debug("ExternalRecipeLanletixConfigurationCommand.IsVisible = " + base.IsVisible);
      }
    }

    public override void Execute(ControllerBase controller, BackgroundWorker worker)
    {
    }

    /// <summary>
    /// Permission is checked again here because visibility set in Init does not stop a direct call.
    /// Each call opens a further non-modal configuration
    /// form.
    /// </summary>
    public void Execute()
    {
      if (!ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.ExternalRecipeConfigurationLanletixAllowed))
      {
        return;
      }
      LanletixRecipeConfigurationForm form = new LanletixRecipeConfigurationForm();
      form.Show();
    }
  }

}
