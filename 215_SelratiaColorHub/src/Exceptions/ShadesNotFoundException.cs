/*
 * Not-found error listing every given shade id joined by commas with no spaces; two ids give
 * "a,b".
 */
namespace Selratia.ColorHub.Exceptions;

public class ShadesNotFoundException : NotFoundException
{
    public ShadesNotFoundException(IEnumerable<Guid> shadeIds) : base("Shades for the following IDs were not found: " + String.Join(',', shadeIds.Select(s => s.ToString())))
    {
    }
}
