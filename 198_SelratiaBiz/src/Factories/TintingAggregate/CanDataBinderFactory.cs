/*
 * Creates CanData_Binder entities, either bare through CreateCanData_Binder or with the can data
 * oid, the binder oid and three nullable amounts copied unchanged from the arguments.
 */
using System;
using Selratia.Domain.DbEntities.TintingAggregate;
using Selratia.Domain.Interfaces.Factory;

namespace Selratia.Biz.Factories.TintingAggregate
{
    public class CanDataBinderFactory : EntityFactoryBase<CanData_Binder>, ICanDataBinderFactory
    {
        public CanData_Binder Create(
            Guid? canDataOid,
            Guid? binderOid,
            double? prefilledAmount,
            double? nominalAmount,
            double? capacity)
        {
            // No values are checked or defaulted; a null amount, for example a null capacity,
            // stays null on the entity.
            var binderData = Create();
            binderData.CanDataOid = canDataOid;
            binderData.BinderOid = binderOid;
            binderData.PrefilledAmount = prefilledAmount;
            binderData.NominalAmount = nominalAmount;
            binderData.Capacity = capacity;

            return binderData;
        }

        public CanData_Binder CreateCanData_Binder()
        {
            return Create();
        }
    }
}
