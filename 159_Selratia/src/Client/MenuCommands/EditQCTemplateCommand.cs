/*
 * Menu command that lets a user with the QC template read permission pick a job in a folder
 * explorer and open it in the QC main editor. Init sets the menu item's visibility from that
 * permission and logs the result. Execute checks the same permission again before showing
 * anything, then shows the explorer modally, reads its selection, disposes it, and only then opens
 * the editor modeless. Any exception along that path is reported through the fatal-error message
 * box.
 */
using System;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using System.ComponentModel;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Biz.Interfaces;
using Selratia.BusinessObject;
using Selratia.DataBrowser.Explorer.DataModel;
using Selratia.DataBrowser.Explorer.DataView;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Factory;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.Images;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;
using Selratia.Ui.Message.Windows;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;

namespace Selratia.Client.MenuCommands
{
    public class EditQCTemplateCommand : AbstractCommand
    {
        /// <summary>
        /// Resolved once per type; the null-conditional allows ObjectFactory to be null at type
        /// initialisation, and every call goes through Log?. so logging is then skipped.
        /// </summary>
        static readonly IColibriLogger Log = ObjectFactory?.Create<IColibriLogger>();

        public EditQCTemplateCommand(State state, string key) : base(state, key)
        {
        }

        public override void Init()
        {
            var userState = ObjectFactory.Create<IUserState>();
            IsVisible = (userState.Principal).HasColibriPermission(Permission.QcTemplateR);

            Log?.Debug($"{nameof(EditQCTemplateCommand)}.{nameof(IsVisible)} = {IsVisible}");
        }

        public override void Execute(ControllerBase controller, BackgroundWorker worker)
        {
        }

        public void Execute(TaskArgumentsHolder args, bool showInTaskbar = false)
        {
            var userState = ObjectFactory.Create<IUserState>();
            // Without the permission the method returns silently; no message is shown.
            if (!userState.Principal.HasColibriPermission(Permission.QcTemplateR))
            {
                return;
            }

            try
            {
                // The explorer has a single root, the job template folder node, so only that tree
                // can be browsed.
                var explorerForm = new FolderExplorerForm
                {
                    ExplorerNodes = new ExplorerNode[]
                    {
                        new JobTemplateFolderNode(),
                    },
                    Icon = ImageLoader.Instance.GetQualityControlIcon(),
                    Text = Literals.Instance.GetLiteral("SELECT_METHOD"),
                };

                if (showInTaskbar)
                {
                    explorerForm.ShowInTaskbar = true;
                }

                explorerForm.ShowDialog();

                // SelectedItem is read before Dispose so the choice is captured while the form
                // still exists.
                var obj = explorerForm.SelectedItem;
                explorerForm.Dispose();

                // A null selection (dialog closed without a choice) or any item that is not an
                // IJob fails this test, so no editor opens.
                if (obj is not IJob)
                {
                    return;
                }

                var method = obj as IJob;

                var editor = SelratiaInstanceFactory.CreateInstanceQCMainForm();

                editor.BO = method;

                if (showInTaskbar)
                {
                    editor.ShowInTaskbar = true;
                }

                editor.MyShow();
            }
            catch (Exception exception)
            {
                MessageBoxHelper.Instance.FatalError(exception);
            }
        }
    }
}
