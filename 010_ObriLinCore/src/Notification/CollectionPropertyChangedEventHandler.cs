/*
 * Assembly-internal delegate receiving CollectionPropertyChangedArguments, with no sender
 * parameter.
 */
namespace ObriLin.Core.Notification
{
    internal delegate void CollectionPropertyChangedEventHandler(CollectionPropertyChangedArguments e);
}
