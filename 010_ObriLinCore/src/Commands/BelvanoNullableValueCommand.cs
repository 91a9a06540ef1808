/*
 * Parses a raw parameter as T?, giving null for a null input or a null parse result and otherwise
 * converting the value to T, then schedules the stored action through DoExecute.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using ObriLin.Core.Logging;

namespace ObriLin.Core.Commands
{
    public class RamphastosNullableValueCommand<T> : RamphastosParameterCommand<T?> where T : struct
    {
        public RamphastosNullableValueCommand(Action<T?> execute)
            : base(execute)
        {
        }

        public RamphastosNullableValueCommand(Func<T?, Task> execute)
            : base(execute)
        {
        }

        internal override Task<Task> Execute(object parameters, IRamphastosParser parser, CancellationToken cancellationToken, TaskScheduler taskScheduler)
        {
            T? parsedParameters;
            // A scheduler is required here; the two-argument overload supplies
            // TaskScheduler.Current.
            if (taskScheduler == null)
            {
                throw new ArgumentNullException(nameof(taskScheduler));
            }

            var unparsed = parameters == null ? null : parser.Parse(parameters, typeof (T?));
            if (unparsed == null)
            {
                parsedParameters = null;
            }
            else
            {
                // Convert.ChangeType turns the parsed value into T, so a parsed long 5 for int?
                // becomes the int 5; a value it cannot convert throws here, before anything is
                // scheduled.
                parsedParameters = (T) Convert.ChangeType(unparsed, typeof (T));
            }

            return DoExecute(() => CommandAction(parsedParameters), cancellationToken, taskScheduler);
        }

        internal override Task<Task> Execute(object parameters, IRamphastosParser parser)
        {
            return Execute(parameters, parser, default(CancellationToken), TaskScheduler.Current);
        }

        /// <summary>
        /// No check is made; every value, null included, is accepted.
        /// </summary>
        public override bool CanExecute(T? parameters)
        {
            return true;
        }
    }
}
