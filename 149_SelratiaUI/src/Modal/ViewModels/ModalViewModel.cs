/*
 * Presents an inner dialog view model inside a modal with a title, an action button and a cancel
 * button. Each button is backed by an async callback that returns whether the modal should close.
 * Init fills the bindable properties, stores the callbacks and the owning stack, and subscribes to
 * the inner dialog's select, all-measurements-assigned or submit events, so those events also run
 * the action path. Action and cancel share one semaphore, so only one callback runs at a time, and
 * Loading reports true while one holds it. When a callback returns true, throws, or is absent, the
 * modal removes itself from the stack, unsubscribes and disposes the inner dialog.
 */
using System.Threading;
using Selratia.Domain.Constants;
using Selratia.Domain.Events;
using Selratia.Domain.Interfaces.Services;
using Selratia.Ui.ContextMenu;
using Selratia.Ui.Modal.Models;
using Selratia.Ui.Modal.Views;
using Newtonsoft.Json;
using ObriLin.Core;
using ObriLin.Core.Commands;
using ObriLin.Core.Serialization;
using ObriLin.Core.ViewModels;

namespace Selratia.Ui.Modal.ViewModels;

public class ModalViewModel : AbstractModalWithSubViewModel
{
  private readonly IColibriLoggerSingleton log;

  public ModalViewModel(IColibriLoggerSingleton log)
  {
    this.log = log;
    ModalDialogViewModel = new EmptyViewModel();
    View = new ModalView();
  }

  private string? modalDialogTitle;

  public string? ModalDialogTitle
  {
    get => modalDialogTitle;
    private set => SetValue(ref modalDialogTitle, value);
  }

  private bool showModalDialog;

  public bool ShowModalDialog
  {
    get => showModalDialog;
    private set => SetValue(ref showModalDialog, value);
  }

  private string? cancelButtonText;

  public string? CancelButtonText
  {
    get => cancelButtonText;
    private set => SetValue(ref cancelButtonText, value);
  }

  private string? actionButtonText;

  public string? ActionButtonText
  {
    get => actionButtonText;
    private set => SetValue(ref actionButtonText, value);
  }

  private MenuLink? actionLink;

  public MenuLink? ActionLink
  {
    get => actionLink;
    set => SetValue(ref actionLink, value);
  }

  private string? modalSize;

  public string? ModalSize
  {
    get => modalSize;
    private set => modalSize = value;
  }

  /// <summary>
  /// This is valid only after Init has stored the size's enum name. It compares that name with the
  /// name of Small.
  /// </summary>
  public bool IsSmallModalDialogSize => modalSize!.Equals(ModalDialogSize.Small.ToString());

  /// <summary>
  /// A true result closes the modal and false keeps it open. DetachEvents clears both callbacks.
  /// </summary>
  private Func<Task<bool>>? action;
  private Func<Task<bool>>? cancelAction;

  private RamphastosVoidCommand? actionCommand;

  /// <summary>
  /// The command is built on first access through CreateCommand, which receives the backing field
  /// by ref.
  /// </summary>
  public RamphastosVoidCommand ActionCommand => actionCommand ?? CreateCommand(ref actionCommand, async () =>
  {
    await InvokeActionAndTryCloseAsync();
  });

  private RamphastosVoidCommand? cancelActionCommand;

  public RamphastosVoidCommand CancelActionCommand => cancelActionCommand ?? CreateCommand(ref cancelActionCommand, async () =>
  {
    await InvokeCancelAndTryCloseAsync();
  });

  [JsonProperty]
  [RamphastosSerializeSessionOnly]
  private ModalStackViewModel? stackParent;

  /// <summary>
  /// The single slot serializes action and cancel runs, including those triggered by the inner
  /// dialog's events.
  /// </summary>
  private readonly SemaphoreSlim actionSemaphoreSlim = new(1, 1);

  /// <summary>
  /// This hides the base Loading. A CurrentCount of 0 means a run currently holds the slot.
  /// </summary>
  public new bool Loading => actionSemaphoreSlim.CurrentCount == 0;

  private async Task InvokeActionAndTryCloseAsync()
  {
    // This starts as true, so an absent callback or an exception still closes the modal.
    var removeFromStack = true;
    try
    {
      // ConfigureAwait(false) lets the rest of the method continue off the original context.
      await actionSemaphoreSlim.WaitAsync().ConfigureAwait(false);

      // A second action queued behind the first, such as a double submit, finds the modal already
      // hidden and returns. The finally block still runs, where Remove returns false, and then
      // releases the slot.
      if (!ShowModalDialog)
      {
        return;
      }

      // Raised after acquiring the slot, so bindings see Loading as true while the callback runs.
      OnPropertyChanged(nameof(Loading));

      if (action != null)
      {
        removeFromStack = await action().ConfigureAwait(true);
      }
    }
    catch (Exception ex)
    {
      ShowErrorAndLogDetails(log, ex, ColibriModule.ColibriModuleEnum.Ui);
    }
    finally
    {
      if (removeFromStack)
      {
        RemoveFromModalDialogStack();
      }

      // The release is followed by a second notification, so bindings see Loading return to false.
      actionSemaphoreSlim.Release();
      OnPropertyChanged(nameof(Loading));
    }
  }

