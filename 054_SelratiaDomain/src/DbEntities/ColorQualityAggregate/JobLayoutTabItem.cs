/*
 * Describes one tab of a job layout: its display text (title, tooltip, color preview), the pages
 * shown under it and the Guid of its tab type. The constructor starts the page list empty, so a
 * new tab has no pages.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.Abstractions;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate
{
    public class JobLayoutTabItem
    {
        public JobLayoutTabItem()
        {
            LayoutPages = new List<JobLayoutPageItem>();
        }

        [ModelProperty(PropertyAlias = "Ti")] public string Title { get; set; }

        [ModelProperty(PropertyAlias = "To")] public string Tooltip { get; set; }

        [ModelProperty(PropertyAlias = "CoPr")] public string ColorPreview { get; set; }

        [ModelProperty(PropertyAlias = "LaPa")]
        public List<JobLayoutPageItem> LayoutPages { get; set; }

        [ModelProperty(PropertyAlias = "DaCo")]
        public Guid JobLayoutTabTypeOid { get; set; } // save GuId
    }
}
