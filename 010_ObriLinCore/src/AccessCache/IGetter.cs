/*
 * Reads one property from an object; NonPublic marks non-public accessors.
 */
namespace ObriLin.Core.AccessCache
{
    interface IGetter
    {
        object GetProperty(object Object);
        bool NonPublic { get; }
    }
}
