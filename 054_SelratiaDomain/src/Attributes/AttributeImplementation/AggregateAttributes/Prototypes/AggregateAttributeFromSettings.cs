/*
 * Yields the value of another attribute whose type id a subclass reads from the job settings,
 * fetching or creating that attribute in the same context. InitDependencies watches every limit
 * attribute already present and each one added later, marking this attribute dirty when one is
 * added. CalculateValue resolves the configured type, checks that it produces T, watches it once
 * and returns its value. Dispose unhooks the AttributeAdded handler from the context.
 */
using Selratia.Domain.Attributes.Events;
using Selratia.Domain.Attributes.LimitAttributeImplementation;
using System;
using System.Collections.Generic;
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.PassedDecision.JobEvalAttributes;

namespace Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Prototypes
{
    public abstract class AggregateAttributeFromSettings<T> : AggregateAttributeWithJobSettings<T>, IDisposable
        where T : class, new()
    {
        /// <summary>
        /// Set after the first resolved decision attribute is watched; later calculations add no
        /// further watch, even if the settings now name a different type.
        /// </summary>
        private bool watchRegistered;

        protected abstract Guid AttributeTypeOid { get; }

        protected abstract string AttributeTypeOidName { get; }

        protected sealed override void InitDependencies()
        {
            IReadOnlyCollection<IAttributeCore> attributes = Context.GetAttributes();
            foreach (var attribute in attributes)
            {
                // We want to watch any limit attributes, so we can react properly.
                if (attribute is ILimitAttribute)
                {
                    WatchDependencyChanges(attribute);
                }
            }

            Context.AttributeAdded += AttributeAdded;
        }

        private void AttributeAdded(object sender, AttributeAddedEventArgs e)
        {
            if (e.Attribute is ILimitAttribute)
            {
                WatchDependencyChanges(e.Attribute);
                // A new limit can change the delegated result, so the cached value is invalidated.
                SetDirty();
            }
        }

        protected sealed override T CalculateValue()
        {
            if (ColorQualitySettings?.JobAttributeSettings == null)
            {
                // With no settings or no attribute settings, default(T) is null because T is
                // constrained to a class.
                return default(T);
            }
            // Stops the settings from naming this attribute's own type, which would make
            // CalculateValue request itself recursively.
            if (AttributeTypeOid == Constants.Attributes.AttributeType.GetOid(this))
            {
                throw new InvalidOperationException(string.Format("Attribute {0} cannot be used with {1} in settings as it is the one using the type defined in the settings. Allowing to use this attribute would result in an infinite loop (and a stackoverflow).", nameof(AttrJobEvalPassed), AttributeTypeOidName));
            }
            // When the setting's attribute type is empty, we cannot show any color on this level.
            if (AttributeTypeOid == Guid.Empty)
            {
                return default(T);
            }

            // Try to find and use what is defined in the settings as decision maker in this step.
            Type settingsImplementationType = Constants.Attributes.AttributeType.GetAttributeType(AttributeTypeOid)
                                                                               .AttributeImplementationType;

            IAttributeCore settingsDecisionAttribute = Context.GetOrCreateAttribute(settingsImplementationType);
            // The configured attribute must produce T, or an InvalidOperationException is thrown.
            if (!(settingsDecisionAttribute is IAttributeCoreTyped<T> typedDecisionAttribute))
            {
                throw new InvalidOperationException(string.Format("Attribute defined as Passed decision maker does not implement {0}", nameof(IAttributeCoreTyped<object>)));
            }
            RegisterWatchIfRequired(settingsDecisionAttribute);
            return typedDecisionAttribute.Value;
        }

        private void RegisterWatchIfRequired(IAttributeCore attribute)
        {
            if (watchRegistered == true)
            {
                return;
            }
            watchRegistered = true;

            WatchDependencyChanges(attribute);
        }

        public void Dispose()
        {
            Context.AttributeAdded -= AttributeAdded;
        }
    }
}
