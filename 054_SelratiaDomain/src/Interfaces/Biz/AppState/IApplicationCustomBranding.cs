/*
 * Read-only flag for whether custom branding is used, and the package path for it.
 */
namespace Selratia.Domain.Interfaces.Biz.AppState;

public interface IApplicationCustomBranding
{
    string CustomBrandingPackagePath { get; }
    bool UseCustomBranding { get; }
}
