using ObriLin.Core.Logging;
using ObriLin.Core.Reflection;
using System;

namespace ObriLin.Core.Notification;

/// <summary>
/// Mark properites to be available for syncing to the UI.<br />
/// This approach only exposes the few properties that are marked with this attribute and protects the UI from
/// being overwritten by incoming synchronizations that it's not expecting. This allows for more restrictive
/// publishing of properties.
/// </summary>
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
public class SyncOnlyAttribute : Attribute, IRamphastosAttribute
{
    private static readonly IRamphastosLogger Logger = RamphastosLogging.GetLogger(typeof(SyncOnlyAttribute));

    /// <summary>
    /// The property names that are exposed to Ramphastos.
    /// </summary>
    internal string[] PropertyNames { get; private set; }

    /// <summary>
    /// Create new <see cref="SyncOnlyAttribute"/> object to define which properties will be exposed for syncing.
    /// </summary>
    /// <param name="propertyNames">Name of the propert(y/ies) that will be exposed.</param>
    public SyncOnlyAttribute(params string[] propertyNames)
    {
        // With no names given this is an empty array, so no property is exposed.
        this.PropertyNames = propertyNames;
    }

    /// <summary>
    /// Specify an entire type to build the <see cref="PropertyNames"/> from.
    /// </summary>
    public SyncOnlyAttribute(Type type)
    {
        this.PropertyNames = BuildNames(type);
    }

    /// <summary>
    /// Any failure returns an empty array after logging, so a faulty type simply syncs nothing
    /// rather than throwing from attribute construction.
    /// </summary>
    internal static string[] BuildNames(Type type)
    {
        try
        {
            var properties = RamphastosPublicPropertyCache.GetPublicProperties(type);
            var retVal = new string[properties.Length];
            for (int i = 0; i < properties.Length; i++)
            {
                retVal[i] = properties[i].Name;
            }
            return retVal;
        }
        catch (Exception ex)
        {
            Logger.Error("Error retrieving public property by type. Object will not be synced.", ex);
            return [];
        }
    }
}
