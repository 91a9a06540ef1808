/*
 * Command that restarts the Windows application through the injected application object. It
 * reports the outcome as a command result instead of letting an exception escape.
 */
using System;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui.Commands;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Forms.WinApp;

namespace Selratia.Ui.Forms.Commands
{
    public class RestartCommand : BaseCommandAsync, IRestartCommand
    {
        private ColibriWindowsApplication _colibriWindowsApplication;

        public RestartCommand(IColibriLoggerSingleton logger, IObjectFactory objectFactory, ColibriWindowsApplication colibriWindowsApplication) : base(logger, objectFactory)
        {
            _colibriWindowsApplication = colibriWindowsApplication;
        }

        public override ColibriCommandType ColibriCommandType => ColibriCommandType.RestartColibriCommand;

        /// <summary>
        /// The method is not marked async, so both outcomes are wrapped with Task.FromResult.
        /// </summary>
        protected override System.Threading.Tasks.Task<ICommandResultBase> OnExecuteAsync(System.Threading.CancellationToken cancellationToken)
        {
            try
            {
                // An exception from the restart is logged and becomes a failed result carrying the
                // localized ERROR text. A successful restart gives a true result with an empty
                // message.
                _colibriWindowsApplication.ApplicationRestart();
                return System.Threading.Tasks.Task.FromResult<ICommandResultBase>(new CommandResult(true, string.Empty));
            }
            catch (Exception e)
            {
                Logger.Error(e);
                return System.Threading.Tasks.Task.FromResult<ICommandResultBase>(new CommandResult(false, LiteralsResx.ERROR));
            }
        }
    }
}
