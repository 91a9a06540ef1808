/*
 * Aggregates a list of child attribute contexts and holds aggregate attributes that compute over
 * those children. Aggregate attributes are kept once per name and, unless they are generic, once
 * per type, and GetOrCreateAttribute serves aggregate types from these registries while other
 * types go to the base context. AddContext and SetDirty mark every registered aggregate dirty;
 * SetDirty also flags the child list so that the next read through ContextCollection or a
 * GetAttributes query clears it and refills it from CreateContextCollection. RegisterWatch
 * subscribes an aggregate to property changes of one attribute type in each current child, so a
 * child change marks the aggregate dirty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Extensions;
using Selratia.Framework.Interfaces;
using System.Collections.Concurrent;

namespace Selratia.Domain.Attributes
{
    public class CollectionAttributeContext : AttributeContext
    {
        /// <summary>
        /// Used only to log exceptions thrown by the evaluator in GetAttributes&lt;T1, T2&gt;.
        /// </summary>
        private readonly IColibriLogger log;
        
        /// <summary>
        /// The child contexts; ContextCollection rebuilds them first when dirty, while the
        /// GetAttributes methods call HandlePotentialDirty themselves and then read this field
        /// directly.
        /// </summary>
        private readonly ImprovedObservableCollection<AttributeContext> contextCollection = new ImprovedObservableCollection<AttributeContext>();
        /// <summary>
        /// Set by SetDirty and cleared by HandlePotentialDirty just before the rebuild.
        /// </summary>
        private bool isDirty;

        public CollectionAttributeContext(IObjectFactory factory) 
            : base(factory)
        {
            log = factory.CreateLogger(GetType());
        }

        /// <summary>
        /// If the attribute kept under the same name is not a TAggregateAttributeAttribute, the
        /// cast back with as leaves the caller's variable null.
        /// </summary>
        public void AddCumulativeAttribute<TAggregateAttributeAttribute>(ref TAggregateAttributeAttribute aggregateAttribute) where TAggregateAttributeAttribute : class, IAggregateAttribute
        {
            // A ref argument must be a variable of exactly IAggregateAttribute, hence this local
            // copy.
            var aggregateAttributeAlsoInterface = (IAggregateAttribute) aggregateAttribute;
            AddCumulativeAttribute(ref aggregateAttributeAlsoInterface);
            aggregateAttribute = aggregateAttributeAlsoInterface as TAggregateAttributeAttribute;
        }
        
        //as too simply overloading with a readonly variable doesn't change the value on the outside, we
        //have to change the signature so we can return more than one value
        public void AddCumulativeAttribute(ref IAggregateAttribute aggregateAttribute)
        {
            var type = aggregateAttribute.GetType();
            // GetOrAdd keeps the first attribute stored under a name; a later one with the same
            // name does not replace it here.
            cumulativeAttributesByName.GetOrAdd(aggregateAttribute.Name, aggregateAttribute);
            // Remark: If subclass of AggregateAttribute has multiple parameters, and we have this object pre loaded (i.e. prepared stylemode)
            // then it can happen that we detect a parameter change and try to add an attribute with a different set. As we must ensure we have only one of each type, we don't add
            // this subclasses in this case.
			if (aggregateAttribute is not IGenericAttribute)
            {
                // Generic attributes are left out of the type map, so type lookups in
                // GetOrCreateAttribute never find them and create a new instance on each call.
                cumulativeAttributesByType.GetOrAdd(type, aggregateAttribute);    
            }
            if (aggregateAttribute is IAggregateAttributeInternal aggregateAttributeInternal)
            {
                // The back-reference is set before TryAddAttribute, so it is set even on an
                // instance that is then swapped out below.
                aggregateAttributeInternal.CollectionAttributeContextInternal = this;
            }

            if (!TryAddAttribute(aggregateAttribute))
            {
                // When the base context refuses the attribute, the caller's reference is replaced
                // by the one the base holds under that name, so callers keep using the registered
                // instance.
                aggregateAttribute = GetAttributeByName<IAggregateAttribute>(aggregateAttribute.Name);
            }
        }

        /// <summary>
        /// For aggregate types the attribute registered under exactly typeof(T) is returned;
        /// otherwise one is created and registered, and the possibly swapped instance is returned.
        /// </summary>
        public override T GetOrCreateAttribute<T>()
        {
            if (typeof(IAggregateAttribute).IsAssignableFrom(typeof(T)))
            {
                var type = typeof(T);
                
                if (cumulativeAttributesByType.TryGetValue(type, out var attribute))
                {
                    return attribute as T;
                }

                var createdAttribute = CreateAttribute<T>() as IAggregateAttribute;
                AddCumulativeAttribute(ref createdAttribute);
                return createdAttribute as T;
            }
            
            return base.GetOrCreateAttribute<T>();
        }
        
        /// <summary>
        /// Same routing as the generic overload, keyed by the runtime type passed in.
        /// </summary>
        public override IAttributeCore GetOrCreateAttribute(Type targetType)
        {
            if (typeof(IAggregateAttribute).IsAssignableFrom(targetType))
            {
                if (cumulativeAttributesByType.TryGetValue(targetType, out var attribute))
                {
                    return attribute;
                }

                var createdAttribute = CreateAttribute(targetType) as IAggregateAttribute;
                AddCumulativeAttribute(ref createdAttribute);
                return createdAttribute;
            }
            
            return base.GetOrCreateAttribute(targetType);
        }

        /// <summary>
        /// Reading this property first rebuilds the children when they are flagged dirty.
        /// </summary>
        public ImprovedObservableCollection<AttributeContext> ContextCollection
        {
            get
            {
                HandlePotentialDirty();
                return contextCollection;
            }
        }

        /// <summary>
        /// A null context throws; adding marks all aggregates dirty but does not flag the child
        /// list for a rebuild.
        /// </summary>
        public void AddContext(AttributeContext context)
        {
            if (context == null)
            {
                throw new Exception("You may not add a context which is null.");
            }
            contextCollection.Add(context);
            SetAllAggregateAttributesDirty();
        }

        public void RegisterWatch<T>(IAggregateAttribute attr) where T : class, IAttributeCore
        {
            RegisterWatch(attr, typeof(T));
        }

        /// <summary>
        /// Throws if attr does not implement IAggregateAttributeInternal; subscribes only in
        /// children present now, so contexts added later are not watched by this call.
        /// </summary>
        public void RegisterWatch(IAggregateAttribute attr, Type targetAttributeType)
        {
            // The key is the simple type name, so types with the same Name in different namespaces
            // share one watcher list.
            var attrName = targetAttributeType.Name;
            if (attr is not IAggregateAttributeInternal attrInternal)
            {
                throw new ArgumentException("attr was not of type IAggregateAttributeInternal");
            }
            // One handler instance is subscribed in every child and recorded in the watcher lists
            // below.
            PropertyChangedEventHandler watch = (sender, args) =>
            {
                attrInternal.TriggerSetDirty();
            };
            // Iterating through the property applies any pending rebuild before subscribing.
            foreach (var context in ContextCollection)
            {
                try
                {
                    // This may create the attribute in the child; a failure in one child is
                    // printed to the console and the loop goes on.
                    var attrObserved = context.GetOrCreateAttribute(targetAttributeType);
                    if (attrObserved != null)
                        attrObserved.PropertyChanged += watch;
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Warning: " + ex);
                }
            }

            // The lock makes the check-then-create and the appends to the plain List instances run
            // as one step.
            lock (attributeChangeWatchersAccessLock)
            {
                if (!attributeChangeWatchers.ContainsKey(attrName))
                {
                    attributeChangeWatchers.GetOrAdd(attrName, new List<PropertyChangedEventHandler>());
                }
                if (!attributeChangeWatchersAttributes.ContainsKey(attrName))
                {
                    attributeChangeWatchersAttributes.GetOrAdd(attrName, new List<IAggregateAttribute>());
                }
                // ReSharper disable once SafeMethodUpdate
                attributeChangeWatchers[attrName].Add(watch);
                // ReSharper disable once SafeMethodUpdate
                attributeChangeWatchersAttributes[attrName].Add(attr);
            }
        }

        /// <summary>
        /// One entry per child that has an attribute with this name; children without it are
        /// skipped, and no children give an empty list.
        /// </summary>
        public IList<T> GetAttributes<T>(string attributeName) where T : class, IAttributeCore
        {
            HandlePotentialDirty();

            var attributes = new List<T>();
            foreach (var context in contextCollection)
            {
                var attr = context.GetAttributeByName<T>(attributeName);
                if (attr != null)
                {
                    attributes.Add(attr);
                }
            }
            return attributes;
        }

        /// <summary>
        /// Unlike the name query, this creates the attribute in each child where it is missing.
        /// </summary>
        public IList<T> GetAttributes<T>() where T : class, IAttributeCore
        {
            HandlePotentialDirty();

            var attributes = new List<T>();
            foreach (var context in  contextCollection)
            {
                var attr = context.GetOrCreateAttribute<T>();
                if (attr != null)
                {
                    attributes.Add(attr);
                }
            }
            return attributes;
        }

        /// <summary>
        /// Each child is passed to the evaluator cast to T2, which is null for children of other
        /// types; an evaluator exception is logged and counts as false, and only non-null T2
        /// children that pass are queried.
        /// </summary>
        public IList<T1> GetAttributes<T1, T2>(Func<T2, bool> evaluator) where T1 : class, IAttributeCore where T2 : AttributeContext
        {
            HandlePotentialDirty();

            var attributes = new List<T1>();
            foreach (var context in contextCollection)
            {
                var contextT = context as T2;
                var condition = false;
                try
                {
                    condition = evaluator(contextT);
                }
                catch (Exception ex)
                {
                    log.Error("Exception while trying to evaluate whethere an attribute context fullfils the condition to be added to the attribute context collection", ex);
                }
                if (contextT != null && condition)
                {
                    var attr = context.GetOrCreateAttribute<T1>();
                    if (attr != null)
                    {
                        attributes.Add(attr);
                    }
                }
            }
            return attributes;
        }

        /// <summary>
        /// Filters the children by type without touching their attributes.
        /// </summary>
        public IList<T> GetAttributeContexts<T>() where T : AttributeContext
        {
            HandlePotentialDirty();

            var attributes = new List<T>();
            foreach (var context in contextCollection)
            {
                var attr = context as T;
                if (attr != null)
                {
                    attributes.Add(attr);
                }
            }
            return attributes;
        }

        /// <summary>
        /// Sets the value here, then passes it to each child; if this context is among its own
        /// children it stops, which avoids endless recursion.
        /// </summary>
        public override IList<IVisibleAttributeDefinition> VisibleAttributes
        {
            set
            {
                base.VisibleAttributes = value;
                if (ContextCollection.Contains(this))
                {
                    return;
                }
                foreach (var attributeContext in ContextCollection)
                {
                    attributeContext.VisibleAttributes = value;
                }
            }
        }

        /// <summary>
        /// Subclasses override this to supply the children used by the rebuild.
        /// </summary>
        protected virtual IList<AttributeContext> CreateContextCollection()
        {
            return ContextCollection;
        }

        private void HandlePotentialDirty()
        {
            // A flag whether the collection was already initialized or has to be initialized again because it has become dirty
            if (!isDirty)
            {
                return;
            }

            // The flag is cleared before the rebuild because the rebuild reads ContextCollection,
            // which calls back into this method; clearing it later would recurse without end.
            isDirty = false;

            // recreate all contexts
            RecreateContextCollections();
        }

        /// <summary>
        /// The collection is cleared and then refilled with what CreateContextCollection returns.
        /// </summary>
        private void RecreateContextCollections()
        {
            // Clear the collection first
            ContextCollection.Clear();

            // Add all contexts
            ContextCollection.AddRange(CreateContextCollection());
        }

        private void SetAllAggregateAttributesDirty()
        {
            // Walks the name registry, so each registered aggregate is reached once.
            foreach (var aggrAttr in cumulativeAttributesByName.Values)
            {
                if (aggrAttr is IAggregateAttributeInternal aggregateAttributeInternal)
                {
                    aggregateAttributeInternal.TriggerSetDirty();
                }
            }
        }

        /// <summary>
        /// Only the first call until the next rebuild marks aggregates dirty and sets the flag;
        /// repeat calls return at once.
        /// </summary>
        protected void SetDirty()
        {
            if (isDirty)
            {
                return;
            }
            SetAllAggregateAttributesDirty();
            isDirty = true;
        }

        /// <summary>
        /// Name registry: holds every aggregate attribute passed to AddCumulativeAttribute, the
        /// first one per name.
        /// </summary>
        private readonly ConcurrentDictionary<string, IAggregateAttribute> cumulativeAttributesByName = new ConcurrentDictionary<string, IAggregateAttribute>();

        /// <summary>
        /// Type registry: holds non-generic aggregates only, the first one per exact type.
        /// </summary>
        private readonly ConcurrentDictionary<Type, IAggregateAttribute> cumulativeAttributesByType = new ConcurrentDictionary<Type, IAggregateAttribute>();

        private readonly object attributeChangeWatchersAccessLock = new object();
        /// <summary>
        /// Watch handlers and the aggregates that own them, keyed by watched type name and guarded
        /// by the lock above.
        /// </summary>
        private readonly ConcurrentDictionary<string, IList<PropertyChangedEventHandler>> attributeChangeWatchers = new ConcurrentDictionary<string, IList<PropertyChangedEventHandler>>();
        private readonly ConcurrentDictionary<string, IList<IAggregateAttribute>> attributeChangeWatchersAttributes = new ConcurrentDictionary<string, IList<IAggregateAttribute>>();
    }
}
