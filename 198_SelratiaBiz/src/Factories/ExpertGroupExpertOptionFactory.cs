/*
 * Creates blank ExpertGroup_ExpertOption entities through the shared base, which gives each a new
 * sequential Oid and the Added state.
 */
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.Interfaces.Factory;

namespace Selratia.Biz.Factories
{
    public class ExpertGroupExpertOptionFactory : EntityFactoryBase<ExpertGroup_ExpertOption>, IExpertGroupExpertOptionFactory
    {

        #region IExpertGroupExpertOptionFactory

        public ExpertGroup_ExpertOption CreateExpertGroup_ExpertOption()
        {
            return Create();
        }

        #endregion
    }
}
