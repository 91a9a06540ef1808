/*
 * Installs, uninstalls or otherwise administers a Windows service. It builds a command line from
 * the service description and runs it directly when the process is elevated, or through the
 * elevation path otherwise. Success is judged by querying the service control manager afterwards,
 * not by parsing the command output. That output is logged and appended to every failure message.
 */
using System;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui.Commands;
using Selratia.Framework.DependencyInjection;

namespace Selratia.Ui.Forms.Commands
{
    public class WindowsServiceInstallationCommand : BaseCommandAsyncWithBaseResult<WindowsServiceAdministrationParameters>, IWindowsServiceInstallationCommand
    {
        private readonly IConfigurationService configurationService;

        public WindowsServiceInstallationCommand(IColibriLoggerSingleton logger,
            IConfigurationService configurationService, IObjectFactory objectFactory) : base(logger, objectFactory)
        {
            this.configurationService = configurationService;
        }

        public override ColibriCommandType ColibriCommandType =>
            ColibriCommandType.WindowsServiceInstallationCommand;

        protected override async Task<ICommandResultBase> OnExecuteAsync(WindowsServiceAdministrationParameters parameters,
            CancellationToken cancellationToken)
        {
            // A zero delay completes at once, but it throws first if the token is already
            // cancelled. It is the only cancellation check in this method.
            await Task.Delay(0, cancellationToken).ConfigureAwait(false);
            WindowsServiceType service = parameters.Service;
            WindowsServiceCommandTypeEnum subCommand = parameters.Command;
            string executableName = service.Executable;
            string serviceName = service.Name;
            // The service executable is looked for in the same folder as the running application's
            // executable. For example, an application in a folder D with executable svc.exe gives
            // D\svc.exe.
            string executableFullPath = Path.GetDirectoryName(Application.ExecutablePath) + "\\" + executableName;
            string commandLine = service.GetCommand(subCommand, executableFullPath);

            Logger.DebugFormat("command line call with: '{0}'", commandLine);
            string commandOutput = configurationService.IsElevated
                ? CommandLineService.ExecuteWithoutShellButWithFeedback(commandLine)
                : CommandLineService.ExecuteAsAdmin(commandLine);
            Logger.DebugFormat("Output of service installation: '{0}'.", commandOutput);

            // The lookup runs after the command, so the result reflects the state the command
            // left. The name comparison is exact and case-sensitive, and null means no matching
            // service is listed.
            ServiceController sc = ServiceController.GetServices().FirstOrDefault(i => i?.ServiceName == serviceName);
            switch (subCommand)
            {
                case WindowsServiceCommandTypeEnum.Uninstall:
                    // Uninstall counts as success when the service is no longer listed or its
                    // start type is Disabled. A service still registered with any other start type
                    // gives a failure.
                    bool isStoppedOrNotInstalled = sc == null ||  sc.StartType == ServiceStartMode.Disabled;

                    return new CommandResult(isStoppedOrNotInstalled,
                        isStoppedOrNotInstalled
                            ? Selratia.Localization.Abstractions.LiteralsResx.Success
                            : $"{Selratia.Localization.Abstractions.LiteralsResx.Failed}:{commandOutput}");
                case WindowsServiceCommandTypeEnum.Install:
                    // Install succeeds only if the service is found and already Running. A service
                    // that is installed but Stopped or StartPending is reported as failed.
                    bool isRunning = sc is {Status: ServiceControllerStatus.Running};

                    return new CommandResult(isRunning,
                        isRunning
                            ? Selratia.Localization.Abstractions.LiteralsResx.Success
                            : $"{Selratia.Localization.Abstractions.LiteralsResx.Failed}:{commandOutput}");
                // Any other sub-command succeeds whenever the service exists, and the message is
                // its current status name, such as "Stopped".
                default:
                    if (sc != null)
                    {
                        return new CommandResult(true, sc.Status.ToString());
                    }

                    return new CommandResult(false, $"{Selratia.Localization.Abstractions.LiteralsResx.Failed}:{commandOutput}");
            }
        }
    }
}
