/*
 * Filters job measurement metadata by key, inheriting the job measurement key set, and its
 * constructors only forward a single id or a key sequence to the base.
 */
using System;
using System.Collections.Generic;

namespace Selratia.Domain.EntitySearchParameters
{
    public class JobMeasurementMetaDataFilterSet : JobMeasurementPkFilterSet
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public JobMeasurementMetaDataFilterSet()
        {
        }

        public JobMeasurementMetaDataFilterSet(Guid id) : base(id)
        {
        }

        public JobMeasurementMetaDataFilterSet(IEnumerable<Guid> jobMeasurementMetaDataOids) : base(jobMeasurementMetaDataOids)
        {
        }
    }
}
