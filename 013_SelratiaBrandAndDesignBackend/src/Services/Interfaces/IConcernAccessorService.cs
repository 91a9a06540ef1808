/*
 * Builds an HTTP POST request message from a URL and a request object of reference type.
 */
namespace Selratia.BrandAndDesign.Backend.Services.Interfaces;

public interface IConcernAccessorService
{
    public HttpRequestMessage CreatePostRequest<TRequest>(string url, TRequest requestObject)
        where TRequest : class;
}
