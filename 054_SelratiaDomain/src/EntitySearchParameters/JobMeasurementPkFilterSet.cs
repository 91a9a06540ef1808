/*
 * Abstract base with protected constructors that forwards ids to FilterSet and keeps a lazily
 * created set of job measurement keys.
 */
using Selratia.Domain.Abstractions;
using System;
using System.Collections.Generic;

namespace Selratia.Domain.EntitySearchParameters
{
    /// <summary>
    /// Limits the search by PK for a job measurement
    /// </summary>
    public abstract class JobMeasurementPkFilterSet : FilterSet
    {
        private HashSet<Guid> jobMeasurementKeys;

        protected JobMeasurementPkFilterSet()
        {
        }

        protected JobMeasurementPkFilterSet(Guid id) : base(id)
        {
        }

        protected JobMeasurementPkFilterSet(IEnumerable<Guid> guids) : base(guids)
        {
        }

        [ModelPropertyAttribute(PropertyAlias = "RaMePk")]
        public HashSet<Guid> JobMeasurementKeys
        {
            get => jobMeasurementKeys;
            set => jobMeasurementKeys = value;
        }

        /// <summary>
        /// Creates the set through the property and hands the key to the sequence overload in a
        /// one-element array.
        /// </summary>
        public void AddJobMeasurementKeys(Guid oid)
        {
            if (jobMeasurementKeys == null)
            {
                JobMeasurementKeys = new HashSet<Guid>();
            }

            AddJobMeasurementKeys(new[] {oid});
        }

        /// <summary>
        /// Merges with UnionWith and drops repeats, and a null sequence throws
        /// ArgumentNullException.
        /// </summary>
        public void AddJobMeasurementKeys(IEnumerable<Guid> oids)
        {
            if (jobMeasurementKeys == null)
            {
                JobMeasurementKeys = new HashSet<Guid>();
            }

            JobMeasurementKeys.UnionWith(oids);
        }
    }
}
