/*
 * Declares a settable flag telling whether session serialization is under way.
 */
namespace ObriLin.Core.Serialization
{
    public interface ISessionSerializerInfo {
        bool DoingSessionSerialization { get; set; }
    }
}
