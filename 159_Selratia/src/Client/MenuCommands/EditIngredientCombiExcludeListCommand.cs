/*
 * Opens the ingredient combination exclude list window for users holding both its view-use and
 * edit permissions. HasNecessaryPermissions is the single check behind both Init's visibility and
 * Execute. Unlike the other commands here, Execute tells a user without permission so through an
 * information message. CreateForm gets the window from a factory resolved through ObjectFactory,
 * and ArrangeForm sizes it before showing it non-modally. Exceptions from either step reach the
 * fatal-error box.
 */
using Selratia.Auth.Infrastructure.Extensions;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.WinForms.Interfaces.Ui;
using Selratia.Framework;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;
using Selratia.Ui.Message.Windows;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Selratia.Client.MenuCommands
{
    public class EditIngredientCombiExcludeListCommand : AbstractCommand
    {
        /// <summary>
        /// A command of MainController's own list (not kept in UIP State): no state, no key, so it raises
        /// no state change events.
        /// </summary>
        public EditIngredientCombiExcludeListCommand() : this(null, null)
        {
        }

        public EditIngredientCombiExcludeListCommand(State state, string key) : base(state, key)
        {
        }

        public override void Init()
        {
            // Uses the same check as Execute, so visibility and the run-time gate cannot drift
            // apart.
            IsVisible = HasNecessaryPermissions();
        }

        public override void Execute(ControllerBase controller, BackgroundWorker worker)
        {
            // The controller and worker are ignored. Framework launches go through the same
            // permission-checked path.
            Execute();
        }

        /// <summary>
        /// Internal, so outside this assembly the command can only be run through the framework
        /// overload.
        /// </summary>
        internal void Execute()
        {
            if (!HasNecessaryPermissions())
            {
                // The user is told why nothing opens, using the localized no-permission text.
                MessageBoxHelper.Instance.Information(LiteralsResx.USER_HAS_NO_PERMISSIONS);
                return;
            }
            try
            {
                CreateForm();
            }
            catch (Exception ex)
            {
                MessageBoxHelper.Instance.FatalError(ex);
            }
        }

        private static void CreateForm()
        {
            // The factory is resolved at each call, and the window it builds is passed straight on
            // to be arranged.
            var factory = ObjectFactory.Create<IEditIngredientCombiListWindowModelFactory>();
            ArrangeForm(factory.CreateExcludeListWindow());
        }

        private static void ArrangeForm(Form form)
        {
            // The size is applied before Show, so the window first appears already at the size
            // SizeAdjuster sets.
            SizeAdjuster.SetSizeAccordingToFormKeeper(form);
            form.Show();
        }

        /// <summary>
        /// Both permissions must be present. The &amp;&amp; stops after the first missing one, so
        /// the second lookup is skipped.
        /// </summary>
        private bool HasNecessaryPermissions()
        {
            return ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.IngredientCombiExcludeListViewUse) &&
                   ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.IngredientCombiExcludeListEdit);
        }
    }
}
