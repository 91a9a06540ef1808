/*
 * Exposes request headers as a read-only map from name to StringValues, so one header can carry
 * several values.
 */
using Microsoft.Extensions.Primitives;

namespace Selratia.Auth.AspNetCore.Domain.Models.Interfaces;

public interface IHttpHeaders
{
    IReadOnlyDictionary<string, StringValues> Values { get; }
}
