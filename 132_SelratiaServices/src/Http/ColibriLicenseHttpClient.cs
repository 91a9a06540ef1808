/*
 * Fetches whole response bodies as byte arrays over its own HttpClient, created per instance, with
 * the product's default user-agent headers added once at construction. Both overloads forward to
 * HttpClient.GetByteArrayAsync, so a non-success status surfaces as that method's exception.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.Auth.Abstractions.InternalApiV1.Interfaces;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.AspNetCore.Http;
using Selratia.Framework.AspNetCore.Interfaces;

namespace Selratia.Services.Http;

public class ColibriLicenseHttpClient : Selratia.Licensing.Abstractions.IColibriLicensingHttpClient
{

    private readonly HttpClient client;

    public ColibriLicenseHttpClient(IProductInfoHelper productInfoHelper)
    {
        client = new HttpClient();
                client.AddDefaultUserAgentHeaders(productInfoHelper);
    }

    public async Task<byte[]> GetByteArrayAsync(string uri)
    {
        return await client.GetByteArrayAsync(uri);
    }

    public async Task<byte[]> GetByteArrayAsync(Uri uri)
    {
        return await client.GetByteArrayAsync(uri);
    }
}
