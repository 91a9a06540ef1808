/*
 * Concrete keeper that holds SpectrumCondition entries by Guid and adds no behaviour of its own.
 */
using System;
using Selratia.Domain.DbEntities.SampleAggregate;

namespace Selratia.Services.Cache;

public class SpectrumConditionCacheKeeper : CacheKeeper<Guid, SpectrumCondition>, 
    Domain.Interfaces.Services.ISpectrumConditionCacheKeeper
{
}
