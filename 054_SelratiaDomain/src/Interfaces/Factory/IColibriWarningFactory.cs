/*
 * Declares a parameterless creator for ColibriWarning entities through the shared factory base.
 */
namespace Selratia.Domain.Interfaces.Factory
{
    public interface IColibriWarningFactory : IEntityFactoryBase<ColibriWarning>
    {
        ColibriWarning CreateColibriWarning();
    }
}
