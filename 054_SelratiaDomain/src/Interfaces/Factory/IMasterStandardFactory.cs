/*
 * Declares creating a MasterStandard from a Standard, or with no input.
 */
using Selratia.Domain.DbEntities.SampleAggregate;

namespace Selratia.Domain.Interfaces.Factory
{
    public interface IMasterStandardFactory
    {
        MasterStandard Create(Standard standard);

        MasterStandard CreateMasterStandard();
    }
}
