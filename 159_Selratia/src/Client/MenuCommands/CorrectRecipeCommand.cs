/*
 * Guards the start of the recipe calculation task. Init shows the menu entry for
 * CorrectRecipeAllowed. The TaskArgumentsHolder overload checks that permission first. When the
 * arguments carry a ResultDS with rows, it also checks the open permission matching the recipe
 * type of the last row. Only then does it start the UIP task ColibriRecipeCalculationTask with the
 * arguments unchanged. The controller-and-worker override does nothing.
 */
using System.ComponentModel;
using Selratia.Biz.Datasets;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Ui.Message.Windows;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using Selratia.Domain.Constants;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Permissions;

namespace Selratia.Client.MenuCommands;

public class CorrectRecipeCommand : AbstractCommand
{
    public CorrectRecipeCommand(State state, string key) : base(state, key)
    {
    }

    public override void Init()
    {
      IsVisible = ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.CorrectRecipeAllowed);

      Log?.Debug("CorrectRecipeCommand.IsVisible = " + IsVisible);
    }
    public override void Execute(ControllerBase controller, BackgroundWorker worker)
    {
    }

    public void Execute(TaskArgumentsHolder args)
    {
      //but must have the required permission to open a particular type of recipe...

      if (!ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.CorrectRecipeAllowed))
      {
        //user shouldn't even reach here without the required permissions - but we're double checking anyway...
        return;
      }

      // When TaskArguments is not a TaskArgumentContainer or carries no data object, the
      // recipe-type checks are skipped and the task starts on CorrectRecipeAllowed alone.
      if (args.TaskArguments is TaskArgumentContainer && ((TaskArgumentContainer)args.TaskArguments).DataObject is not null)
      {
        // A data object of another type yields null here, which also skips the recipe-type checks.
        ResultDS? resultDS = ((TaskArgumentContainer)args.TaskArguments).DataObject as ResultDS;

        // The recipe type is read from the last row; an empty Result table or a null RecipeType
        // there skips the checks.
        if (resultDS is not null && resultDS.Result.Count > 0 && !resultDS.Result[resultDS.Result.Count - 1].IsRecipeTypeNull())
        {
          // Example: with three rows whose last has RecipeType MASTER and a user without
          // RecipeOpenMasterAllowed, the attempt is logged and the method returns without a
          // message box.
          if (resultDS.Result[resultDS.Result.Count - 1].RecipeType == (int)RECIPE_TYPE.MASTER &&
              !ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.RecipeOpenMasterAllowed))
          {
            Log?.Info("opening MASTER recipe without the PERMISSION.RECIPE_OPEN_MASTER_ALLOWED " +
                      resultDS.Result[0].Result_OID.ToString());
            //user is missing permission to open a master recipe
            return;
          }

          // Each of the remaining types needs its own open permission; a missing one is logged and
          // reported with the USER_HAS_NO_PERMISSIONS information message, and the task does not
          // start.
          if (resultDS.Result[resultDS.Result.Count - 1].RecipeType == (int)RECIPE_TYPE.DEVELOPMENT &&
              !ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.RecipeOpenDevelopmentAllowed))
          {
            Log?.Info("opening DEVELOPMENT recipe without the Permission.RecipeOpenDevelopmentAllowed " +
                      resultDS.Result[0].Result_OID.ToString());
            //user is missing permission to open a development recipe
            MessageBoxHelper.Instance.Information(Selratia.Localization.Abstractions.LiteralsResx.USER_HAS_NO_PERMISSIONS);
            return;
          }

          if (resultDS.Result[resultDS.Result.Count - 1].RecipeType == (int)RECIPE_TYPE.INPRODUCTION &&
              !ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.RecipeOpenInProductionAllowed))
          {
            Log?.Info("opening INPRODUCTION recipe without the Permission.RecipeOpenInProductionAllowed " +
                      resultDS.Result[0].Result_OID.ToString());
            //user is missing permission to open an in production recipe
            MessageBoxHelper.Instance.Information(Selratia.Localization.Abstractions.LiteralsResx.USER_HAS_NO_PERMISSIONS);
            return;
          }

          // Recipe types not matched by these four checks pass through, and the task starts.
          if (resultDS.Result[resultDS.Result.Count - 1].RecipeType == (int)RECIPE_TYPE.PRODUCED &&
              !ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.RecipeOpenProducedAllowed))
          {
            Log?.Info("opening PRODUCED recipe without the Permission.RecipeOpenProducedAllowed " +
                      resultDS.Result[0].Result_OID.ToString());
            //user is missing permission to open a produced recipe
            MessageBoxHelper.Instance.Information(Selratia.Localization.Abstractions.LiteralsResx.USER_HAS_NO_PERMISSIONS);
            return;
          }
        }
      }

      try
      {
        // Each call gets a new id from SequentialGuidCreator and passes args through unchanged;
        // exceptions from starting the task are reported as fatal errors.
        UIPManager.StartUserControlsTask("ColibriRecipeCalculationTask", Selratia.Framework.SequentialGuids.SequentialGuidCreator.NewGuid(), args);
      }
      catch (Exception ex)
      {
        MessageBoxHelper.Instance.FatalError(ex);
      }
    }

    private static readonly IColibriLogger? Log = ServiceLocator.ObjectFactory?.Create<IColibriLogger>();
  }
