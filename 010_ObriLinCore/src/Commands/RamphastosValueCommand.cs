using System;
using System.Threading;
using System.Threading.Tasks;

namespace ObriLin.Core.Commands
{
    /// <summary>
    /// Command for a value-type argument. The raw client parameter is parsed to T and then
    /// changed to T, so a parser that returns, say, a long for an int target still works.
    /// </summary>
    public class RamphastosValueCommand<T> : RamphastosParameterCommand<T> where T : struct
    {
        public RamphastosValueCommand(Action<T> execute)
            : base(execute)
        {
        }

        public RamphastosValueCommand(Func<T, Task> execute)
            : base(execute)
        {
        }

        internal override Task<Task> Execute(object parameters, IRamphastosParser parser, CancellationToken cancellationToken, TaskScheduler taskScheduler)
        {
            if (taskScheduler == null)
            {
                throw new ArgumentNullException(nameof(taskScheduler));
            }

            var parsedParameters = (T)Convert.ChangeType(parser.Parse(parameters, typeof(T)), typeof(T));
            return DoExecute(() => CommandAction(parsedParameters), cancellationToken, taskScheduler);
        }

        internal override Task<Task> Execute(object parameters, IRamphastosParser parser)
        {
            return Execute(parameters, parser, default(CancellationToken), TaskScheduler.Current);
        }

        public override bool CanExecute(T parameters)
        {
            return true;
        }
    }
}
