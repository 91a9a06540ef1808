/*
 * Offers a context-menu command only when the base IsEnabled flag is set and the subclass's own
 * test passes for the given parameters.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Commands
{
  public abstract class ContextMenuBaseCommand<T> : BaseCommandAsyncWithBaseResult<T>, IContextMenuCommand<T>
    where T : IContextMenuParameters
  {
    protected ContextMenuBaseCommand(IColibriLoggerSingleton logger, IObjectFactory objectFactory) : base(logger,
      objectFactory)
    {
    }

    protected abstract bool CanExecuteCommand(T contextMenuParameters);

    public bool CanExecute(T contextMenuParameters)
    {
      // Checked first so that a disabled command never reaches the subclass test.
      if (!IsEnabled)
        return false;

      return CanExecuteCommand(contextMenuParameters);
    }
  }
}
