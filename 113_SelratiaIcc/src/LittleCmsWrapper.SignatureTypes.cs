/*
 * Managed mirrors of Little CMS types for use across the native boundary: fixed-layout structs for
 * a tag header, a tag directory entry, a three-component vector and viewing conditions, plus enums
 * of 32-bit signatures for tag types, tags, device technologies and pipeline stages, and a
 * stage-position enum. The structs use the default sequential layout, so their field order and
 * sizes must match the native declarations exactly. The enum values only mean something to native
 * code if they equal its constants, so a member can be renamed but its number cannot be changed.
 */
namespace Selratia.Icc;

public static partial class LittleCmsWrapper
{
    /// <summary>
    /// A type signature followed by four reserved bytes held inline as a fixed buffer, which is why
    /// the struct is unsafe; its total size is 8 bytes.
    /// </summary>
    public unsafe struct cmsTagBase
    {
        public cmsTagTypeSignature sig;
        public fixed sbyte reserved[4];
    }

    /// <summary>
    /// Three doubles stored inline, 24 bytes back to back, rather than behind an array reference,
    /// so the struct stays blittable; reading n needs an unsafe context.
    /// </summary>
    public unsafe struct cmsVEC3
    {
        public fixed double n[3];
    }

    /// <summary>
    /// A tag directory entry: the tag, and where its data sits as an unsigned 32-bit offset and
    /// size.
    /// </summary>
    public struct cmsTagEntry
    {

        public cmsTagSignature sig;

        public uint offset;

        public uint size;
    }

    /// <summary>
    /// Several numbers here also appear in cmsTagSignature; for example, cmsSigChromaticityType and
    /// cmsSigChromaticityTag are both 1667789421. Because the two are separate enums, converting
    /// between them still needs an explicit cast.
    /// </summary>
    public enum cmsTagTypeSignature
    {
        cmsSigChromaticityType = 1667789421,
        cmsSigColorantOrderType = 1668051567,
        cmsSigColorantTableType = 1668051572,
        cmsSigCrdInfoType = 1668441193,
        cmsSigCurveType = 1668641398,
        cmsSigDataType = 1684108385,
        cmsSigDictType = 1684628340,
        cmsSigDateTimeType = 1685350765,
        cmsSigDeviceSettingsType = 1684371059,
        cmsSigLut16Type = 1835430962,
        cmsSigLut8Type = 1835430961,
        cmsSigLutAtoBType = 1832993312,
        cmsSigLutBtoAType = 1833058592,
        cmsSigMeasurementType = 1835360627,
        cmsSigMultiLocalizedUnicodeType = 1835824483,
        cmsSigMultiProcessElementType = 1836082548,
        cmsSigNamedColorType = 1852010348,
        cmsSigNamedColor2Type = 1852009522,
        cmsSigParametricCurveType = 1885434465,
        cmsSigProfileSequenceDescType = 1886610801,
        cmsSigProfileSequenceIdType = 1886611812,
        cmsSigResponseCurveSet16Type = 1919120178,
        cmsSigS15Fixed16ArrayType = 1936077618,
        cmsSigScreeningType = 1935897198,
        cmsSigSignatureType = 1936287520,
        cmsSigTextType = 1952807028,
        cmsSigTextDescriptionType = 1684370275,
        cmsSigU16Fixed16ArrayType = 1969632050,
        cmsSigUcrBgType = 1650877472,
        cmsSigUInt16ArrayType = 1969828150,
        cmsSigUInt32ArrayType = 1969828658,
        cmsSigUInt64ArrayType = 1969829428,
        cmsSigUInt8ArrayType = 1969827896,
        cmsSigVcgtType = 1986226036,
        cmsSigViewingConditionsType = 1986618743,
        cmsSigXYZType = 1482250784
    }

