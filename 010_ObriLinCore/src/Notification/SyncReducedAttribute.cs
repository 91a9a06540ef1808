/*
 * Class attribute, repeatable, that pairs an object type with an interface whose public property
 * names form a reduced set of syncable properties. The constructor reads the names from the
 * interface, drops and logs any name the object type lacks, and then builds a hash set from the
 * remaining names for ContainsName lookups. GetSyncReducedAttributesForType reads the attributes
 * of a type once and serves them from a process-wide cache afterwards.
 */
using ObriLin.Core.Logging;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace ObriLin.Core.Notification;

/// <summary>
/// Define an alternative interface that is syncable for one class. Adding this asattribute to a POCO or Viewmodel
/// will expose all properties that are defined here in addition to the standard properties that are exposed by themselves.
/// </summary>
[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public class SyncReducedAttribute : Attribute, IRamphastosAttribute
{
    /// <summary>
    /// Shared by all types; if two threads miss together, both read the attributes through
    /// reflection and the later write wins.
    /// </summary>
    private static readonly ConcurrentDictionary<Type, SyncReducedAttribute[]> AttributesCache = new();
    private readonly IRamphastosLogger logger = RamphastosConfig.LoggerProvider.GetLogger(typeof(SyncReducedAttribute));
    private readonly HashSet<string> reducedObjectTypeNamesSet;

    public Type ObjectType { get; set; }
    public Type ReducedInterfaceType { get; set; }
    public string[] ReducedObjectTypeNames { get; set; }

    /// <summary>
    /// Set a full reduced interface as a target.
    /// </summary>
    public SyncReducedAttribute(Type objType, Type reducedInterfaceType)
    {
        ObjectType = objType;
        ReducedInterfaceType = reducedInterfaceType;
        // BuildNames returns an empty array when reading the properties fails, which leaves the
        // reduced set empty.
        ReducedObjectTypeNames = SyncOnlyAttribute.BuildNames(reducedInterfaceType);

        // Must run before the hash set is built, so the set holds only the names left after
        // filtering.
        CheckForConsistencyAndFix(objType, reducedInterfaceType);

        reducedObjectTypeNamesSet = new HashSet<string>(ReducedObjectTypeNames);
    }

    public static SyncReducedAttribute[] GetSyncReducedAttributesForType(Type type)
    {
        if (!AttributesCache.TryGetValue(type, out var retVal))
        {
            // Types without the attribute yield an empty array, which is cached too, so later
            // calls skip reflection.
            retVal = (SyncReducedAttribute[])type.GetCustomAttributes(typeof(SyncReducedAttribute));
            AttributesCache[type] = retVal;
        }

        return retVal;
    }

    private void CheckForConsistencyAndFix(Type objType, Type reducedInterfaceType)
    {
        var names = SyncOnlyAttribute.BuildNames(this.ObjectType);
        IList<string> mismatchedNames = null;
        // Walks backwards; order does not matter because mismatchedNames is only used for
        // Contains.
        for (var i = this.ReducedObjectTypeNames.Length - 1; i >= 0; i--)
        {
            if (names.Contains(this.ReducedObjectTypeNames[i]))
                continue;

            logger.Error($"Type mismatch between class {objType} and sync-reduced interface {reducedInterfaceType}. " +
                         $"Can't find property: {this.ReducedObjectTypeNames[i]}");
            mismatchedNames ??= [];
            mismatchedNames.Add(this.ReducedObjectTypeNames[i]);
        }

        if (mismatchedNames == null)
            return;

        // cleanse
        try
        {
            logger.Info("Building a new list of reduced object names after the consistency check failed.");
            // Example: five names with two mismatches give a new array of three, kept in the
            // original order.
            var rev = new string[this.ReducedObjectTypeNames.Length - mismatchedNames.Count];
            var j = 0;
            foreach (var o in this.ReducedObjectTypeNames)
            {
                if (!mismatchedNames.Contains(o))
                    rev[j++] = o;
            }
            this.ReducedObjectTypeNames = rev;
        }
        catch (Exception e)
        {
            // On failure ReducedObjectTypeNames keeps the unfiltered names.
            logger.Error("Error while trying to build new list after errors appeared inconsistency check", e);
        }
    }

    /// <summary>
    /// Hash-set lookup with the default case-sensitive string comparison.
    /// </summary>
    public bool ContainsName(string propertyName)
    {
        return this.reducedObjectTypeNamesSet.Contains(propertyName);
    }
}
