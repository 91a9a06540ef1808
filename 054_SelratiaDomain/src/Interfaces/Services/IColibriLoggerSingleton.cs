using Selratia.Framework.Interfaces;

namespace Selratia.Domain.Interfaces.Services;

/// <summary>
/// The application-wide logger registered once in the container; the same calls as
/// <see cref="IColibriLogger"/>.
/// </summary>
public interface IColibriLoggerSingleton : IColibriLogger
{
}
