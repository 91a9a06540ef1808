/*
 * Caches reflection lookups of fields so that repeated queries for the same type, or the same type
 * and field name, skip reflection. GetFieldInfos builds a full instance-field list per type. For a
 * class it walks the base classes, and for an interface it walks every inherited interface, then
 * stores one array per type. GetFieldInfo finds one field by name, falling back to base types, and
 * stores the result per key. Both caches are process-wide ConcurrentDictionary instances; Clear
 * empties both, and the two count methods report their sizes.
 */
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace ObriLin.Core.Reflection;

public static class FieldInfoCache
{
    /// <summary>
    /// One array per type; callers receive the cached array itself, so changing its elements
    /// changes what every later caller sees.
    /// </summary>
    private static ConcurrentDictionary<System.Type, FieldInfo[]> fieldInfoArrayDictionary = new ConcurrentDictionary<System.Type, FieldInfo[]>();
    /// <summary>
    /// Keyed by type plus field name. A lookup that found nothing is stored as null, so a later
    /// TryGetValue for that key succeeds with null and does not reflect again.
    /// </summary>
    private static ConcurrentDictionary<MemberKey, FieldInfo> fieldInfoDictionary = new ConcurrentDictionary<MemberKey, FieldInfo>();

    // Clear cache
    public static void Clear()
    {
        fieldInfoArrayDictionary.Clear();
        fieldInfoDictionary.Clear();
    }

    public static int FieldInfoCount()
    {
        // Counts keys, including those cached as null.
        return fieldInfoDictionary.Count;
    }

    public static int FieldInfoArrayCount()
    {
        return fieldInfoArrayDictionary.Count;
    }


    public static FieldInfo[] GetFieldInfos(System.Type type)
    {
        FieldInfo[] result;
        if (!fieldInfoArrayDictionary.TryGetValue(type, out result))
        {
            if (type.IsInterface)
            {
                // Breadth-first walk over the interface and all its ancestors; interfacesToCheck
                // stops an interface reached through two paths from being visited twice.
                List<System.Type> interfacesToCheck = new List<System.Type>();
                Queue<System.Type> interfaceQueue = new Queue<System.Type>();
                List<FieldInfo> propertyInfos = new List<FieldInfo>();

                interfacesToCheck.Add(type);
                interfaceQueue.Enqueue(type);

                while (interfaceQueue.Count > 0)
                {
                    var interfaceToCheck = interfaceQueue.Dequeue();

                    foreach (var parentInterface in interfaceToCheck.GetInterfaces())
                    {
                        if (!interfacesToCheck.Contains(parentInterface))
                        {
                            interfacesToCheck.Add(parentInterface);
                            interfaceQueue.Enqueue(parentInterface);
                        }
                    }

                    var newPropertyInfos = interfaceToCheck.GetFields(BindingFlags.FlattenHierarchy | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).Where(x => !propertyInfos.Contains(x));

                    // Inserting at the front puts each later-visited ancestor's fields before the
                    // earlier ones, so more distant interfaces come first; the Contains filter
                    // drops fields already collected.
                    propertyInfos.InsertRange(0, newPropertyInfos);
                }

                result = propertyInfos.ToArray();
            }
            else
            {
                var parentType = type.BaseType;

                List<FieldInfo> propertyInfos = new List<FieldInfo>();

                if (parentType != null && parentType != typeof(object))
                {
                    // The recursion builds and caches the base type's list first, so base-class
                    // fields come before this type's own. Reaching object ends the recursion.
                    propertyInfos.AddRange(GetFieldInfos(parentType));
                }

                // DeclaredOnly keeps inherited public fields, already supplied by the base list,
                // from being added twice.
                propertyInfos.AddRange(type.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic));
                result = propertyInfos.ToArray();
            }

            // If two threads build the same type at once, TryAdd keeps the first stored array and
            // the other caller returns its own.
            fieldInfoArrayDictionary.TryAdd(type, result);
        }

        return result;
    }

    public static FieldInfo GetFieldInfo(System.Type type, string fieldName)
    {
        var key = new MemberKey(type, fieldName);
        System.Reflection.FieldInfo result;
        if (!fieldInfoDictionary.TryGetValue(key, out result))
        {
            if(type.IsInterface)
            {
                List<System.Type> typesToCheck = new List<System.Type>();
                Queue<System.Type> queue = new Queue<System.Type>();

                typesToCheck.Add(type);
                queue.Enqueue(type);

                while (queue.Count > 0)
                {
                    var interfaceToCheck = queue.Dequeue();

                    foreach (var parentInterface in interfaceToCheck.GetInterfaces())
                    {
                        if (!typesToCheck.Contains(parentInterface))
                        {
                            typesToCheck.Add(parentInterface);
                            queue.Enqueue(parentInterface);
                        }
                    }

                    // Includes static fields, unlike GetFieldInfos. The first interface in
                    // breadth-first order that has the name wins.
                    result = interfaceToCheck.GetField(fieldName, BindingFlags.FlattenHierarchy | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);

                    if (result != null)
                    {
                        return result;
                    }
                }
            }
            else
            {
                // Without DeclaredOnly this finds inherited public fields, but not private fields
                // of base classes. A miss therefore recurses to the base type, which also caches
                // its own entry.
                result = type.GetField(fieldName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);

                if (result == null && type.BaseType != typeof(object) && type.BaseType != null)
                {
                    result = GetFieldInfo(type.BaseType, fieldName);
                }
            }
            
            fieldInfoDictionary.TryAdd(key, result);
        }

        return result;
    }
}
