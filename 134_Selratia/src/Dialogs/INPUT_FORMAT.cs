namespace Selratia.Dialogs;

/// <summary>
/// The colour coordinates LabChInputDialog takes a colour in. The values are the indexes of the
/// dialog's radio items: Lab, LCh, XYZ, Yxy, RGB.
/// </summary>
public enum INPUT_FORMAT
{
    Lab = 0,
    LCh = 1,
    XYZ = 2,
    Yxy = 3,
    RGB = 4,
}
