/*
 * Declares a generic factory that returns an instance of any requested reference type.
 */
namespace Selratia.Compute.Attributes.Services
{
    public interface IServiceFactory
    {
        T Create<T>() where T : class;
    }
}
