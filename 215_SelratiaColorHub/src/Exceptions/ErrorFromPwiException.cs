using System.Net;
using Selratia.ColorHub.Abstractions.Dtos;

namespace Selratia.ColorHub.Exceptions;

public partial class ErrorFromPwiException : PwiException
{
    /// <summary>
    /// Status code reported by the tinting service for the failed request, carried so callers can
    /// pass it on.
    /// </summary>
    public HttpStatusCode HttpResultCode { get; }

    /// <summary>
    /// Wraps a single recipe in a one-element list and delegates to the list-based constructor.
    /// </summary>
    public ErrorFromPwiException(PosRecipeDto recipe, string destination, string error, HttpStatusCode httpResultCode) : this(new List<PosRecipeDto> { recipe }, destination, error, httpResultCode)
    {
    }

    /// <summary>
    /// The items (recipes, shades or assignments) sent in the failed request, the service it was
    /// sent to, the error text the service returned and its status code.
    /// </summary>
    public ErrorFromPwiException(IEnumerable<object> items, string destination, string error, HttpStatusCode httpResultCode)
        : base($"Error from PWI '{destination}' ({(int)httpResultCode}) for {items.Count()} item(s): {error}")
    {
        HttpResultCode = httpResultCode;
    }
}
