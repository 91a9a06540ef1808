/*
 * Wraps a Guid in its own record type, converting implicitly back to Guid.
 */
using System;

namespace Selratia.Ui.Widgets.EvaluationConditionSelection.Types;

public record DefaultConditionOid(Guid defaultConditionOid)
{
    public static implicit operator Guid(DefaultConditionOid d) => d.defaultConditionOid;
}
