/*
 * Pairs an instrument attribute id with an integer setting and a text setting. The enum members
 * are numbered in the 2000s but not declared in value order, for example UserCalibrationStatus
 * 2042 follows ChromaInputTraits 2050; only the values matter when ids are cast or compared.
 */
namespace Selratia.ImportExportTools.Infrastructure.Spectramagic.Biz;

public class SmnxInstrumentAttribute
{
    public enum InstrumentAttribute
    {
        InstrumentName = 2000,
        Variation = 2001,
        SerialNumber = 2002,
        FirmwareVersion = 2003,
        Timestamp = 2005,
        CalibratedDate = 2006,
        GroupTraits = 2010,
        MeasurementType = 2011,
        Geometry = 2012,
        SpecularComponent = 2013,
        MeasurementArea = 2014,
        UvSetting = 2015,
        Observer = 2022,
        Illuminant1 = 2023,
        Illuminant2 = 2024,
        DataNumber = 2040,
        Comment = 2041,
        Temperature = 2045,
        ChromaInputTraits = 2050,
        UserCalibrationStatus = 2042,
        Solvotia = 2030,
        HazenAlpha = 2031,
        IodineColorNumber = 2032,        
        EuropeanPharmacopoeiaAuto = 2033,
        EuropeanPharmacopoeiaB = 2034,
        EuropeanPharmacopoeiaBy = 2035,
        EuropeanPharmacopoeiaY = 2036,
        EuropeanPharmacopoeiaGy = 2037,
        EuropeanPharmacopoeiaR = 2038,
        UsPharmacopoeia = 2039,

        /// <summary>
        /// Two members share this line, at 2100 and 2101.
        /// </summary>
        Otherinformation = 2100, Targetreading = 2101,
    }

    /// <summary>
    /// Not checked against the key it is stored under in SmnxBaseData.InstrumentAttributeList.
    /// </summary>
    public InstrumentAttribute Id { get; set; }
    public int Settings { get; set; }
    public string SettingsString { get; set; }
}
