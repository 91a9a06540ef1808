/*
 * Abstract base view model holding an IsTopModalView flag that only code in this assembly may set.
 */
namespace Selratia.Ui.Modal.ViewModels
{
    public abstract class AbstractModalViewModel : ColibriViewModel, IAbstractModalViewModel
    {
        private bool isTopModalView;
        public bool IsTopModalView { get => isTopModalView; internal set => SetValue(ref isTopModalView, value); }
    }
}
