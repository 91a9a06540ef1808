/*
 * Exposes one synchronous Complete method for finishing a unit of work.
 */
namespace Selratia.BrandAndDesign.Backend.Infrastructure.Repositories.Interfaces;

public interface IUnitOfWork
{
    public void Complete();
}
