/*
 * Base entity that combines change notification with client-side tracking and a Guid Oid. A new
 * instance normally starts as Added with a fresh sequential Guid. During data loading the state
 * stays Unchanged, the enum's zero, and no Guid is made. During deserialization the state is Added
 * but the Oid keeps its default until assigned. Persistent setters turn an Unchanged entity into
 * Modified and raise PersistentPropertyChangedEventArgs. Copies are a serialize and deserialize
 * round trip in the ClipboardExport context. They use a passed service or one taken lazily from
 * the service locator.
 */
using System;
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.ExecutionContexts;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Notification;
using Selratia.Framework.SequentialGuids;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Selratia.Domain.Abstractions.Tracking;

public abstract class ModelBase : NotifyingObject, ITrackable, IEntity<Guid> {
    /// <summary>
    /// Cached after the first successful lookup through the SerializationService property.
    /// </summary>
    private ISerializationService serializationService;
    private TrackingState trackingState;
    private ICollection<string> modifiedProperties;
    private Guid oid;

    protected ModelBase() {
        // Loading skips both steps, so a loaded entity stays Unchanged and its Oid keeps whatever
        // the loader assigns.
        if(!DataLoadingContext.IsLoading) {
            trackingState = TrackingState.Added;

            // The is deserializing context is needed if deserializing needs a new object, EF does this by itself through reflection.
            // Problem: Entity state tracking on loading. Every newly created object might be an added state one.
            // When serializing, the client has to create Guids anyway, it is intended that no new sql oid is created BUT new guids unless there is a previous guid.
            if(!DeserializationContext.IsDeserializing) {
                // This goes through the Oid setter after the state is already Added. The Unchanged
                // check in SetValuePersistent therefore leaves it Added.
                Oid = SequentialGuidCreator.NewGuid();
            }
        }
    }

    private ISerializationService SerializationService {
        get {
            // While no object factory is registered this stays null, and the lookup is retried on
            // the next access.
            if(serializationService == null && ServiceLocator.ObjectFactory != null) {
                serializationService = ServiceLocator.ObjectFactory.Create<ISerializationService>();
            }

            return serializationService;
        }
    }

    /// <summary>
    /// SerializationOrder int.MaxValue gives this the highest possible order. The setter uses plain
    /// SetValue, so changing the state never marks the entity Modified.
    /// </summary>
    [MetaInfoTracking(PropertyAlias = "TrSt", SerializationOrder = int.MaxValue)]
    public TrackingState TrackingState{
        get => trackingState;
        set => SetValue(ref trackingState, value);
    }

    [MetaInfoTracking(PropertyAlias = "MoPr")]
    public ICollection<string> ModifiedProperties {
        // Lazily creates an empty collection, so the getter never returns null, even after null is
        // assigned; the setter raises no notification.
        get => modifiedProperties ?? (modifiedProperties = []);
        set => modifiedProperties = value;
    }

    [ModelProperty(PropertyAlias = "Oi")]
    public Guid Oid {
        get => oid;
        // A changed Oid counts as a persistent change, so an Unchanged entity becomes Modified.
        set => SetValuePersistent(ref oid, value);
    }

    protected bool SetValuePersistent(ref DateTime? field, DateTime? value, [CallerMemberName] string propertyName = null) {
        // The new value is stored and notified first, and only then is an Unspecified kind
        // relabelled Utc without shifting the hours. Handlers therefore still see the Unspecified
        // kind.
        var hasChanged = SetValuePersistent<DateTime?>(ref field, value, propertyName);
        DateTimeExtensions.UpdateDateTimeKind(ref field);

        return hasChanged;
    }

    protected bool SetValuePersistent(ref DateTime field, DateTime value, [CallerMemberName] string propertyName = null) {
        var hasChanged = SetValuePersistent<DateTime>(ref field, value, propertyName);
        DateTimeExtensions.UpdateDateTimeKind(ref field);

        return hasChanged;
    }

