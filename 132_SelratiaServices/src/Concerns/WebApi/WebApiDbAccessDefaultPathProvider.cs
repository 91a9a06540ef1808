/*
 * Supplies the fixed default path "/WebApiDbAccess" for web API database access.
 */
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Services.Concerns.WebApi;

public class WebApiDbAccessDefaultPathProvider : IWebApiDbAccessDefaultPathProvider
{
    public string DefaultPath => "/WebApiDbAccess";
}
