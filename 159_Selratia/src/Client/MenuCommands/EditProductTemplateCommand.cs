/*
 * Opens the product template selection form in edit mode for users with the product-template-edit
 * permission. The parameterless constructor chains with a null state and key. The framework
 * Execute forwards to Execute(false), which checks the permission again, applies the optional
 * taskbar flag and shows the form non-modally.
 */
using Selratia.Auth.Infrastructure.Extensions;
using static Selratia.Domain.Constants.ProductTemplateEditorState;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.DataBrowser.SelectionForms;
using Selratia.Framework;
using Selratia.Permissions;
using Selratia.Ui.Message.Windows;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Selratia.Domain.Interfaces.Biz.AppState;

namespace Selratia.Client.MenuCommands
{
    public class EditProductTemplateCommand : AbstractCommand
    {
        /// <summary>
        /// A command of MainController's own list (not kept in UIP State): no state, no key, so it raises
        /// no state change events.
        /// </summary>
        public EditProductTemplateCommand() : this(null, null)
        {
        }

        public EditProductTemplateCommand(State state, string key) : base(state, key)
        {

        }

        public override void Init()
        {
            // Visibility depends only on the product-template-edit permission. No logging is done.
            IsVisible = ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.ProductTemplateEdit);
        }

        public override void Execute(ControllerBase controller, BackgroundWorker worker)
        {
            // Framework launches pass false, so ShowInTaskbar is never touched on this path.
            Execute(false);
        }

        public void Execute(bool showInTaskbar = false)
        {
            // A direct call without the permission returns silently and shows no form.
            if (!ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.ProductTemplateEdit))
            {
                return;
            }
            try
            {
                // EditMode comes from the static import of ProductTemplateEditorState and sets the
                // mode the selection form opens in.
                ProductTemplateSelectionForm productTemplateSelectionForm = new ProductTemplateSelectionForm(EditMode);
                if (showInTaskbar)
                {
                    productTemplateSelectionForm.ShowInTaskbar = true;
                }

                // The form is shown non-modally, so the catch covers only its construction and
                // opening.
                productTemplateSelectionForm.Show();
            }
            catch (Exception ex)
            {
                MessageBoxHelper.Instance.FatalError(ex);
            }
        }
    }
}
