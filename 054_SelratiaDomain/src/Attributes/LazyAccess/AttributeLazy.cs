/*
 * Lazy accessor whose value is the plain Value of an AttributeCore<TValue>; caching, availability
 * checks and the modified notification all come from AttributeLazyBase.
 */
using System;

namespace Selratia.Domain.Attributes.LazyAccess
{
    public class AttributeLazy<TAttribute, TValue> : AttributeLazyBase<TAttribute, TValue> where TAttribute : AttributeCore<TValue>
    {
        public AttributeLazy(Func<AttributeContext> attributeContextGetter, Action modelBaseSetModifiedAction, Func<bool> isModelBaseTrackingStateDeletedFunction)
            : base(attributeContextGetter, modelBaseSetModifiedAction, isModelBaseTrackingStateDeletedFunction)
        {
            
        }

        protected override TValue GetValue(TAttribute attribute)
        {
            return attribute.Value;
        }
    }
}
