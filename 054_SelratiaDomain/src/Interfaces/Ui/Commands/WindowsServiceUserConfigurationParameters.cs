/*
 * Bundles a Windows service with the user name and password to configure for it. All three values
 * go through an argument null check before they are stored in read-only properties.
 */
using Selratia.Domain.Constants;
using Selratia.Framework.Architecture;

namespace Selratia.Domain.Interfaces.Ui.Commands;

public class WindowsServiceUserConfigurationParameters
{
   public WindowsServiceUserConfigurationParameters(WindowsServiceType service, string serviceUsername, string servicePassword)
   {
      Check.ArgumentNullCheck(service, nameof(service), ".ctor");
      Check.ArgumentNullCheck(serviceUsername, nameof(serviceUsername), ".ctor");
      Check.ArgumentNullCheck(servicePassword, nameof(servicePassword), ".ctor");

      Service = service;
      ServiceUsername = serviceUsername;
      ServicePassword = servicePassword;
   }

   public WindowsServiceType Service { get; }
   public string ServiceUsername { get; }
   public string ServicePassword { get; }
}
