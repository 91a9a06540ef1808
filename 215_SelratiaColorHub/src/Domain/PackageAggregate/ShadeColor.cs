/*
 * Builds a flat view of a shade from a Color: its id, RGB preview, and Lab, hue, chroma and Y
 * values for the illuminant/observer held in IlluminantObserver.Default when the constructor runs.
 * Fields for which no matching coordinate exists stay at 0, and BandpassCorrected is never set
 * here.
 */
using Selratia.ColorHub.Domain.ColorAggregate;

namespace Selratia.ColorHub.Domain.PackageAggregate;

public class ShadeColor
{
    /// <summary>
    /// Creates a shade color and takes its RGB preview and default illuminant/observer coordinates from the given color.
    /// </summary>
    public ShadeColor(Guid id, Guid? collectionId, Guid? brandItemId, string name, DateTime creationDate, DateTime modificationDate,
        Domain.ColorAggregate.Color color)
    {
        Id = id;
        CollectionId = collectionId;
        BrandItemId = brandItemId;
        ColorId = color.Id;
        Name = name;
        R = color.PreviewRgb.R;
        G = color.PreviewRgb.G;
        B = color.PreviewRgb.B;

        // The coordinate is looked up by the static IlluminantObserver.Default at this moment, so
        // changing that setting later does not update shades already built.
        var defaultCoordinate = color.Coordinates.FirstOrDefault(coordinate =>
            coordinate.IlluminantObserver == Domain.ColorAggregate.IlluminantObserver.Default);
        // Y, hue and chroma are recomputed from the spectrum of the color the coordinate is bound
        // to, which needs a back-reference set through SetCoordinates or BindToColor; unbound
        // coordinates leave these three at 0, and a missing default spectrum throws.
        if (defaultCoordinate?.Color != null)
        {
            var cieCoordinates = defaultCoordinate.Color.GetCoordinatesForIlluminantObserver(defaultCoordinate.IlluminantObserver);
            CieD6510Y = cieCoordinates.Y;
            CieD6510Hue = cieCoordinates.h;
            CieD6510Chroma = cieCoordinates.C;
        }

        // L, a and b come from the stored coordinate, so they are filled even when the coordinate
        // has no Color reference.
        if (defaultCoordinate != null)
        {
            CieD6510L = defaultCoordinate.Ciel;
            CieD6510A = defaultCoordinate.Ciea;
            CieD6510B = defaultCoordinate.Cieb;
        }

        CreationDate = creationDate;
        ModificationDate = modificationDate;
    }

    public Guid Id { get; set; }
    public Guid ColorId { get; set; }
    public Guid? CollectionId { get; set; }
    public Guid? BrandItemId { get; set; }
    public string Name { get; set; }
    public int R { get; set; }
    public int G { get; set; }
    public int B { get; set; }

    public double CieD6510L { get; set; }
    public double CieD6510A { get; set; }
    public double CieD6510B { get; set; }
    public double CieD6510Hue { get; set; }
    public double CieD6510Chroma { get; set; }
    public double CieD6510Y { get; set; }
    public DateTime CreationDate { get; set; }
    public DateTime ModificationDate { get; set; }
    public HubBandpassCorrectedState? BandpassCorrected { get; set; }
}
