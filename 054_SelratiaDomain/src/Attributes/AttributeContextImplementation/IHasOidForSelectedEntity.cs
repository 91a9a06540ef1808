/*
 * Capability interface returning the Guid of the entity selected in this context.
 */
using System;

namespace Selratia.Domain.Attributes.AttributeContextImplementation;

public interface IHasOidForSelectedEntity
{
    Guid GetSelectionOid();
}
