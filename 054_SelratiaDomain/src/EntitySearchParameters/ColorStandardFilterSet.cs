/*
 * Search criteria for color standards with no fields of its own; each constructor forwards an
 * optional id or id collection to JobMeasurementPkFilterSet.
 */
using System;
using System.Collections.Generic;

namespace Selratia.Domain.EntitySearchParameters
{
    public class ColorStandardFilterSet : JobMeasurementPkFilterSet
    {
        public ColorStandardFilterSet()
        {
        }

        public ColorStandardFilterSet(Guid id) : base(id)
        {
        }

        public ColorStandardFilterSet(IEnumerable<Guid> colorStandardOids) : base(colorStandardOids)
        {
        }
    }
}
