/*
 * Base for modals that host a nested view model: it starts as an empty view model, only subclasses
 * can replace it, and every assignment goes through SetValue.
 */
using ObriLin.Core.ViewModels;
using ObriLin.Core;

namespace Selratia.Ui.Modal.ViewModels;

public abstract class AbstractModalWithSubViewModel : AbstractModalViewModel
{
    private RamphastosViewModel modalDialogViewModel;

    protected AbstractModalWithSubViewModel() => ModalDialogViewModel = new EmptyViewModel();

    public RamphastosViewModel ModalDialogViewModel
    {
        get => modalDialogViewModel;
        protected set => SetValue(ref modalDialogViewModel, value);
    }
}
