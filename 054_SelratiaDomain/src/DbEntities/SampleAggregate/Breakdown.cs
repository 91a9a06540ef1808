/*
 * Sample subtype that adds a nullable breakdown level, a lazily created list of feasibilities and
 * a link to a fulltone Sample held both as navigation and Oid. SetFulltoneSample keeps the two in
 * step. The CreateNewGuids override empties the feasibility list after the base has regenerated
 * the ids.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;
using System;
using Selratia.Domain.DbEntities.JobAggregate;
namespace Selratia.Domain.DbEntities.SampleAggregate
{
    public class Breakdown : AbstractSample
    {
        private double? breakdownLevel;
        [ModelProperty(PropertyAlias = "BrLe")]
        public double? BreakdownLevel
        {
            get { return breakdownLevel; }
            set { SetValuePersistent(ref breakdownLevel, value); }
        }

        private ManualTrackingCollection<Feasibility> feasibilities;
        [ModelProperty(PropertyAlias = "Fe")]
        public virtual ManualTrackingCollection<Feasibility> Feasibilities
        {
            get { return feasibilities ?? (feasibilities = new ManualTrackingCollection<Feasibility>()); }
        }

        private Sample fulltoneSample;
        [ReverseNavigationProperty(PropertyAlias = "Stn")]
        public virtual Sample FulltoneSample
        {
            get { return fulltoneSample; }
            set { SetValue(ref fulltoneSample, value); }
        }

        private Guid? fulltoneSampleOid;

        [ModelProperty(PropertyAlias = "FuSaOi")]
        public Guid? FulltoneSampleOid
        {
            get { return fulltoneSampleOid; }
            set { SetValuePersistent(ref fulltoneSampleOid, value); }
        }

        /// <summary>
        /// Null clears both the navigation and FulltoneSampleOid.
        /// </summary>
        public void SetFulltoneSample(Sample newFulltoneSample)
        {
            FulltoneSample = newFulltoneSample;
            FulltoneSampleOid = newFulltoneSample?.Oid;
        }

        public override void CreateNewGuids(bool setTrackingStateAdded)
        {
            // The base call runs first, so measurements, folder links and grouped samples already
            // have new ids before feasibilities are dropped.
            base.CreateNewGuids(setTrackingStateAdded);

            // Dont transfer feasibilities
            this.Feasibilities.ClearIKnowWhatIAmDoing();
        }
    }
}
