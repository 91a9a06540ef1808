/*
 * Opens the tinting workflow for users who hold TintingAllowed; Init sets IsEnabled and IsVisible
 * from that permission. Execute checks the permission again, gives the main controller to
 * TintingController, then picks a path. With Shift held it switches the main controller to manual
 * tinting. Otherwise it opens the production selection form when the task arguments carry no
 * DataObject, or the main form when they do. Errors are reported through
 * MessageBoxHelper.FatalError.
 */
using System.ComponentModel;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using System.Windows.Forms;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Framework;
using Selratia.Permissions;
using Selratia.Tinting;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Ui.Message.Windows;

namespace Selratia.Client.MenuCommands
{
    public class TintingCommand : AbstractCommand
    {
        #region Contructors

        public TintingCommand(State state, string key) : base(state, key){}
        #endregion

        #region Public Methods
        
        public override void Init()
        {
            var principal = ObjectFactory.Create<IUserState>().Principal;
            // Both flags come from one permission, so the item is either shown and usable or
            // hidden and disabled.
            IsEnabled = principal.HasColibriPermission(Permission.TintingAllowed);
            IsVisible = principal.HasColibriPermission(Permission.TintingAllowed);
        }

        [TaskEntry(TaskTypes.ExecuteAction)]
        public override void Execute(ControllerBase controller, BackgroundWorker worker) { }

        [TaskEntry(TaskTypes.ExecuteAction)]
        public void Execute(MainController mainController, TaskArgumentsHolder args, bool showInTaskbar = false)
        {
            if (!ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.TintingAllowed))
                return;

            try
            {
                // Assigned before the Shift check, so TintingController holds this controller
                // whichever path runs.
                TintingController.Instance().MainController = mainController;

                // Check if the shift key is pressed
                if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift)
                {
                    // The modifier state is read when Execute runs. showInTaskbar is forwarded to
                    // ToManualTinting instead of being set on TintingController.
                    mainController.ToManualTinting(showInTaskbar);
                }
                else
                {
                    var tintingController = TintingController.Instance();

                    // This only sets true. A false showInTaskbar leaves whatever value the
                    // controller already holds.
                    if (showInTaskbar)
                        tintingController.ShowInTaskbar = true;
                    
                    // Wurde noch keine Rezeptur ausgewählt standard Fenster öffnen
                    if (((TaskArgumentContainer) args.TaskArguments).DataObject == null)
                    {
                        // The cast in the condition throws if TaskArguments is not a
                        // TaskArgumentContainer, and the catch below reports it.
                        tintingController.OpenProductionSelectionForm(args);
                    }
                    else
                    {
                        // Both open calls receive the whole args, so the opened form can read the
                        // same DataObject that chose this path.
                        tintingController.OpenMainForm(args);
                    }
                }    
            }
            catch (System.Exception ex)
            {
                MessageBoxHelper.Instance.FatalError(ex);
            }
        }
        #endregion
    }
}