    /// <summary>
    /// Three pairs of names share a value: BlueColorant and BlueMatrixColumn, GreenColorant and
    /// GreenMatrixColumn, and RedColorant and RedMatrixColumn. A switch cannot list both names of a
    /// pair as separate cases, and ToString on such a value may return either name.
    /// </summary>
    public enum cmsTagSignature
    {
        cmsSigAToB0Tag = 1093812784,
        cmsSigAToB1Tag = 1093812785,
        cmsSigAToB2Tag = 1093812786,
        cmsSigBlueColorantTag = 1649957210,
        cmsSigBlueMatrixColumnTag = 1649957210,
        cmsSigBlueTRCTag = 1649693251,
        cmsSigBToA0Tag = 1110589744,
        cmsSigBToA1Tag = 1110589745,
        cmsSigBToA2Tag = 1110589746,
        cmsSigCalibrationDateTimeTag = 1667329140,
        cmsSigCharTargetTag = 1952543335,
        cmsSigChromaticAdaptationTag = 1667785060,
        cmsSigChromaticityTag = 1667789421,
        cmsSigColorantOrderTag = 1668051567,
        cmsSigColorantTableTag = 1668051572,
        cmsSigColorantTableOutTag = 1668050804,
        cmsSigColorimetricIntentImageStateTag = 1667852659,
        cmsSigCopyrightTag = 1668313716,
        cmsSigCrdInfoTag = 1668441193,
        cmsSigDataTag = 1684108385,
        cmsSigDateTimeTag = 1685350765,
        cmsSigDeviceMfgDescTag = 1684893284,
        cmsSigDeviceModelDescTag = 1684890724,
        cmsSigDeviceSettingsTag = 1684371059,
        cmsSigDToB0Tag = 1144144432,
        cmsSigDToB1Tag = 1144144433,
        cmsSigDToB2Tag = 1144144434,
        cmsSigDToB3Tag = 1144144435,
        cmsSigBToD0Tag = 1110590512,
        cmsSigBToD1Tag = 1110590513,
        cmsSigBToD2Tag = 1110590514,
        cmsSigBToD3Tag = 1110590515,
        cmsSigGamutTag = 1734438260,
        cmsSigGrayTRCTag = 1800688195,
        cmsSigGreenColorantTag = 1733843290,
        cmsSigGreenMatrixColumnTag = 1733843290,
        cmsSigGreenTRCTag = 1733579331,
        cmsSigLuminanceTag = 1819635049,
        cmsSigMeasurementTag = 1835360627,
        cmsSigMediaBlackPointTag = 1651208308,
        cmsSigMediaWhitePointTag = 2004119668,
        cmsSigNamedColorTag = 1852010348,
        cmsSigNamedColor2Tag = 1852009522,
        cmsSigOutputResponseTag = 1919251312,
        cmsSigPerceptualRenderingIntentGamutTag = 1919510320,
        cmsSigPreview0Tag = 1886545200,
        cmsSigPreview1Tag = 1886545201,
        cmsSigPreview2Tag = 1886545202,
        cmsSigProfileDescriptionTag = 1684370275,
        cmsSigProfileSequenceDescTag = 1886610801,
        cmsSigProfileSequenceIdTag = 1886611812,
        cmsSigPs2CRD0Tag = 1886610480,
        cmsSigPs2CRD1Tag = 1886610481,
        cmsSigPs2CRD2Tag = 1886610482,
        cmsSigPs2CRD3Tag = 1886610483,
        cmsSigPs2CSATag = 1886597747,
        cmsSigPs2RenderingIntentTag = 1886597737,
        cmsSigRedColorantTag = 1918392666,
        cmsSigRedMatrixColumnTag = 1918392666,
        cmsSigRedTRCTag = 1918128707,
        cmsSigSaturationRenderingIntentGamutTag = 1919510322,
        cmsSigScreeningDescTag = 1935897188,
        cmsSigScreeningTag = 1935897198,
        cmsSigTechnologyTag = 1952801640,
        cmsSigUcrBgTag = 1650877472,
        cmsSigViewingCondDescTag = 1987405156,
        cmsSigViewingConditionsTag = 1986618743,
        cmsSigVcgtTag = 1986226036,
        cmsSigMetaTag = 1835365473,
    }

    /// <summary>
    /// Implicit values are 0 for cmsAT_BEGIN and 1 for cmsAT_END, and native code reads these
    /// numbers, so the member order must not change.
    /// </summary>
    public enum cmsStageLoc
    {
        cmsAT_BEGIN,
        cmsAT_END
    }

    /// <summary>
    /// Fields are laid out in declaration order, and whitePoint is embedded by value, so this
    /// struct's size and offsets depend on the cmsCIEXYZ layout as well.
    /// </summary>
    public struct cmsViewingConditions
    {
        public cmsCIEXYZ whitePoint;
        public double Yb;
        public double La;
        public int surround;
        public double D_value;

    }

    /// <summary>
    /// Device technology signatures, kept as 32-bit values that must equal the native constants.
    /// </summary>
    public enum cmsTechnologySignature
    {
        cmsSigDigitalCamera = 1684234605,
        cmsSigFilmScanner = 1718838126,
        cmsSigReflectiveScanner = 1920164718,
        cmsSigInkJetPrinter = 1768580468,
        cmsSigThermalWaxPrinter = 1953980792,
        cmsSigElectrophotographicPrinter = 1701865583,
        cmsSigElectrostaticPrinter = 1702065249,
        cmsSigDyeSublimationPrinter = 1685288290,
        cmsSigPhotographicPaperPrinter = 1919969391,
        cmsSigFilmWriter = 1718645358,
        cmsSigVideoMonitor = 1986618477,
        cmsSigVideoCamera = 1986618467,
        cmsSigProjectionTelevision = 1886024822,
        cmsSigCRTDisplay = 1129468960,
        cmsSigPMDisplay = 1347240992,
        cmsSigAMDisplay = 1095582752,
        cmsSigPhotoCD = 1263551300,
        cmsSigPhotoImageSetter = 1768777587,
        cmsSigGravure = 1735549302,
        cmsSigOffsetLithography = 1868981875,
        cmsSigSilkscreen = 1936288875,
        cmsSigFlexography = 1718379896,
        cmsSigMotionPictureFilmScanner = 1836082803,
        cmsSigMotionPictureFilmRecorder = 1836082802,
        cmsSigDigitalMotionPictureCamera = 1684893795,
        cmsSigDigitalCinemaProjector = 1684236912
    }

    /// <summary>
    /// Pipeline stage type signatures; as with the other enums, only the numbers reach native code,
    /// so a renamed member still works but a changed value does not.
    /// </summary>
    public enum cmsStageSignature
    {
        cmsSigCurveSetElemType = 1668707188,
        cmsSigMatrixElemType = 1835103334,
        cmsSigCLutElemType = 1668052340,
        cmsSigBAcsElemType = 1648444243,
        cmsSigEAcsElemType = 1698775891,
        cmsSigXYZ2LabElemType = 1815246880,
        cmsSigLab2XYZElemType = 2016570400,
        cmsSigNamedColorElemType = 1852009504,
        cmsSigLabV2toV4 = 840971296,
        cmsSigLabV4toV2 = 874525216,
        cmsSigIdentityElemType = 1768189472,
        cmsSigLab2FloatPCS = 1681026080,
        cmsSigFloatPCS2Lab = 1815241760,
        cmsSigXYZ2FloatPCS = 1681029152,
        cmsSigFloatPCS2XYZ = 2016568352
    }
}
