namespace Konicaminolta;

/// <summary>Stand-in for the SDK's measurement type: reflectance or transmittance.</summary>
public enum MeasType
{
    MEASTYPE_UNKNOWN,
    MEASTYPE_REF,
    MEASTYPE_TRA,

    TYPE1,
    VALUE_MEAS_TYPE_DEFAULT
}
