/*
 * Menu command that opens the QC job explorer for users holding any one of three job permissions:
 * QC, view or edit. Init and Execute apply the same OR of those permissions, Init to set
 * visibility and Execute to return silently when none is held. Exceptions from creating or showing
 * the explorer are reported as fatal errors.
 */
using System;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using System.ComponentModel;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Factory;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.Permissions;
using Selratia.Ui.Message.Windows;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;

namespace Selratia.Client.MenuCommands
{
    public class EditQCJobCommand : AbstractCommand
    {
        static readonly IColibriLogger Log = ObjectFactory?.Create<IColibriLogger>();

        public EditQCJobCommand(State state, string key) : base(state, key)
        {
        }

        public override void Init()
        {
            var userState = ObjectFactory.Create<IUserState>();
            // One permission is enough; for example a user with only JobView sees the item.
            IsVisible = (userState.Principal).HasColibriPermission(Permission.JobQc)
                     || userState.Principal.HasColibriPermission(Permission.JobView)
                     || userState.Principal.HasColibriPermission(Permission.JobEdit);
            Log?.Debug($"{nameof(EditQCJobCommand)}.{nameof(IsVisible)} = {IsVisible}");
        }

        public override void Execute(ControllerBase controller, BackgroundWorker worker)
        {
        }

        public void Execute(TaskArgumentsHolder args)
        {
            var userState = ObjectFactory.Create<IUserState>();
            // The negated form of the check in Init: it returns only when all three permissions
            // are missing.
            if (!userState.Principal.HasColibriPermission(Permission.JobQc)
                && !userState.Principal.HasColibriPermission(Permission.JobView)
                && !userState.Principal.HasColibriPermission(Permission.JobEdit))
            {
                return;
            }

            try
            {
                var args0 = (TaskArgumentContainer)args.TaskArguments;
                // The factory result is cast to IItemSelector; an instance that does not implement
                // it throws InvalidCastException, which the catch below turns into a fatal-error
                // message.
                var qcHandler = (Selratia.DataBrowser.Explorer.Interfaces.IItemSelector)SelratiaInstanceFactory.CreateInstanceQCJobExplorer();
                qcHandler.MyShow();
            }
            catch (Exception exception)
            {
                MessageBoxHelper.Instance.FatalError(exception);
            }
        }
    }
}
