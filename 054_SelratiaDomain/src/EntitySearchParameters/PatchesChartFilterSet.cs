/*
 * Extends the folder-key and user-group filter for patches charts and implements ILabFilterSet. It
 * adds two lazily created key sets, several nullable numeric values, a flag and a relevance
 * string. The two Add methods each create their set on first use and add one key, ignoring
 * repeats.
 */
using Selratia.Domain.Abstractions;
using static Selratia.Domain.Constants.FolderType;
using Selratia.Domain.Interfaces.Filter;
using System;
using System.Collections.Generic;

namespace Selratia.Domain.EntitySearchParameters
{
    public class PatchesChartFilterSet : HasUserGroupFolderPkFilterSet, ILabFilterSet
    {
        /// <summary>
        /// Backs the ColorQualityPk property despite the different name, so the field and the
        /// property always refer to the same set.
        /// </summary>
        private HashSet<Guid> qcPk;
        private HashSet<Guid> qcMeasurementPk;

        /// <summary>
        /// Default constructor
        /// </summary>
        public PatchesChartFilterSet()
        {
        }

        public PatchesChartFilterSet(Guid id) : base(id)
        {
        }

        public PatchesChartFilterSet(IEnumerable<Guid> patchChartOids) : base(patchChartOids)
        {
        }

        [ModelPropertyAttribute(PropertyAlias = "QcPk")]
        public HashSet<Guid> ColorQualityPk
        {
            get => qcPk;
            set => qcPk = value;
        }

        [ModelPropertyAttribute(PropertyAlias = "QcMeasPk")]
        public HashSet<Guid> QcMeasurementPk
        {
            get => qcMeasurementPk;
            set => qcMeasurementPk = value;
        }

        /// <summary>
        /// Unlike the properties around it, this one carries no ModelPropertyAttribute.
        /// </summary>
        public String RelevanceCriteria { get; set; }

        [ModelPropertyAttribute(PropertyAlias = "ExSa")]
        public Boolean ExcludeSamples { get; set; }

        [ModelPropertyAttribute(PropertyAlias = "L")]
        public double? L { get; set; }
        
        [ModelPropertyAttribute(PropertyAlias = "a")]
        public double? a { get; set; }
        
        [ModelPropertyAttribute(PropertyAlias = "b")]
        public double? b { get; set; }
        
        [ModelPropertyAttribute(PropertyAlias = "dE")]
        public double? DeltaE { get; set; }

        /// <summary>
        /// Adding the same key twice leaves a single entry, and the property setter can replace the
        /// whole set or set it to null.
        /// </summary>
        public void AddColorQualityPk(Guid oid)
        {
            if (qcPk == null)
            {
                qcPk = new HashSet<Guid>();
            }
            qcPk.Add(oid);
        }

        public void AddQcMeasurementPk(Guid oid)
        {
            if (qcMeasurementPk == null)
            {
                qcMeasurementPk = new HashSet<Guid>();
            }
            qcMeasurementPk.Add(oid);
        }
    }
}
