/*
 * Assembly-internal contract producing AdvancedBindingPropertyChangedEventArgs used to initialize
 * a binding.
 */
namespace ObriLin.Core.Notification
{
    internal interface IManualBindingInternal
    {
        AdvancedBindingPropertyChangedEventArgs CreateInitializationArguments();
    }
}
