/*
 * Static entry point for building dialog settings. Each method picks a preset and returns it typed
 * as that preset. Most presets are abstract with protected constructors, so they are created
 * through private nested subclasses declared here. Callers therefore get each preset's static
 * buttons and cancel choice without deriving settings types of their own.
 */
using Selratia.Domain.Constants;
using Selratia.Ui.Modal.Models;

namespace Selratia.Ui.Modal.Services;

public static class CustomDialogUiService
{
    /// <summary>
    /// This class exists only so that the abstract OkDialogSettings can be instantiated here.
    /// </summary>
    private sealed class OkDialogSettingsPrivate : OkDialogSettings
    {
        public OkDialogSettingsPrivate(string title, string message, Action<CustomDialogResult> response, bool showRememberMyResponseMessage, ColibriModule newSelratiaModule) : base(title, message, response, showRememberMyResponseMessage, newSelratiaModule)
        {
        }
    }

    /// <summary>
    /// Always passes false for the remember flag, so an Ok dialog built here never offers
    /// remember-my-response.
    /// </summary>
    public static OkDialogSettings Ok(string title, string message, Action<CustomDialogResult> response, ColibriModule newSelratiaModule)
    {
        return new OkDialogSettingsPrivate(title, message, response, false, newSelratiaModule);
    }

    public static YesNoDialogSettings YesNo(string title, string message, Action<CustomDialogResult> response, bool showRememberMyResponseMessage, ColibriModule newSelratiaModule)
    {
        return new YesNoDialogSettingsPrivate(title, message, response, showRememberMyResponseMessage, newSelratiaModule);
    }

    public static YesNoCancelDialogSettings YesNoCancel(string title, string message, Action<CustomDialogResult> response, bool showRememberMyResponseMessage, ColibriModule newSelratiaModule)
    {
        return new YesNoCancelDialogSettingsPrivate(title, message, response, showRememberMyResponseMessage, newSelratiaModule);
    }

    public static SaveDoNotSaveCancelDialogSettings SaveDoNotSaveCancel(string title, string message, Action<CustomDialogResult> response, bool showRememberMyResponseMessage, ColibriModule newSelratiaModule)
    {
        return new SaveDoNotSaveCancelDialogSettingsPrivate(title, message, response, showRememberMyResponseMessage, newSelratiaModule);
    }

    /// <summary>
    /// Uses the same buttons and cancel choice as SaveDoNotSaveCancel, but the callback returns a
    /// Task for asynchronous handling.
    /// </summary>
    public static SaveDoNotSaveCancelDialogSettingsAsync SaveDoNotSaveCancelAsync(string title, string message, Func<CustomDialogResult, Task> response, bool showRememberMyResponseMessage, ColibriModule newSelratiaModule)
    {
        return new SaveDoNotSaveCancelDialogSettingsPrivateAsync(title, message, response, showRememberMyResponseMessage, newSelratiaModule);
    }

    public static ReplaceCloneCancelDialogSettings ReplaceCloneCancel(Action<CustomDialogResult> response, bool showRememberMyResponseMessage, ColibriModule newSelratiaModule)
    {
        // ReplaceCloneCancelDialogSettings is public and concrete, so it is created directly, and
        // its title and message are fixed by that type.
        return new ReplaceCloneCancelDialogSettings(response, showRememberMyResponseMessage, newSelratiaModule);
    }

    /// <summary>
    /// This and the remaining nested subclasses only forward their arguments to the protected
    /// preset constructors.
    /// </summary>
    private class YesNoDialogSettingsPrivate : YesNoDialogSettings
    {
        public YesNoDialogSettingsPrivate(string title, string message, Action<CustomDialogResult> response, bool showRememberMyResponseMessage, ColibriModule newSelratiaModule) : base(title, message, response, showRememberMyResponseMessage, newSelratiaModule)
        {
        }
    }

    private class YesNoCancelDialogSettingsPrivate : YesNoCancelDialogSettings
    {
        public YesNoCancelDialogSettingsPrivate(string title, string message, Action<CustomDialogResult> response, bool showRememberMyResponseMessage, ColibriModule newSelratiaModule) : base(title, message, response, showRememberMyResponseMessage, newSelratiaModule)
        {
        }
    }

    private class SaveDoNotSaveCancelDialogSettingsPrivate : SaveDoNotSaveCancelDialogSettings
    {
        public SaveDoNotSaveCancelDialogSettingsPrivate(string title, string message, Action<CustomDialogResult> response, bool showRememberMyResponseMessage, ColibriModule newSelratiaModule) : base(title, message, response, showRememberMyResponseMessage, newSelratiaModule)
        {
        }
    }

    private class SaveDoNotSaveCancelDialogSettingsPrivateAsync : SaveDoNotSaveCancelDialogSettingsAsync
    {
        public SaveDoNotSaveCancelDialogSettingsPrivateAsync(string title, string message, Func<CustomDialogResult, Task> response, bool showRememberMyResponseMessage, ColibriModule newSelratiaModule): base(title, message, response, showRememberMyResponseMessage, newSelratiaModule)
        {
        }
    }
}
