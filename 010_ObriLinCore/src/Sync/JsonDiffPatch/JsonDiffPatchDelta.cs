/*
 * Applies a JSON delta in the jsondiffpatch style, sent by a client, to a live .NET object graph
 * using reflection. The constructor parses the delta text once. Apply then walks that parsed tree
 * under a per-instance lock, and ProcessObject routes each JSON object node by the runtime type of
 * its target. Lists and arrays get index-based handling, dictionaries get key-based handling, and
 * all other objects get per-property assignment. Leaf values are converted by the JTokenParser
 * into the member or element type of the target. Nested object nodes go back through ProcessToken,
 * so the same routing repeats at every depth of the delta.
 */
namespace ObriLin.Core.Sync.JsonDiffPatch
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using ObriLin.Core.JSON;
    using ObriLin.Core.Logging;
    using ObriLin.Core.Notification;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// Create from string produced with <see cref="DeltaCreator"/>.
    /// </summary>
    public class JsonDiffPatchDelta
    {
        /// <summary>
        /// Shared by all instances. It only logs warnings about out-of-range indices and null
        /// targets.
        /// </summary>
        private static readonly IRamphastosLogger Logger = RamphastosLogging.GetLogger(typeof(JsonDiffPatchDelta));
        /// <summary>
        /// Parsed once in the constructor and never replaced, so repeated Apply calls walk the same
        /// tree.
        /// </summary>
        private readonly JToken delta;

        /// <summary>
        /// The top level property name.
        /// For example in delta 1 the topLevelPropertyName would be Command.
        /// For example in delta 2 the topLevelPropertyName would be AnimalList.
        /// </summary>
        /// <example>
        /// This example shows the string passed to <see cref="JsonDiffPatchDelta"/>, the top level property name and
        /// the semantic interpretation of the delta (how it could be arranged in C# code).
        /// This example shows how the delta represents a change of a simple property dynamicObject.Command.
        /// <code>
        /// {"Command":["Open"]}
        /// dynamicObject.Command = "Open";
        /// </code>
        /// This example shows how the delta represents a change of a property within a complex dynamicObject.
        /// in this case the property Name of the second dynamicObject in the list dynamicObject.AnimalList.
        /// <code>
        /// {"AnimalList":{"1":{"Name":["Dog"]}}}
        /// dynamicObject.AnimalList[1].Name = "Dog";
        /// </code>
        /// </example>
        private readonly string topLevelPropertyName;
        /// <summary>
        /// The top level property name.
        /// For example in delta 1 the topLevelPropertyName would be Command.
        /// For example in delta 2 the topLevelPropertyName would be AnimalList.
        /// </summary>
        /// <example>
        /// This example shows the string passed to <see cref="JsonDiffPatchDelta"/>, the top level property name and
        /// the semantic interpretation of the delta (how it could be arranged in C# code).
        /// This example shows how the delta represents a change of a simple property dynamicObject.Command.
        /// <code>
        /// {"Command":["Open"]}
        /// dynamicObject.Command = "Open";
        /// </code>
        /// This example shows how the delta represents a change of a property within a complex dynamicObject.
        /// in this case the property Name of the second dynamicObject in the list dynamicObject.AnimalList.
        /// <code>
        /// {"AnimalList":{"1":{"Name":["Dog"]}}}
        /// dynamicObject.AnimalList[1].Name = "Dog";
        /// </code>
        /// </example>
        public string PropertyName => topLevelPropertyName;

        /// <summary>
        /// Gets the delta as it was received from the client.
        /// </summary>
        public string OriginalDelta { get; private set; }

        /// <summary>
        /// Converts a leaf JToken into a requested CLR type. Every insert, change and array
        /// assignment below goes through it.
        /// </summary>
        private readonly IRamphastosParser parser = new JTokenParser();
        // ReSharper disable once InconsistentNaming
        private object lockObj = new object();

        /// <param name="delta">Created with <see cref="DeltaCreator" />.</param>
        public JsonDiffPatchDelta(string delta)
        {
            // Kept as the exact text received, so the sync client can forward it back, possibly
            // after rewriting it.
            this.OriginalDelta = delta;
            // JToken.Parse throws on malformed JSON, so an invalid delta fails here at
            // construction rather than later in Apply.
            this.delta = JToken.Parse(delta);
            // Only an object delta gets a top-level name. For an array or primitive delta,
            // PropertyName stays null.
            if (this.delta.Type == JTokenType.Object)
            {
                JObject deltaObject = this.delta as JObject;
                // First() throws InvalidOperationException for an empty object "{}".
                this.topLevelPropertyName = deltaObject.Properties().First().Name;
            }
        }

        /// <param name="obj">The object the delta is applied to.</param>
        public void Apply(Object obj)
        {
            lock (this.lockObj)
            {
                // obj is passed by ref, but no step reassigns it. Changes always land inside the
                // object and the caller's reference stays the same.
                this.ProcessToken(this.delta, ref obj);
            }
        }

        private void ProcessToken(JToken token, ref object currentObject)
        {
            // Only JSON objects carry patch instructions here. A top-level array or primitive
            // token is ignored without error.
            if (token.Type == JTokenType.Object)
            {
                // The root has no owning property, so it gets an empty name and no parent.
                this.ProcessObject(token as JObject, "", currentObject, null);
            }
        }

        /// <summary>
        /// Splits a collection's delta entries into removals (names starting with "_") and inserts
        /// or changes. When the same index appears both ways, the two entries are merged into one
        /// change entry: "1":["Cat"] plus "_1":["Dog",0,0] becomes "1":["Cat","Dog"]. That merged
        /// entry is later handled as a two-element change, not as a remove followed by an insert.
        /// The return value is the largest numeric key among the non-underscore entries, or null
        /// when none parses as an int.
        /// </summary>
        private int? SeparateUnderscoreProperties(List<JProperty> properties, out List<JProperty> normalProperties, out List<JProperty> propertiesWithUnderscore)
        {
            Dictionary<string, JProperty> normalPropertyDictionary = new Dictionary<string, JProperty>();
            Dictionary<string, JProperty> propertiesWithUnderscoreDictionary = new Dictionary<string, JProperty>();

            int? minimumAddIndex = null;

            foreach (var property in properties)
            {
                // Substring(0, 1) throws ArgumentOutOfRangeException if a property name is empty.
                if (property.Name.Substring(0, 1) == "_")
                {
                    // The pair "_t":"a" only marks the node as an array delta and carries no
                    // change, so it is dropped. Any other "_" entry is stored under its name with
                    // the underscore stripped.
                    if (property.Name != "_t" || property.Value.ToString() != "a")
                    {
                        string realPropertyName = property.Name.Substring(1);
                        propertiesWithUnderscoreDictionary.Add(realPropertyName, property);
                    }
                }
                else
                {
                    normalPropertyDictionary.Add(property.Name, property);
                    int currentIndex;
                    // The first parsed index seeds the value and any larger index replaces it, so
                    // keys 3, 0, 5 give 5.
                    if (int.TryParse(property.Name, out currentIndex))
                    {
                        if (!minimumAddIndex.HasValue)
                        {
                            minimumAddIndex = currentIndex;
                        }
                        if (currentIndex > minimumAddIndex)
                        {
                            minimumAddIndex = currentIndex;
                        }
                    }
                }
            }

            var propertiesOnBothSides = normalPropertyDictionary.Keys.ToList();
            foreach (var key in propertiesOnBothSides)
            {
                if (propertiesWithUnderscoreDictionary.ContainsKey(key))
                {
                    var newProperty = new JProperty(key);
                    JArray array = new JArray();
                    // The first element of an insert or change array is its new value. If this
                    // entry is a nested object instead, the merged array holds only the removed
                    // value.
                    var removeValueProperty = normalPropertyDictionary[key].Value as JArray; // [0]
                    if (removeValueProperty != null)
                    {
                        array.Add(removeValueProperty[0]);
                    }
                    // The removal array starts with the old value. It is appended second, so a
                    // merged pair reads [new, old].
                    var addValueProperty = propertiesWithUnderscoreDictionary[key].Value as JArray; // [0,0,0]
                    if (addValueProperty != null)
                    {
                        array.Add(addValueProperty[0]);
                    }
                    newProperty.Value = array;
                    normalPropertyDictionary[key] = newProperty;
                    // Dropping the underscore entry keeps the same index from also being removed
                    // later.
                    propertiesWithUnderscoreDictionary.Remove(key);
                }
            }

            // Both lists are sorted by name as strings, so "9" sorts before "10" here. List
            // processing re-sorts both lists numerically before applying them.
            normalProperties = normalPropertyDictionary.Values.OrderByDescending(x => x.Name).ToList();
            propertiesWithUnderscore = propertiesWithUnderscoreDictionary.Values.OrderByDescending(x => x.Name).ToList();

            return minimumAddIndex;
        }

        /// <summary>
        /// Routing depends on the runtime type of the target, not on the shape of the delta. Arrays
        /// implement IList, so they take the list branch as well.
        /// </summary>
        private void ProcessObject(JObject deltaObject, string propertyName, object currentObject, object parent)
        {
            List<JProperty> properties = deltaObject.Properties().ToList();
            IList list = currentObject as IList;
            IDictionary dictionary = currentObject as IDictionary;
            if (list != null)
            {
                this.ProcessListOrArray(propertyName, list, parent, properties);
            }
            else if (dictionary != null)
            {
                this.ProcessDictionary(propertyName, dictionary, parent, properties);
            }
            else
            {
                // Anything that is neither a list nor a dictionary goes here, including null. A
                // null target only logs a warning for each property.
                this.ProcessNormalProperties(currentObject, properties);
            }
        }

        /// <summary>
        /// Arrays cannot grow or shrink in place, so they take a separate path that may replace the
        /// instance. IList targets are edited in place.
        /// </summary>
        private void ProcessListOrArray(string propertyName, object currentObject, object parent, List<JProperty> properties)
        {
            Array array = currentObject as Array;
            if (array != null)
            {
                // An empty index list marks the outermost dimension. Deeper delta levels append
                // one index each.
                this.ProcessArrayDeltas(properties, ref array, array.GetType().GetElementType(), propertyName, parent, new List<int>());
                return;
            }

            List<JProperty> normalProperties;
            List<JProperty> propertiesWithUnderscore;
            // Splitting first also merges same-index remove/add pairs into single change entries.
            this.SeparateUnderscoreProperties(properties, out normalProperties, out propertiesWithUnderscore);
            this.EnsureListDeltaTypeAndProcessListDelta(normalProperties, propertiesWithUnderscore, currentObject);
        }

        private void ProcessDictionary(string propertyName, IDictionary currentDictionary, object parent, List<JProperty> properties)
        {
            List<JProperty> normalProperties;
            List<JProperty> propertiesWithUnderscore;
            this.SeparateUnderscoreProperties(properties, out normalProperties, out propertiesWithUnderscore);
            this.EnsureDictionaryDeltaTypeAndProcessListDelta(propertyName, normalProperties, propertiesWithUnderscore, currentDictionary, parent);
        }

        private void ProcessNormalProperties(object currentObject, List<JProperty> properties)
        {
            foreach (var property in properties)
            {
                this.ProcessProperty(property, currentObject);
            }
        }

        private void EnsureDictionaryDeltaTypeAndProcessListDelta(string propertyName, List<JProperty> normalProperties, List<JProperty> propertiesWithUnderscore, IDictionary currentObject, object parent)
        {
            Type type = TypeSystem.GetElementType(currentObject.GetType());
            // The value type and key type come from the generic arguments of the type returned by
            // TypeSystem.GetElementType: the second argument is the value type, the first the key
            // type. That type must have at least two generic arguments, or the indexing throws.
            Type[] genericArguments = type.GetGenericArguments();
            type = genericArguments[1];
            Type keyType = genericArguments[0];

            this.ProcessCollectionDeltas(normalProperties, propertiesWithUnderscore, currentObject, type, keyType);
        }

        private void EnsureListDeltaTypeAndProcessListDelta(List<JProperty> normalProperties, List<JProperty> propertiesWithUnderscore, Object currentObject)
        {
            var list = currentObject as IList;
            Type type = TypeSystem.GetElementType(currentObject.GetType());

            this.ProcessCollectionDeltas(normalProperties, propertiesWithUnderscore, list, type, null);
        }

        /// <summary>
        /// Removals run before inserts and changes on the same collection. Insert and change
        /// indices therefore refer to positions after all removals are done.
        /// </summary>
        private void ProcessCollectionDeltas<T>(List<JProperty> normalProperties, List<JProperty> propertiesWithUnderscore, T list, Type elementType, Type keyType)
        {
            // Shared by both passes. The second pass records every numeric key it handles.
            List<int> indices = new List<int>();
            this.ProcessListDeltasWithUnderscore(propertiesWithUnderscore, indices, list, elementType, keyType);
            this.ProcessNormalProperties(normalProperties, indices, list, elementType, keyType);
        }

        private void ProcessNormalProperties<T>(List<JProperty> propertiesWithoutUnderscore, List<int> indices, T collection, Type elementType, Type keyType)
        {
            if (collection is IList)
            {
                // Inserts and changes run in ascending numeric order, so each insert index matches
                // the final layout. Inserting "1":["b"] and "2":["c"] into [a,d] gives [a,b,d],
                // then [a,b,c,d]. For lists, a name that is not an integer makes int.Parse throw
                // here.
                propertiesWithoutUnderscore.Sort((p1, p2) => int.Parse(p1.Name).CompareTo(int.Parse(p2.Name)));
            }
            foreach (var property in propertiesWithoutUnderscore)
            {
                int index;
                if (int.TryParse(property.Name, out index))
                {
                    indices.Add(index);
                }
                // Non-numeric names, such as dictionary keys, are still applied. Only their index
                // is not recorded.
                this.ProcessSingleListDelta(property, collection, elementType, keyType);
            }
        }

        private void ProcessListDeltasWithUnderscore<T>(List<JProperty> propertiesWithUnderscore, List<int> indices, T collection, Type elementType, Type keyType)
        {
            // Removals run in descending index order, so earlier removals do not shift later
            // targets. Removing "_1" and "_3" from [a,b,c,d] gives [a,b,c], then [a,c]. In
            // ascending order b would go first, and index 3 would then be out of range. The sort
            // parses every name as an int for dictionaries too, so a non-numeric removal key
            // throws FormatException.
            propertiesWithUnderscore.Sort((p1, p2) => (-1) * int.Parse(p1.Name.Substring(1)).CompareTo(int.Parse(p2.Name.Substring(1))));
            foreach (var property in propertiesWithUnderscore)
            {
                int index = int.Parse(property.Name.Substring(1));
                if (!indices.Contains(index))
                {
                    this.ProcessSingleListDelta(property, collection, elementType, keyType);
                }
            }
        }

        private void ProcessSingleListDelta<T>(JProperty property, T list, Type elementType, Type keyType)
        {
            // The underscore check comes first. After it, a one-element array is an insert, a
            // two-element array is a change, an object is a nested patch of the existing element,
            // and any other array length throws.
            if (property.Name.Substring(0, 1) == "_")
            {
                this.HandleRemoveDelta(property, list, keyType);
            }
            else if (property.Value.Type == JTokenType.Array)
            {
                JArray jArray = property.Value as JArray;
                if (jArray.Count == 1)
                {
                    this.HandleInsertDelta(property, list, elementType, keyType);
                }
                else if (jArray.Count == 2)
                {
                    this.HandleChangeDelta(property, list, elementType, keyType);
                }
                else
                {
                    throw new Exception("Fatal error: A single delta is expected to contain either 1 or 3 elements, this one did not!");
                }
            }
            else
            {
                this.HandleChangeDelta(property, list, elementType, keyType);
            }
        }

        private void HandleRemoveDelta<T>(JProperty property, T list, Type keyType)
        {
            JArray jArray = property.Value as JArray;
            // Acts only on the [oldValue, 0, 0] shape. Any other underscore entry, such as a
            // three-element array whose last two items are not both 0, is silently ignored.
            if (jArray.Count == 3 && jArray[1].Value<int>() == 0 && jArray[2].Value<int>() == 0)
            {
                var iList = list as IList;
                if (iList != null)
                {
                    this.ExecuteRemoveForList(property, iList);
                }
                else
                {
                    var dictionary = list as IDictionary;
                    if (dictionary != null)
                    {
                        this.ExecuteRemoveForDictionary(property, dictionary, keyType);
                    }
                }
            }
        }

        private void ExecuteRemoveForList(JProperty property, IList list)
        {
            int index = int.Parse(property.Name.Substring(1));
            // An index at or past the end is logged and skipped rather than thrown, so a stale
            // removal does not abort the rest of the delta.
            if (list.Count > index)
            {
                list.RemoveAt(index);
            }
            else
            {
                Logger.Warn("Cannot remove element with index " + index + " from list of length " + list.Count);
            }
        }

        private void ExecuteRemoveForDictionary(JProperty property, IDictionary dictionary, Type keyType)
        {
            // The key text, without its underscore, is converted to the dictionary's key type.
            // Convert.ChangeType throws when the text does not fit that type, for example "x" for
            // int.
            object key = Convert.ChangeType(property.Name.Substring(1), keyType);
            dictionary.Remove(key);
        }

        private void HandleChangeDelta<T>(JProperty property, T list, Type elementType, Type keyType)
        {
            var iList = list as IList;
            if (iList != null)
            {
                this.ExecuteChangeDeltaForList(property, iList, elementType);
            }
            else
            {
                var dictionary = list as IDictionary;
                if (dictionary != null)
                {
                    this.ExecuteChangeDeltaForDictionary(property, dictionary, elementType, keyType);
                }
            }
        }

        private void ExecuteChangeDeltaForList(JProperty property, IList list, Type elementType)
        {
            // For lists, change names must parse as an int. An index past the end makes the IList
            // indexer throw.
            int index = int.Parse(property.Name);
            object newValue;
            if (property.Value.Type == JTokenType.Array)
            {
                // Lists take the first array element as the new value. That is the leading entry
                // of a merged [new, old] pair from SeparateUnderscoreProperties.
                newValue = this.parser.Parse((property.Value as JArray)[0], elementType);

                list[index] = newValue;
            }
            else
            {
                // The element is patched in place. ProcessToken never reassigns the local, so
                // nothing is written back to the list.
                object valueToChangeInListObject = list[index];
                this.ProcessToken(property.Value, ref valueToChangeInListObject);
            }
        }

        private void ExecuteChangeDeltaForDictionary(JProperty property, IDictionary dictionary, Type elementType, Type keyType)
        {
            object key = Convert.ChangeType(property.Name, keyType);
            object newValue;
            if (property.Value.Type == JTokenType.Array)
            {
                // Dictionaries take the second array element, matching an [old, new] pair. The
                // indexer adds the key if it is absent and overwrites it if present.
                newValue = this.parser.Parse((property.Value as JArray)[1], elementType);
                dictionary[key] = newValue;
            }
            else
            {
                object valueToChangeInListObject = dictionary[key];
                this.ProcessToken(property.Value, ref valueToChangeInListObject);
            }
        }

        private void HandleInsertDelta<T>(JProperty property, T list, Type elementType, Type keyType)
        {
            var iList = list as IList;
            if (iList != null)
            {
                this.ExecuteInsertForList(property, iList, elementType);
            }
            else
            {
                var dictionary = list as IDictionary;
                if (dictionary != null)
                {
                    this.ExecuteInsertForDictionary(property, dictionary, elementType, keyType);
                }
            }
        }

        private void ExecuteInsertForList(JProperty property, IList list, Type elementType)
        {
            int index = int.Parse(property.Name);
            if (property.Value.Type == JTokenType.Array)
            {
                object newValue = this.parser.Parse((property.Value as JArray)[0], elementType);
                // IList.Insert accepts Count as an index, which appends. Any larger index throws.
                list.Insert(index, newValue);
            }
        }

        private void ExecuteInsertForDictionary(JProperty property, IDictionary dictionary, Type elementType, Type keyType)
        {
            object key = Convert.ChangeType(property.Name, keyType);
            if (property.Value.Type == JTokenType.Array)
            {
                object newValue = this.parser.Parse((property.Value as JArray)[0], elementType);

                // IDictionary.Add throws when the key already exists, unlike the change path,
                // which overwrites.
                dictionary.Add(key, newValue);
            }
        }

        /// <summary>
        /// Grows the array so every index fits and returns whether anything was replaced. Each of
        /// the first Rank indices that reaches its dimension's length sets that length to index +
        /// 1: a 2x3 array with indices [1,4] becomes 2x5, with the old contents copied over.
        /// Indices beyond Rank address a jagged inner array, which is grown recursively and stored
        /// back into the outer one. The only caller always passes at least Rank indices.
        /// </summary>
        private bool EnsureArraySize(ref Array array, List<int> indices)
        {
            bool hasChanged = false;
            var newLength = new List<int>();

            for (int i = 0; i < indices.Count && i < array.Rank; i++)
            {
                if (indices[i] >= array.GetLength(i))
                {
                    hasChanged = true;
                    newLength.Add(indices[i] + 1);
                }
                else
                {
                    newLength.Add(array.GetLength(i));
                }
            }

            if (hasChanged)
            {
                Array newArray = Array.CreateInstance(array.GetType().GetElementType(), newLength.ToArray());
                this.CopyArray(array, newArray, new int[array.Rank], 0);
                // The ref parameter hands back the new instance. The caller must store it wherever
                // the old array was referenced.
                array = newArray;
            }

            if (array.Rank < indices.Count)
            {
                Array arrayToCheck = array.GetValue(indices.GetRange(0, array.Rank).ToArray()) as Array;
                if (this.EnsureArraySize(ref arrayToCheck, indices.GetRange(array.Rank, indices.Count - array.Rank)))
                {
                    array.SetValue(arrayToCheck, indices.GetRange(0, array.Rank).ToArray());
                    hasChanged = true;
                }
            }
            return hasChanged;
        }

        /// <summary>
        /// Copies each element of source to the same index position in dest, recursing one
        /// dimension at a time and sharing one indices buffer. dest must be at least as large as
        /// source in every dimension.
        /// </summary>
        private void CopyArray(Array source, Array dest, int[] indices, int dim)
        {
            if (dim == source.Rank - 1)
            {
                for (int i = 0; i < source.GetLength(dim); i++)
                {
                    indices[dim] = i;
                    dest.SetValue(source.GetValue(indices), indices);
                }
            }
            else
            {
                for (int i = 0; i < source.GetLength(dim); i++)
                {
                    indices[dim] = i;
                    this.CopyArray(source, dest, indices, dim + 1);
                }
            }
        }

        /// <summary>
        /// indices holds the path so far. The first Rank entries address the outer array, which may
        /// be multidimensional, and any further entries address jagged inner arrays. Each delta
        /// nesting level adds one index.
        /// </summary>
        private void ProcessArrayDeltas(List<JProperty> properties, ref Array array, Type elementType, string propertyName, object parent, List<int> indices)
        {
            List<JProperty> normalProperties;
            List<JProperty> propertiesWithUnderscore;
            this.SeparateUnderscoreProperties(properties, out normalProperties, out propertiesWithUnderscore);
            if (propertiesWithUnderscore.Count > 0)
            {
                //this case should not happen for multidimensional arrays.
                throw new NotSupportedException("Removing elements from arrays is not supported.");
            }

            foreach (var property in normalProperties)
            {
                int dimension = int.Parse(property.Name);
                List<int> childIndices = new List<int>(indices);
                childIndices.Add(dimension);
                int currentLength = this.GetCurrentLength(array, childIndices);
                // An index is accepted up to the current length plus the number of entries at this
                // level, which allows growth. With length 3 and two entries, indices 0 to 4 pass,
                // while 5 is logged and skipped.
                if (dimension < 0 || dimension >= currentLength + normalProperties.Count)
                {
                    Logger.Warn("Cannot set element with index " + dimension + " in array dimension of length " + currentLength);
                    continue;
                }
                // Fewer indices than Rank means the delta still names a coordinate within the same
                // multidimensional array, so its value must be another object level.
                if (childIndices.Count < array.Rank)
                {
                    this.ProcessNextDimension(property, ref array, elementType, propertyName, parent, childIndices);
                }
                else if (elementType.IsArray && elementType.GetElementType() != typeof(byte)) // ignore byte[] so that this code below in the else branch will handle them
                {
                    // For jagged arrays the outer array stays the same, and the extra index
                    // reaches into the inner array of the given element type.
                    this.ProcessNextDimension(property, ref array, elementType.GetElementType(), propertyName, parent, childIndices);
                }
                else
                {
                    if (this.EnsureArraySize(ref array, childIndices))
                    {
                        // Resizing replaces the instance. The new array is therefore written, via
                        // reflection, to the parent's property named propertyName.
                        parent.GetType().GetProperty(propertyName).SetValue(parent, array);
                    }
                    if (property.Value.Type == JTokenType.Array)
                    {
                        object newValue = this.parser.Parse((property.Value as JArray)[0], elementType);
                        this.SetValueInArray(ref array, childIndices, newValue);
                    }
                    else
                    {
                        // Nested objects in the array are patched in place, the same way as list
                        // elements.
                        var value = array.GetValue(childIndices.ToArray());
                        this.ProcessToken(property.Value, ref value);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the length of the dimension that the last index addresses: a null array gives 0,
        /// and indices within Rank give the length of dimension indices.Count - 1. For example, for
        /// an int[][] of length 2 and indices [1,5], it returns the length of element 1. Outer
        /// coordinates out of range give 0, so the bounds check then accepts indices below the
        /// entry count.
        /// </summary>
        private int GetCurrentLength(Array array, List<int> indices)
        {
            if (array == null)
            {
                return 0;
            }
            if (indices.Count <= array.Rank)
            {
                return array.GetLength(indices.Count - 1);
            }
            int[] outerIndices = indices.GetRange(0, array.Rank).ToArray();
            for (int i = 0; i < outerIndices.Length; i++)
            {
                if (outerIndices[i] < 0 || outerIndices[i] >= array.GetLength(i))
                {
                    return 0;
                }
            }
            return this.GetCurrentLength(array.GetValue(outerIndices) as Array, indices.GetRange(array.Rank, indices.Count - array.Rank));
        }

        /// <summary>
        /// Every deeper delta level must be a JSON object, or this throws. The array, parent and
        /// name are forwarded unchanged, so a resize at the leaf can still reach the owning
        /// property.
        /// </summary>
        private void ProcessNextDimension(JProperty property, ref Array array, Type elementType, string propertyName, object parent, List<int> childIndices)
        {
            var jobject = property.Value as JObject;
            if (jobject == null)
            {
                throw new Exception("Unexpected fatal error: property.Value was not of type JObject.");
            }
            List<JProperty> childProperties = jobject.Properties().ToList();
            this.ProcessArrayDeltas(childProperties, ref array, elementType, propertyName, parent, childIndices);
        }

        /// <summary>
        /// When there are more indices than Rank, each step descends one jagged level using only
        /// indices[0]. This path therefore expects every outer level to be one-dimensional.
        /// </summary>
        private void SetValueInArray(ref Array array, List<int> indices, object value)
        {
            if (array.Rank == indices.Count)
            {
                array.SetValue(value, indices.ToArray());
            }
            else
            {
                var innerArray = array.GetValue(indices[0]) as Array;
                this.SetValueInArray(ref innerArray, indices.GetRange(1, indices.Count - 1), value);
            }
        }

        /// <summary>
        /// Wraps the nested delta as {"BindingValue": …} and processes it against bindingObj. The
        /// delta is thus applied to the binding's BindingValue member, with the view-model as
        /// parent.
        /// </summary>
        private void ProcessBindingObject(JProperty property, IManualBinding bindingObj, Object currentObject)
        {
            if (bindingObj == null)
            {
                throw new Exception("Property with name '" + property.Name + "' could not be found while trying to apply a delta!");
            }
            if (property.Value.Type != JTokenType.Object)
            {
                throw new Exception("Unexpected fatal error when trying to apply a delta: node of manual binding was not an object.");
            }
            JObject childObject = new JObject();
            childObject.Add("BindingValue", property.Value);
            this.ProcessObject(childObject, property.Name, bindingObj, currentObject);
        }

        /// <summary>
        /// Missing CLR properties are tried in order. First as a binding object of the view-model.
        /// Then skipped if the class carries IgnoreChangesOnMissingProperties. Then, for
        /// non-dynamic objects, thrown or ignored according to DiffPatchPropertyNotFoundStrategy.
        /// DynamicObject targets continue to the access cache.
        /// </summary>
        private void ProcessProperty(JProperty property, Object currentObject)
        {
            if (currentObject == null)
            {
                Logger.Warn("Cannot process change from property '" + property.Name + "' as currentObject is null!");
                return;
            }
            //A hack.
            //AngularJS is injecting hash keys and we are receiving them in our javascript dynamicObject diffs.
            if (property.Name == "$$hashKey")
            {
                return;
            }
            var propertyInfo = currentObject.GetType().GetProperty(property.Name);
            if (propertyInfo == null)
            {
                var viewModel = currentObject as RamphastosViewModel;
                if (viewModel != null)
                {
                    var bindingObj = viewModel.GetBindingObject(property.Name);
                    if (bindingObj != null)
                    {
                        this.ProcessBindingObject(property, bindingObj, currentObject);
                        return;
                    }
                }

                if (currentObject.GetType().GetCustomAttribute(typeof(IgnoreChangesOnMissingProperties)) != null)
                {
                    return; // ignore changes on the whole class
                }

                if (!(currentObject is System.Dynamic.DynamicObject))
                {
                    // only thrown an excepton for non-dynamic objects. For dynamic objects assume that the framework user
                    // really wants to receive these updates in an event - and knows what he/she is doing.
                    if (RamphastosConfig.DiffPatchPropertyNotFoundStrategy == ObriLin.Core.Configuration.DiffPatchPropertyNotFoundStrategy.ThrowException)
                    {
                        throw new Exception("Could not get propertyInfo when trying to apply a delta." +
                            " Property name: "
                            + property.Name + "." +
                            " Type: " + currentObject.GetType());
                    }
                    else
                    {
                        return;
                    }
                }
            }
            // The access cache supplies the target type, so both parse calls below convert into
            // the declared property type.
            Type propertyType = ObriLin.Core.AccessCache.RamphastosAccessCache.GetPropertyType(currentObject, property.Name);

            switch (property.Value.Type)
            {
                case JTokenType.Array: //Simple change
                    {
                        JArray arr = property.Value as JArray;
                        // One element ([new]) is an add and two elements ([old, new]) are a
                        // change. Both take the last element, so {"Command":["Close","Open"]} sets
                        // "Open". Other lengths, such as a three-element removal, are ignored.
                        if (arr.Count == 1 || arr.Count == 2)
                        {
                            var newValue = this.parser.Parse(arr[arr.Count - 1], propertyType);
                            ObriLin.Core.AccessCache.RamphastosAccessCache.SetValue(currentObject, property.Name, newValue);
                        }
                        break;
                    }
                case JTokenType.Object:
                    try
                    {
                        // The current property value becomes the target of the nested delta. This
                        // object is passed as the parent and the property name is passed along, so
                        // an array resize can write back.
                        this.ProcessObject(property.Value as JObject, property.Name, ObriLin.Core.AccessCache.RamphastosAccessCache.GetValue(currentObject, property.Name), currentObject);
                    }
                    catch (NullReferenceException)
                    {
                        // A NullReferenceException is swallowed only when the nested delta text
                        // contains "$$hashKey". Otherwise it is rethrown with its original stack
                        // trace.
                        if ((property.Value).ToString().Contains("$$hashKey"))
                        {
                            // ok
                        }
                        else
                        {
                            throw;
                        }
                    }
                    break;

                case JTokenType.String:
                    {
                        // A bare string token is parsed directly as the new value. Number, boolean
                        // and null tokens reach the default branch and throw.
                        var newValue = this.parser.Parse(property.Value, propertyType);
                        ObriLin.Core.AccessCache.RamphastosAccessCache.SetValue(currentObject, property.Name, newValue);
                        break;
                    }
                default:
                    throw new Exception("Unexpected JObject type!");
            }
        }
    }
}
