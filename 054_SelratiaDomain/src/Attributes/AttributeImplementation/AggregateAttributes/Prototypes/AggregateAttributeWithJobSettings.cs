/*
 * Gives aggregate attributes lazy access to their context's JobSettings; the context must
 * implement IHasJobSettings, or an InvalidOperationException is thrown.
 */
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using System;

namespace Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Prototypes
{
    public abstract class AggregateAttributeWithJobSettings<T> : AggregateAttribute<T>
    {
        /// <summary>
        /// Cleared once the context has returned no settings, so later reads skip the lookup until
        /// the attribute turns dirty.
        /// </summary>
        private bool hasColorQualitySettings = true;
        private JobSettings colorQualitySettings;

        protected JobSettings ColorQualitySettings
        {
            get
            {
                // Re-reads when nothing is cached and settings may exist, and on every read while
                // the attribute is dirty, so changed settings are picked up during recalculation.
                if ((colorQualitySettings == null && hasColorQualitySettings == true) || IsDirty == true)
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

        private JobSettings GetSettingsFromContext()
        {
            if (!(Context is IHasJobSettings hasJobContext))
            {
                throw new InvalidOperationException(string.Format("This attribute can only be used on an attribute context that implements {0}", nameof(IHasJobSettings)));
            }

            return hasJobContext.Settings;
        }
    }
}
