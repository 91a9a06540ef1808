/*
 * Creates blank Result entities, each with a new sequential Oid and the Added tracking state.
 */
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.Interfaces.Factory;


namespace Selratia.Biz.Factories
{
    public class ResultFactory : EntityFactoryBase<Result>, IResultFactory
    {
        #region IResultFactory

        public Result CreateResult()
        {
            return Create();
        }

        #endregion
    }
}
