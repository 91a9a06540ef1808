/*
 * Exposes the support e-mail address as a read-only string.
 */
namespace Selratia.Domain.Interfaces.Services;

public interface ISupportEmailHelper
{
    string SupportEmail { get; }
}
