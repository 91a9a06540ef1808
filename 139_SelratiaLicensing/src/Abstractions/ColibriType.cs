namespace Selratia.Licensing.Abstractions;

/// <summary>
/// The user interface the desktop runs as: the classic screens or Mosaic.
/// </summary>
public enum ColibriType
{
    Classic,
    Mosaic,
}
