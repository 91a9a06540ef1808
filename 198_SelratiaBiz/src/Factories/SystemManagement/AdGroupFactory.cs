/*
 * Builds an AdGroup by passing the caller's adGroupOid to the base Create overload that takes a
 * Guid, then sets the name on the entity it returns.
 */
using System;
using Selratia.Domain.DbEntities.SystemManagement;
using Selratia.Domain.Interfaces.Factory;

namespace Selratia.Biz.Factories.SystemManagement
{
    public class AdGroupFactory : EntityFactoryBase<AdGroup>, IAdGroupFactory
    {
        public AdGroup Create(Guid adGroupOid, string adGroupName)
        {
            var result = Create(adGroupOid);
            result.Name = adGroupName;
            return result;
        }
    }
}
