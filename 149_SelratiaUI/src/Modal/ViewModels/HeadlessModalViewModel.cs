/*
 * Wraps a closable dialog view model in a modal that has no title or buttons. The modal closes
 * when the inner dialog raises Close or when CloseCommand runs. Init stores the inner view model,
 * subscribes to its Close event, records the size and the owning stack, and shows the modal.
 * Closing hides the modal and removes it from the stack. Only if that removal succeeds does it
 * unsubscribe from the inner view model, dispose it and swap in an empty one.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Ui.Modal.Models;
using Selratia.Ui.Modal.Views;
using Newtonsoft.Json;
using ObriLin.Core;
using ObriLin.Core.Commands;
using ObriLin.Core.Serialization;

namespace Selratia.Ui.Modal.ViewModels;

public class HeadlessModalViewModel : AbstractModalWithSubViewModel
{
  private readonly IColibriLoggerSingleton log;

  public HeadlessModalViewModel(IColibriLoggerSingleton log)
  {
    this.log = log;
    View = new HeadlessModalView();
  }

  private string? modalSize;

  public string? ModalSize
  {
    get => modalSize;
    private set => modalSize = value;
  }

  private bool showModalDialog;

  public bool ShowModalDialog
  {
    get => showModalDialog;
    private set => SetValue(ref showModalDialog, value);
  }

  /// <summary>
  /// This is valid only after Init has stored the size's enum name. It compares that name with the
  /// name of Small.
  /// </summary>
  public bool IsSmallModalDialogSize => modalSize!.Equals(ModalDialogSize.Small.ToString());

  [RamphastosCommand]
  public void ModalShownCommand() => log.Debug("showing headless modal dialog");

  [RamphastosCommand]
  public void CloseCommand() => RemoveFromModalDialogStack();

  [JsonProperty]
  [RamphastosSerializeSessionOnly]
  private ModalStackViewModel? stackParent;

  public void Init(
    IClosableModalDialogViewModel viewModel,
    ModalDialogSize size,
    ModalStackViewModel stackParentViewModel)
  {
    WatchPropertyChanges = false;

    // The dialog must also be a RamphastosViewModel. Otherwise Init throws before subscribing or
    // showing anything.
    ModalDialogViewModel = viewModel as RamphastosViewModel ?? throw new InvalidOperationException("Given ViewModel was not a real ViewModel.");

    AttachEvents(viewModel);

    ModalSize = size.ToString();

    ShowModalDialog = true;
    stackParent = stackParentViewModel;
  }

  private void AttachEvents(IClosableModalDialogViewModel closableDialog) => closableDialog.Close += CloseModalDialogHandler;

  private void CloseModalDialogHandler() => RemoveFromModalDialogStack();

  private void DetachEvents(IClosableModalDialogViewModel closableDialog) => closableDialog.Close -= CloseModalDialogHandler;

  private void RemoveFromModalDialogStack()
  {
    ShowModalDialog = false;

    // Without a stack parent, which means Init never ran, the modal is only hidden.
    if (stackParent == null)
    {
      log.Debug("No stack parent - cannot remove modal view model.");
      return;
    }

    try
    {
      // Remove returns false once this modal is no longer in the stack, for example on a second
      // close, so unsubscribing and disposal happen at most once.
      var wasRemoved = stackParent.Remove(this);
      if (wasRemoved)
      {
        // The same method group is used here as in AttachEvents, so the delegates compare equal
        // and the Close subscription is actually removed.
        DetachEvents(ModalDialogViewModel as IClosableModalDialogViewModel);
        SafeChildPropertyNullAndDispose(() => ModalDialogViewModel, () => ModalDialogViewModel = new SelratiaEmptyViewModel());
      }
    }
    catch (Exception ex)
    {
      ShowErrorAndLogDetails(log, ex, ColibriModule.ColibriModuleEnum.Ui);
    }
  }
}
