/*
 * Opens a modal change-password dialog from the main menu. The command is disabled whenever SAML
 * single sign-on is enabled. It creates and initializes a ChangePasswordViewModel and passes it to
 * TriggerModalDialog together with an OK check and a cancel handler that always returns true. The
 * command returns success immediately, without waiting for the dialog to close.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Main.ViewModels;
using Selratia.Ui.Modal.Models;

namespace Selratia.Ui.Commands
{
    public class ChangePasswordCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>, IMainMenuCommand
    {
        // fields
        private readonly IObjectFactory objectFactory;
        private readonly ISamlSsoConfiguration samlSsoConfiguration;

        public ChangePasswordCommand(
            IColibriLoggerSingleton logger,
            IObjectFactory objectFactory,
            ISamlSsoConfiguration samlSsoConfiguration) : base(logger, objectFactory)
        {
            this.objectFactory = objectFactory;
            this.samlSsoConfiguration = samlSsoConfiguration;
        }

        /// <summary>
        /// Both the base enablement and the SSO flag must allow it, since passwords are not managed
        /// locally when SAML SSO is on.
        /// </summary>
        public override bool IsEnabled => base.IsEnabled && !this.samlSsoConfiguration.SamlSsoEnabled;

        protected override Task<ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters, CancellationToken cancellationToken)
        {
            var changePasswordViewModel = this.objectFactory.Create<ChangePasswordViewModel>();
            changePasswordViewModel.Initialize();
            parameters.TriggerModalDialog(
                async () =>
                {
                    // The old password is validated first; when it fails, the new password check
                    // is skipped and false is returned.
                    if (!await changePasswordViewModel.OldPasswordOkAsync().ConfigureAwait(true))
                    {
                        return false;
                    }

                    return await changePasswordViewModel.NewPasswordOkAsync().ConfigureAwait(true);
                },
                () => Task.FromResult(true),
                changePasswordViewModel,
                LiteralsResx.ChangePassword,
                LiteralsResx.OK,
                LiteralsResx.CANCEL,
                ModalDialogSize.Small);
            // Completes synchronously, before any OK or cancel handler has run.
            return Task.FromResult<ICommandResultBase>(new CommandResult(true, string.Empty));
        }

        public override ColibriCommandType ColibriCommandType => ColibriCommandType.ChangePasswordColibriCommand;
    }
}
