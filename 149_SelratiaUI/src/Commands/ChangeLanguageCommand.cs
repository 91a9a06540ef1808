/*
 * Implements the main-menu command that switches the user interface language after the user
 * confirms it. SetLanguage must store a target language before Identifier or execution are used.
 * OnExecuteAsync compares that target with the current culture's language and does nothing if they
 * match. Otherwise it pushes a modal dialog. In the web case, pressing OK saves the language. In
 * the desktop case, the language is stored and a logout follows, but only if the user picks the
 * log-out option. The command reports success as soon as the dialog is pushed, and the user's
 * answer is handled later in the dialog callbacks.
 */
using System;
using System.Globalization;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.AppState;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tuples;
using Selratia.Framework.Architecture;
using Selratia.Framework.DependencyInjection;
using Selratia.Localization.Abstractions;
using Selratia.Startup.Common.Abstractions;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Modal.Models;

namespace Selratia.Ui.Commands
{
    public class ChangeLanguageCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>, IMainMenuCommand
    {
        // fields
        private readonly ILanguageService19 languageService19;
        private readonly ITryLogoutCommand tryLogoutCommand;
        private readonly IAppType appType;
        private readonly IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider;
        /// <summary>
        /// Target language chosen for this command instance; it stays null until SetLanguage runs,
        /// and Identifier, DisplayName and OnExecuteAsync all read it.
        /// </summary>
        private ColibriLanguage language;

        public ChangeLanguageCommand(
            IColibriLoggerSingleton logger,
            ILanguageService19 languageService19,
            ITryLogoutCommand tryLogoutCommand,
            IAppType appType,
            IObjectFactory objectFactory,
            IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider) : base(logger, objectFactory)
        {
            this.languageService19 = languageService19;
            this.tryLogoutCommand = tryLogoutCommand;
            this.appType = appType;
            this.colibriClaimsPrincipalProvider = colibriClaimsPrincipalProvider;
        }

        /// <summary>
        /// Prefers the culture carried by the signed-in claims principal and falls back to the
        /// thread's current culture when the principal yields none.
        /// </summary>
        public CultureInfo GetCurrentCulture()
        {
            var currentCultureOfClaimsPrincipal = colibriClaimsPrincipalProvider.ClaimsPrincipal.TryGetCultureOrDefault();    
            return currentCultureOfClaimsPrincipal ?? CultureInfo.CurrentCulture;
        }

        public override ColibriCommandType ColibriCommandType => ColibriCommandType.ChangeLanguageColibriCommand;

        /// <summary>
        /// Appends the language code so each language entry gets its own identifier, e.g. base
        /// identifier plus "/de"; language is dereferenced without a null check, so SetLanguage
        /// must have run first.
        /// </summary>
        public override string Identifier => base.Identifier + "/" + language.LanguageCode;

        /// <summary>
        /// Null-conditional, so this yields null instead of throwing while no language is set.
        /// </summary>
        public override string DisplayName => language?.DisplayName;

        public void SetLanguage(ColibriLanguage newColibriLanguage)
        {
            // Rejects null so that Identifier and OnExecuteAsync can later dereference language.
            Check.ArgumentNullCheck(newColibriLanguage, nameof(newColibriLanguage), nameof(this.SetLanguage));
            this.language = newColibriLanguage;
        }

        internal ColibriLanguage GetColibriLanguage()
        {
            return language;
        }

        protected override async Task<ICommandResultBase> OnExecuteAsync(
            IModalStackProviderAndMainViewModel mainViewModel,
            CancellationToken cancellationToken)
        {
            try
            {
                // show a dialog - questioning to use the new language or not
                // yes: change new language, warn must restart application
                // no : do nothing
                var uiLanguage = ColibriLanguage.FromCodeOrDefault(GetCurrentCulture().TwoLetterISOLanguageName);
                // If the target equals the language already in use, no dialog is shown and the
                // success result at the end is still returned.
                if (this.language != uiLanguage) // user really wants to change the language
                {
                    var modalStackViewModel = mainViewModel?.ModalStackViewModel;
                    // Without a modal stack no confirmation can be shown, so the command fails
                    // instead of changing the language silently.
                    if (modalStackViewModel == null)
                    {
                        Logger.Error("Cannot show modal dialog.");
                        return CommandResult.CreateFailedCommandResult(LiteralsResx.ERROR);
                    }

                    // for the web case, there is no point in offering a logout, so just state the language has changed
                    if (appType.IsWebCase)
                    {
                        var okOption = new CustomDialogOption(() => LiteralsResx.OK);
                        // The OK callback starts the save on a background task and does not await
                        // it, so errors from saving never reach the catch block below.
                        modalStackViewModel.PushCustomModalViewModel(
                            new CustomDialogSettingsSync(
                                LiteralsResx.QUESTION,
                                LiteralsResx.LANGUAGE_CHANGE_INFO,
                                new[] { okOption },
                                okOption.Oid,
                                delegate { Task.Run(() => this.languageService19.SaveUserLanguageAsync(this.language, cancellationToken), cancellationToken); },
                                false,
                                ColibriModule.General));
                    }
                    else
                    {
                        // for the desktop case, provide a logout option and only store the language if actually logging out
                        var logOutNow = new CustomDialogOption(() => LiteralsResx.LogOutNow);
                        var cancel = new CustomDialogOption(() => LiteralsResx.CANCEL);
                        // Cancel is passed as the default option.
                        modalStackViewModel.PushCustomModalViewModel(
                            new CustomDialogSettingsSync(
                                LiteralsResx.QUESTION,
                                LiteralsResx.LANGUAGE_CHANGE_OK,
                                new[] { logOutNow, cancel },
                                cancel.Oid,
                                delegate (CustomDialogResult result)
                                {
                                    // Compares the chosen option with the logOutNow instance
                                    // created above, so only that exact option triggers the
                                    // change.
                                    if (result.MyResponse == logOutNow)
                                    {
                                        Logger.Info("Changing language and logging out ...");
                                        // The language is stored before the logout command runs,
                                        // so it is already persisted when the session ends; the
                                        // task is not awaited by the dialog callback.
                                        Task.Run(async () =>
                                            {
                                                // store the language since logging out
                                                await this.languageService19.CheckChangeAndStoreUserLanguageAsync(
                                                    this.language,
                                                    cancellationToken);
                                                await this.tryLogoutCommand.ExecuteAsync(mainViewModel, cancellationToken);
                                            },
                                            cancellationToken);
                                    }
                                    else
                                    {
                                        Logger.Info("Cancelled.");
                                    }
                                },
                                false,
                                ColibriModule.General));
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(nameof(this.OnExecuteAsync), ex);
                // Exceptions raised while preparing or pushing the dialog are logged and turned
                // into a failed result that carries the exception message.
                return new CommandResult(false, ex.Message);
            }

            // Success here means only that the dialog was shown or that no change was needed;
            // whether the language is actually saved depends on the user's later choice.
            return new CommandResult(true, string.Format(LiteralsResx.LANGUAGE_CHANGE_OK));
        }
    }
}
