/*
 * Delegate signature that handlers of attribute-added events must match.
 */
using Selratia.Domain.Attributes.LimitAttributeImplementation;

namespace Selratia.Domain.Attributes.Events
{
    public delegate void AttributeAddedEventHandler(object sender, AttributeAddedEventArgs e);
}
