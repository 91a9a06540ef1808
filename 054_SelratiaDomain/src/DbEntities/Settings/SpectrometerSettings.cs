/*
 * Holds the selected spectrometer device name plus an optional live view position and size, each
 * null until set.
 */
namespace Selratia.Domain.DbEntities.Settings;

using Selratia.Domain.Abstractions;

public class SpectrometerSettings
{
    private string selectedDevice = string.Empty;

    [ModelProperty(PropertyAlias = "SelectedDevice")]
    public string SelectedDevice
    {
        get => selectedDevice;
        // Null or whitespace-only input stores string.Empty, so reads never return null. Other
        // input is kept untrimmed, so " dev " stays " dev ".
        set => selectedDevice = string.IsNullOrWhiteSpace(value) ? string.Empty : value;
    }

    [ModelProperty(PropertyAlias = "LiViX")]
    public int? LiveViewPositionX { get; set; }

    [ModelProperty(PropertyAlias = "LiViY")]
    public int? LiveViewPositionY { get; set; }

    [ModelProperty(PropertyAlias = "LiViWi")]
    public int? LiveViewWidth { get; set; }

    [ModelProperty(PropertyAlias = "LiViHe")]
    public int? LiveViewHeight { get; set; }
}