  private async Task InvokeCancelAndTryCloseAsync()
  {
    var removeFromStack = true;
    try
    {
      // Unlike the action path, this does not check ShowModalDialog, so a cancel queued behind a
      // closing action still runs its callback.
      await actionSemaphoreSlim.WaitAsync().ConfigureAwait(false);
      OnPropertyChanged(nameof(Loading));

      if (cancelAction != null)
      {
        log.Debug("Executing modal dialog action");
        removeFromStack = await cancelAction().ConfigureAwait(true);
      }
    }
    catch (Exception ex)
    {
      ShowErrorAndLogDetails(log, ex, ColibriModule.ColibriModuleEnum.Ui);
    }
    finally
    {
      if (removeFromStack)
      {
        RemoveFromModalDialogStack();
      }

      actionSemaphoreSlim.Release();
      OnPropertyChanged(nameof(Loading));
    }
  }

  private RamphastosVoidCommand? modalShownCommand;

  public RamphastosVoidCommand ModalShownCommand => modalShownCommand ?? CreateCommand(ref modalShownCommand, () => log.Debug("showing modal dialog"));

  public void Init(
    string title,
    IModalDialogViewModel viewModel,
    string actionButtonName,
    string cancelButtonName,
    Func<Task<bool>> actionButtonAction,
    Func<Task<bool>> cancelButtonAction,
    ModalDialogSize size,
    ModalStackViewModel stackParentViewModel)
  {
    WatchPropertyChanges = false;

    ModalDialogTitle = title;
    ModalDialogViewModel = viewModel as RamphastosViewModel ?? throw new InvalidOperationException("Given ViewModel was not a real ViewModel.");
    ActionButtonText = actionButtonName;
    CancelButtonText = cancelButtonName;

    action = actionButtonAction;

    AttachEvents(viewModel);

    cancelAction = cancelButtonAction;

    ModalSize = size.ToString();

    ShowModalDialog = true;
    stackParent = stackParentViewModel;
  }

  /// <summary>
  /// Each matching interface gets its own subscription. The measurements event is subscribed only
  /// if automatic closing is enabled when Init runs.
  /// </summary>
  private void AttachEvents(IModalDialogViewModel modalDialog)
  {
    if (modalDialog is IModalSelectDialogViewModel modalSelectDialog)
    {
      modalSelectDialog.OnSelectElementModal += ModalDialogOnSelectElement();
    }
    if (modalDialog is IModalMeasurementsAssignedDialogViewModel { AutomaticallyCloseDialogWhenAllMeasurementsAreAssigned: true } measurementAssignedDialog)
    {
      measurementAssignedDialog.OnAllMeasurementsAssigned += ModalDialogOnMeasurementReceived();
    }
    if (modalDialog is IModalSubmitDialogViewModel submitDialogViewModel)
    {
      submitDialogViewModel.OnSubmit += ModalSubmitDialogViewModelOnOnSubmit();
    }
  }

  /// <summary>
  /// Each of these handlers ignores its arguments and runs the same path as the action button.
  /// </summary>
  private SubmitEventHandler ModalSubmitDialogViewModelOnOnSubmit() => async args => await InvokeActionAndTryCloseAsync().ConfigureAwait(true);

  private OpenElementEventHandlerAsync ModalDialogOnSelectElement() => async (_, _) => await InvokeActionAndTryCloseAsync().ConfigureAwait(true);

  private MeasurementsAssignedEventHandler ModalDialogOnMeasurementReceived() => async args => await InvokeActionAndTryCloseAsync().ConfigureAwait(true);

  /// <summary>
  /// The modal is hidden first. Without a stack parent it is only hidden and a debug message is
  /// logged.
  /// </summary>
  private void RemoveFromModalDialogStack()
  {
    ShowModalDialog = false;

    if (stackParent == null)
    {
      log.Debug("No stack parent - cannot remove modal view model.");
      return;
    }

    try
    {
      // Remove returns false on a repeat close, so unsubscribing and disposal happen at most once.
      var wasRemoved = stackParent.Remove(this);
      if (wasRemoved)
      {
        DetachEvents(ModalDialogViewModel as IModalDialogViewModel);
        // The disposed inner view model is replaced by an empty one, so ModalDialogViewModel is
        // never left null.
        SafeChildPropertyNullAndDispose(() => ModalDialogViewModel, () => ModalDialogViewModel = new SelratiaEmptyViewModel());
      }
    }
    catch (Exception ex)
    {
      ShowErrorAndLogDetails(log, ex, ColibriModule.ColibriModuleEnum.Ui);
    }
  }

  /// <summary>
  /// Besides unsubscribing, this drops both callbacks, so any later action or cancel runs no
  /// callback and only retries removal.
  /// </summary>
  private void DetachEvents(IModalDialogViewModel modalDialog)
  {
    if (modalDialog is IModalSelectDialogViewModel modalSelectDialog)
    {
      modalSelectDialog.OnSelectElementModal -= ModalDialogOnSelectElement();
    }
    if (modalDialog is IModalMeasurementsAssignedDialogViewModel { AutomaticallyCloseDialogWhenAllMeasurementsAreAssigned: true } measurementAssignedDialog)
    {
      measurementAssignedDialog.OnAllMeasurementsAssigned -= ModalDialogOnMeasurementReceived();
    }
    if (modalDialog is IModalSubmitDialogViewModel submitDialogViewModel)
    {
      submitDialogViewModel.OnSubmit -= ModalSubmitDialogViewModelOnOnSubmit();
    }
    action = null;
    cancelAction = null;
  }
}
