/*
 * Factory contract whose GetNew method returns an IExpertKey instance.
 */
namespace Selratia.Domain.Interfaces.Computation;

public interface IExpertKeyGenerator
{
    IExpertKey GetNew();
}
