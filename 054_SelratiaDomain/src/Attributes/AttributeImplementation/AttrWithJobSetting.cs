/*
 * Base class for attributes that read the job settings of their context through a cached
 * ColorQualitySettings property.
 */
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Domain.Attributes.AttributeImplementation;

public abstract class AttrWithJobSetting<T>: AttributeCore<T>
{
    private JobSettings? colorQualitySettings;
    /// <summary>
    /// Records that the context returned no settings, so later reads skip the lookup and return the
    /// cached null until the attribute is marked dirty.
    /// </summary>
    private bool hasColorQualitySettings = true;

    protected JobSettings? ColorQualitySettings
    {
        get
        {
            // A dirty attribute always reloads; otherwise the lookup runs only while nothing is
            // cached and no earlier lookup has returned null.
            if ((colorQualitySettings == null && hasColorQualitySettings) || IsDirty)
            {
                colorQualitySettings = GetSettingsFromContext();
                if (colorQualitySettings == null)
                {
                    hasColorQualitySettings = false;
                }
            }
            return colorQualitySettings;
        }
    }

    private JobSettings? GetSettingsFromContext()
    {
        // The context must implement IHasJobSettings; any other context throws rather than
        // returning null.
        if (Context is not IHasJobSettings provider)
        {
            throw new InvalidOperationException($"This attribute can only be used on an attribute context that implements {nameof(IHasJobSettings)}");
        }
        return provider.Settings;
    }
}
