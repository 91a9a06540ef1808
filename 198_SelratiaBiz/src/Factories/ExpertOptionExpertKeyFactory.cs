/*
 * Creates blank ExpertOption_ExpertKey entities through the shared base, which gives each a new
 * sequential Oid and the Added state.
 */
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.Interfaces.Factory;

namespace Selratia.Biz.Factories
{
    public class ExpertOptionExpertKeyFactory : EntityFactoryBase<ExpertOption_ExpertKey>, IExpertOptionExpertKeyFactory
    {
        #region IExpertOptionExpertKeyFactory

        public ExpertOption_ExpertKey CreateExpertOption_ExpertKey()
        {
            return Create();
        }

        #endregion
    }
}
