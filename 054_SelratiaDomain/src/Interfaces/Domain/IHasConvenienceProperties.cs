/*
 * Entity that fills in its convenience properties when it is asked to.
 */
namespace Selratia.Domain.Interfaces.Domain
{
    public interface IHasConvenienceProperties
    {
        void SetConvenienceProperties();
    }
}
