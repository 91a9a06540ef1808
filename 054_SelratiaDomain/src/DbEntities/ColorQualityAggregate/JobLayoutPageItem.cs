/*
 * Describes one page of a job layout: a title, a grid type and a list of grid items, which the
 * constructor starts empty so callers can add items without a null check.
 */
using System.Collections.Generic;
using Selratia.Domain.Abstractions;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate
{
    public class JobLayoutPageItem
    {
        public JobLayoutPageItem()
        {
            JobGridsterItems = new List<JobGridsterItem>();
        }

        [ModelProperty(PropertyAlias = "Ti")] public string Title { get; set; }

        [ModelProperty(PropertyAlias = "GrIt")]
        public List<JobGridsterItem> JobGridsterItems { get; set; }

        [ModelProperty(PropertyAlias = "GrGrTy")]
        public GridsterGridTypeEnumeration GridsterGridType { get; set; }
    }
}
