/*
 * Reporting limit with a display name and a list of label and value detail entries.
 */
using System.Collections.Generic;
using Selratia.Framework.Collections;

namespace Selratia.Domain.Interfaces.Biz.Reporting;

public interface ILimitData
{
    string DisplayName { get; }

    List<ILabelValueData> LimitDetails { get; }
}
