/*
 * Base for tracked entities. It sets identity and the initial tracking state at construction, and
 * it turns each persistent property assignment into a Modified state plus a change notification.
 * Construction checks two ambient context labels: while data is loading nothing is set, and while
 * deserializing the state becomes Added but no new Oid is generated. Persistent setters compare
 * values, update the tracking state, and then raise ColorQualityPersistentPropertyChangedEventArgs
 * through the base SetValue.
 */
using Selratia.Framework.SequentialGuids;
using Selratia.Produce.Cq.Entities.Common;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Selratia.Produce.Cq.Entities.Legacy
{
    public abstract class ColorQualityModelBase : ColorQualityNotifyingObject, IColorQualityTrackable, IColorQualityEntity<Guid>, IColorQualityHasReadableOid<Guid>
    {
        private Guid oid;

        [ColorQualityModelProperty(PropertyAlias = "Oi")]
        public Guid Oid
        {
            get => oid;
            set => SetValuePersistent(ref oid, value);
        }

        private ColorQualityTrackingState trackingState;

        /// <summary>
        /// This uses plain SetValue, so changing the state itself never marks the entity Modified.
        /// It also carries the highest possible SerializationOrder value.
        /// </summary>
        [ColorQualityMetaInfoTracking(PropertyAlias = "TrSt", SerializationOrder = int.MaxValue)]
        public ColorQualityTrackingState TrackingState
        {
            get => trackingState;
            set => SetValue(ref trackingState, value);
        }

        private ICollection<string> modifiedProperties;

        [ColorQualityMetaInfoTracking(PropertyAlias = "MoPr")]
        public ICollection<string> ModifiedProperties
        {
            // The list is created on first read, so assigning null just makes the next read start
            // a new empty list.
            get => modifiedProperties ?? (modifiedProperties = new List<string>());
            set => modifiedProperties = value;
        }

        protected ColorQualityModelBase()
        {
            if (ColorQualityDataLoadingContext.IsLoading)
            {
                return;
            }

            // This is set before Oid so the Oid setter's tracking update finds Added and leaves it
            // unchanged.
            trackingState = ColorQualityTrackingState.Added;

            if (!ColorQualityDeserializationContext.IsDeserializing)
            {
                Oid = SequentialGuidCreator.NewGuid();
            }
        }

        protected virtual void DoEventBinding()
        {
        }

        protected virtual void Initialize()
        {
        }

        protected bool SetValuePersistent(ref DateTime? field, DateTime? value,
            [System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            // The kind adjustment runs after the generic call, whether or not the value changed.
            var isValueChanged = SetValuePersistent<DateTime?>(ref field, value, propertyName);
            field.UpdateDateTimeKind();
            return isValueChanged;
        }

        protected bool SetValuePersistent(ref DateTime field, DateTime value,
            [System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            // As with the nullable overload, the field's kind is adjusted even when an equal value
            // was assigned and nothing was raised.
            var isValueChanged = SetValuePersistent<DateTime>(ref field, value, propertyName);
            field.UpdateDateTimeKind();
            return isValueChanged;
        }

        protected bool SetValuePersistent<T>(ref T field, T value,
            [System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            // Equality is checked before the tracking state is touched, so assigning an equal
            // value leaves an Unchanged entity Unchanged.
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }

            SetToModifiedIfCurrentTrackingStateIsUnchanged();
            return SetValue(ref field, value, new ColorQualityPersistentPropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// This overload is for values reached through a setter delegate instead of a ref field. It
        /// follows the same compare, mark and notify order.
        /// </summary>
        protected virtual bool SetValuePersistent<T>(T oldValue, T value, Action<T> setter,
            [System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(oldValue, value))
            {
                return false;
            }

            SetToModifiedIfCurrentTrackingStateIsUnchanged();
            return SetValue(oldValue, value, setter, new ColorQualityPersistentPropertyChangedEventArgs(propertyName));
        }

        protected void SetToModifiedIfCurrentTrackingStateIsUnchanged()
        {
            // Only Unchanged moves to Modified; Added and Deleted are kept. Nothing changes while
            // data is loading. The TrackingState notification fires before the property's own
            // notification.
            if (TrackingState == ColorQualityTrackingState.Unchanged
                && !ColorQualityDataLoadingContext.IsLoading)
            {
                {
                    TrackingState = ColorQualityTrackingState.Modified;
                }
            }
        }

        protected bool IsModelBaseTrackingStateDeletedFunction()
        {
            return TrackingState == ColorQualityTrackingState.Deleted;
        }
    }

}
