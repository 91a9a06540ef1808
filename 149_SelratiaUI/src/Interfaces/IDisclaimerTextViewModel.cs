/*
 * Exposes one System.Type value through the read-only TypeofView property.
 */
using System;

namespace Selratia.Ui.Interfaces;

public interface IDisclaimerTextViewModel
{
    Type TypeofView { get; }
}
