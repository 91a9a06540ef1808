/*
 * Repository contract for BrandItemImage that adds nothing to IRepository.
 */
using Selratia.BrandAndDesign.Backend.Domain;

namespace Selratia.BrandAndDesign.Backend.Infrastructure.Repositories.Interfaces;

public interface IBrandItemImageRepository : IRepository<BrandItemImage>
{
}
