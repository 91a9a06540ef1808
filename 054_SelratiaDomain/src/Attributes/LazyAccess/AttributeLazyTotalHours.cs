/*
 * Lazy accessor for TimeSpan attributes that also exposes the duration in hours, caching the
 * converted value.
 */
using System;
using Selratia.Domain.Attributes.Clusters;

namespace Selratia.Domain.Attributes.LazyAccess;

public class AttributeLazyTotalHours<TAttribute> : AttributeLazy<TAttribute, TimeSpan?>
    where TAttribute : AttributeCore<TimeSpan?>
{
    public AttributeLazyTotalHours ( Func<AttributeContext> attributeContextGetter,
                                          Action modelBaseSetModifiedAction,
                                          Func<bool> isModelBaseTrackingStateDeletedFunction )
        : base ( attributeContextGetter, modelBaseSetModifiedAction, isModelBaseTrackingStateDeletedFunction )
    {
    }

    protected double? GetTotalHours ( TAttribute attribute )
    {
        // A null TimeSpan gives null hours. Otherwise the hours are fractional, so 90 minutes
        // becomes 1.5.
        var timeSpan = attribute.Value;
        if ( timeSpan == null )
            return null;

        return timeSpan.Value.TotalHours;
    }

    private double? cachedTotalHours;

    public double? TotalHours
    {
        // The cache field is passed by reference to GetAttributeItem together with the conversion
        // to run on the current attribute.
        get => base.GetAttributeItem ( ref cachedTotalHours, () => GetTotalHours ( this.Attribute ) );
        // The setter writes the cache only. It does not change the underlying TimeSpan attribute.
        set => cachedTotalHours = value;
    }

}
