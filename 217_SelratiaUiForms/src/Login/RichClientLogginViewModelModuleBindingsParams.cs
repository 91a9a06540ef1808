/*
 * Supplies the login module with its view and view model types: LoginView paired with
 * RichClientLoginViewModel.
 */
using System;
using Selratia.Ui.Login.Views;
using Selratia.Ui.Login.ViewModels;

namespace Selratia.Ui.Forms.Login;

internal sealed class RichClientLogginViewModelModuleBindingsParams :
    ILogginViewModelModuleBindingsParams
{
    public Type ViewType => typeof(LoginView);

    public Type ViewModelType => typeof(RichClientLoginViewModel);
}
