/*
 * Bundles a Windows service with a command to apply to it; both values go through an argument null
 * check in the constructor and are read-only afterward.
 */
using Selratia.Domain.Constants;
using Selratia.Framework.Architecture;

namespace Selratia.Domain.Interfaces.Ui.Commands;

public class WindowsServiceAdministrationParameters
{
   public WindowsServiceAdministrationParameters(WindowsServiceType service, WindowsServiceCommandTypeEnum command)
   {
      Check.ArgumentNullCheck(service, nameof(service), ".ctor");
      Check.ArgumentNullCheck(command, nameof(command), ".ctor");

      Service = service;
      Command = command;
   }

   public WindowsServiceType Service { get; }

   public WindowsServiceCommandTypeEnum Command { get; }
}
