/*
 * Shows a dialog with a title, a message and a list of options, and passes the chosen option to a
 * callback the caller supplies. Initialize copies the settings into bindable properties, keeps
 * either a synchronous or an asynchronous response callback, and records the stack that owns the
 * dialog, so it must run before Execute or Cancel. Execute and Cancel both look up an option by
 * its id, take the dialog off the stack, and then invoke the callback with that option and the
 * current RememberMyResponse value. Cancel uses the id that the settings mark as the cancel
 * option. Failures in either command are logged and shown, not rethrown.
 */
using Selratia.Domain.Constants;
using Selratia.Framework.Architecture;
using Selratia.Framework.Collections;
using Selratia.Framework.Interfaces;
using Selratia.Ui.Modal.Models;
using Selratia.Ui.Modal.Views;
using Newtonsoft.Json;
using ObriLin.Core.Commands;
using ObriLin.Core.Serialization;

namespace Selratia.Ui.Modal.ViewModels;

public class CustomModalViewModel : AbstractModalViewModel
{
  private readonly IColibriLogger log;

  public CustomModalViewModel(IColibriLogger log)
  {
    this.log = log;
    View = new CustomModalView();

    WatchPropertyChanges = false;
    Title = "";
    Message = "";
    ShowModalDialog = false;
    RememberMyResponse = false;

    Options = new ImprovedObservableCollection<CustomDialogOption>();
  }

  /// <summary>
  /// InitializeInternal sets this from the settings. Cancel looks the id up among Options, so it
  /// must match exactly one option or Cancel ends in a logged error.
  /// </summary>
  private Guid CancelOptionOid { get; set; }

  private string title = "";

  public string Title
  {
    get => title;
    private set => SetValue(ref title, value);
  }

  private string message = "";

  public string Message
  {
    get => message;
    private set => SetValue(ref message, value);
  }

  private bool showModalDialog;

  public bool ShowModalDialog
  {
    get => showModalDialog;
    private set => SetValue(ref showModalDialog, value);
  }

  private bool showRememberMyResponseMessage;

  public bool ShowRememberMyResponseMessage
  {
    get => showRememberMyResponseMessage;
    private set => SetValue(ref showRememberMyResponseMessage, value);
  }

  private string moduleClass = "";

  public string ModuleClass
  {
    get => moduleClass;
    private set => SetValue(ref moduleClass, value);
  }

  /// <summary>
  /// This is the only property with a public setter. InitializeInternal resets it to false, and its
  /// value at the moment of choice goes into every CustomDialogResult.
  /// </summary>
  [RamphastosWatchOnClient]
  public bool RememberMyResponse
  {
    get => rememberMyResponse;
    set => SetValue(ref rememberMyResponse, value);
  }

  private Action<CustomDialogResult>? responseAction;
  private Func<CustomDialogResult, Task>? responseActionAsync;
  private bool rememberMyResponse;

  /// <summary>
  /// This is the owning stack, recorded by InitializeInternal so that choosing an option can remove
  /// this dialog. While it is null, removal is skipped.
  /// </summary>
  [JsonProperty]
  [RamphastosSerializeSessionOnly]
  private IModalStackViewModel? stackParent;

  private ImprovedObservableCollection<CustomDialogOption> options = [];

  public ImprovedObservableCollection<CustomDialogOption> Options
  {
    get => options;
    private set => SetValue(ref options, value);
  }

  public void Initialize(
    CustomDialogSettings customDialogSettings,
    IModalStackViewModel modalStackViewModel)
  {

    Check.ArgumentNullCheck(customDialogSettings, nameof(customDialogSettings));

    // Sync-subtype settings supply Response and async-subtype settings supply ResponseAsync.
    // Settings of neither type leave both callbacks null, so each later choice throws after the
    // dialog has already left the stack.
    InitializeInternal(
      customDialogSettings.Title,
      customDialogSettings.Message,
      customDialogSettings.Options,
      customDialogSettings.OidOfCancelOption,
      (customDialogSettings as CustomDialogSettingsSync)?.Response,
      (customDialogSettings as CustomDialogSettingsAsync)?.ResponseAsync,
      customDialogSettings.ShowRememberMyResponseMessage,
      customDialogSettings.ColibriModule,
      modalStackViewModel);
  }

  private void InitializeInternal(
    string newTitle,
    string newMessage,
    CustomDialogOption[] newOptions,
    Guid oidOfCancelOption,
    Action<CustomDialogResult>? response,
    Func<CustomDialogResult, Task>? responseAsync,
    bool newShowRememberMyResponseMessage,
    ColibriModule newSelratiaModule,
    IModalStackViewModel newStackParent)
  {
    ArgumentNullException.ThrowIfNull(newTitle);
    ArgumentNullException.ThrowIfNull(newMessage);
    ArgumentNullException.ThrowIfNull(newOptions);
    ArgumentNullException.ThrowIfNull(newStackParent);
    ArgumentNullException.ThrowIfNull(newSelratiaModule);

    Title = newTitle;
    Message = newMessage;
    // A new collection is built from the array, replacing any options from an earlier
    // initialization.
    Options = new ImprovedObservableCollection<CustomDialogOption>(newOptions);

    CancelOptionOid = oidOfCancelOption;

    responseAction = response;
    responseActionAsync = responseAsync;

    // Each initialization clears the remember flag and makes the dialog visible again.
    RememberMyResponse = false;
    ShowModalDialog = true;

    ShowRememberMyResponseMessage = newShowRememberMyResponseMessage;
    stackParent = newStackParent;
    ModuleClass = newSelratiaModule.ModuleClass;
  }

  [RamphastosCommand]
  public async Task Execute(Guid oid)
  {
    // Failures are shown and logged here instead of reaching the command's caller, and Cancel
    // handles them the same way.
    try
    {
      await ExecuteOptionAsync(oid);
    }
    catch (Exception ex)
    {
      ShowErrorAndLogDetails(log, ex, ColibriModule.ColibriModuleEnum.Ui);
    }
  }

  [RamphastosCommand]
  public async Task Cancel()
  {
    try
    {
      await ExecuteOptionAsync(CancelOptionOid);
    }
    catch (Exception ex)
    {
      ShowErrorAndLogDetails(log, ex, ColibriModule.ColibriModuleEnum.Ui);
    }
  }

  private async Task ExecuteOptionAsync(Guid oid)
  {
    // SingleOrDefault throws InvalidOperationException when two options share an id, and an
    // unknown id throws the explicit exception, so ids must be unique within Options.
    var option = Options.SingleOrDefault(i => i.Oid == oid) ?? throw new InvalidOperationException($"Could not find find option '{oid}'.");

    // The dialog leaves the stack before the callback runs, so it stays closed even when the
    // callback throws.
    RemoveFromModalDialogStack();

    // When both callbacks are present, the async one is used and the sync one is ignored.
    if (responseActionAsync != null)
    {
      await responseActionAsync(new(option, RememberMyResponse));
    }
    else if (responseAction != null)
    {
      responseAction(new(option, RememberMyResponse));
    }
    else
    {
      throw new Exception("No response action found.");
    }
  }

  /// <summary>
  /// The dialog is hidden first. Removal from the stack happens only when a parent was recorded.
  /// </summary>
  private void RemoveFromModalDialogStack()
  {
    ShowModalDialog = false;
    stackParent?.RemoveModal(this);
  }
}
