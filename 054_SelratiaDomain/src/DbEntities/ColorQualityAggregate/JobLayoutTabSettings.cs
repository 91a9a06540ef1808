/*
 * Holds a job type and the tabs of a layout; Tabs is a public field, not a property, and starts as
 * an empty list.
 */
using System.Collections.Generic;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Constants;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate
{
    public class JobLayoutTabSettings
    {
        [ModelProperty(PropertyAlias = "JoTyEn")] public JobTypeEnum JobTypeEnum { get; set; }

        [ModelProperty(PropertyAlias = "Tabs")]
        public List<JobLayoutTabItem> Tabs = new List<JobLayoutTabItem>();
    }
}
