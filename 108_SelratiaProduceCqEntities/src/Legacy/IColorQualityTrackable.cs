using Selratia.Framework.Architecture;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using Selratia.Framework.ExecutionContext;
using Selratia.Framework.Collections;
using Selratia.Framework.SequentialGuids;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Collections.Concurrent;
using Selratia.Produce.Cq.Entities.Common;

namespace Selratia.Produce.Cq.Entities.Legacy
{
    /// <summary>
    /// While this label is on the execution context, new models skip tracking setup and setters do
    /// not mark records as Modified.
    /// </summary>
    public class ColorQualityDataLoadingContext : LabeledExecutionContext
    {
        private const string LoadingLabel = "DataLoading";

        protected override string Label
        {
            get { return LoadingLabel; }
        }

        public static bool IsLoading
        {
            get { return IsExecutionContextLabeled(LoadingLabel); }
        }
    }

    /// <summary>
    /// While this label is set, new models are still marked Added but keep the Oid the deserializer
    /// will assign instead of getting a fresh one.
    /// </summary>
    public class ColorQualityDeserializationContext : LabeledExecutionContext
    {
        private const string DeserializationLabel = "DeserializationContext";

        protected override string Label
        {
            get { return DeserializationLabel; }
        }

        public static bool IsDeserializing
        {
            get { return IsExecutionContextLabeled(DeserializationLabel); }
        }
    }

    /// <summary>
    /// Removing items through the Delete methods records them in a deleted list so the removal can
    /// be persisted later; items still in state Added are never recorded, since they were never
    /// stored.
    /// </summary>
    public class ColorQualityManualTrackingCollection<TEntity> : ImprovedObservableCollection<TEntity>
        where TEntity : IColorQualityTrackable
    {
        private readonly Collection<TEntity> deletedEntities = new Collection<TEntity>();

        public ColorQualityManualTrackingCollection()
        {
        }

        public ColorQualityManualTrackingCollection(IList<TEntity> list) : base(list)
        {
        }

        public void DeleteAllItems()
        {
            // Each item is marked before the list is cleared, so its tracking state is read while
            // it is still in the list.
            for (int i = 0; i < Count; i++)
            {
                var item = Items[i];
                SetDeleted(item);
            }

            // This clears directly and bypasses the Clear override, which always throws.
            ClearIKnowWhatIAmDoing();
        }

        public void DeleteItem(TEntity item)
        {
            // The item is marked and recorded even if Remove then finds nothing to remove.
            SetDeleted(item);
            Remove(item);
        }

        public void DeleteItem(int index)
        {
            var item = Items[index];
            // An index out of range throws here, before any state changes.
            SetDeleted(item);
            RemoveAt(index);
        }

        /// <summary>
        /// This returns the live list, not a copy, so callers see later deletions and
        /// ClearDeletedEntities.
        /// </summary>
        public Collection<TEntity> GetDeletedEntities()
        {
            return deletedEntities;
        }

        /// <summary>
        /// Call this after the deletions have been persisted; otherwise they are reported again.
        /// </summary>
        public void ClearDeletedEntities()
        {
            deletedEntities.Clear();
        }

        /// <summary>
        /// Use <see cref="DeleteAllItems"/> instead.
        /// </summary>
        [Obsolete("Please use DeleteAllItems or ClearIKnowWhatIAmDoing.")]
        public new void Clear()
        {
            // Clearing without marking would lose the deletions, so plain Clear is blocked; the
            // new modifier hides it only when the static type is this class.
            throw new InvalidOperationException("Please use 'DeleteAllItems' or 'ClearIKnowWhatIAmDoing'.");
        }

        public void ClearIKnowWhatIAmDoing()
        {
            // This removes every item without marking any of them or recording them as deleted.
            base.ClearItems();
        }

        private void DeleteItemHandling(TEntity item, ColorQualityTrackingState originalTrackingState)
        {
            // The Contains check keeps an item from being recorded twice when it is deleted again.
            if (originalTrackingState != ColorQualityTrackingState.Added
                && !deletedEntities.Contains(item))
            {
                deletedEntities.Add(item);
            }
        }

        private void SetDeleted(TEntity item)
        {
            ArgumentNullException.ThrowIfNull(item);
            // The state is captured before it is overwritten, because the Added check in
            // DeleteItemHandling needs the value from before deletion.
            var originalTrackingState = item.TrackingState;

            if (originalTrackingState != ColorQualityTrackingState.Added)
            {
                // Entities that implement IColorQualityDeletable handle the switch to Deleted
                // themselves.
                if (item is IColorQualityDeletable deletable)
                {
                    deletable.SetTrackingStateToDeleted();
                }
                else
                {
                    item.TrackingState = ColorQualityTrackingState.Deleted;
                }
            }

            DeleteItemHandling(item, originalTrackingState);
        }
    }

