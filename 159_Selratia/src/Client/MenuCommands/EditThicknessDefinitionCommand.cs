/*
 * Opens the thickness definition editor for users holding the thickness-definition edit
 * permission. The UIP Execute override and Init both go through HasNecessaryPermissions, so
 * visibility and execution use one check. A missing permission at run time shows an information
 * message instead of returning silently. The form comes from a factory resolved through
 * ObjectFactory, is sized by SizeAdjuster and shown modeless; exceptions are reported as fatal
 * errors.
 */
using System;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using System.ComponentModel;
using System.Windows.Forms;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.WinForms.Interfaces.Ui;
using Selratia.Framework;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;
using Selratia.Ui.Message.Windows;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;

namespace Selratia.Client.MenuCommands
{
    public class EditThicknessDefinitionCommand : AbstractCommand
    {
        /// <summary>
        /// A command of MainController's own list (not kept in UIP State): no state, no key, so it raises
        /// no state change events.
        /// </summary>
        public EditThicknessDefinitionCommand() : this(null, null)
        {
        }

        public EditThicknessDefinitionCommand(State state, string key) : base(state, key)
        {
        }

        public override void Init()
        {
            // Uses the same helper as Execute, so visibility and the run-time check cannot drift
            // apart.
            IsVisible = HasNecessaryPermissions();
        }

        public override void Execute(ControllerBase controller, BackgroundWorker worker)
        {
            // The UIP entry point only forwards; the controller and worker are not passed on.
            Execute();
        }

        internal void Execute()
        {
            // Checked again because the internal Execute can be called directly, without going
            // through Init.
            if (!HasNecessaryPermissions())
            {
                MessageBoxHelper.Instance.Information(LiteralsResx.USER_HAS_NO_PERMISSIONS);
                return;
            }

            try
            {
                CreateForm();
            }
            catch (Exception exception)
            {
                MessageBoxHelper.Instance.FatalError(exception);
            }
        }

        static void CreateForm()
        {
            var factory = ObjectFactory.Create<IThicknessDefinitionEditorFormFactory>();
            var form = factory.CreateCefGlueForm();
            // The factory returns the form, and arranging and showing it are handled separately.
            ArrangeForm(form);
        }

        static void ArrangeForm(Form form)
        {
            // Sizing happens before Show so the form opens already at the adjusted size.
            SizeAdjuster.SetSizeAccordingToFormKeeper(form);
            form.Show();
        }

        static bool HasNecessaryPermissions()
        {
            // A new IUserState is resolved on every call, so each check reads the current
            // principal.
            return ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.ThicknessDefinitionEdit);
        }
    }
}
