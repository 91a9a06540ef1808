/*
 * Opens the price list edit form in tint-strength mode for users with the edit-tint-strengths
 * permission. Init and Execute check that same permission, and Execute returns silently when it is
 * missing. The form is set to hide costs and show tint strengths, shown modeless, and optionally
 * listed in the taskbar; exceptions become fatal-error messages.
 */
using System;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using System.ComponentModel;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.Permissions;
using Selratia.Ui.Message.Windows;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;

namespace Selratia.Client.MenuCommands
{
    public class EditTintStrengthsCommand : AbstractCommand
    {
        static readonly IColibriLogger Log = ObjectFactory?.Create<IColibriLogger>();

        public EditTintStrengthsCommand(State state, string key) : base(state, key)
        {
        }

        public override void Init()
        {
            var userState = ObjectFactory.Create<IUserState>();
            // A single permission decides visibility, and the same one is checked again in
            // Execute.
            IsVisible = (userState.Principal).HasColibriPermission(Permission.EditTintStrengthsAllowed);

            Log?.Debug($"{nameof(EditTintStrengthsCommand)}.{nameof(IsVisible)} = {IsVisible}");
        }

        public override void Execute(ControllerBase controller, BackgroundWorker worker)
        {
        }

        public void Execute(TaskArgumentsHolder args, bool showInTaskbar = false)
        {
            var userState = ObjectFactory.Create<IUserState>();
            if (!userState.Principal.HasColibriPermission(Permission.EditTintStrengthsAllowed))
            {
                return;
            }

            try
            {
                var tarArgs = (TaskArgumentContainer)args.TaskArguments;

                // The price list form is reused here; the initializer sets both flags before Show,
                // so costs stay hidden and tint strengths are shown from the start.
                var form = new UI.PriceListEditForm
                {
                    ShowCosts = false,
                    ShowTintStrengths = true
                };

                // ShowInTaskbar is set only when asked for; otherwise the form keeps its own
                // default.
                if (showInTaskbar)
                {
                    form.ShowInTaskbar = true;
                }

                form.Show();
            }
            catch (Exception exception)
            {
                MessageBoxHelper.Instance.FatalError(exception);
            }
        }
    }
}
