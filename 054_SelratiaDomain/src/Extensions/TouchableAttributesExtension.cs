/*
 * Touch reads neither the touchable attributes nor the item and always returns true, changing
 * nothing.
 */
using Selratia.Domain.Interfaces.Domain;

namespace Selratia.Domain.Extensions
{
    public static class TouchableAttributesExtension
    {
        public static bool Touch<T>(this ITouchableAttributes touchableAttributes, T item)
        {
            return true;
        }
    }
}
