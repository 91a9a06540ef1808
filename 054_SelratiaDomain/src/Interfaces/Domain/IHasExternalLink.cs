/*
 * Entity that holds an external link as a settable string.
 */
namespace Selratia.Domain.Interfaces.Domain
{
    public interface IHasExternalLink
    {
        string ExternalLink { get; set; }
    }
}
