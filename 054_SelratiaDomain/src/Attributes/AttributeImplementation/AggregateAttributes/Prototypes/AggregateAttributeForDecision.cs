using Selratia.Domain.Constants.Attributes;
using System.Collections.Generic;

namespace Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Prototypes
{
    /// <summary>
    /// Settings-driven attribute whose choice of source type is limited to
    /// SelectableAttributeTypes.
    /// </summary>
    public abstract class AggregateAttributeForDecision<T> : AggregateAttributeFromSettings<T> where T : class, new()
    {
        /// <summary>
        ///  This value will be used to determine what to display in the UI. 
        /// </summary>
        public abstract IList<AttributeType> SelectableAttributeTypes { get; }
    }
}
