/*
 * Holds a reference to a ModelBase entity both as an in-memory object and as its Guid, and keeps
 * the two in step. Assigning Entity copies the entity's Oid into Id and records its runtime type
 * in DynamicType. CreateNewGuids and UncoupleItemsForExport act only while an object is held: the
 * first gives the entity a new Oid and copies it back into Id, and the second passes the call on
 * to entities that implement ICloneableDetailEntity.
 */
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using System;

namespace Selratia.Domain.DbEntities.PatchesChartAggregate
{
    public class LazyLoadingReference<TEntity>
        where TEntity : ModelBase
    {
        private TEntity entity;

        public Guid Id { get; set; }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public virtual TEntity Entity
        {
            // The getter only returns the held object. If Id is set but no object is held, it
            // still returns null, so an Id alone never yields an entity here.
            get
            {
                if (this.entity != null)
                {
                    // Return entity from memory
                    return this.entity;
                }

                if (this.Id == Guid.Empty)
                {
                    // Return null
                    return null;
                }

                return this.entity;
            }

            set
            {
                this.entity = value;

                if (this.entity != null)
                {
                    this.Id = this.entity.Oid;
                    this.DynamicType = this.entity.GetType();
                }
                else
                {
                    // Only Id is reset here. DynamicType keeps the type of the last entity
                    // assigned.
                    this.Id = Guid.Empty;
                }
            }
        }

        public bool IsLoaded
        {
            get 
            {
                // IsLoaded checks the object, not Id, so a reference with a non-empty Id but no
                // object reports false.
                return this.entity != null;
            }
        }

        public Type DynamicType { get; private set; }

        public void CreateNewGuids(bool setTrackingStateAdded)
        {
            if (this.IsLoaded && this.Entity is ICloneableDetailEntity)
            {
                ((ICloneableDetailEntity)this.Entity).CreateNewGuids(setTrackingStateAdded);
            }
            else if (this.IsLoaded)
            {
                this.Entity.Oid = Selratia.Framework.SequentialGuids.SequentialGuidCreator.NewGuid();

                if (setTrackingStateAdded)
                {
                    this.Entity.TrackingState = Selratia.Domain.Abstractions.Tracking.TrackingState.Added;
                }
            }

            // This runs after either branch, so Id picks up the new Oid whichever path issued it.
            // When nothing is loaded, Id stays as it was.
            if (this.IsLoaded)
            {
                this.Id = this.Entity.Oid;
            }
        }

        public void UncoupleItemsForExport()
        {
            if (this.IsLoaded && this.Entity is ICloneableDetailEntity)
            {
                ((ICloneableDetailEntity)this.Entity).UncoupleItemsForExport();
            }
        }
    }
}
