using System;

namespace Selratia.Library.Backend.Abstractions.Interfaces;

#region DeleteQuestions

/// <summary>
/// Receives the exception itself, not a message string.
/// </summary>
public delegate void OverrideFatalError(Exception message);

public delegate ButtonAnswerEnum OverrideErrorOrWarning(string message);

/// <summary>
/// Each answer is a single bit, so answers can be combined; for example, Yes | No is 12.
/// </summary>
public enum ButtonAnswerEnum
{
    None = 0,
    Ok = (1 << 0),
    Cancel = (1 << 1),
    Yes = (1 << 2),
    No = (1 << 3),
    Abort = (1 << 4),
    Retry = (1 << 5),
    Ignore = (1 << 6)
}

#endregion