    /// <summary>
    /// This attribute can be used to configure the property names used during serialization.
    /// Since the persisted files can be large properly mapping the property names can reduce space consumption.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class ColorQualityModelPropertyAttribute : Attribute, IColorQualityHasPropertyAlias, IColorQualityHasSerializationOrder
    {
        public string PropertyAlias { get; set; }
        public int SerializationOrder { get; set; }

        public ColorQualityModelPropertyAttribute()
        {
            // -1 means no explicit serialization order was given.
            SerializationOrder = -1;
        }
    }

    /// <summary>
    /// This attribute can be used instead of the Entity Framework attribute ForeignKeyAttribute.
    /// By implementing our own attribute the property aliases are still used.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class ColorQualityForeignKeyPropertyAttribute : ForeignKeyAttribute, IColorQualityHasPropertyAlias, IColorQualityHasSerializationOrder
    {
        /// <summary>
        /// Short aliases keep the attribute's own members small when it is serialized.
        /// </summary>
        [ColorQualityModelProperty(PropertyAlias = "PrAl")]
        public string PropertyAlias { get; set; }

        [ColorQualityModelProperty(PropertyAlias = "SeOr")]
        public int SerializationOrder { get; set; }

        public ColorQualityForeignKeyPropertyAttribute(string propertyOfForeignKeyName) : base(propertyOfForeignKeyName)
        {
            SerializationOrder = -1;
        }
    }

    /// <summary>
    /// Used to mark a property as not persistent, so the property is not mapped to a column of the database table.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public abstract class ColorQualityOurNotMappedAttribute : NotMappedAttribute, IColorQualityHasPropertyAlias, IColorQualityHasSerializationOrder
    {
        [ColorQualityModelProperty(PropertyAlias = "PrAl")]
        public string PropertyAlias { get; set; }
        [ColorQualityModelProperty(PropertyAlias = "SeOr")]
        public int SerializationOrder { get; set; }

        protected ColorQualityOurNotMappedAttribute()
        {
            SerializationOrder = -1;
        }
    }

    /// <summary>
    /// This attribute denotes properties that are not persisted.
    /// </summary>
    public class ColorQualityTransientAttribute : ColorQualityOurNotMappedAttribute
    {
    }
    /// <summary>
    /// This attribute denotes properties that relate to entities of another aggregate.
    /// </summary>
    public class ColorQualityInterAggregateProperty : ColorQualityOurNotMappedAttribute
    {
    }

    /// <summary>
    /// This attribute denotes properties that are meant to be reverse navigation properties.
    /// </summary>
    public class ColorQualityReverseNavigationPropertyAttribute : ColorQualityModelPropertyAttribute
    {
    }

    /// <summary>
    /// This attribute denotes properties that hold part of the state of this entity in blobbed form.
    /// </summary>
    public class ColorQualityBlobbedEntityAttribute : ColorQualityModelPropertyAttribute
    {
    }

    /// <summary>
    /// This attribute denotes properties that have been blobbed and whose
    /// data is meant to be read from the corresponding blob property.
    /// </summary>
    public class ColorQualityDeblobbedEntityAttribute : ColorQualityOurNotMappedAttribute
    {
    }

    /// <summary>
    /// This attribute denotes properties that keep track of the status of an entity.
    /// </summary>
    public class ColorQualityMetaInfoTrackingAttribute : ColorQualityOurNotMappedAttribute
    {
    }

    /// <summary>
    /// This attribute denotes properties that are references to other objects and are not persisted.
    /// </summary>
    public class ColorQualityMetaInfoReferenceAttribute : ColorQualityOurNotMappedAttribute
    {
    }

    /// <summary>
    /// This attribute denotes properties that should not be serialized to the UI, e.g. navigation properties to primary aggregates.
    /// </summary>
    public class ColorQualityDoNotSerializeToUi : Attribute
    {
    }

    /// <summary> 
    /// This attribute denotes properties that are navigation properties which are loaded lazily,
    /// i.e. they reference associated entities which won't get loaded by default.
    /// </summary> 
    public class ColorQualityLazyNavigationPropertyAttribute : ColorQualityModelPropertyAttribute
    {
    }
}
