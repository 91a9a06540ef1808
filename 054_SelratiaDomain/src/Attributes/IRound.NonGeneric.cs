namespace Selratia.Domain.Attributes
{
    /// <summary>
    /// Untyped view of a rounder (see IRound&lt;T&gt;), so an attribute can hand out its rounder
    /// without naming its value type.
    /// </summary>
    public interface IRound
    {
    }
}
