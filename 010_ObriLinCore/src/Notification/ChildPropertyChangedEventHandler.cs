/*
 * Delegate for child property notifications, taking AdvancedPropertyChangedEventArgs and no
 * sender.
 */
namespace ObriLin.Core.Notification
{
    public delegate void ChildPropertyChangedEventHandler(AdvancedPropertyChangedEventArgs args);
}
