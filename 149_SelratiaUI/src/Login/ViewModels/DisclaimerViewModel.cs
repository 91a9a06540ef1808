/*
 * View model for the disclaimer screen. Its constructor resolves the text view model through the
 * global service locator and assigns it through the property setter, which routes the value
 * through the base class's SetValue.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Login.Views;
using ObriLin.Core;

namespace Selratia.Ui.Login.ViewModels
{
    public class DisclaimerViewModel : RamphastosViewModel
    {
        private IDisclaimerTextViewModel disclaimerTextViewModel;

        public DisclaimerViewModel()
        {
            DisclaimerTextViewModel = ServiceLocator.ObjectFactory.Create<IDisclaimerTextViewModel>();
        }

        public IDisclaimerTextViewModel DisclaimerTextViewModel
        {
            get => disclaimerTextViewModel;
            set => SetValue(ref disclaimerTextViewModel, value);
        }
    }
}
