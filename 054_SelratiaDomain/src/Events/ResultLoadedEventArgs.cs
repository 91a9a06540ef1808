/*
 * Wraps a loaded Result. The constructor passes it to Check.ArgumentNullCheck before storing it in
 * a get-only property.
 */
using Selratia.Framework.Architecture;

namespace Selratia.Domain.Events
{
    public class ResultLoadedEventArgs
    {
        public ResultLoadedEventArgs(Selratia.Domain.DbEntities.JobAggregate.Result result)
        {
            Check.ArgumentNullCheck(result, nameof(result), ".ctor");

            Result = result;
        }

        public Selratia.Domain.DbEntities.JobAggregate.Result Result { get; }
    }
}
