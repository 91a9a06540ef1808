/*
 * Shows the registration form as a modal dialog to every user. Init always sets IsVisible to true,
 * and neither method checks a permission. Execute gets the version, deployment type and type
 * providers from ObjectFactory, hands them to a new RegistrationForm with LicenseType.All, and
 * blocks until the form closes. Any exception, including a failure to create a provider, is
 * reported through MessageBoxHelper.FatalError.
 */
using System;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using System.ComponentModel;
using System.Windows.Forms;
using Selratia.Framework;
using Selratia.Licensing.Abstractions;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Ui.Message.Windows;

namespace Selratia.Client.MenuCommands
{
    public class RegistrationCommand : AbstractCommand
    {
        #region Constructors

        public RegistrationCommand(State state, string key) : base(state, key) { }

        #endregion

        #region Public Methods

        [TaskMethod(TaskTypes.ExecuteAction, "RegistrationCommand.Execute")]
        public override void Init()
        {
            IsVisible = true;
        }

        [TaskEntry(TaskTypes.ExecuteAction)]
        public override void Execute(ControllerBase controller, BackgroundWorker worker) { }

        [TaskEntry(TaskTypes.ExecuteAction)]
        public void Execute(TaskArgumentsHolder args, bool showInTaskbar = false)
        {
            try
            {
                
                // The providers are created before the form, so a failed resolution stops Execute
                // before any window appears.
                var versionProvider = ObjectFactory.Create<IColibriVersionProvider>();
                var deploymentProvider = ObjectFactory.Create<IDeploymentTypeProvider>();
                var colibriTypeProvider = ObjectFactory.Create<IColibriTypeProvider>();
                
                
                RegistrationForm keyForm = new RegistrationForm();
                // LicenseType.All is set on every call. The form does not inherit a license type
                // from the caller.
                keyForm.LicenseType = LicenseType.All;
                keyForm.ColibriVersion = versionProvider;
                keyForm.DeploymentType = deploymentProvider;
                keyForm.ColibriType = colibriTypeProvider;

                if (showInTaskbar)
                    keyForm.ShowInTaskbar = true;

                // ShowDialog blocks, so Execute returns only after the user closes the dialog.
                keyForm.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBoxHelper.Instance.FatalError(ex);
            }
        }
        #endregion
    }
}
