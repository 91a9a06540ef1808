/*
 * Backs the change-password modal dialog. Initialize must run first, since it stores the current
 * user's id, which both checks use to load the user by name from the repository.
 * OldPasswordOkAsync compares the encoded old password with the stored one; NewPasswordOkAsync
 * checks for emptiness, a minimum length of 8 unless the SapqsisAllowed permission is present, and
 * a matching confirmation, and on success saves the newly encoded password and shows a success
 * toast. Each failed check sets ErrorMessage to a localized text, and a passed check clears it.
 * The submit command itself only raises OnSubmit and runs neither check.
 */
using System;
using System.Threading.Tasks;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.DbEntities.UserAggregate;
using Selratia.Domain.Events;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Ui.Modal;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain;
using Selratia.Domain.Abstractions.Factory;
using ObriLin.Core.Commands;
using Selratia.Permissions;
using Selratia.Framework.Crypto;
using Selratia.Framework.DependencyInjection;
using Selratia.Localization.Abstractions;
using static Selratia.Domain.Constants.ColibriModule;

namespace Selratia.Ui.Main.ViewModels
{
    public class ChangePasswordViewModel : ColibriViewModel, IModalSubmitDialogViewModel
    {
        private readonly IColibriLoggerSingleton logger;
        private string oldPassword;
        private string newPassword;
        private string newPasswordConfirm;
        /// <summary>
        /// Set from IUserState in Initialize and passed to GetByNameAsync whenever the user is
        /// loaded.
        /// </summary>
        private string userId;
        private readonly IUserRepository userRepository;
        private readonly IObjectFactory objectFactory;
        private RamphastosVoidCommand submitCommand;
        private string errorMessage;

        public ChangePasswordViewModel(IUserRepository userRepository, IColibriLoggerSingleton logger, IObjectFactory objectFactory)
        {
            this.userRepository = userRepository;
            this.logger = logger;
            this.objectFactory = objectFactory;
            // Starts empty rather than null, so the bound error text has a value before any check
            // runs.
            ErrorMessage = "";
        }

        public string OldPassword
        {
            get { return oldPassword; }
            set { SetValue(ref oldPassword, value); }
        }

        public string NewPassword
        {
            get { return newPassword; }
            set { SetValue(ref newPassword, value); }
        }

        public string NewPasswordConfirm
        {
            get { return newPasswordConfirm; }
            set { SetValue(ref newPasswordConfirm, value); }
        }

        public string UserId
        {
            get { return userId; }
            private set { SetValue(ref userId, value); }
        }

        public event SubmitEventHandler OnSubmit;

        public RamphastosVoidCommand SubmitCommand
        {
            get
            {
                // Created on first access and cached in submitCommand through CreateCommand's ref
                // parameter.
                return submitCommand ?? CreateCommand(ref submitCommand, () =>
                {
                    try
                    {
                        // With no subscriber the command does nothing; an exception from a handler
                        // is shown and logged under the administration module.
                        if (OnSubmit == null)
                        {
                            return;
                        }

                        OnSubmit(new SubmitEventArgs());
                    }
                    catch (System.Exception ex)
                    {
                        ShowErrorAndLogDetails(logger, ex, ColibriModuleEnum.AdministrationModule, nameof(SubmitCommand));
                    }
                }, nameof(SubmitCommand));
            }
        }

        public void Initialize()
        {
            UserId = objectFactory.Create<IUserState>().GetUserId();
        }

        public async Task<bool> OldPasswordOkAsync()
        {
            var selratiaUser = await LoadCurrentUserAsync(RamphastosCancellationToken).ConfigureAwait(false);
            // An unknown user fails the check without setting ErrorMessage.
            if (selratiaUser == null)
            {
                return false;
            }

            if (string.IsNullOrWhiteSpace(OldPassword))
            {
                ErrorMessage = LiteralsResx.CurrentPasswordCannotBeEmpty;
                return false;
            }
            
            // Compares encoded values: the typed password is encoded with a scoped
            // IPasswordEncryptor and must equal the stored string exactly.
            if (selratiaUser.Password != DiContainer.CreateScoped<IPasswordEncryptor>().EncodePassword(OldPassword))
            {
                ErrorMessage = LiteralsResx.CurrentPasswordIsNotCorrect;
                return false;
            }

            ErrorMessage = "";
            return true;
        }

        public async Task<bool> NewPasswordOkAsync()
        {
            if (string.IsNullOrWhiteSpace(NewPassword))
            {
                ErrorMessage = LiteralsResx.NewPasswordCannotBeEmpty;
                return false;
            }

            var sapqsisAllowed = ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.SapqsisAllowed);

            // For example, a 7-character password is rejected unless the user holds
            // SapqsisAllowed, while an 8-character one passes this rule.
            if (NewPassword.Length < 8 && !sapqsisAllowed)
            {
                ErrorMessage = LiteralsResx.PasswordLengthCannotBeLessThan8;
                return false;
            }

            // NewPassword is known to be non-empty here; a null confirmation simply counts as a
            // mismatch.
            if (!NewPassword.Equals(NewPasswordConfirm))
            {
                ErrorMessage = LiteralsResx.NewPasswordAndConfirmationDoesNotMatch;
                return false;
            }

            ErrorMessage = "";
            // Saving happens inside this check, so a true result means the password has already
            // been changed.
            await ChangePasswordAsync().ConfigureAwait(false);
            return true;
        }

        private async Task<ColibriUser> LoadCurrentUserAsync(System.Threading.CancellationToken cancellationToken)
        {
            return await userRepository.GetByNameAsync(UserId, true, cancellationToken).ConfigureAwait(false);
        }

        private async Task ChangePasswordAsync()
        {
            // Reloads the user with the view model's cancellation token, replaces its password
            // with the encoded new one and saves it.
            var user = await LoadCurrentUserAsync(RamphastosCancellationToken).ConfigureAwait(false);
            user.Password = DiContainer.CreateScoped<IPasswordEncryptor>().EncodePassword(NewPassword);
            await userRepository.SaveAsync(user, RamphastosCancellationToken).ConfigureAwait(false);

            CreateToastr(LiteralsResx.PasswordSuccessfullyChanged, LiteralsResx.ChangePassword, Domain.Constants.ToastModel.ToastrTypeEnum.Success, Domain.Constants.ToastModel.ToastrMessageTypeEnum.ToastInfo);
        }
        
        public string ErrorMessage
        {
            get { return errorMessage; }
            set { SetValue(ref errorMessage, value); }
        }

        #region Implementation of IModalDialogViewModel
        /// <summary>
        /// Reports modal mode as always active for this dialog.
        /// </summary>
        public bool ModalModeActive => true;
        #endregion
    }
}
