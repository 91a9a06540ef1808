/*
 * A view model holding a single settable error message, stored through the base class SetValue
 * helper.
 */
namespace Selratia.Ui.Widgets.SimpleErrorMessage.ViewModels
{
    public class SimpleErrorMessageViewModel : ColibriViewModel
    {
        private string errorMessage;

        public string ErrorMessage
        {
            get => errorMessage;
            set => SetValue(ref errorMessage, value);
        }
    }
}
