using System;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Constants.Attributes;

namespace Selratia.Domain.Attributes.LimitAttributeImplementation
{
    /// <summary>
    /// Attribute whose result carries a limit index; the limit and job settings are read lazily
    /// from the context and refetched while dirty.
    /// </summary>
    public abstract class LimitAttribute<T> : AttributeCore<T>, ILimitAttribute where T : class, IHasLimitIndex
    {
        private bool hasLimit = true;
        private bool hasColorQualitySettings = true;

        private AbstractJobLimit limit;
        private JobSettings colorQualitySettings;

        public IJobLimit Limit
        {
            get
            {
                // hasLimit remembers a missing limit so the context is not asked again, unless the
                // attribute becomes dirty.
                if ((limit == null && hasLimit) || IsDirty)
                {
                    limit = GetLimitFromContext();
                    if (limit == null)
                    {
                        hasLimit = false;
                        return null;
                    }

                    // A change on the limit marks this attribute dirty so the limit is fetched and
                    // evaluated again.
                    WatchPropertyChanges(limit, (_,_) => SetDirty());
                }

                return limit;
            }
        }

        protected JobSettings ColorQualitySettings
        {
            get
            {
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
            // The context must supply a job context; any other context type throws.
            if (!(Context is IHasJobContext hasJobContext))
            {
                throw new InvalidOperationException($"Given Context of Attribute does not implement {nameof(IHasJobContext)}.");
            }
            return hasJobContext.JobContext.Settings;
        }

        protected virtual AbstractJobLimit GetLimitFromContext()
        {
            if (!(Context is ILimitProvider limitProvider))
            {
                throw new InvalidOperationException(
                    $"Given Context of Attribute does not implement {nameof(ILimitProvider)}. You seem trying to find limits in a place where there are no limits.");
            }
            // ReSharper disable once SuspiciousTypeConversion.Global
            return limitProvider.GetLimit(GetAttributeTypeOid()) as AbstractJobLimit;
        }

        private Guid GetAttributeTypeOid()
        {
            return AttributeType.GetAttributeTypeOid(GetType());
        }

        protected AttrResultCompoundDouble CalcDoubleResultCompound(double value)
        {
            // An index taken from a linked attribute wins over evaluating this attribute's own
            // limit.
            if (!TryGetLimitIndexFromRelatedAttribute(out var index))
            {
                Limit?.Evaluate(value, out index);
            }

            // With no index the result has no label and no colour.
            if (!index.HasValue)
            {
                return new AttrResultCompoundDouble(value, null, null, null);
            }

            var limitTemplate = ColorQualitySettings?.LimitTemplate?.GetByIndex(index.Value);
            if (limitTemplate == null)
            {
                return new AttrResultCompoundDouble(value, index, null, null);
            }

            var colorString = limitTemplate.Color;
            // A NaN value keeps its index and label but gets no colour.
            if (double.IsNaN(value))
            {
                colorString = null;
            }

            return new AttrResultCompoundDouble(value, index, limitTemplate.Name, colorString);
        }

        /// <summary>
        /// Tries to get the limit index from a related attribute by getting that specific attribute from the context and checking if that attribute
        /// has a limit index. If so, that index is taken for this attribute, so that this attribute doesn't evaluate its own index based on its limits.
        /// This is a very special case to this specific problem.
        /// </summary>
        /// <param name="limitIndexFromRelatedAttribute">In case the related attribute has been found with a limit index, the limit index is written to this out parameter. Otherwise the out parameter is set to null.</param>
        /// <returns>A boolean whether a limit index from the related attribute could be determined or not.</returns>
        private bool TryGetLimitIndexFromRelatedAttribute(out int? limitIndexFromRelatedAttribute)
        {
            // before we go any further with getting the related attribute and loading all the stuff, first check if we probably are in target context,
            // because then we could calculate limits anyway so there is no point in getting the other attribute
            if ((Context as IJobMeasEvalContext)?.IsOnTarget == true)
            {
                limitIndexFromRelatedAttribute = null;
                return false;
            }
            var relatedAttrOid = AttributeType.GetAttributeType(GetAttributeTypeOid())?.GetLinkedLimitProvider();
            if (relatedAttrOid == null)
            {
                limitIndexFromRelatedAttribute = null;
                return false;
            }

            var attr = Context.GetOrCreateAttribute(relatedAttrOid.AttributeImplementationType);
            if (attr == null)
            {
                limitIndexFromRelatedAttribute = null;
                return false;
            }

            // Only linked attributes of type LimitAttribute<AttrResultCompoundDouble> can supply
            // an index; any other type yields none.
            var filteredAttr = attr as LimitAttribute<AttrResultCompoundDouble>;
            limitIndexFromRelatedAttribute = filteredAttr?.Index;
            
            if (!limitIndexFromRelatedAttribute.HasValue)
            {
                return false;
            }
            
            return true;
        }
        
        public int? Index => Value?.Index;
    }
}
