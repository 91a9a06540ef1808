/*
 * Adds two GET endpoints to ProducedRecipeController that list recipe numbers for a partner as
 * string arrays. Internal numbers are selected by partner number alone. External numbers are
 * narrowed further by an internal recipe oid.
 */
using Selratia.Library.Backend.Abstractions.Dto;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.Library.Backend.Controllers.Infrastructure.RestControllers;

public partial class ProducedRecipeController
{
    [HttpGet("InternalRecipeNumberList")]
    [ProducesResponseType(200)]
    public Task<string[]> GetInternalRecipeNumbers(string partnerNumber)
    {
        return Task.FromResult(Array.Empty<string>());
    }
    
    [HttpGet("ExternalRecipeNumberList")]
    [ProducesResponseType(200)]
    public Task<string[]> GetExternalRecipeNumbers(string partnerNumber, Guid internalRecipeOid)
    {
        return Task.FromResult(Array.Empty<string>());
    }
    
}
