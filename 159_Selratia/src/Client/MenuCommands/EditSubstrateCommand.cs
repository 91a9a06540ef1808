/*
 * Lets a user with the substrate write permission pick a substrate in a folder explorer and open
 * it in the standard definition form. The explorer has a single substrate folder root and is shown
 * modally. Its selection is used only if it is an ISubstrate, which is then cast to IStandard to
 * build the StandardData for the modeless form. Any exception, including a failed cast, is
 * reported as a fatal error.
 */
using System;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using System.ComponentModel;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Biz.Interfaces;
using Selratia.DataBrowser.Explorer.DataModel;
using Selratia.DataBrowser.Explorer.DataView;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Localization;
using Selratia.EditSample;
using Selratia.EditSample.Model;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;
using Selratia.Ui.Message.Windows;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;

namespace Selratia.Client.MenuCommands
{
    public class EditSubstrateCommand : AbstractCommand
    {
        static readonly IColibriLogger Log = ObjectFactory?.Create<IColibriLogger>();

        public EditSubstrateCommand(State state, string key) : base(state, key)
        {
        }

        public override void Init()
        {
            var userState = ObjectFactory.Create<IUserState>();
            IsVisible = (userState.Principal).HasColibriPermission(Permission.SubstrateW);

            Log?.Debug($"{nameof(EditSubstrateCommand)}.{nameof(IsVisible)} = {IsVisible}");
        }

        public override void Execute(ControllerBase controller, BackgroundWorker worker)
        {
        }

        public void Execute(TaskArgumentsHolder args, bool showInTaskbar = false)
        {
            var userState = ObjectFactory.Create<IUserState>();
            // Without the permission the method returns silently.
            if (!userState.Principal.HasColibriPermission(Permission.SubstrateW))
            {
                return;
            }

            try
            {
                // A single substrate folder root limits browsing to that tree; the title comes
                // from a localized literal.
                var explorerForm = new FolderExplorerForm
                {
                    ExplorerNodes = new ExplorerNode[]
                    {
                        new SubstrateFolderNode(),
                    },
                    Text = Literals.Instance.GetLiteral("SELECT_SUBSTRATE"),
                };
                explorerForm.SetForceSelectItem("SELECT_A_SUBSTRATE");
                if (showInTaskbar)
                {
                    explorerForm.ShowInTaskbar = true;
                }

                explorerForm.ShowDialog();

                var obj = explorerForm.SelectedItem;
                // A null selection or an item of any other type fails this test, so nothing opens
                // and no message is shown.
                if (obj is ISubstrate)
                {
                    var samplerProperties = new StandardDefForm();
                    // The substrate is cast to IStandard; an object that does not implement it
                    // throws InvalidCastException, which the catch below reports.
                    samplerProperties.StandardData = new StandardData((IStandard)obj);
                    // ShowInTaskbar is set on each form separately, so the explorer and the
                    // definition form follow the same flag.
                    if (showInTaskbar)
                    {
                        samplerProperties.ShowInTaskbar = true;
                    }
                    samplerProperties.Show();

                }
            }
            catch (Exception exception)
            {
                MessageBoxHelper.Instance.FatalError(exception);
            }
        }
    }
}
