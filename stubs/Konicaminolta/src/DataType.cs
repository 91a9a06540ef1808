namespace Konicaminolta;

/// <summary>Stand-in for the SDK's data kinds a data form asks for (reflectance, transmittance, angles).</summary>
public enum DataType
{
    d255,
    REFLECT_SCI,
    REFLECT_SCE,
    DATA_SPEC_SCI,
    DATA_SPEC_SCE,
    TRANSMITTANCE,
    MA_C,
    MA_15d,
    MA_25d,
    MA_45d,
    MA_75d,
    MA_110d
}
