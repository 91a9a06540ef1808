/*
 * Lazy accessor for attributes whose value is an AttrResultCompound, exposing Result, Color and
 * Index besides Value. Each has its own cache and is refreshed through GetAttributeItem like
 * Value, so reading any of them can create the attribute and call the modified action on its own.
 */
using Selratia.Domain.Attributes.Clusters;
using System;

namespace Selratia.Domain.Attributes.LazyAccess
{
    public abstract class AttributeLazyCompound<TAttribute, TAttrResultCompound, TValue> 
        : AttributeLazyBase<TAttribute, TValue> where TAttribute : AttributeCore<TAttrResultCompound> where TAttrResultCompound : AttrResultCompound<TValue> 
    {
        protected AttributeLazyCompound(Func<AttributeContext> attributeContextGetter, Action modelBaseSetModifiedAction, Func<bool> isModelBaseTrackingStateDeletedFunction)
            : base(attributeContextGetter, modelBaseSetModifiedAction, isModelBaseTrackingStateDeletedFunction)
        {
        }

        protected override string GetResult(TAttribute attribute)
        {
            // A null compound value gives null for result, color and index alike.
            var value = attribute.Value as AttrResultCompound<TValue>;
            return value == null ? null : value.Result;
        }

        protected override string GetColor(TAttribute attribute)
        {
            var value = attribute.Value as AttrResultCompound<TValue>;
            return value == null ? null : value.Color;
        }

        protected override int? GetIndex(TAttribute attribute)
        {
            var value = attribute.Value as AttrResultCompound<TValue>;
            return value == null ? null : value.Index;
        }

        private string cachedResult;
        public string Result
        {
            get
            {
                return GetAttributeItem(ref cachedResult, () => GetResult(Attribute));
            }

            set
            {
                // These setters write only the cache and, unlike the base Value setter, leave
                // IsInitialized as it is.
                cachedResult = value;
            }
        }

        private string cachedColor;
        public string Color
        {
            get
            {
                return GetAttributeItem(ref cachedColor, () => GetColor(Attribute));
            }

            set
            {
                cachedColor = value;
            }
        }

        private int? cachedIndex;
        public int? Index
        {
            get
            {
                return GetAttributeItem(ref cachedIndex, () => GetIndex(Attribute));
            }

            set
            {
                cachedIndex = value;
            }
        }
    }
}
