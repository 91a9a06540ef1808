namespace Selratia.Framework.DependencyInjection
{
    /// <summary>
    /// Takes binding classes, each once, and gives the object factory they are resolved through.
    /// </summary>
    public interface ISelratiaServiceCollection
    {
        void Bind<TBindings>() where TBindings : ColibriDiBindings, new();

        void Bind(ColibriDiBindings bindings);

        IObjectFactory ObjectFactory { get; }
    }
}
