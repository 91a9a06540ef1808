/*
 * Exposes the privacy statement text view model, created at construction through
 * ServiceLocator.ObjectFactory instead of a constructor parameter. Replacing it goes through the
 * base class's SetValue, like the other bindable properties of these view models.
 */
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Ui.Interfaces;
using ObriLin.Core;

namespace Selratia.Ui.Login.ViewModels
{
    public class PrivacyStatementViewModel : RamphastosViewModel
    {
        private IPrivacyStatementTextViewModel privacyStatementTextViewModel;

        public PrivacyStatementViewModel()
        {
            PrivacyStatementTextViewModel = ServiceLocator.ObjectFactory.Create<IPrivacyStatementTextViewModel>();
        }

        public IPrivacyStatementTextViewModel PrivacyStatementTextViewModel
        {
            get => privacyStatementTextViewModel;
            set => SetValue(ref privacyStatementTextViewModel, value);
        }
    }
}
