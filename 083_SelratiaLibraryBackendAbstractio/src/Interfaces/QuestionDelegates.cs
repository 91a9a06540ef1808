/*
 * Button answers where each member after None is a distinct bit, from Ok as 1 to ButtonC as 4096,
 * so answers can be combined and tested bitwise.
 */
using System;

namespace Selratia.Library.Backend.Abstractions.Interfaces;

#region DeleteQuestions

public enum ButtonAnswerEnum
{
    None = 0,
    Ok = (1 << 0),
    Cancel = (1 << 1),
    Yes = (1 << 2),
    No = (1 << 3),
    Abort = (1 << 4),
    Retry = (1 << 5),
    Ignore = (1 << 6),
    Help = (1 << 7),
    All = (1 << 8),
    CancelAll = (1 << 9),
    ButtonA = (1 << 10),
    ButtonB = (1 << 11),
    ButtonC = (1 << 12)
}

#endregion
