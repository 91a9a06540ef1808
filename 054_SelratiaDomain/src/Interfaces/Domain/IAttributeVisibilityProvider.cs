/*
 * Returns the attributes that are visible for a given attribute context.
 */
using Selratia.Domain.Attributes;

namespace Selratia.Domain.Interfaces.Domain;

public interface IAttributeVisibilityProvider
{
    IList<IAttributeCore> GetVisibleAttributes(AttributeContext attributeContext);
}
