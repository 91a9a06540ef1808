/*
 * Event data that carries the attribute that was added.
 */
using System;

namespace Selratia.Domain.Attributes.Events;

public class AttributeAddedEventArgs : EventArgs
{
    public AttributeAddedEventArgs ( IAttributeCore attribute )
    {
        Attribute = attribute;
    }

    public IAttributeCore Attribute { get; }
}
