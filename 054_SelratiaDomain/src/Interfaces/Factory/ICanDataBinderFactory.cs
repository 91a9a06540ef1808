/*
 * Builds can-to-binder link entities, either from ids and amounts or as a blank instance.
 */
using System;

using Selratia.Domain.DbEntities.TintingAggregate;

namespace Selratia.Domain.Interfaces.Factory
{
    public interface ICanDataBinderFactory : IEntityFactoryBase<CanData_Binder>
    {
        /// <summary>
        /// Every argument is nullable, so a link can be created with any id or amount left unset.
        /// </summary>
        CanData_Binder Create(Guid? canDataOid, Guid? binderOid, double? prefilledAmount, double? nominalAmount, double? capacity);
        CanData_Binder CreateCanData_Binder();
    }
}
