/*
 * A menu command gated by the color-quality edit permission that shows a fixed information message
 * when run. Both Execute overloads reach the same parameterless method, which checks the
 * permission again.
 */
using Selratia.Auth.Infrastructure.Extensions;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Framework;
using Selratia.Permissions;
using Selratia.Ui.Message.Windows;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using System.ComponentModel;
using Selratia.Domain.Interfaces.Biz.AppState;

namespace Selratia.Client.MenuCommands
{
    public class EditColorQualityCommand : AbstractCommand
    {
        public EditColorQualityCommand(State state, string key) : base(state, key)
        {

        }

        public override void Init()
        {
            // Visibility comes from the color-quality edit permission alone. This command has no
            // logger, so nothing is logged.
            IsVisible = ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.ColorQualityEdit);
        }

        public override void Execute(ControllerBase controller, BackgroundWorker worker)
        {
            // The controller and worker are not used. This overload only forwards to the
            // parameterless Execute.
            Execute();
        }

        public void Execute()
        {
            // Without the permission, the method returns and no message appears at all.
            if (!ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.ColorQualityEdit))
            {
                return;
            }
            MessageBoxHelper.Instance.Information(@"Edit Color Quality coming soon!");
        }
    }
}
