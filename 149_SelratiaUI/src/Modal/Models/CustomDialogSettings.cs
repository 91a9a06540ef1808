/*
 * Describes modal dialogs as data: a title, a message, the buttons to show, which button counts as
 * cancel, whether to offer a remember-my-response choice, and the module. A callback receives the
 * user's choice as a CustomDialogResult, and the sync and async bases differ only in whether that
 * callback returns a Task. Preset subclasses hold static button instances and pass them, with
 * their cancel choice, to the base. Buttons have no equality override, so a choice is identified
 * by object reference, and helper methods map those references back to answer enums.
 * ModalDialogSize is a closed set of named sizes.
 */
using Selratia.Domain.Constants;
using Selratia.Framework.SequentialGuids;
using Selratia.Framework.Architecture;
using Selratia.Library.Backend.Abstractions.Interfaces;
using Selratia.Localization.Abstractions;

namespace Selratia.Ui.Modal.Models;

public abstract class CustomDialogSettings
{
    /// <summary>
    /// Title, message, options and module are checked for null up front. oidOfCancelOption is
    /// stored as given.
    /// </summary>
    protected CustomDialogSettings(string title,
                                   string message,
                                   CustomDialogOption[] options,
                                   Guid oidOfCancelOption,
                                   bool showRememberMyResponseMessage, ColibriModule newSelratiaModule)
    {
        ArgumentNullException.ThrowIfNull(title);
        ArgumentNullException.ThrowIfNull(message);
        ArgumentNullException.ThrowIfNull(options);
        ArgumentNullException.ThrowIfNull(newSelratiaModule);

        Title = title;
        Message = message;
        Options = options;
        OidOfCancelOption = oidOfCancelOption;
        ShowRememberMyResponseMessage = showRememberMyResponseMessage;
        ColibriModule = newSelratiaModule;
    }

    public string Title { get; }
    public string Message { get; }
    public CustomDialogOption[] Options { get; }
    public Guid OidOfCancelOption { get; }
    public bool ShowRememberMyResponseMessage { get; }
    public ColibriModule ColibriModule { get; }
}

public class CustomDialogSettingsSync : CustomDialogSettings
{
    public CustomDialogSettingsSync(string title,
                                    string message,
                                    CustomDialogOption[] options,
                                    Guid oidOfCancelOption,
                                    Action<CustomDialogResult> response,
                                    bool showRememberMyResponseMessage, ColibriModule newSelratiaModule) : base(title, message, options, oidOfCancelOption, showRememberMyResponseMessage, newSelratiaModule)
    {
        // The callback is required, so every sync dialog has somewhere to deliver the chosen
        // option.
        ArgumentNullException.ThrowIfNull(response);
        Response = response;
    }

    public Action<CustomDialogResult> Response { get; }
}

public class CustomDialogSettingsAsync : CustomDialogSettings
{
    public CustomDialogSettingsAsync(string title,
                                     string message,
                                     CustomDialogOption[] options,
                                     Guid oidOfCancelOption,
                                     Func<CustomDialogResult, Task> responseAsync, 
                                     bool showRememberMyResponseMessage, 
                                     ColibriModule newSelratiaModule) : base(title, message, options, oidOfCancelOption, showRememberMyResponseMessage, newSelratiaModule)
    {
        ArgumentNullException.ThrowIfNull(responseAsync);
        ResponseAsync = responseAsync;
    }

    public Func<CustomDialogResult, Task> ResponseAsync { get; }
}

/// <summary>
/// Carries the chosen button and whether the user ticked remember-my-response. The button cannot be
/// null.
/// </summary>
public class CustomDialogResult
{
    public CustomDialogResult(CustomDialogOption myResponse,
                        bool rememberMyResponse)
    {
        Check.ArgumentNullCheck(myResponse, nameof(myResponse));

        MyResponse = myResponse;
        RememberMyResponse = rememberMyResponse;
    }

    public CustomDialogOption MyResponse { get; }
    public bool RememberMyResponse { get; }
}

public abstract class OkDialogSettings : CustomDialogSettingsSync
{
    /// <summary>
    /// There is one shared instance for this preset. The same object is the only button and,
    /// through its Oid, also the cancel option.
    /// </summary>
    public static readonly CustomDialogOption Ok = new CustomDialogOption(() => LiteralsResx.OK);

    protected OkDialogSettings(string title, string message, Action<CustomDialogResult> response, bool showRememberMyResponseMessage, ColibriModule newSelratiaModule) : base(title, message, [Ok], Ok.Oid, response, showRememberMyResponseMessage, newSelratiaModule)
    {
    }
}

public abstract class YesNoCancelDialogSettings : CustomDialogSettingsSync
{
    public static readonly CustomDialogOption Yes = new CustomDialogOption(() => LiteralsResx.YES);
    public static readonly CustomDialogOption No = new CustomDialogOption(() => LiteralsResx.NO);
    public static readonly CustomDialogOption Cancel = new CustomDialogOption(() => LiteralsResx.CANCEL);

    protected YesNoCancelDialogSettings(string title,
                                        string message,
                                        Action<CustomDialogResult> response,
                                        bool showRememberMyResponseMessage, ColibriModule newSelratiaModule)
        : base(title, message, [Yes, No, Cancel], Cancel.Oid, response, showRememberMyResponseMessage, newSelratiaModule)
    {
    }

    /// <summary>
    /// Compares by reference against this class's own static instances, so only those exact objects
    /// map to an answer. For example, passing YesNoDialogSettings.Yes, which is a separate
    /// instance, returns None.
    /// </summary>
    public static ButtonAnswerEnum GetButtonAnswer(CustomDialogOption option)
    {
        if (option == Yes) { return ButtonAnswerEnum.Yes; }
        if (option == No) { return ButtonAnswerEnum.No; }
        if (option == Cancel) { return ButtonAnswerEnum.Cancel; }
        return ButtonAnswerEnum.None;
    }
}

