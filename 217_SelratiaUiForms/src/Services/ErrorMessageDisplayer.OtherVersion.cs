/*
 * Runs UI and credential work on a dedicated STA thread and blocks the caller until that work
 * finishes, because Windows Forms dialogs require a single-threaded apartment. One method clears
 * the cached authentication protocol data for the login request built from the runtime auth
 * context. The other shows a topmost modal exception form with the given heading and hints.
 */
using System;
using System.Threading;
using Selratia.Emeas.Ui.Forms.Interfaces;
using Selratia.Startup.Auth.Client.Persistance;
using Selratia.Ui.Forms.Auth;
using Selratia.Ui.Forms.Login;
using Selratia.Ui.Forms.Login.Auth;
using Selratia.Ui.Forms.Views.Login;

namespace Selratia.Ui.Forms.Services;

public class ErrorMessageDisplayer : IErrorMessageDisplayer
{
    public void ClearAuthenticationForAnonymousUser()
    {
        Thread thread = new Thread(() =>
        {
            var loginData = new RichClientRuntimeAuthContext().CreateAuthenticationRequest();
            new AuthenticationProtocolCache().Clear(loginData);
        });

        thread.SetApartmentState(ApartmentState.STA);
        thread.Start();
        thread.Join();
    }

    public void ShowFatalErrorMessage(Exception exception, string heading, string hints)
    {
        var thread = new Thread(() =>
        {
            var errorMessageForm = new ExceptionReflectionForm(exception, heading, hints);
            errorMessageForm.TopMost = true;
            errorMessageForm.ShowDialog();
            errorMessageForm.BringToFront();
        });

        thread.SetApartmentState(ApartmentState.STA);
        thread.Start();
        thread.Join();
    }
}
