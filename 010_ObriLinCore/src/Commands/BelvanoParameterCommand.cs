/*
 * Holds the command's delegate as Func<T, Task> and offers typed Execute overloads that schedule
 * it through the base DoExecute and unwrap the Task<Task>, so callers await the work itself.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace ObriLin.Core.Commands
{
    public abstract class RamphastosParameterCommand<T> : RamphastosCommand
    {
        protected readonly Func<T, Task> CommandAction;

        public abstract bool CanExecute(T parameters);

        protected RamphastosParameterCommand(Action<T> execute)
        {
            if (execute == null)
            {
                throw new ArgumentNullException(nameof(execute));
            }

            // The async wrapper completes synchronously once the action returns, and an exception
            // from the action lands in the returned task instead of reaching the caller directly.
            CommandAction = async (T t) => execute(t);
        }

        protected RamphastosParameterCommand(Func<T, Task> execute)
        {
            if (execute == null)
            {
                throw new ArgumentNullException(nameof(execute));
            }

            CommandAction = execute;
        }

        public Task Execute(T parameter, CancellationToken cancellationToken, TaskScheduler taskScheduler)
        {
            return DoExecute(() => CommandAction(parameter), cancellationToken, taskScheduler).Unwrap();
        }

        public Task Execute(T parameter)
        {
            return DoExecute(() => CommandAction(parameter)).Unwrap();
        }
    }
}
