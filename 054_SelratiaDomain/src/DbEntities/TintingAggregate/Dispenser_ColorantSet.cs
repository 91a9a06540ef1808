/*
 * A link row between a dispenser and a colorant set. Both foreign keys are persisted values and
 * both related objects are navigation references. The keys go through SetValuePersistent while the
 * navigations go through SetValue, and nothing here keeps a key equal to its navigation's Oid.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.Abstractions.Interfaces;
using System;

namespace Selratia.Domain.DbEntities.TintingAggregate
{
    public class Dispenser_ColorantSet : ModelBase, ICloneableDetailEntity
    {
        private Guid? dispenserOid;
        private Guid? colorantSetOid;

        private ColorantSet colorantSet;
        private Dispenser dispenser;

        [ModelProperty(PropertyAlias = "DiOi")]
        public Guid? DispenserOid
        {
            set { SetValuePersistent(ref dispenserOid, value, nameof(DispenserOid)); }
            get { return dispenserOid; }
        }

        [ModelProperty(PropertyAlias = "CoSeOi")]
        public Guid? ColorantSetOid
        {
            set { SetValuePersistent(ref colorantSetOid, value, nameof(ColorantSetOid)); }
            get { return colorantSetOid; }
        }

        [ReverseNavigationProperty(PropertyAlias = "CoSe")]
        public virtual ColorantSet ColorantSet
        {
            set { SetValue(ref colorantSet, value, nameof(ColorantSet)); }
            get { return colorantSet; }
        }

        [ReverseNavigationProperty(PropertyAlias = "Di")]
        public virtual Dispenser Dispenser
        {
            set { SetValue(ref dispenser, value, nameof(Dispenser)); }
            get { return dispenser; }
        }

        /// <summary>
        /// Gives the row a fresh sequential Guid and, if asked, marks it Added. It then drops the
        /// Dispenser reference, so the copy is not attached to the source dispenser object.
        /// DispenserOid and ColorantSet are left as they were.
        /// </summary>
        public void CreateNewGuids(bool setTrackingStateAdded)
        {
            Oid = Selratia.Framework.SequentialGuids.SequentialGuidCreator.NewGuid();
            if (setTrackingStateAdded)
                TrackingState = TrackingState.Added;
            Dispenser = null;
        }

        /// <summary>
        /// Clears only the dispenser back-reference; ColorantSet and both keys are kept.
        /// </summary>
        public void UncoupleItemsForExport()
        {
            Dispenser = null;
        }
    }
}
