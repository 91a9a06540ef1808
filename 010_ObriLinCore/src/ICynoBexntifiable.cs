/*
 * Implementers of ICynoBexntifiable expose a read-only string Identifier.
 */
namespace ObriLin.Core
{
    public interface ICynoBexntifiable
    {
        string Identifier { get; }
    }
}