public class ReplaceCloneCancelDialogSettings : CustomDialogSettingsSync
{
    public static readonly CustomDialogOption Replace = new CustomDialogOption(() => LiteralsResx.REPLACE);
    public static readonly CustomDialogOption Clone = new CustomDialogOption(() => LiteralsResx.CLONE);
    public static readonly CustomDialogOption Cancel = new CustomDialogOption(() => LiteralsResx.CANCEL);

    /// <summary>
    /// Title and message come from fixed resource strings, so only the callback, the remember flag
    /// and the module vary.
    /// </summary>
    public ReplaceCloneCancelDialogSettings(Action<CustomDialogResult> response, bool showRememberMyResponseMessage, ColibriModule newSelratiaModule)
       : base(LiteralsResx.EntityAlreadyExistsInFolder, LiteralsResx.EntityAlreadyExistsInFolderMessage, [Replace, Clone, Cancel], Cancel.Oid, response, showRememberMyResponseMessage, newSelratiaModule)
    {
    }

    /// <summary>
    /// Any option other than this class's Replace or Clone, including an instance from another
    /// preset, maps to Cancel.
    /// </summary>
    public static ReplaceCloneAnswer GetButtonAnswer(CustomDialogOption option)
    {
        if (option == Replace) { return ReplaceCloneAnswer.Replace; }
        if (option == Clone) { return ReplaceCloneAnswer.Clone; }
        return ReplaceCloneAnswer.Cancel;
    }
}

public abstract class YesNoDialogSettings : CustomDialogSettingsSync
{
    public static readonly CustomDialogOption Yes = new CustomDialogOption(() => LiteralsResx.YES);
    public static readonly CustomDialogOption No = new CustomDialogOption(() => LiteralsResx.NO);

    /// <summary>
    /// No is the cancel option, because this preset has no separate Cancel button.
    /// </summary>
    protected YesNoDialogSettings(string title,
                                  string message,
                                  Action<CustomDialogResult> response,
                                  bool showRememberMyResponseMessage, ColibriModule newSelratiaModule) : base(
        title, message, [Yes, No], No.Oid, response, showRememberMyResponseMessage, newSelratiaModule)
    {
    }
}

public abstract class SaveDoNotSaveCancelDialogSettings : CustomDialogSettingsSync
{
    public static readonly CustomDialogOption Save = new CustomDialogOption(() => LiteralsResx.SAVE);
    public static readonly CustomDialogOption DoNotSave = new CustomDialogOption(() => LiteralsResx.DO_NOT_SAVE);
    public static readonly CustomDialogOption Cancel = new CustomDialogOption(() => LiteralsResx.CANCEL);

    protected SaveDoNotSaveCancelDialogSettings(string title, string message, Action<CustomDialogResult> response, bool showRememberMyResponseMessage, ColibriModule newSelratiaModule)
        : base(title, message, [Save, DoNotSave, Cancel], Cancel.Oid, response, showRememberMyResponseMessage, newSelratiaModule)
    {
    }
}

public abstract class SaveDoNotSaveCancelDialogSettingsAsync : CustomDialogSettingsAsync
{
    /// <summary>
    /// Reuses the sync preset's instances, so a choice from either variant compares equal by
    /// reference to the same static field.
    /// </summary>
    public static readonly CustomDialogOption Save = SaveDoNotSaveCancelDialogSettings.Save;
    public static readonly CustomDialogOption DoNotSave = SaveDoNotSaveCancelDialogSettings.DoNotSave;
    public static readonly CustomDialogOption Cancel = SaveDoNotSaveCancelDialogSettings.Cancel;

    protected SaveDoNotSaveCancelDialogSettingsAsync(string title, string message, Func<CustomDialogResult, Task> responseAsync, bool showRememberMyResponseMessage, ColibriModule newSelratiaModule)
        : base(title, message, [Save, DoNotSave, Cancel], Cancel.Oid, responseAsync, showRememberMyResponseMessage, newSelratiaModule)
    {
    }
}

public class CustomDialogOption
{
    /// <summary>
    /// Each option gets a new sequential guid when constructed, so two options with the same label
    /// still have different Oids.
    /// </summary>
    public CustomDialogOption(Func<string> displayLabelDelegate)
    {
        Check.ArgumentNullCheck(displayLabelDelegate, nameof(displayLabelDelegate));
        DisplayLabelDelegate = displayLabelDelegate;
        Oid = SequentialGuidCreator.NewGuid();
    }

    public Guid Oid { get; }
    private Func<string> DisplayLabelDelegate { get; }
    /// <summary>
    /// The delegate runs on every read, so the label follows the resource lookup at that moment
    /// rather than at construction.
    /// </summary>
    public string DisplayLabel => DisplayLabelDelegate();

    public override string ToString() => DisplayLabel;
}

/// <summary>
/// The private constructor limits sizes to the four static instances, and ToString yields the size
/// keyword of each.
/// </summary>
public class ModalDialogSize
{
    private readonly string _size;

    private ModalDialogSize(string size)
    {
        _size = size;
    }

    public static readonly ModalDialogSize Small = new ModalDialogSize("small");
    public static readonly ModalDialogSize Medium = new ModalDialogSize("medium");
    public static readonly ModalDialogSize Large = new ModalDialogSize("large");
    public static readonly ModalDialogSize FitContent = new ModalDialogSize("fit-content");

    public override string ToString() => _size;
}
