using System.Xml.Serialization;
using System;
using System.CodeDom.Compiler;
namespace Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF21
{
    [GeneratedCode("xsd", "4.8.3928.0")]
    [Serializable()]
    [XmlType(AnonymousType = true, Namespace = "http://colorexchangeformat.com/v2")]
    public enum ColorSpacePANTONETypeGamut
    {
        Gamut_AdobeRGB = 0,
        Gamut_sRGB = 1,
        Gamut_CMYK = 2,
        Gamut_HEXachrome = 3
    }
    [GeneratedCode("xsd", "4.8.3928.0")]
    [Serializable()]
    [XmlType(Namespace = "http://colorexchangeformat.com/v2")]
    public enum DeviceTypeDeviceClass
    {
        DeviceClass_Spot = 0,
        DeviceClass_Scanning = 1,
        DeviceClass_Other = 2
    }
    [GeneratedCode("xsd", "4.8.3928.0")]
    [Serializable()]
    [XmlType(Namespace = "http://colorexchangeformat.com/v2")]
    public enum EAstmTableType
    {
        E308_Table5 = 0,
        E308_Table6 = 1
    }
    [GeneratedCode("xsd", "4.8.3928.0")]
    [Serializable()]
    [XmlType(Namespace = "http://colorexchangeformat.com/v2")]
    public enum EBackingType
    {
        Backing_Black = 0,
        Backing_White = 1,
        Backing_Self = 2,
        Backing_NA = 3
    }
    [GeneratedCode("xsd", "4.8.3928.0")]
    [Serializable()]
    [XmlType(Namespace = "http://colorexchangeformat.com/v2")]
    public enum ECalibrationStateType
    {
        CalibrationState_NotCalibrated = 0,
        CalibrationState_Calibrated = 1,
        CalibrationState_NA = 2
    }
    [GeneratedCode("xsd", "4.8.3928.0")]
    [Serializable()]
    [XmlType(Namespace = "http://colorexchangeformat.com/v2")]
    public enum EColorDepthType
    {
        ColorDepth_Infinite = 0,
        ColorDepth_8 = 1,
        ColorDepth_16 = 2,
        ColorDepth_32 = 3
    }
    [GeneratedCode("xsd", "4.8.3928.0")]
    [Serializable()]
    [XmlType(Namespace = "http://colorexchangeformat.com/v2")]
    public enum EDensityFilterType
    {
        Filter_Visual = 0,
        Filter_Cyan = 1,
        Filter_Magenta = 2,
        Filter_Yellow = 3,
        Filter_Black = 4,
        Filter_Red = 5,
        Filter_Green = 6,
        Filter_Blue = 7,
        Filter_A = 8,
        Filter_B = 9
    }
    [GeneratedCode("xsd", "4.8.3928.0")]
    [Serializable()]
    [XmlType(Namespace = "http://colorexchangeformat.com/v2")]
    public enum EDensityStatusType
    {
        Status_A = 0,
        Status_E = 1,
        Status_T = 2,
        Status_I = 3,
        Status_SpectralX = 4,
        Status_Spectral = 5,
        Status_HiFi = 6,
        Status_Hex = 7,
        Status_Txp = 8,
        Status_Ex = 9,
        Status_DIN = 10,
        [XmlEnumAttribute("Status_DIN-NB")]
        Status_DINNB = 11
    }
    [GeneratedCode("xsd", "4.8.3928.0")]
    [Serializable()]
    [XmlType(Namespace = "http://colorexchangeformat.com/v2")]
    public enum EEmissiveModeType
    {
        EmissiveMode_Diffuser = 0,
        EmissiveMode_NA = 1
    }
}
