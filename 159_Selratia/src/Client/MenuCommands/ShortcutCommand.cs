/*
 * Runs a MenuShortcut passed in as the task argument's DataObject; Init shows the command to users
 * who hold ShortcutAllowed. Execute branches on the shortcut's Type, and each branch has its own
 * permission check. Type 1 parses Parameter as a Guid, confirms that a result with that id exists,
 * replaces DataObject with the Guid, and starts the ColibriRecipeCalculationTask UIP task. Type 2
 * looks up a job by the Parameter Guid, calls CreateJobFromTemplate on it, and opens the result in
 * the QC main form. A missing target produces a localized warning formatted with ParameterLabel.
 */
using System;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using System.ComponentModel;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Biz.LocalSettings;
using Selratia.Biz.Interfaces;
using Selratia.Framework;
using Selratia.Permissions;
using Selratia.Factory;
using Selratia.BusinessObject;
using Selratia.Localization.Abstractions;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Ui.Message.Windows;
using SequentialGuids = Selratia.Framework.SequentialGuids;

namespace Selratia.Client.MenuCommands
{
    public class ShortcutCommand : AbstractCommand
    {
        #region Constructors

        public ShortcutCommand(State state, string key) : base(state, key) { }

        #endregion

        #region Public Methods

        [TaskMethod(TaskTypes.ExecuteAction, "ShortcutCommand.Execute")]
        public override void Init()
        {
            IsVisible = ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.ShortcutAllowed);
        }

        [TaskEntry(TaskTypes.ExecuteAction)]
        public override void Execute(ControllerBase controller, BackgroundWorker worker) { }

        [TaskEntry(TaskTypes.ExecuteAction)]
        public void Execute(TaskArgumentsHolder args)
        {
            // Both casts are hard casts and sit outside any try block, so unexpected argument
            // types throw straight to the caller.
            var taskContainer = (TaskArgumentContainer) args.TaskArguments;
            var menuShortcut = (MenuShortcut) taskContainer.DataObject;
            
            // Any Type other than 1 or 2 falls through both branches and does nothing.
            if (menuShortcut.Type == 1)
            {
                if (!ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.RecipeCalculationFromTemplateAllowed))
                    return;

                // new Guid throws FormatException for a Parameter that is not a GUID string and
                // ArgumentNullException for null. Neither is caught here.
                var guid = new Guid(menuShortcut.Parameter);
                
                // Checking existence first means a missing result gives a warning instead of a
                // task started with a dangling id.
                if (ColibriBusinessObjectFactory.GetResultIfExists(guid) == null)
                {
                    MessageBoxHelper.Instance.Warning(string.Format(Literals.Instance.GetLiteral(
                                                          "COLORMATCH_TEMPLATE_NOT_FOUND"),
                                                      menuShortcut.ParameterLabel));
                    return;
                }
                // The task started below receives args, so it sees the Guid in DataObject rather
                // than the MenuShortcut.
                taskContainer.DataObject = guid;

                try
                {
                    // A new sequential Guid identifies each started task instance.
                    UIPManager.StartUserControlsTask(
                        "ColibriRecipeCalculationTask",
                        SequentialGuids.SequentialGuidCreator.NewGuid(),
                        args);
                }
                catch (Exception ex)
                {
                    MessageBoxHelper.Instance.FatalError(ex);
                }
            }
            else if (menuShortcut.Type == 2)
            {
                if (!ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.JobCreateFromTemplate))
                    return;

               
                var form = SelratiaInstanceFactory.CreateInstanceQCMainForm();

                var job = ColibriBusinessObjectFactory.GetJobIfExists(new Guid(menuShortcut.Parameter));
                if (job == null)
                {
                    MessageBoxHelper.Instance.Warning(
                        string.Format(Literals.Instance.GetLiteral("QC_TEMPLATE_NOT_FOUND"),
                                      menuShortcut.ParameterLabel));
                    return;
                }
                // The form is bound to the result of CreateJobFromTemplate, not to the job found
                // by id. This branch has no try block, so errors here or from MyShow propagate to
                // the caller.
                job = job.CreateJobFromTemplate();
                form.BO = (IBO) job;
                form.MyShow();
            }
        }
        #endregion
    }
}
