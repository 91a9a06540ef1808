namespace Selratia.Framework.DependencyInjection
{
    /// <summary>
    /// How long a registered service lives. Session is mapped by each container onto one of its own.
    /// </summary>
    public enum LifeStyle
    {
        Transient,
        Singleton,
        Scoped,
        Session
    }
}
