/*
 * Writes one value to a named property of a given object.
 */
namespace ObriLin.Core.AccessCache
{
    interface ISetter
    {
        void SetProperty(object Object, object value);
    }
}
