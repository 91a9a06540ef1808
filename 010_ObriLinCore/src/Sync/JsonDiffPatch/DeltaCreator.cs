/*
 * Turns property and collection change notifications into compact JSON deltas in a
 * jsondiffpatch-style layout: a changed value becomes [old, new], an added item [new], a removed
 * item [old, 0, 0] under an underscore-prefixed index, and a reset [[]]. The public CreateDelta
 * entry points pick a builder by event kind. That builder makes the innermost JProperty, and
 * CreateDeltaTree or CreateResetDelta nests it in one object per dot-separated path segment.
 * Values pass through EnsureValueTypeHandling, or through a reduced serialization when the event
 * carries sync-only or sync-reduced flags. The reduced paths briefly swap the shared serializer's
 * contract resolver and then restore the static default.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using ObriLin.Core.AccessCache;
using ObriLin.Core.Logging;
using ObriLin.Core.Notification;
using ObriLin.Core.Serialization;

namespace ObriLin.Core.Sync.JsonDiffPatch;

public class DeltaCreator
{
    /// <summary>
    /// Wrapper that makes a value the Child property of an object, so the active contract
    /// resolver's property-level settings, such as a converter or ShouldSerialize predicate, apply
    /// to it; the result is read back from the Child token.
    /// </summary>
    private class Container
    {
        public object Child { get; set; }
    }

    private static readonly IRamphastosLogger Logger = RamphastosLogging.GetLogger(typeof(DeltaCreator));

    /// <summary>
    /// One resolver shared by all instances; it is the resolver every reduced serialization
    /// restores after swapping.
    /// </summary>
    private static readonly RamphastosSerializationContractResolver ContractResolver = new(false);
    /// <summary>
    /// Per-instance serializer reused by every conversion here; the reduced-entry methods
    /// temporarily replace its ContractResolver.
    /// </summary>
    private readonly JsonSerializer serializer = RamphastosSerializer.ClientJsonSerializer(ContractResolver);

    public DeltaCreator()
    {
        // Sets the baseline resolver explicitly so the starting state matches what the
        // reduced-entry methods put back.
        serializer.ContractResolver = ContractResolver;
    }

    public string CreateDelta(AdvancedPropertyChangedEventArgs args)
    {
        return CreateDeltaObject(args).ToString(Formatting.None);
    }

    /// <summary>
    /// A null args logs a warning and yields an empty string. Advanced args take the path that
    /// carries old value and path. Plain args produce one top-level entry whose old value is null
    /// and whose new value is read from the sender.
    /// </summary>
    public string CreateDelta(object sender, PropertyChangedEventArgs args)
    {
        if (args == null)
        {
            Logger.Warn("Argument 'args' was null. Will return empty string.");
            return "";
        }

        if (args is AdvancedPropertyChangedEventArgs advancedArgs)
        {
            return CreateDelta(advancedArgs);
        }

        return CreateDeltaObject(sender, args).ToString(Formatting.None);
    }

    private JObject CreateDeltaObject(object sender, PropertyChangedEventArgs args)
    {
        JObject delta = new JObject();

        object value = RamphastosAccessCache.GetValue(sender, args.PropertyName);
        JProperty innerElement = CreateDeltaForValueChange(args.PropertyName, null, value);
        delta.Add(innerElement);

        return delta;
    }

    private JObject CreateDeltaObject(AdvancedPropertyChangedEventArgs args)
    {
        // Without collection arguments this is a plain property change nested at the parent of
        // Path.
        if (args.CollectionArguments == null)
        {
            object value = args.NewValue;
            // A null NewValue counts as the real value only when NewValueHasBeenSet; otherwise the
            // current value is read from the sender.
            if (value == null && !args.NewValueHasBeenSet)
            {
                value = RamphastosAccessCache.GetValue(args.Sender, args.PropertyName);
            }

            JProperty innerElement = CreateDeltaForValueChange(args.PropertyName, args.OldValue, value, args);
            // Drops the last segment, which is the changed property itself: Path "A.B.C" gives
            // startPath "A.B", so the result is {"A":{"B":{name:[old,new]}}} with name taken from
            // PropertyName.
            string[] pathElements = args.Path.Split('.');
            string startPath = "";
            for (int i = 0; i < pathElements.Length - 1; ++i)
            {
                if (i != 0)
                {
                    startPath += ".";
                }

                startPath += pathElements[i];
            }

            return CreateDeltaTree(startPath, innerElement);
        }

        if (args.CollectionArguments.Action == AdvancedCollectionChangedAction.Replace)
        {
            // Only the first index and the first old/new pair are used; the index becomes the key,
            // e.g. {"_t":"a","3":[old,new]} nested under Path.
            JProperty innerElement = CreateDeltaForValueChange(args.CollectionArguments.Indexes[0].ToString(), args.CollectionArguments.OldElements[0], args.CollectionArguments.NewElements[0]);
            return CreateDeltaTree(args.Path, innerElement, true);
        }

        if (args.CollectionArguments.Action == AdvancedCollectionChangedAction.Delete)
        {
            // Each removed element gets an underscore-prefixed index key, so removing index 2
            // yields "_2":[old,0,0]; Indexes needs at least as many entries as OldElements.
            JProperty[] innerElements = new JProperty[args.CollectionArguments.OldElements.Count];
            for (int i = 0; i < args.CollectionArguments.OldElements.Count; ++i)
            {
                innerElements[i] = CreateDeltaForDelete(args.CollectionArguments.Indexes[i].ToString(), args.CollectionArguments.OldElements[i]);
            }

            return CreateDeltaTree(args.Path, innerElements, true);
        }

        if (args.CollectionArguments.Action == AdvancedCollectionChangedAction.Reset)
        {
            return CreateResetDelta(args.Path);
        }

        if (args.CollectionArguments.Action == AdvancedCollectionChangedAction.Add)
        {
            // Each added element maps its index to a one-element array, e.g. "4":[new], reduced
            // when a sync flag is set.
            JProperty[] innerElements = new JProperty[args.CollectionArguments.NewElements.Count];
            for (int i = 0; i < args.CollectionArguments.NewElements.Count; ++i)
            {
                innerElements[i] = CreateDeltaForValueAdd(args.CollectionArguments.Indexes[i].ToString(), args.CollectionArguments.NewElements[i], args);
            }

            return CreateDeltaTree(args.Path, innerElements, true);
        }

        // Any other collection action yields null.
        return null;
    }


    private JProperty CreateDeltaForDelete(string propertyName, object oldElement)
    {

        // The two trailing zeros mark the entry as a deletion in the delta layout.
        JArray innerElement = new JArray(
            EnsureValueTypeHandling(oldElement),
            0,
            0
        );

        return new JProperty($"_{propertyName}", innerElement);
    }

    private JProperty CreateDeltaForValueAdd(string propertyName, object newElement, AdvancedPropertyChangedEventArgs args = null)
    {
        JArray innerElement;
        // With either sync flag set, the element goes through the reduced resolver instead of the
        // default one.
        if (args != null && (args.Flags.HasFlag(AdvancedPropertyChangedEventArgs.NotificationFlags.CollectionWithSyncOnly) || args.Flags.HasFlag(AdvancedPropertyChangedEventArgs.NotificationFlags.CollectionWithSyncReduced)))
        {
            innerElement = new JArray(
                CreateSyncReducedEntryForCollectionElement(newElement, args)
            );
        }
        else
        {
            innerElement = new JArray(
                EnsureValueTypeHandling(newElement)
            );
        }


        return new JProperty(propertyName, innerElement);
    }

    private JProperty CreateDeltaForValueChange(string propertyName, object oldValue, object newValue, AdvancedPropertyChangedEventArgs args = null)
    {
        JArray innerElement;

        // Old and new values both go through the reduced serialization, which handles whole lists
        // item by item.
        if (args != null && (args.Flags.HasFlag(AdvancedPropertyChangedEventArgs.NotificationFlags.CollectionWithSyncOnly) || args.Flags.HasFlag(AdvancedPropertyChangedEventArgs.NotificationFlags.CollectionWithSyncReduced)))
        {
            innerElement = new JArray(
                CreateCustomSyncedEntryForCollection(oldValue, args),
                CreateCustomSyncedEntryForCollection(newValue, args)
            );
        }
        else
        {
            innerElement = new JArray(
                EnsureValueTypeHandling(oldValue),
                EnsureValueTypeHandling(newValue)
            );
        }


        return new JProperty(propertyName, innerElement);
    }

    private object CreateSyncReducedEntryForCollectionElement(object value, AdvancedPropertyChangedEventArgs args)
    {
        if (value == null)
        {
            return null;
        }

        // Value types, strings and byte arrays are emitted as they are, without serialization.
        if (value.GetType().IsValueType || value is string || value is byte[])
        {
            return value;
        }

        // The swap must be undone before returning because this serializer serves every other
        // conversion in the instance.
        serializer.ContractResolver = new DiffPatchContractResolver(args.SyncOnlyAttribute, args.SyncReducedAttributes);

        // If Child serializes to something other than a JSON object, the as-cast gives null.
        JObject reducedEntry = JObject.FromObject(new Container { Child = value }, serializer).GetValue("Child") as JObject;

        serializer.ContractResolver = ContractResolver;

        return reducedEntry;
    }

    private object CreateCustomSyncedEntryForCollection(object value, AdvancedPropertyChangedEventArgs args)
    {
        if (value == null)
        {
            return null;
        }

        // Anything that is not an IList is reduced as a single element.
        if (value is not IList iList)
        {
            return CreateSyncReducedEntryForCollectionElement(value, args);
        }

        JArray reducedItems = new JArray();

        serializer.ContractResolver = new DiffPatchContractResolver(args.SyncOnlyAttribute, args.SyncReducedAttributes);
        // One container is reused: each item is written into Child and serialized before the next
        // item overwrites it.
        Container container = new Container();

        foreach (object item in iList)
        {
            container.Child = item;
            reducedItems.Add(JObject.FromObject(container, serializer).GetValue("Child"));
        }

        serializer.ContractResolver = ContractResolver;

        return reducedItems;
    }

    /// <summary>
    /// Converts a value into something JToken constructors accept. Null and primitives pass
    /// through, dictionaries become objects, and other enumerables become arrays unless their type
    /// carries JsonObjectAttribute. Everything else becomes an object.
    /// </summary>
    public object EnsureValueTypeHandling(object value)
    {
        if (value == null)
        {
            return null;
        }

        if (value.GetType().IsValueType || value is string || value is byte[])
        {
            return value;
        }

        // Internally the delta only knows arrays and objects. So in our JSON delta the dictionary is translated
        // to an object by using the FromObject function of the serializer. This is ok because a dictionary has a
        // defined structure (string - JToken entries) that does not need to contain '$type' properties to identify it.
        if (value is IDictionary)
        {
            return JObject.FromObject(value, serializer);
        }

        // JArray.FromObject does not need '$type' properties, so we can use it here directly without creating a copy.
        if (value is IEnumerable && !Attribute.IsDefined(value.GetType(), typeof(JsonObjectAttribute)))
        {
            return JArray.FromObject(value, serializer);
        }

        return JObject.FromObject(value, serializer);
    }



    private JObject CreateDeltaTree(string path, JProperty innerElement, bool addArrayHint = false)
    {
        return CreateDeltaTree(path, new[] { innerElement }, addArrayHint);
    }

    /// <summary>
    /// Puts [[]] under the final path segment, an array whose single value is an empty array, and
    /// nests it under the remaining non-empty segments. Path "A.Items" gives {"A":{"Items":[[]]}}.
    /// </summary>
    private JObject CreateResetDelta(string path)
    {
        string[] pathElements = path.Split('.');

        JObject innerModel = new JObject();
        JArray array = new JArray();

        array.Add(new JArray());
        innerModel.Add(new JProperty(pathElements.Last(), array));

        // Starts at the second-to-last segment because the last one is already the key inside
        // innerModel.
        for (int i = pathElements.Length - 2; i >= 0; --i)
        {
            if (pathElements[i] == "")
            {
                continue;
            }

            JObject parent = new JObject();
            parent.Add(CreateTreeProperty(pathElements[i], innerModel));
            innerModel = parent;
        }

        return innerModel;
    }

    /// <summary>
    /// Collects all inner properties into one object, optionally preceded by a "_t":"a" marker
    /// saying its keys are array indexes. It then wraps that object once per path segment, from
    /// last to first.
    /// </summary>
    private JObject CreateDeltaTree(string path, JProperty[] innerElements, bool addArrayHint = false)
    {
        JObject innerModel = new JObject();
        if (addArrayHint)
        {
            innerModel.Add(new JProperty("_t", "a"));
        }

        foreach (JProperty jProperty in innerElements)
        {
            innerModel.Add(jProperty);
        }

        string[] pathElements = path.Split('.');

        for (int i = pathElements.Length - 1; i >= 0; --i)
        {
            // Empty segments add no level, so an empty path returns the inner object unwrapped.
            if (pathElements[i] == "")
            {
                continue;
            }

            JObject parent = new JObject();
            parent.Add(CreateTreeProperty(pathElements[i], innerModel));
            innerModel = parent;
        }

        return innerModel;
    }

    /// <summary>
    /// A segment like "Items?2" addresses an array element and becomes
    /// {"Items":{"_t":"a","2":tree}}; a segment without '?' becomes a plain property.
    /// </summary>
    private JProperty CreateTreeProperty(string propertyName, JObject treeElement)
    {
        string[] nameParts = propertyName.Split('?');
        if (nameParts.Length == 1)
        {
            return new JProperty(propertyName, treeElement);
        }

        string pathEntryName = nameParts[0];
        string propertyNameWithIndex = nameParts[1];


        JObject innerModel = new JObject();
        JProperty pathEntry = new JProperty(pathEntryName, innerModel);
        innerModel.Add(new JProperty("_t", "a"));
        innerModel.Add(new JProperty(propertyNameWithIndex, treeElement));

        return pathEntry;
    }
}
