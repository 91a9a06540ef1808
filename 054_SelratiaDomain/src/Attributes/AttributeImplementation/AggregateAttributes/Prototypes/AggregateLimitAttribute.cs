using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.LimitAttributeImplementation;
using Selratia.Domain.Constants.Attributes;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using System;
using System.Collections.Generic;

namespace Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Prototypes
{
    /// <summary>
    /// Base class for aggregates whose result is graded against a job limit. The grade index, name
    /// and colour come from the settings' limit template.
    /// </summary>
    public abstract class AggregateLimitAttribute<T> : AggregateAttribute<AttrResultCompoundDouble>, ILimitAttribute
          where T : LimitAttribute<AttrResultCompoundDouble>
    {
        // Given as parameter to specify the collection of attributes to be used when calculating the limit.
        private readonly Func<CollectionAttributeContext, IList<T>> attributeCollectionGetter;

        private AbstractJobLimit limit;
        private bool hasLimit = true;
        private JobSettings colorQualitySettings;
        private bool hasColorQualitySettings = true;

        protected AggregateLimitAttribute()
        {
            attributeCollectionGetter = null;
        }

        protected AggregateLimitAttribute(Func<CollectionAttributeContext, IList<T>> attributeCollectionGetter)
        {
            this.attributeCollectionGetter = attributeCollectionGetter;
        }

        /// <summary>
        /// Returns attributes from context using the <see cref="attributeCollectionGetter"/>.
        /// If the getter is not specified, returns all attributes of type <typeparamref name="T"/> from the context.
        /// </summary>
        protected IList<T> GetAttributes()
        {
            if (attributeCollectionGetter == null)
            {
                return AttributeCollectionContext.GetAttributes<T>();
            }

            return attributeCollectionGetter.Invoke(AttributeCollectionContext);
        }

        protected override void InitDependencies()
        {
            AttributeCollectionContext.RegisterWatch<T>(this);
        }

        public IJobLimit Limit
        {
            get
            {
                // Also reloaded when dirty, so a changed limit is picked up. The property-change
                // handler is attached on every reload, including for a null limit.
                if ((limit == null && hasLimit == true) || IsDirty == true)
                { // If the limit is not set (and was not yet set => hasLimit is true) or if the attribute is dirty, we need to (re)find the limit.
                    limit = GetLimitFromContext();
                    WatchPropertyChanges(limit, (s, a) =>
                    {
                        // TrackingState changes are ignored so that persistence bookkeeping does
                        // not trigger recalculation.
                        if (a.PropertyName == "TrackingState")
                        {
                            return;
                        }
                        SetDirty();
                    });

                    if (limit == null)
                    {
                        hasLimit = false;
                    }
                }
                return limit;
            }
        }

        public int? Index => Value.Index;

        protected AttrResultCompoundDouble CalcDoubleResultCompound(double value)
        {
            int? index = null;
            // Index stays null when there is no limit or the limit does not grade the value.
            Limit?.Evaluate(value, out index);

            if (index == null)
            {
                // If there is no index, it means we did not find any limit that would evaluate the value (for example for IntensityLimitTooTight sample we may have no limit active).
                return new AttrResultCompoundDouble(value);
            }

            // Assumes the settings exist for any index the limit returns; an empty template gives
            // the index without name and colour.
            JobLimitValueTemplate limitTemplate = ColorQualitySettings.LimitTemplate.GetByIndex((int)index);
            if (limitTemplate == null)
            {
                return new AttrResultCompoundDouble(value, index, null, null);
            }

            return new AttrResultCompoundDouble(
                   value,
                   index,
                   limitTemplate.Name,
                   limitTemplate.Color);
        }

        private AbstractJobLimit GetLimitFromContext()
        {
            if (!(Context is ILimitProvider limitProvider))
            {
                throw new InvalidOperationException("Given Context of Attribute does not implement ILimitProvider. You seem trying to find limits in a place where there are no limits.");
            }

            // The limit is looked up by this concrete type's attribute type oid, so each subclass
            // needs its own entry.
            Guid attributeTypeOid = AttributeType.GetAttributeTypeOid(this.GetType());

            return limitProvider.GetLimit(attributeTypeOid) as AbstractJobLimit;
        }

        protected JobSettings ColorQualitySettings
        {
            get
            {
                // Same caching as the limit, but the settings are read through the context's
                // JobContext rather than directly.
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

        private JobSettings GetSettingsFromContext()
        {
            if (!(Context is IHasJobContext hasJobContext))
            {
                throw new InvalidOperationException("Given Context of Attribute does not implement IHasJobContext.");
            }

            return hasJobContext.JobContext.Settings;
        }

        /// <summary>
        /// Number of items this aggregate reads, which depends on the custom getter when one was
        /// given.
        /// </summary>
        public int Count()
        {
            return GetAttributes().Count;
        }
    }
}