    /// <summary>
    /// If you want to serialize and deserialize this method, you have to use the
    /// <see cref="PersistentPropertyChangedEventArgs"/> to make the event known
    /// to the <see cref="ISerializationService"/>.
    /// </summary>
    protected bool SetValuePersistent<T>(ref T field, T value, [CallerMemberName] string propertyName = null) {
        // Ensure no comparison fails because values are nulls
        if(EqualityComparer<T>.Default.Equals(field, value)) {
            return false;
        }

        // Runs before the value is stored and the event is raised, so handlers already see
        // Modified. Added, Modified, Deleted and Transient stay as they are.
        SetToModifiedIfCurrentTrackingStateIsUnchanged();
        return SetValue(ref field, value, new PersistentPropertyChangedEventArgs(propertyName));
    }

    protected virtual bool SetValuePersistent<T>(T oldValue, T value, Action<T> setter, [CallerMemberName] string propertyName = null) {
        // Ensure no comparison fails because values are nulls
        if(EqualityComparer<T>.Default.Equals(oldValue, value)) {
            return false;
        }

        SetToModifiedIfCurrentTrackingStateIsUnchanged();
        return SetValue(oldValue, value, setter, new PersistentPropertyChangedEventArgs(propertyName));
    }

    protected void SetToModifiedIfCurrentTrackingStateIsUnchanged() {
        // Skipped during data loading, so values a loader writes leave the entity Unchanged.
        if(TrackingState == TrackingState.Unchanged && !DataLoadingContext.IsLoading) {
            TrackingState = TrackingState.Modified;
        }
    }

    protected bool IsModelBaseTrackingStateDeletedFunction() {
        return TrackingState == TrackingState.Deleted;
    }

    public virtual T DeepClone<T>(ISerializationService passedOnSerializationService = null) where T : ModelBase, ICloneableDetailEntity {
        var deepCopy = DeepCopy<T>(passedOnSerializationService);
        ICloneableDetailEntity deepCopyAsInterface = deepCopy;
        // The constraint makes this conversion implicit, so it is null only when DeepCopy returned
        // null; that null is passed back unchanged.
        if (deepCopyAsInterface == null) {
            return deepCopy;
        }

        // true asks the copy to take state Added along with its new Guids.
        deepCopyAsInterface.CreateNewGuids(true);
        return deepCopy;
    }

    public T DeepCopy<T>(ISerializationService passedOnSerializationService = null) {
        var serialized = SerializeEntity(passedOnSerializationService);
        // Both directions use ClipboardExport and the same service. With no passed service and no
        // registered factory, this call throws NullReferenceException.
        return (passedOnSerializationService ?? SerializationService).Deserialize<T>(serialized, SerializationContext.ClipboardExport);
    }

    private string SerializeEntity(ISerializationService passedOnSerializationService) {
        return SerializeEntity(this, passedOnSerializationService);
    }

    /// <summary>
    /// Public entry point that lets callers choose the context, unlike the ClipboardExport-only
    /// private overloads.
    /// </summary>
    public string SerializeEntity(SerializationContext serializationContext, ISerializationService passedOnSerializationService) {
        return SerializeEntity(this, serializationContext, passedOnSerializationService);
    }

    private string SerializeEntity<T>(T itemToSerialize, ISerializationService passedOnSerializationService) where T : ModelBase {
        return SerializeEntity(itemToSerialize, SerializationContext.ClipboardExport, passedOnSerializationService);
    }

    private string SerializeEntity<T>(T itemToSerialize, SerializationContext serializationContext, ISerializationService passedOnSerializationService) where T : ModelBase {
        // When called on this, T is inferred as ModelBase, so Serialize receives ModelBase as its
        // type argument.
        return (passedOnSerializationService ?? SerializationService).Serialize(itemToSerialize, serializationContext);
    }
}
