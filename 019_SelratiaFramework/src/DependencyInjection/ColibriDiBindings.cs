/*
 * Base class for binding sets that register services into an IContainer; a concrete subclass needs
 * a parameterless constructor to be discovered.
 */
namespace Selratia.Framework.DependencyInjection
{
    public abstract class ColibriDiBindings
    {
        public abstract void Register(IContainer container);
    }
}
