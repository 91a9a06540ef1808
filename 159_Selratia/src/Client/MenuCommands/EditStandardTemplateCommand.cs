/*
 * Lets a user with the standard template write permission choose a standard template and open it
 * in the standard definition form. The modal selection form is set to browse templates only, with
 * brands and standards turned off. On OK with a non-null Standard, the first sample's OID builds a
 * SampleImpl, which is wrapped in StandardData for the modeless definition form. Exceptions are
 * reported as fatal errors.
 */
using System;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using System.ComponentModel;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.BusinessObject;
using Selratia.DataBrowser.SelectionForms;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.EditSample;
using Selratia.EditSample.Model;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.Permissions;
using Selratia.Ui.Message.Windows;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;

namespace Selratia.Client.MenuCommands
{
    public class EditStandardTemplateCommand : AbstractCommand
    {
        static readonly IColibriLogger Log = ObjectFactory?.Create<IColibriLogger>();

        public EditStandardTemplateCommand(State state, string key) : base(state, key)
        {
        }

        public override void Init()
        {
            var userState = ObjectFactory.Create<IUserState>();
            IsVisible = (userState.Principal).HasColibriPermission(Permission.StandardTemplateW);

            Log?.Debug($"{nameof(EditStandardTemplateCommand)}.{nameof(IsVisible)} = {IsVisible}");
        }

        public override void Execute(ControllerBase controller, BackgroundWorker worker)
        {
        }

        public void Execute(TaskArgumentsHolder args, bool showInTaskbar = false)
        {
            var userState = ObjectFactory.Create<IUserState>();
            // Without the permission the method returns silently.
            if (!userState.Principal.HasColibriPermission(Permission.StandardTemplateW))
            {
                return;
            }

            try
            {
                var selectionForm = new StandardSelectionForm();
                // Brand and standard browsing are turned off so that only standard templates can
                // be picked.
                selectionForm.BrowseBrand = false;
                selectionForm.BrowseStandard = false;
                selectionForm.BrowseStandardTemplate = true;
                if (showInTaskbar)
                {
                    selectionForm.ShowInTaskbar = true;
                }

                // Cancel, or OK with no Standard chosen, ends without opening anything or showing
                // a message.
                if (selectionForm.ShowDialog() == System.Windows.Forms.DialogResult.OK && selectionForm.Standard != null)
                {
                    var samplerProperties = new StandardDefForm();
                    // The form receives a SampleImpl loaded from the first sample's OID rather
                    // than the selected object itself.
                    samplerProperties.StandardData = new StandardData(new SampleImpl(selectionForm.Standard.Sample[0].Sample_OID));
                    // ShowInTaskbar is set on each form separately, so both the selection form and
                    // the definition form follow the same flag.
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
