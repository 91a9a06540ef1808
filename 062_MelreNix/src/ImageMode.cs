using System.Linq;

namespace MelreNix;

/// <summary>
/// Which camera images are read after a measurement: the one the device stored, all four
/// geometries, or none. Id is the value kept in the configuration's ImageMode column and in the
/// configuration control's radio group; Label is that group's caption.
/// </summary>
public sealed class ImageMode
{
    public static readonly ImageMode DefaultImageMode = new ImageMode(0, "Default");
    public static readonly ImageMode AllFourImagesMode = new ImageMode(1, "All four images");
    public static readonly ImageMode NoneMode = new ImageMode(2, "None");

    private static readonly ImageMode[] All = { DefaultImageMode, AllFourImagesMode, NoneMode };

    private ImageMode(int id, string label)
    {
        Id = id;
        Label = label;
    }

    public int Id { get; }

    public string Label { get; }

    /// <summary>
    /// The mode with the given id; an id no mode has gives the default mode.
    /// </summary>
    public static ImageMode FromIdOrDefault(int id)
    {
        return All.FirstOrDefault(m => m.Id == id) ?? DefaultImageMode;
    }

    public override string ToString() => Label;
}
