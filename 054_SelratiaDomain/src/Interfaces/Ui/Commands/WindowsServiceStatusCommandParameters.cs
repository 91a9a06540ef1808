/*
 * Wraps a single Windows service value, stored as given behind a read-only property.
 */
using Selratia.Domain.Constants;

namespace Selratia.Domain.Interfaces.Ui.Commands;

public class WindowsServiceStatusCommandParameters
{
   public WindowsServiceStatusCommandParameters(WindowsServiceType service)
   {
      Service = service;
   }

   public WindowsServiceType Service { get; }
}
