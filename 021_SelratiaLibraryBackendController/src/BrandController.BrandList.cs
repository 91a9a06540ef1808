/*
 * Adds to BrandController a GET endpoint at GetBrands that accepts an optional oid and is typed to
 * return a list of brand DTOs.
 */
using Selratia.Library.Backend.Abstractions.Dto;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.Library.Backend.Controllers.Infrastructure.RestControllers;

public partial class BrandController
{
    /// <summary>
    /// Gets all brands. 
    /// </summary>
    [HttpGet("GetBrands")]
    [ProducesResponseType(200)]
    public Task<List<BrandDto>> BrandsAsync(Guid? oid)
    {
        return null;
    }
}
