/*
 * Keeps the ordered list of open modals, where the last entry is the top one, and creates,
 * initializes and pushes the three modal kinds. Each push path builds a modal through the object
 * factory, initializes it with this stack as its parent, and calls PutOnTop. Modals call Remove or
 * RemoveModal on themselves when they close. Remove rebuilds the list without that modal and marks
 * the new last entry as top. Overloads that take synchronous callbacks wrap them, so every
 * ModalViewModel push ends in the single Func<Task<bool>> path.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.Events;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Modal.Models;
using Selratia.Ui.Modal.Views;
using Newtonsoft.Json;
using ObriLin.Core;
using ObriLin.Core.Commands;

namespace Selratia.Ui.Modal.ViewModels;

public class ModalStackViewModel : RamphastosViewModel, IModalStackViewModel
{
  private readonly IObjectFactory objectFactory;

  public ModalStackViewModel(IObjectFactory objectFactory)
  {
    View = new ModalStackView();
    this.objectFactory = objectFactory;
    ModalViewModels = [];
  }

  /// <summary>
  /// The constructor sets this to an empty collection, and the property above is what gets
  /// serialized.
  /// </summary>
  private ImprovedObservableCollection<AbstractModalViewModel> modalViewModels;

  [JsonProperty]
  public ImprovedObservableCollection<AbstractModalViewModel> ModalViewModels
  {
    get => modalViewModels;
    private set => SetValue(ref modalViewModels, value);
  }

  /// <summary>
  /// Each call returns a new instance that is not yet on the stack, so the caller must still push
  /// it.
  /// </summary>
  public ModalViewModel CreateModalViewModel() => objectFactory.Create<ModalViewModel>();

  public HeadlessModalViewModel CreateHeadlessModalViewModel() => objectFactory.Create<HeadlessModalViewModel>();

  /// <summary>
  /// Pushes a modal the caller already holds, for example one obtained from CreateModalViewModel
  /// before it is shown.
  /// </summary>
  public void PushModalDialog(
    ModalViewModel modal,
    string title,
    IModalDialogViewModel viewModel,
    string actionButtonName,
    string cancelButtonName,
    Func<Task<bool>> action,
    Func<Task<bool>> cancelAction,
    ModalDialogSize size)
  {
    PushModalDialogInternal(modal, title, viewModel, actionButtonName, cancelButtonName, action, cancelAction, size);
  }

  public ModalViewModel PushModalDialog(
    string title,
    IModalDialogViewModel viewModel,
    string actionButtonName,
    string cancelButtonName,
    Func<Task<bool>> action,
    Func<Task<bool>> cancelAction,
    ModalDialogSize size)
  {
    var modal = CreateModalViewModel();
    PushModalDialog(modal, title, viewModel, actionButtonName, cancelButtonName, action, cancelAction, size);
    return modal;
  }

  /// <summary>
  /// Both synchronous callbacks are wrapped, and then the asynchronous overload creates and pushes
  /// the modal.
  /// </summary>
  public ModalViewModel PushModalDialog(
    string title,
    IModalDialogViewModel viewModel,
    string actionButtonName,
    string cancelButtonName,
    Func<bool> action,
    Func<bool> cancelAction,
    ModalDialogSize size)
  {
    var convertedAction = Convert(action);
    var convertedCancelAction = Convert(cancelAction);
    return PushModalDialog(title, viewModel, actionButtonName, cancelButtonName, convertedAction, convertedCancelAction, size);
  }

  /// <summary>
  /// Only the cancel callback needs wrapping here, because the action is already asynchronous.
  /// </summary>
  public ModalViewModel PushModalDialog(
    string title,
    IModalDialogViewModel viewModel,
    string actionButtonName,
    string cancelButtonName,
    Func<Task<bool>> action,
    Func<bool> cancelAction,
    ModalDialogSize size)
  {
    var convertedCancelAction = Convert(cancelAction);
    return PushModalDialog(title, viewModel, actionButtonName, cancelButtonName, action, convertedCancelAction, size);
  }

  public CustomModalViewModel PushCustomModalViewModel(
    CustomDialogSettings customDialogSettings) => PushCustomModalViewModelInternal(customDialogSettings);

  private CustomModalViewModel PushCustomModalViewModelInternal(CustomDialogSettings customDialogSettings)
  {
    var customModalDialog = objectFactory.Create<CustomModalViewModel>();

    customModalDialog.Initialize(customDialogSettings, this);

    PutOnTop(customModalDialog);

    return customModalDialog;
  }

  /// <summary>
  /// Runs the synchronous callback on the thread pool and resumes on the captured context because
  /// of ConfigureAwait(true). Its bool result passes through unchanged.
  /// </summary>
  private static Func<Task<bool>> Convert(Func<bool> action) => async () => await Task.Run(action).ConfigureAwait(true);

  private void PushModalDialogInternal(
    ModalViewModel modal,
    string title,
    IModalDialogViewModel viewModel,
    string actionButtonName,
    string cancelButtonName,
    Func<Task<bool>> action,
    Func<Task<bool>> cancelAction,
    ModalDialogSize size)
  {
    modal.Init(title, viewModel, actionButtonName, cancelButtonName, action, cancelAction, size, this);

    PutOnTop(modal);
  }

  /// <summary>
  /// Example: with [A, B] where B is top, pushing C clears both flags, sets C's flag and
  /// republishes the list as [A, B, C], replacing it through Clear and AddRange on a copy.
  /// </summary>
  private void PutOnTop(AbstractModalViewModel modal)
  {
    foreach (var viewModel in ModalViewModels)
    {
      viewModel.IsTopModalView = false;
    }

    modal.IsTopModalView = true;
    var modalDialogViewModels = new List<AbstractModalViewModel>(ModalViewModels) { modal };
    ModalViewModels.Clear();
    ModalViewModels.AddRange(modalDialogViewModels);
  }

  /// <summary>
  /// Implementations that are not AbstractModalViewModel return false and leave the list untouched.
  /// </summary>
  public bool RemoveModal(IAbstractModalViewModel modalDialogViewModel)
  {
    return modalDialogViewModel is AbstractModalViewModel && Remove(modalDialogViewModel as AbstractModalViewModel);
  }

  private readonly object lockObj = new();

  /// <summary>
  /// Under the lock, the first occurrence is removed from a copy. If the modal is absent, the
  /// method returns false without changes. Example: removing C from [A, B, C] leaves [A, B] with B
  /// marked top, and removing the last modal leaves no top.
  /// </summary>
  public bool Remove(AbstractModalViewModel modal)
  {
    lock (lockObj)
    {
      var modalDialogViewModels = new List<AbstractModalViewModel>(ModalViewModels);
      var removeSuccess = modalDialogViewModels.Remove(modal);
      if (!removeSuccess)
      {
        return false;
      }
      ModalViewModels.Clear();
      ModalViewModels.AddRange(modalDialogViewModels);
      var lastModalDialog = ModalViewModels.LastOrDefault();
      if (lastModalDialog != null)
      {
        lastModalDialog.IsTopModalView = true;
      }
    }
    return true;
  }

  /// <summary>
  /// Returns null when the stack is empty or when the top entry is a custom or headless modal,
  /// because neither of those derives from ModalViewModel.
  /// </summary>
  public ModalViewModel? GetTopModal() => ModalViewModels.LastOrDefault() as ModalViewModel;

  /// <summary>
  /// Returns null if there is no top ModalViewModel or if its inner view model is not a T.
  /// </summary>
  public T? GetTopModalDialogAs<T>() where T : RamphastosViewModel => GetTopModal()?.ModalDialogViewModel as T;

  public HeadlessModalViewModel PushHeadlessModalDialog(
    IClosableModalDialogViewModel viewModel,
    ModalDialogSize size
  )
  {
    var headlessModal = CreateHeadlessModalViewModel();

    // Init runs before PutOnTop, so the modal already knows its parent when it becomes visible in
    // the list.
    headlessModal.Init(viewModel, size, this);

    PutOnTop(headlessModal);

    return headlessModal;
  }
}
