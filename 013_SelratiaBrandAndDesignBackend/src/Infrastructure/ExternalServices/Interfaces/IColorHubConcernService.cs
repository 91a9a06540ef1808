/*
 * Pushes a brand DTO to ColorHub asynchronously and reports the outcome as a bool.
 */
using Selratia.BrandAndDesign.Abstractions.Dtos.Request;

namespace Selratia.BrandAndDesign.Backend.Infrastructure.ExternalServices.Interfaces;

public interface IColorHubConcernService
{
    public Task<bool> PushToColorHub(BrandDto brandDto);
}
