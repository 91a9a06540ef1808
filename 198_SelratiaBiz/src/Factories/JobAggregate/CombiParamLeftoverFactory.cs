/*
 * Creates Leftover entities by assigning an ink leftover id, an amount and a location onto a fresh
 * base-factory instance, with no checks on any value.
 */
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Domain.Interfaces.Factory;
using System;

namespace Selratia.Biz.Factories.JobAggregate
{
    public class CombiParamLeftoverFactory : EntityFactoryBase<Leftover>, ICombiParamLeftoverFactory
    {
        public Leftover Create(Guid inkLeftoverOid, double amount, string location)
        {
            var result = Create();
            result.InkLeftoverOid = inkLeftoverOid;
            result.Amount = amount;
            result.Location = location;
            return result;
        }
    }
}
