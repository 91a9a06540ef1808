using System;
using System.Threading;
using System.Threading.Tasks;

namespace ObriLin.Core.Commands
{
    /// <summary>
    /// Command without an argument. Whatever the client sends as parameter is ignored; a
    /// synchronous action is turned into a task that has already completed.
    /// </summary>
    public class RamphastosVoidCommand : RamphastosCommand
    {
        protected readonly Func<Task> CommandAction;

        public RamphastosVoidCommand(Action execute)
        {
            if (execute == null)
            {
                throw new ArgumentNullException(nameof(execute));
            }

            CommandAction = async () => execute();
        }

        public RamphastosVoidCommand(Func<Task> execute)
        {
            if (execute == null)
            {
                throw new ArgumentNullException(nameof(execute));
            }

            CommandAction = execute;
        }

        internal override Task<Task> Execute(object parameters, IRamphastosParser parser, CancellationToken cancellationToken, TaskScheduler taskScheduler)
        {
            if (taskScheduler == null)
            {
                throw new ArgumentNullException(nameof(taskScheduler));
            }

            return DoExecute(CommandAction, cancellationToken, taskScheduler);
        }

        internal override Task<Task> Execute(object parameters, IRamphastosParser parser)
        {
            return Execute(parameters, parser, default(CancellationToken), TaskScheduler.Current);
        }

        /// <summary>
        /// Runs the action on the default scheduler; the task ends when the action ends.
        /// </summary>
        public Task Execute()
        {
            return DoExecute(CommandAction).Unwrap();
        }
    }
}
