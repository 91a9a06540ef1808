/*
 * A menu command gated by the color-quality-template edit permission that shows a fixed
 * information message when run. The framework Execute override forwards to the parameterless
 * Execute, which checks the permission again before showing the message.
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
    public class EditColorQualityTemplateCommand : AbstractCommand
    {
        public EditColorQualityTemplateCommand(State state, string key) : base(state, key)
        {

        }

        public override void Init()
        {
            // Visibility comes from the template edit permission alone. No logger is kept, so
            // nothing is logged.
            IsVisible = ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.ColorQualityTemplateEdit);
        }

        public override void Execute(ControllerBase controller, BackgroundWorker worker)
        {
            // The controller and worker are ignored. Both paths end in the same permission-checked
            // method.
            Execute();
        }

        public void Execute()
        {
            // A missing permission ends the call silently, and the message is not shown.
            if (!ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.ColorQualityTemplateEdit))
            {
                return;
            }
            MessageBoxHelper.Instance.Information(@"Edit Color Quality Template coming soon!");
        }
    }
}
