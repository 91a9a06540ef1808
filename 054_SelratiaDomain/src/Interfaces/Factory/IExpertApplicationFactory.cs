/*
 * Declares how ExpertApplication entities are built: from an existing one, as a List from a
 * read-only collection, or from a Guid, name, int treatAs value and two bool flags.
 */
using Selratia.Domain.DbEntities.JobAggregate.ExpertSystemParametersBlob;

namespace Selratia.Domain.Interfaces.Factory
{
    public interface IExpertApplicationFactory : IEntityFactoryBase<ExpertApplication>
    {
        ExpertApplication Create(ExpertApplication expertApplication);
        List<ExpertApplication> Create(IReadOnlyCollection<ExpertApplication> expertApplications);
        ExpertApplication Create(Guid applicationOid,
            string name,
            int treatAs,
            bool defaultApplication,
            bool keepBadIngredients);
    }
}
