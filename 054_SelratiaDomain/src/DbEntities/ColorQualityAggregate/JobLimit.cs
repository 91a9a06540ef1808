/*
 * A persisted job limit tied to a job condition by both a navigation reference and that
 * condition's Guid, with an optional group type and target measurement kept as nullable Guids. It
 * reaches its color quality through the condition. It formats the border range at an index for
 * display from the border values the base class supplies.
 */
using System;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Localization.Abstractions;
using Newtonsoft.Json;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate
{
    public class JobLimit : AbstractJobLimit
    {
        private Guid conditionOid;
        private Guid? jobLimitGroupTypeOid;
        private Guid? targetMeasurementOid;
        private JobCondition condition;

        [ReverseNavigationProperty(PropertyAlias = "QcCo")]
        public JobCondition Condition
        {
            get { return condition; }
            set { SetValuePersistent(ref condition, value); }
        }

        [ModelProperty(PropertyAlias = "QcCoOid")]
        public Guid ConditionOid
        {
            get { return conditionOid; }
            set { SetValuePersistent(ref conditionOid, value); }
        }

        [DoNotSerializeToUi]
        [Transient(PropertyAlias = "GrTy")]
        public JobLimitGroupType GroupType
        {
            get { return JobLimitGroupType.FromOidOrDefault(JobLimitGroupTypeOid); }
            set { JobLimitGroupTypeOid = value.Oid; }
        }

        [DoNotSerializeToUi]
        [ModelProperty(PropertyAlias = "GrTyId")]
        public Guid? JobLimitGroupTypeOid
        {
            // A null backing field reads as All's oid, so callers never see null here although the
            // stored field stays null until something is assigned.
            get { return jobLimitGroupTypeOid ?? JobLimitGroupType.Default().Oid; }
            set { SetValuePersistent(ref jobLimitGroupTypeOid, value); }
        }

        [DoNotSerializeToUi]
        [ModelProperty(PropertyAlias = "TaMeId")]
        public Guid? TargetMeasurementOid
        {
            get { return targetMeasurementOid; }
            set { SetValuePersistent(ref targetMeasurementOid, value); }
        }

        /// <summary>
        /// Sets the reference and its oid together, whereas assigning Condition alone leaves
        /// ConditionOid unchanged; a null argument throws before either one is touched.
        /// </summary>
        public void SetCondition(JobCondition newCondition)
        {
            Condition = newCondition ?? throw new ArgumentNullException(nameof(newCondition));
            ConditionOid = newCondition.Oid;
        }

        protected override ColorQuality GetColorQuality()
        {
            // Null while no condition is attached.
            return Condition?.ColorQuality;
        }

        public override void CreateNewGuids(bool setTrackingStateAdded)
        {
            CreateNewGuidsBase(setTrackingStateAdded);
        }

        public string GetLimitRangeForDisplay(int index)
        {
            double lower = GetLowerBorderLimitValue(index);
            double upper = GetUpperBorderLimitValue(index);
            // NaN and infinity both count as an open border, which is printed as blank.
            bool lowerIsInf = double.IsNaN(lower) || double.IsInfinity(lower);
            bool upperIsInf = double.IsNaN(upper) || double.IsInfinity(upper);

            if (lowerIsInf && upperIsInf)
            {
                return "";
            }

            // For example, lower 1.234 and upper +Infinity give "[1.23…]", and two open borders
            // give an empty string; the number format follows the current culture.
            var lowerStr = lowerIsInf ? "" : $"{lower:0.##}";
            var upperStr = upperIsInf ? "" : $"{upper:0.##}";
            return $"[{lowerStr}…{upperStr}]";
        }
    }
}
