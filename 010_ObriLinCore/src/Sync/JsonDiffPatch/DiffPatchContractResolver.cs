/*
 * Contract resolver for reduced delta serialization. Each property can get a sync-only converter,
 * and its ShouldSerialize predicate is extended with the sync-reduced requirements. The resulting
 * contracts are cached across instances per type and attribute set.
 */
using System;
using System.Collections.Concurrent;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using ObriLin.Core.Notification;
using ObriLin.Core.Serialization;

namespace ObriLin.Core.Sync.JsonDiffPatch;

/// <inheritdoc/>
internal class DiffPatchContractResolver : DefaultContractResolver
{
    /// <summary>
    /// Shared by all instances and keyed by the attribute array reference, so equal contents in
    /// distinct arrays get separate entries.
    /// </summary>
    private static readonly ConcurrentDictionary<Tuple<Type, SyncOnlyAttribute, SyncReducedAttribute[]>, JsonContract> ContractCache = new ConcurrentDictionary<Tuple<Type, SyncOnlyAttribute, SyncReducedAttribute[]>, JsonContract>();

    private readonly SyncOnlyAttribute syncOnlyAttribute;
    private readonly SyncReducedAttribute[] syncReducedAttributes;

    /// <summary>
    /// Initializes a new instance of the <see cref="DiffPatchContractResolver"/>.
    /// </summary>
    /// <param name="syncOnlyAttribute">The sync only attribute</param>
    /// <param name="syncReducedAttributes">The sync reduced attributes</param>
    public DiffPatchContractResolver(SyncOnlyAttribute syncOnlyAttribute, SyncReducedAttribute[] syncReducedAttributes)
    {
        this.syncOnlyAttribute = syncOnlyAttribute;
        this.syncReducedAttributes = syncReducedAttributes;
    }

    /// <inheritdoc/>
    protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
    {
        JsonProperty property = base.CreateProperty(member, memberSerialization);

        ApplyAttribute(property);

        property.ShouldSerialize = CreatePropertyShouldSerialize(member.DeclaringType, property);

        return property;
    }

    private void ApplyAttribute(JsonProperty jsonProperty)
    {
        if (syncOnlyAttribute != null)
        {
            // The converter's predicate accepts every object, so while a sync-only attribute is
            // set each property is routed through it.
            jsonProperty.Converter = new RamphastosSyncOnlyJsonConverter(syncOnlyAttribute, o => true);
        }
    }

    private Predicate<object> CreatePropertyShouldSerialize(Type basePropertyType, JsonProperty jsonProperty)
    {
        // We overwrite the original 'ShouldSerialize' predicate with a new that calls the old predicate plus the predicate for custom property changed notifications
        Predicate<object> oldPredicate = jsonProperty.ShouldSerialize;
        // Returning null leaves the property always serialized when there is neither an existing
        // predicate nor any reduced attribute.
        if (oldPredicate == null && (syncReducedAttributes == null || syncReducedAttributes.Length == 0))
        {
            return null;
        }

        // The requirement check ignores the serialized instance and runs on each ShouldSerialize
        // call; with an existing predicate, && evaluates it only when that predicate passes.
        Func<bool> syncReducedRequirements = () => RamphastosSerializationContractResolver.FullFillReducedRequirements(basePropertyType, syncReducedAttributes, jsonProperty.DeclaringType, jsonProperty.PropertyName);

        if (oldPredicate == null)
        {
            return (object obj) => syncReducedRequirements();
        }

        return (object obj) => oldPredicate(obj) && syncReducedRequirements();
    }

    /// <inheritdoc/>
    public override JsonContract ResolveContract(Type type)
    {
        // Replaces the base lookup with the static cache. Two threads that miss at once may both
        // build a contract; TryAdd keeps the first, and each caller returns the one it built.
        Tuple<Type, SyncOnlyAttribute, SyncReducedAttribute[]> contractCacheKey = Tuple.Create(type, syncOnlyAttribute, syncReducedAttributes);
        if (!ContractCache.TryGetValue(contractCacheKey, out var contract))
        {
            contract = CreateContract(type);
            ContractCache.TryAdd(contractCacheKey, contract);
        }

        return contract;
    }
}
