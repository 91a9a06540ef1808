/*
 * Creates new Status entities for system management by delegating to the inherited base Create.
 */
using Selratia.Domain.DbEntities.SystemManagement;
using Selratia.Domain.Interfaces.Factory;

namespace Selratia.Biz.Factories
{
    public class StatusFactory : EntityFactoryBase<Status>, IStatusFactory
    {
        public Status CreateStatus()
        {
            return Create();
        }
    }
}
