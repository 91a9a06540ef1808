/*
 * Limit value template with a name, a color and an index.
 */
namespace Selratia.Domain.Interfaces.Domain
{
    public interface ILimitValueTemplate
    {
        string Name { get; }
        string Color { get; }
        int Index { get; }
    }
}
