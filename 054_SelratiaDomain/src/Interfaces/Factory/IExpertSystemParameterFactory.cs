/*
 * Declares how ExpertSystemParameter entities are built: from an existing one, as a List from a
 * read-only collection, or from key Guid and text, limit kind, default value, memo, and the Guids
 * of option, group and application.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.ExpertSystemParametersBlob;

namespace Selratia.Domain.Interfaces.Factory
{
    public interface IExpertSystemParameterFactory : IEntityFactoryBase<ExpertSystemParameter>
    {
        ExpertSystemParameter Create(ExpertSystemParameter expertSystemParameter);
        List<ExpertSystemParameter> Create(IReadOnlyCollection<ExpertSystemParameter> expertSystemParameterList);
        ExpertSystemParameter Create(Guid expertKeyOid,
            string expertKey,
            EXPERT_LIMITKIND limitKind,
            double defaultValue,
            string memo,
            Guid expertOptionOid,
            Guid expertGroupOid,
            Guid applicationOid);
    }
}
