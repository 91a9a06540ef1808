namespace Konicaminolta;

/// <summary>Stand-in for the SDK's calibration data kinds (white, black, transmittance and gloss).</summary>
public enum CalDataType
{
    CALDATA_WHITE,
    CALDATA_BLACK,
    CALDATA_WHITE1,
    CALDATA_BLACK1,
    CALDATA_WHITE2,
    CALDATA_BLACK2,
    CALDATA_WHITE3,
    CALDATA_BLACK3,
    CALDATA_WHITE4,
    CALDATA_BLACK4,
    CALDATA_WHITE5,
    CALDATA_BLACK5,
    CALDATA_WHITE6,
    CALDATA_BLACK6,
    CALDATA_T_WHITE,
    CALDATA_T_BLACK,
    CALDATA_G_WHITE,
    CALDATA_G_BLACK,
    CALDATA_G_BASE,
    CALDATA_G_WHITE20,
    CALDATA_G_WHITE30,
    CALDATA_G_WHITE85,
    CALDATA_G_BLACK20,
    CALDATA_G_BLACK85
}
