namespace Selratia.Services.Logger;

using Selratia.Domain.Interfaces;

/// <summary>
/// This type declares no members of its own.
/// </summary>
public class Log4NetLogLevelRetriever : ILogLevelRetriever
{
}
