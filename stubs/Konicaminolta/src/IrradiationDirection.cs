namespace Konicaminolta;

/// <summary>Stand-in for the SDK's irradiation direction of a data form.</summary>
public enum IrradiationDirection
{
    UNDEFINED = 0,
    SSD_IRRADIATION_DIRECTION_NONE = 0,
    d255,
    SCE,
    ALL_DIRECTION
}
