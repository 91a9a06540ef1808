using System;
using System.Collections.Generic;
using Selratia.Domain.Interfaces.Domain;

namespace Selratia.Domain.DataContext.DataSource.Interface
{
    /// <summary>
    /// This should be implemented by all data sources with conditions
    /// It's kind of a "hack" to gain access to widgetpresentationsettings
    /// </summary>
    public interface IHasConditionNameAndOidListAndDefaultConditionOid
    {
        /// <summary>
        /// Must at least contain the condition with <see cref="DefaultConditionOid"/>
        /// </summary>
        IList<IEvaluationConditionWithConditionOidAndName> ConditionNameAndOidList { get; }
        /// <summary>
        /// Condition used when none is chosen; the list must contain it.
        /// </summary>
        Guid DefaultConditionOid { get; }
        /// <summary>
        /// Whether the user may switch between conditions.
        /// </summary>
        bool ConditionSelectionEnabled { get; }
    }
}
