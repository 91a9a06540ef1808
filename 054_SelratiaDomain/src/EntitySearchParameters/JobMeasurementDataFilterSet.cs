/*
 * Filters job measurement data records by key only, and its constructors pass a single id or a
 * sequence of keys straight to FilterSet.
 */
using System;
using System.Collections.Generic;

namespace Selratia.Domain.EntitySearchParameters
{
    public class JobMeasurementDataFilterSet : FilterSet
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public JobMeasurementDataFilterSet()
        {
        }

        public JobMeasurementDataFilterSet(Guid id) : base(id)
        {
        }

        public JobMeasurementDataFilterSet(IEnumerable<Guid> jobMeasurementDataOids) : base(jobMeasurementDataOids)
        {
        }
    }
}
