/*
 * Links one colorant set to one expert group as its own persisted row. It holds each side twice:
 * as a nullable Guid key stored through SetValuePersistent, and as an object reference stored
 * through SetValue. SetColorantSet and SetExpertGroup attach a side by assigning the reference and
 * copying its Oid into the matching key in one step. CreateNewGuids gives the row a fresh identity
 * of its own.
 */
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Framework.SequentialGuids;
using System;

namespace Selratia.Domain.DbEntities.ColorantSetAggregate
{
    public class ColorantSet_ExpertGroup : ModelBase, ICloneableDetailEntity
    {
        #region PersistentProperties

        private Guid? colorantSetOid;
        private Guid? expertGroupOid;

        #endregion PersistentProperties

        #region Navigation properties

        private ColorantSet colorantSet;
        private ExpertGroup expertGroup;

        #endregion Navigation properties

        #region ModelProperties

        [Domain.Abstractions.ModelProperty(PropertyAlias = "CoSeOi")]
        public Guid? ColorantSetOid
        {
            get { return colorantSetOid; }
            set { SetValuePersistent(ref colorantSetOid, value); }
        }

        [Domain.Abstractions.ModelProperty(PropertyAlias = "ExGrOi")]
        public Guid? ExpertGroupOid
        {
            get { return expertGroupOid; }
            set { SetValuePersistent(ref expertGroupOid, value); }
        }

        [Domain.Abstractions.ReverseNavigationProperty(PropertyAlias = "CoSe")]
        public virtual ColorantSet ColorantSet
        {
            get { return colorantSet; }
            set { SetValue(ref colorantSet, value); }
        }

        [Domain.Abstractions.ReverseNavigationProperty(PropertyAlias = "ExGr")]
        public virtual ExpertGroup ExpertGroup
        {
            get { return expertGroup; }
            set { SetValue(ref expertGroup, value); }
        }

        /// <summary>
        /// Assigns the reference first, then mirrors its Oid into the key. Passing null clears
        /// both, so the key and the reference agree after the call. The Oid is copied at call time,
        /// so if the colorant set gets a new Oid later, this key keeps the old one until the method
        /// is called again.
        /// </summary>
        public void SetColorantSet(ColorantSet newColorantSet)
        {
            this.ColorantSet = newColorantSet;
            if (newColorantSet != null)
            {
                ColorantSetOid = newColorantSet.Oid;
            }
            else
            {
                ColorantSetOid = null;
            }
        }

        public void SetExpertGroup(ExpertGroup newExpertGroup)
        {
            this.ExpertGroup = newExpertGroup;
            if (newExpertGroup != null)
            {
                ExpertGroupOid = newExpertGroup.Oid;
            }
            else
            {
                ExpertGroupOid = null;
            }
        }

        /// <summary>
        /// Replaces only this row's own Oid with a new sequential Guid, leaving ColorantSetOid and
        /// ExpertGroupOid unchanged. TrackingState becomes Added only when the flag is true;
        /// otherwise it keeps its current value.
        /// </summary>
        public void CreateNewGuids(bool setTrackingStateAdded)
        {
            Oid = SequentialGuidCreator.NewGuid();
            if (setTrackingStateAdded)
            {
                TrackingState = TrackingState.Added;
            }
        }

        public void UncoupleItemsForExport()
        {

        }

        #endregion ModelProperties

        #region Constructors

        public ColorantSet_ExpertGroup()
            : base()
        {

        }

        #endregion Constructors
    }
}
