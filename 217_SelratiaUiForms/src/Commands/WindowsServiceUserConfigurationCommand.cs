/*
 * Sets the logon account and password of a Windows service by running sc.exe config. It elevates
 * only when the process is not already elevated. Input that contains a double quote is refused
 * before any command is built.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui.Commands;
using Selratia.Framework.DependencyInjection;

namespace Selratia.Ui.Forms.Commands
{
    public class WindowsServiceUserConfigurationCommand : BaseCommandAsyncWithBaseResult<WindowsServiceUserConfigurationParameters>,
        IWindowsServiceUserConfigurationCommand
    {
        private readonly IConfigurationService configurationService;

        public WindowsServiceUserConfigurationCommand(IColibriLoggerSingleton logger,
            IConfigurationService configurationService, IObjectFactory objectFactory) : base(logger, objectFactory)
        {
            this.configurationService = configurationService;
        }

        public override ColibriCommandType ColibriCommandType =>
            ColibriCommandType.WindowsServiceUserConfigurationCommand;

        protected override async Task<ICommandResultBase> OnExecuteAsync(WindowsServiceUserConfigurationParameters parameters,
            CancellationToken cancellationToken)
        {
            await Task.Delay(0, cancellationToken).ConfigureAwait(false);
            WindowsServiceType service = parameters.Service;
            string username = parameters.ServiceUsername;
            string password = parameters.ServicePassword;
            // A null username or password gives -1 and passes this check. Either value containing
            // a double quote would end its quoted argument in the command below early, so the
            // command returns a failed result instead.
            if ((username?.IndexOf('"') ?? -1) >= 0 || (password?.IndexOf('"') ?? -1) >= 0)
            {
                return new CommandResult(false, Selratia.Localization.Abstractions.LiteralsResx.Failed);
            }

            // The spaces after "obj=" and "password=" are part of the sc.exe argument syntax.
            string command = $"sc.exe config \"{service.Name}\" obj= \"{username}\" password= \"{password}\"";

            string commandOutput = configurationService.IsElevated
                ? CommandLineService.ExecuteWithoutShellButWithFeedback(command)
                : CommandLineService.ExecuteAsAdmin(command);

            // Success is reported whenever the command ran, whatever sc.exe printed. The output is
            // returned as the message for the caller to inspect.
            return new CommandResult(true,
                commandOutput);
        }
    }
}
