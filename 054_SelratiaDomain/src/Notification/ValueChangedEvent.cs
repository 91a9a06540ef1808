/*
 * Carries the object whose value changed, in the field child.
 */
namespace Selratia.Domain.Notification
{
    public class ValueChangedEvent
    {
        public readonly object child;

        public ValueChangedEvent(object child)
        {
            this.child = child;
        }
    }
}
