namespace Selratia.Licensing.Abstractions;

/// <summary>
/// Tells what kind of session the program runs in; a terminal server session keeps its licence
/// data per user.
/// </summary>
public interface ISessionTypeProvider
{
    bool IsTerminalServerSession { get; }
}
