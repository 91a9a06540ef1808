using System;
using System.Threading;
using System.Threading.Tasks;

namespace ObriLin.Core.Commands
{
    /// <summary>
    /// Command for a reference-type argument, with an optional predicate that tells whether it
    /// can run. The raw client parameter is parsed to T; without a predicate it can always run.
    /// </summary>
    public class RamphastosRelayCommand<T> : RamphastosParameterCommand<T> where T : class
    {
        private readonly Predicate<T> canExecute;

        public RamphastosRelayCommand(Action<T> execute, Predicate<T> canExecute = null)
            : base(execute)
        {
            this.canExecute = canExecute;
        }

        public RamphastosRelayCommand(Func<T, Task> execute, Predicate<T> canExecute = null)
            : base(execute)
        {
            this.canExecute = canExecute;
        }

        internal override Task<Task> Execute(object parameters, IRamphastosParser parser, CancellationToken cancellationToken, TaskScheduler taskScheduler)
        {
            if (taskScheduler == null)
            {
                throw new ArgumentNullException(nameof(taskScheduler));
            }

            var parsedParameters = parameters == null ? null : (T)parser.Parse(parameters, typeof(T));
            return DoExecute(() => CommandAction(parsedParameters), cancellationToken, taskScheduler);
        }

        internal override Task<Task> Execute(object parameters, IRamphastosParser parser)
        {
            return Execute(parameters, parser, default(CancellationToken), TaskScheduler.Current);
        }

        public override bool CanExecute(T parameters)
        {
            return canExecute == null || canExecute(parameters);
        }
    }
}
