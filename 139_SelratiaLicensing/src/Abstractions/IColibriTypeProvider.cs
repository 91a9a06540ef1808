namespace Selratia.Licensing.Abstractions;

/// <summary>
/// Holds the user interface type the desktop chose at start.
/// </summary>
public interface IColibriTypeProvider
{
    ColibriType ColibriType { get; set; }
}
