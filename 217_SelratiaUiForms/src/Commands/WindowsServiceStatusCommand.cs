/*
 * Reports a Windows service's name, display name, start mode, status and logon account. The first
 * four come from ServiceController. The account is read from the text output of sc qc filtered
 * through findstr; if that fails, the error is logged and the account is left empty instead of
 * failing the command.
 */
using System;
using System.Linq;
using System.ServiceProcess;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui.Commands;
using Selratia.Domain.Tuples;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;

namespace Selratia.Ui.Forms.Commands
{
    public class WindowsServiceStatusCommand : BaseCommandAsync<WindowsServiceStatusCommandParameters, WindowsServiceStatus>, IWindowsServiceStatusCommand
    {
        public WindowsServiceStatusCommand(IColibriLoggerSingleton logger, IObjectFactory objectFactory) : base(logger, objectFactory)
        {
        }

        public override ColibriCommandType ColibriCommandType => ColibriCommandType.WindowsServiceStatusCommand;

        protected override async Task<ICommandResult<WindowsServiceStatus>> OnExecuteAsync(WindowsServiceStatusCommandParameters parameters, CancellationToken cancellationToken)
        {
            // A zero delay completes at once but throws if the token is already cancelled.
            await Task.Delay(0, cancellationToken).ConfigureAwait(false);
            WindowsServiceType service = parameters.Service;
            ServiceController sc = ServiceController.GetServices().FirstOrDefault(i => i?.ServiceName == service.Name);
            if (sc == null)
            {
                // A service that is not listed gives a failed result with a null payload.
                return new CommandResult<WindowsServiceStatus>(false, "Not found.", null);
            }

            string username;
            try
            {
                string scCommandResult = CommandLineService.ExecuteWithoutShellButWithFeedback($"sc qc \"{service.Name}\" | findstr SERVICE_START_NAME ");
                int idx = scCommandResult.LastIndexOf("SERVICE_START_NAME", StringComparison.InvariantCultureIgnoreCase);
                // Skips the marker and the two characters after it, then trims and keeps only the
                // first line. For example, "SERVICE_START_NAME : LocalSystem" yields
                // "LocalSystem".
                username = (scCommandResult.Substring(idx + "SERVICE_START_NAME".Length + 2).Trim().Split('\r').FirstOrDefault() ?? "").Trim();

            }
            catch (Exception e)
            {
                Logger.Error("Could not retrieve service username.", e);
                username = "";
            }

            // The casts convert by numeric value, so the Colibri enums are read using the same
            // numbers as ServiceStartMode and ServiceControllerStatus.
            WindowsServiceStatus result =
                new WindowsServiceStatus(sc.ServiceName, sc.DisplayName, (ColibriServiceStartModeEnum)sc.StartType, (ColibriServiceControllerStatusEnum)sc.Status, username);

            return new CommandResult<WindowsServiceStatus>(true, "", result);
        }

        /// <summary>
        /// This explicit interface implementation sends the typed interface call to the base class
        /// ExecuteAsync.
        /// </summary>
        Task<ICommandResult<WindowsServiceStatus>> IBaseCommandAsync<WindowsServiceStatusCommandParameters, WindowsServiceStatus>.ExecuteAsync(WindowsServiceStatusCommandParameters parameters, CancellationToken cancellationToken)
        {
            return base.ExecuteAsync(parameters, cancellationToken);
        }
    }

}
