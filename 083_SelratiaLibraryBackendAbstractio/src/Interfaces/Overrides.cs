/*
 * Delegate types that let operations pass messages, exceptions and questions to a handler supplied
 * by the caller; the question delegates return OverrideTuple-family values.
 */
namespace Selratia.Library.Backend.Abstractions.Interfaces;

public delegate void OverrideInfoMessageBox(string[] messageStrings);
public delegate void OverrideErrorOrWarning(string message);
public delegate void OverrideErrorWithMessage(Exception ex, string message);
/// <summary>
/// Receives only the exception, without the separate message that OverrideErrorWithMessage adds.
/// </summary>
public delegate void OverrideFatalError(Exception ex);
public delegate OverrideTuple OverrideYesNoQuestion(string message, string placeholder);
public delegate OverrideTuple OverrideYesAllYesNoQuestion(string message);
public delegate OverrideSaveAnswerTuple OverrideYesAllYesNoQuestionSaveAnswer(string message);
/// <summary>
/// Passes a rename suggestion along with the message.
/// </summary>
public delegate OverrideSaveAnswerRenameTuple OverrideCancelAllRenameQuestionSaveAnswer(string message, string renameSuggestion);
public delegate void ResetProgressInfo();
public delegate void NoPermission();
