/*
 * Caches a value read from an attribute that is resolved lazily from an attribute context. The
 * Value getter goes through GetAttributeItem: it returns default when the owning model is deleted,
 * and only while no load or save is running and the app is not a web API server does it create the
 * attribute, read a fresh value and, if that differs from the cache, store it and call the
 * modified action. In every other case the cached value is returned. The setter writes the cache
 * directly without touching the attribute.
 */
using System;
using Selratia.Framework.Interfaces;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Abstractions.ExecutionContexts;
using Selratia.Domain.ExecutionContexts;
using Selratia.Startup.Common.Abstractions;

namespace Selratia.Domain.Attributes.LazyAccess
{
    public abstract class AttributeLazyBase<TAttribute, TValue> where TAttribute : class, IAttributeCore
    {
        /// <summary>
        /// Both are resolved from the service locator for each new instance.
        /// </summary>
        private readonly IColibriLogger logger = ServiceLocator.ObjectFactory.CreateLogger<AttributeLazyBase<TAttribute, TValue>>();
        private readonly IAppType appType = ServiceLocator.ObjectFactory.Create<IAppType>();
        
        private readonly Func<AttributeContext> attributeContextGetter;

        /// <summary>
        /// Null until EnsureAttributeExists first runs.
        /// </summary>
        protected TAttribute Attribute;
        protected readonly Action ModelBaseSetModifiedAction;
        protected readonly Func<bool> IsModelBaseTrackingStateDeletedFunction;

        /// <summary>
        /// Set by the setter and by every getter call, even one that returns default.
        /// </summary>
        public bool IsInitialized { get; private set; }

        private TValue cachedValue;
        protected abstract TValue GetValue(TAttribute attribute);

        protected AttributeLazyBase(Func<AttributeContext> attributeContextGetter, Action modelBaseSetModifiedAction, Func<bool> isModelBaseTrackingStateDeletedFunction)
        {
            this.attributeContextGetter = attributeContextGetter;
            this.ModelBaseSetModifiedAction = modelBaseSetModifiedAction;
            this.IsModelBaseTrackingStateDeletedFunction = isModelBaseTrackingStateDeletedFunction;
        }

        public TValue Value
        {
            get
            {
                return GetAttributeItem(ref cachedValue, () => GetValue(Attribute));
            }

            set
            {
                // Does not write to the attribute and does not call the modified action.
                cachedValue = value;
                this.IsInitialized = true;
            }
        }

        /// <summary>
        /// Need for this method to be static, otherwise the generic type <typeparamref name="TValue"/> would not be known anymore once it comes to this helper method.
        /// Thus, we have to know the type of the subclass and instanciate the appropriate subclass based on the generic type, hence the [instance method]-[static method] pattern.
        /// </summary>
        private static bool MustUpdateCachedValue(double? cachedVal, double? val)
        {
            if (!cachedVal.HasValue && !val.HasValue)
            {
                return false;
            }
            if (!cachedVal.HasValue || !val.HasValue)
            {
                return true;
            }
            // if both are NaN count them as equal, because the "null-equivalent" for doubles is NaN
            if (double.IsNaN(cachedVal.Value) || double.IsNaN(val.Value))
            {
                // Example: cached NaN and new NaN give !(true == true), so false and no update;
                // cached 1.0 and new NaN give true.
                return !(double.IsNaN(cachedVal.Value) == double.IsNaN(val.Value));
            }

            // Equals on the boxed values compares the numbers, so 1.0 and 1.0 count as unchanged.
            return !Equals(cachedVal, val);
        }

        /// <summary>
        /// Double and double? go to the NaN-aware overload; for other types a null cache counts as
        /// changed only when the new value is non-null, otherwise the cache's Equals decides.
        /// </summary>
        private static bool MustUpdateCachedValue<T>(T cachedVal, T val)
        {
            if (typeof(T) == typeof(double?) || typeof(T) == typeof(double))
            {
                return MustUpdateCachedValue(cachedVal as double?, val as double?);
            }

            // default behavior for all other types
            return (cachedVal == null && val != null) 
                || (cachedVal != null && !cachedVal.Equals(val));
        }

        protected T GetAttributeItem<T>(ref T cachedVal, Func<T> getAttributeItemFunc)
        {
            try
            {
                IsInitialized = true;

                // A deleted model gets default without the cache being changed.
                if (IsModelBaseTrackingStateDeletedFunction?.Invoke() == true)
                {
                    return default(T);
                }

                // While unavailable the attribute is neither created nor read, and the current
                // cache is returned.
                if (AttributesAvailable)
                {
                    EnsureAttributeExists();
                    var val = getAttributeItemFunc();
                    if (MustUpdateCachedValue(cachedVal, val))
                    {
                        cachedVal = val;
                        // The modified action fires only when the value changed, never on an
                        // unchanged read.
                        ModelBaseSetModifiedAction?.Invoke();
                    }
                }

                return cachedVal;

            }
            catch (Exception ex)
            {
                // Any exception is logged and the cache returned as it was before the failed read.
                logger.Error(ex);
                return cachedVal;
            }
        }

        protected bool AttributesAvailable
        {
            get
            {
                // Attributes are read only outside loading and saving and never in a web API
                // server app.
                return DataLoadingContext.IsLoading == false && 
                       DataSavingContext.IsSaving == false && 
                       appType.IsWebApiServer == false;
            }
        }

        /// <summary>
        /// Returns null here; AttributeLazyCompound overrides these three to read its compound
        /// value.
        /// </summary>
        protected virtual string GetResult(TAttribute attribute)
        {
            return null;
        }

        protected virtual string GetColor(TAttribute attribute)
        {
            return null;
        }

        protected virtual int? GetIndex(TAttribute attribute)
        {
            return null;
        }

        protected void EnsureAttributeExists()
        {
            // The context getter is called only here, once, when the attribute is still null.
            if (Attribute == null)
            {
                Attribute = attributeContextGetter().GetOrCreateAttribute<TAttribute>();
            }
        }
    }
}
