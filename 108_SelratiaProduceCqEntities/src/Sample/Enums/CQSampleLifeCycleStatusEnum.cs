/*
 * Life-cycle states with Undefined = 0 as the default; Default through Inline follow Historized =
 * 5 as 6 to 10.
 */
#region Using Directives

using System.ComponentModel.DataAnnotations;
using Selratia.CustomProperties.Abstractions;

#endregion

namespace Selratia.Produce.Cq.Entities.Sample.Enums
{
    public enum CQSampleLifeCycleStatusEnum
    {
        Undefined = 0,
        Development = 1,
        Approved = 2,
        Expired = 3,
        Archived = 4,
        Historized = 5,
        Default, Reference, Actual, Defect, Inline // values the Cq exchange mappers convert
    }
}
