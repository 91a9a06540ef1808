/*
 * Holds a colour preview as nullable integer R, G and B channels plus a ColibriColorPreview
 * string.
 */
namespace Selratia.Services.Concerns.Abstractions.DTOs;

public class ColorPreviewDTO
{
    public ColorPreviewDTO()
    {

    }

    /// <summary>
    /// The constructor checks no ranges, so each channel takes any int or null.
    /// </summary>
    public ColorPreviewDTO(int? r, int? g, int? b, string? colibriColorPreview)
    {
        R = r;
        G = g;
        B = b;
        ColibriColorPreview = colibriColorPreview;
    }

    public int? R { get; set; }
    public int? G { get; set; }
    public int? B { get; set; }
    public string? ColibriColorPreview { get; set; }
}
