/*
 * Data carrier for one created limit, holding the chosen condition, group type and attribute oids,
 * the group-limit flag, the selected target oids and the JobLimit built for it.
 */
using System;
using System.Collections.Generic;
using Selratia.Ui.LimitCreation.Interfaces;

namespace Selratia.Ui.LimitCreation.Models;

using Domain.DbEntities.ColorQualityAggregate;

internal class LimitUiModel : ILimitModel
{
    public Guid ConditionOid { get; set; }

    public Guid GroupOid { get; set; }

    public Guid AttributeOid { get; set; }

    public bool IsAGroupLimit { get; set; }

    public IList<Guid> Targets { get; set; }

    public JobLimit JobLimit { get; set; }
}
