/*
 * Opens the live view window on request and reports the outcome as a command result. It gets the
 * form from ILiveViewFormFactory and logs and returns a localized failure result when no form is
 * available. It shows the form only if it is not already visible. The returned task is always
 * already completed.
 */
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Commands;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Forms.Commands;

/// <summary>
///     Open LiveView Window Command
/// </summary>
public class OpenLiveViewWindowCommand : IOpenLiveViewWindowCommand
{
    private readonly ILiveViewFormFactory liveViewFormFactory;
    private readonly IColibriLoggerSingleton logger;

    /// <summary>
    ///     Initializes a new instance of the <see cref="OpenLiveViewWindowCommand" /> class.
    /// </summary>
    /// <param name="liveViewFormFactory">
    ///     The Live View Form-Factory.
    /// </param>
    /// <param name="logger">
    ///     The logger.
    /// </param>
    public OpenLiveViewWindowCommand(ILiveViewFormFactory liveViewFormFactory, IColibriLoggerSingleton logger)
    {
        this.liveViewFormFactory = liveViewFormFactory;
        this.logger = logger;
    }

    public Task<ICommandResultBase> ExecuteAsync(CancellationToken cancellationToken = default)
    {
        // The factory may return null, but it may also return a form it has neither configured nor
        // shown, for example when the current driver has no live view capability.
        IColibriForm liveViewForm = this.liveViewFormFactory.GetLiveViewFormInstance();
        if (liveViewForm == null)
        {
            this.logger.ErrorFormat("liveViewForm is null");
            return Task.FromResult<ICommandResultBase>(CommandResult.CreateFailedCommandResult(LiteralsResx.CannotOpenLiveViewWindow));
        }

        // A form the factory has just set up is usually visible already, so this branch mainly
        // shows a form the factory returned hidden.
        if (!liveViewForm.Visible)
        {
            liveViewForm.Show();
        }

        return Task.FromResult<ICommandResultBase>(CommandResult.CreateSuccessCommandResult());
    }
}
