/*
 * Picks a default condition from a sequence: the first whose ConditionOid equals the given id,
 * otherwise the first element, otherwise null when the sequence is empty. Both overloads use the
 * same logic, one for JobCondition and one for the condition interface.
 */
namespace Selratia.Domain.DomainMethods.ColorQualityAggregate;

using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Domain;

public static class JobConditionExtensions
{
    extension(IEnumerable<JobCondition> jobConditions)
    {
        public JobCondition GetDefault(Guid defaultConditionOid)
        {
            // Enumerates the source once, so both lookups below walk the same items.
            var conditionList = jobConditions.ToArray();
            ArgumentNullException.ThrowIfNull(conditionList);
            // Example: ids [A, B] with default B returns B; with default C returns A.
            return conditionList.FirstOrDefault(i => i.ConditionOid == defaultConditionOid) ??
                   conditionList.FirstOrDefault();
        }
    }

    extension(IEnumerable<IEvaluationConditionWithConditionOidAndName> jobConditions)
    {
        public IEvaluationConditionWithConditionOidAndName GetDefault(Guid defaultConditionOid)
        {
            var conditionList = jobConditions.ToArray();
            ArgumentNullException.ThrowIfNull(conditionList);
            return conditionList.FirstOrDefault(i => i.ConditionOid == defaultConditionOid) ??
                   conditionList.FirstOrDefault();
        }
    }
}
