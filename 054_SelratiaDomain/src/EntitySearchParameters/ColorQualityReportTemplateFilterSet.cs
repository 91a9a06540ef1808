/*
 * Search criteria for color quality report templates, adding no fields; constructors pass nothing,
 * one id or many ids to the base.
 */
using System;
using System.Collections.Generic;

namespace Selratia.Domain.EntitySearchParameters
{
    public class ColorQualityReportTemplateFilterSet : HasUserGroupFolderPkFilterSet
    {
        public ColorQualityReportTemplateFilterSet()
        {
        }
        
        public ColorQualityReportTemplateFilterSet(Guid id) : base(id) { }
        public ColorQualityReportTemplateFilterSet(IEnumerable<Guid> oids) : base(oids) { }
    }
}
