/*
 * Pairs LoginView with LoginViewModel as the view and view model types this bindings parameter
 * object reports.
 */
using System;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Ui.Login.Views;

namespace Selratia.Ui.Login.ViewModels
{
    internal class WebLogginViewModelModuleBindingsParams:ILogginViewModelModuleBindingsParams
    {
        public Type ViewType => typeof(LoginView);

        public Type ViewModelType => typeof(LoginViewModel);
    }
}
