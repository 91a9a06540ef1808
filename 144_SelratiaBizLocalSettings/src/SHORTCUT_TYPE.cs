namespace Selratia.Biz.LocalSettings;

/// <summary>
/// Identifies the kind of operation a keyboard shortcut triggers.
/// </summary>
public enum SHORTCUT_TYPE : int
{
    /// <summary>
    /// Zero is the default when no category is set.
    /// </summary>
    NONE = 0,
    COLORMATCH = 1,
    QUALITY_CONTROL = 2
}
