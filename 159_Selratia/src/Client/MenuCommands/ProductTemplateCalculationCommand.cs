/*
 * Opens the product template selection form in production mode for users who hold
 * ProductTemplateViewUse. Init sets IsVisible from that permission, so the menu item is hidden for
 * everyone else. The framework Execute overload forwards to the overload with the optional flag,
 * and that overload checks the permission again before it builds and shows the form. Any exception
 * thrown while building or showing the form goes to MessageBoxHelper.FatalError and does not reach
 * the caller.
 */
using System;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using System.ComponentModel;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.DataBrowser.SelectionForms;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using Selratia.Framework;
using Selratia.Domain.Constants;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Permissions;
using Selratia.Ui.Message.Windows;
using DevExpress.XtraEditors;
using Selratia.Domain.Interfaces.Biz.AppState;

namespace Selratia.Client.MenuCommands
{
    public class ProductTemplateCalculationCommand : AbstractCommand
    {
        #region Contructors

        /// <summary>
        /// A command of MainController's own list (not kept in UIP State): no state, no key, so it raises
        /// no state change events.
        /// </summary>
        public ProductTemplateCalculationCommand() : this(null, null)
        {
        }

        /// <summary>
        /// Passes state and key on to AbstractCommand. The parameterless constructor chains here
        /// with both set to null.
        /// </summary>
        public ProductTemplateCalculationCommand(State state, string key) : base(state, key){}
        #endregion

        #region Public Methods

        [TaskMethod(TaskTypes.ExecuteAction, "ProductTemplateCommand.Execute")]
        public override void Init()
        {
            // Evaluated on each Init call, so the menu item reflects the principal's permission at
            // that moment.
            IsVisible =
                ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.ProductTemplateViewUse);
        }

        [TaskEntry(TaskTypes.ExecuteAction)]
        public override void Execute(ControllerBase controller, BackgroundWorker worker)
        {
            // Uses the default showInTaskbar of false, so a form opened from the menu stays out of
            // the taskbar.
            Execute();  
        }

        public void Execute(bool showInTaskbar = false)
        {
            // Checked again because a caller can reach this overload directly without Init's
            // visibility gate. Without the permission it returns silently and shows no message.
            if (!ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.ProductTemplateViewUse))
                return;

            try
            {
                var productionTemplateEditorForm =
                    new ProductTemplateSelectionForm(ProductTemplateEditorState.ProductionMode);

                if (showInTaskbar)
                    productionTemplateEditorForm.ShowInTaskbar = true;

                // Show is modeless, so Execute returns as soon as the form appears. Exceptions
                // raised later inside the form are not caught by this try block.
                productionTemplateEditorForm.Show();
            }
            catch (Exception ex)
            {
                MessageBoxHelper.Instance.FatalError(ex);
            }
        }
        #endregion
    }
}
