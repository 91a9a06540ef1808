namespace Selratia.Ui.Data.Configuration;

/// <summary>
/// How the data browser shows the elements of a folder: as a grid, as squares or as tiles.
/// </summary>
public enum ViewMode
{
    Grid,
    Squares,
    Tiles
}
