/*
 * Delegate carrying AdvancedCollectionChangedArguments alone; it has no sender parameter.
 */
namespace ObriLin.Core.Notification {
    public delegate void AdvancedCollectionChangedEventHandler(AdvancedCollectionChangedArguments e);
}
