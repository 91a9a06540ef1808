/*
 * Slot is an entity that links to one SpectrumCondition both by object reference and by its key,
 * SpectrumConditionsOid, alongside a name, an optional active flag and an optional sort order. The
 * scalar properties write through SetValuePersistent. SetSpectrumCondition and CreateNewGuids keep
 * the stored key in step with the referenced condition. The IReadonlySlot methods return that key
 * and condition.
 */
using System;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Framework.SequentialGuids;

namespace Selratia.Domain.DbEntities.SampleAggregate
{
    public class Slot : ModelBase, INameable, IHasReadableName, ISlotPoco, IReadonlySlot
    {
        private Guid spectrumConditionsOid;
        private string name;
        private bool? active;
        private int? sortOrder;
        private SpectrumCondition spectrumCondition;

        [ModelProperty(PropertyAlias = "SpCoOi")]
        public Guid SpectrumConditionsOid
        {
            get => spectrumConditionsOid;
            set => SetValuePersistent(ref spectrumConditionsOid, value, nameof(SpectrumConditionsOid));
        }

        [ModelProperty(PropertyAlias = "Na")]
        public string Name
        {
            get => name;
            set => SetValuePersistent(ref name, value, nameof(Name));
        }

        [ModelProperty(PropertyAlias = "Ac")]
        public bool? Active
        {
            get => active;
            set => SetValuePersistent(ref active, value, nameof(Active));
        }

        [ModelProperty(PropertyAlias = "SoOr")]
        public int? SortOrder
        {
            get => sortOrder;
            set => SetValuePersistent(ref sortOrder, value, nameof(SortOrder));
        }

        #region Navigation Properties

        [ModelProperty(PropertyAlias = "SpCo")]
        public virtual SpectrumCondition SpectrumCondition
        {
            get => spectrumCondition;
            // Unlike the scalar properties, this uses SetValue and leaves SpectrumConditionsOid
            // unchanged; SetSpectrumCondition updates both.
            set => SetValue(ref spectrumCondition, value, nameof(SpectrumCondition));
        }

        public void SetSpectrumCondition(SpectrumCondition newSpectrumCondition)
        {
            SpectrumCondition = newSpectrumCondition;

            // Passing null clears only the reference; the previous SpectrumConditionsOid is kept.
            if (newSpectrumCondition != null)
            {
                SpectrumConditionsOid = newSpectrumCondition.Oid;
            }
        }

        #endregion Navigation Properties

        #region Base Methods

        public void CreateNewGuids(bool setTrackingStateAdded)
        {
            Oid = SequentialGuidCreator.NewGuid();

            // The condition gets its new Oid first, so the key copied on the next line matches it.
            if (SpectrumCondition != null)
            {
                SpectrumCondition.CreateNewGuids(setTrackingStateAdded);
                SpectrumConditionsOid = SpectrumCondition.Oid;
            }

            if (setTrackingStateAdded)
            {
                TrackingState = TrackingState.Added;
            }
        }

        #endregion Base Methods

        #region Interface IReadonlySlot

        /// <summary>
        /// Returns the stored key, which can differ from SpectrumCondition.Oid if the navigation
        /// property was assigned directly.
        /// </summary>
        public Guid GetSpectrumConditionOid()
        {
            return SpectrumConditionsOid;
        }

        public IReadonlyCommonSpectrumConditionWithOid GetSpectrumCondition()
        {
            return SpectrumCondition;
        }

        #endregion Interface IReadonlySlot
    }
}
