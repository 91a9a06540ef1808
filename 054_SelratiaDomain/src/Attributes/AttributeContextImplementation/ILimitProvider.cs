/*
 * Looks up job limits: one limit by the Guid of its attribute type, or the whole set of active
 * limits as a read-only collection.
 */
using Selratia.Domain.Abstractions.Interfaces;
using System.Collections.Generic;
using System;

namespace Selratia.Domain.Attributes.AttributeContextImplementation
{
    public interface ILimitProvider
    {
        IJobLimit GetLimit(Guid attributeTypeOid);
        IReadOnlyCollection<IJobLimit> GetActiveLimits();
    }
}
