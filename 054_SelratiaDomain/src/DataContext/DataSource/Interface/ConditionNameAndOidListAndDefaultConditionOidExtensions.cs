/*
 * Extension methods that filter evaluation conditions down to those that fit a chosen evaluation
 * condition, either from an object's condition list or from any sequence, and return the matches
 * as an array.
 */
using Selratia.Domain.Abstractions.Notification;
using Selratia.Domain.Constants;
using Selratia.Domain.DataContext.DataSource.Interface;
using Selratia.Domain.DbEntities.ColorQualityAggregate.JobVisibility;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui.Widgets;
using System.Collections.Generic;
using System.Linq;

namespace Selratia.Domain.DataContext.DataSource.Interface
{
    public static class ConditionNameAndOidListAndDefaultConditionOidExtensions
    {
        public static IReadOnlyCollection<IEvaluationConditionWithConditionOidAndName> GetSelectedConditions(this IHasConditionNameAndOidListAndDefaultConditionOid has, IEvaluationCondition evaluationCondition)
        {
            // A null ConditionNameAndOidList is treated as empty, so the result is an empty array
            // rather than an exception; the second overload has no such guard.
            return (has.ConditionNameAndOidList ?? new List<IEvaluationConditionWithConditionOidAndName>())
                .Where(i => i.FitsEvaluationFilter(evaluationCondition))
                .ToArray();
        }

        public static IReadOnlyCollection<IEvaluationCondition> GetSelectedConditions(this IEnumerable<IEvaluationCondition> conditions, IEvaluationCondition selectedEvaluationCondition)
        {
            return conditions
                .Where(i => i.FitsEvaluationFilter(selectedEvaluationCondition))
                .ToArray();
        }
    }
}
