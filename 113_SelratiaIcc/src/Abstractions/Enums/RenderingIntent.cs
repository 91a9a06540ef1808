namespace Selratia.Icc.Abstractions.Enums;

/// <summary>
/// ICC rendering intents; the values are the ICC numbers Little CMS takes.
/// </summary>
public enum RenderingIntent
{
    RelativeColorimetric = 1,
    AbsoluteColorimetric = 3,
}
