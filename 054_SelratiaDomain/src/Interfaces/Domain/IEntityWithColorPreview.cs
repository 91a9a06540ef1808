/*
 * Entity that produces its color preview string when asked.
 */
namespace Selratia.Domain.Interfaces.Domain
{
    public interface IEntityWithColorPreview
    {
        string GetColorPreview();
    }
}
