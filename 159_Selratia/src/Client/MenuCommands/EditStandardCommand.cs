/*
 * Lets a user with the admin-standard permission choose a standard and open its definition form.
 * Execute shows a modal selection form, takes the first sample of the chosen standard and looks up
 * its sample data in persistence. The modeless definition form opens only if that lookup returns
 * at least one sample row. Cancel ends silently, a standard with no samples gets a "please select"
 * message, a sample without a stored row gets a "not found" message, and exceptions are reported
 * as fatal errors.
 */
using System;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.BusinessLayer;
using Selratia.BusinessObject;
using Selratia.DataBrowser.SelectionForms;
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
    public class EditStandardCommand : AbstractCommand
    {
        static readonly IColibriLogger Log = ObjectFactory?.Create<IColibriLogger>();

        public EditStandardCommand(State state, string key) : base(state, key)
        {
        }

        public override void Init()
        {
            var userState = ObjectFactory.Create<IUserState>();
            IsVisible = (userState.Principal).HasColibriPermission(Permission.AdminStandardAllowed);

            Log?.Debug($"{nameof(EditStandardCommand)}.{nameof(IsVisible)} = {IsVisible}");
        }

        public override void Execute(ControllerBase controller, BackgroundWorker worker)
        {
        }

        public void Execute(TaskArgumentsHolder args, bool showInTaskBar = false)
        {
            var userState = ObjectFactory.Create<IUserState>();
            if (!userState.Principal.HasColibriPermission(Permission.AdminStandardAllowed))
            {
                return;
            }

            try
            {
                var selectionForm = new StandardSelectionForm();

                if (showInTaskBar)
                {
                    selectionForm.ShowInTaskbar = true;
                }

                // Any result other than OK, including Cancel, ends without a message.
                if (selectionForm.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                // The null-conditional handles a null Standard or a null Sample list, and Any()
                // handles an empty list; all three cases lead to the please-select message in the
                // else branch.
                if (selectionForm.Standard?.Sample != null && selectionForm.Standard.Sample.Any())
                {
                    var samplerProperties = new StandardDefForm();
                    // Only the first sample's OID is used, even if the standard has several.
                    var sample_OID = selectionForm.Standard.Sample[index: 0].Sample_OID;

                    // handle the fact that there is an IStandard which is not connected to a standard or product row in the DB
                    var sampleDS = SelratiaPersistenceManager.Instance.GetSampleDS(sample_OID);

                    // A null dataset, a null sample table or zero rows all fail this test (null >
                    // 0 is false), so each case falls through to the not-found message.
                    if (sampleDS?.Sample?.Count > 0)
                    {
                        // The SampleImpl is built from the OID again; the dataset read above
                        // serves only as the existence check.
                        var standardImpl = new SampleImpl(sample_OID);

                        samplerProperties.StandardData = new StandardData(standardImpl);

                        if (showInTaskBar)
                        {
                            samplerProperties.ShowInTaskbar = true;
                        }

                        samplerProperties.Show();
                    }
                    else
                    {
                        // The not-found literal is formatted with the customized display name for
                        // a standard.
                        MessageBoxHelper.Instance.Information(string.Format(LiteralsResx.Z0NotFound, CustomizedLiterals.Standard));
                    }
                }
                else
                {
                    // Shown with a plain MessageBox and an empty caption, not through
                    // MessageBoxHelper.
                    MessageBox.Show(string.Format(LiteralsResx.PleaseSelectA0, CustomizedLiterals.Standard), string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception exception)
            {
                MessageBoxHelper.Instance.FatalError(exception);
            }
        }
    }
}
