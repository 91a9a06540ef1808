/*
 * Defines the numeric ids of list items and a small immutable record that pairs one id with two
 * int values, Digit and StatisticsDigit. Ids come in groups: a group value such as CsidLab 1100
 * sits next to component values a small offset above it, and many items have a difference
 * counterpart whose value is the negative of the absolute item, such as CsidLabL 1101 and
 * CsidLabDl -1101. The record stores its id as a plain int rather than as ItemId, so values absent
 * from the enum pass through unchanged.
 */
namespace Selratia.ImportExportTools.Infrastructure.Spectramagic.Biz;

public class SmnxListItem
{
    public enum ItemId
    {
        /// <summary>
        /// Group values such as CsidXyz 1000 and CsidLab 1100 are followed further down by their
        /// components, such as CsidXyzX, CsidXyzY and CsidXyzZ at 1001 to 1003.
        /// </summary>
        CsidXyz = 1000,
        CsidLab = 1100,
        CsidLab99 = 1120,
        CsidLch = 1200,
        CsidLch99 = 1220,
        CsidYxy = 1300,
        CsidLuv = 1400,
        CsidDLuv = 1500,
        CsidHLab = 1600,
        CsidAssVch = 1650,
        CsidAssLab = 1660,
        CsidMsl = 1700,
        CsidTdLuv = 2160,
        CsidXyzX = 1001,
        CsidXyzY = 1002,
        CsidXyzZ = 1003,
        CsidLabL = 1101,
        CsidLabA = 1102,
        CsidLabB = 1103,
        CsidLab99A = 1122,
        CsidLab99B = 1123,
        CsidLchC = 1202,
        CsidLchH = 1203,
        CsidLch99L = 1221,
        CsidLch99C = 1222,
        CsidLch99H = 1223,
        CsidYcyX = 1302,
        CsidYcyY = 1303,
        CsidLuvU = 1402,
        CsidLuvV = 1402,
        CsidDLuvU = 1502,
        CsidDLuvV = 1503,
        CsidHLabL = 1601,
        CsidHLabA = 1602,
        CsidHLabB = 1603,
        /// <summary>
        /// In this block a difference item takes the negated value of an absolute component, for
        /// example CsidXyzDx -1001 against CsidXyzX 1001 and CsidLabDb -1103 against CsidLabB 1103.
        /// </summary>
        CsidXyzDx = -1001,
        CsidXyzDy = -1002,
        CsidXyzDz = -1003,
        CsidLabDl = -1101,
        CsidLabDa = -1102,
        CsidLabDb = -1103,
        CsidLab99Da = -1122,
        CsidLab99Db = -1123,
        CsidLchDc = -1202,
        CsidLchDh = -1203,
        CsidLch99Dl = -1221,
        CsidLch99Dc = -1222,
        CsidLch99Dh = -1223,
        CsidYxyDx = -1302,
        CsidYxyDy = -1303,
        CsidLuvDu = -1402,
        CsidLuvDv = -1403,
        CsidDLuvDu = -1502,
        CsidDLuvDv = -1503,
        CsidHLabDl = -1601,
        CsidHLabDa = -1602,
        CsidHLabDb = -1603,
        CsidAssV = 1651,
        CsidAssC = -1652,
        CsidAssH = 1653,
        CsidAssA = -1662,
        CsidAssB = -1663,
        /// <summary>
        /// Color difference formulas occupy the 6000 range, most of them with negative values.
        /// </summary>
        CsidDeltaE1976 = -6000,
        CsidDeltaCMC = 6001,
        CsidDeltaE1994 = -6002,
        CsidDeltaE2000 = -6003,
        CsidDeltaEh = -6004,
        CsidDeltaEdin99 = -6005,
        CsidDeltaFmc2 = -6006,
        CsidDeltaNbs100 = -6007,
        CsidDeltaNbs200 = -6008,
        CsidDeltaJnd = -6010,
        CsidMi = 2100,
        CsidColor = 2110,
        CsidContrast = 2150,
        CsidNtsc = 2155,
        CsidSquare = 2156,
        CsidTdLuvT = 2161,
        CsidTdLuvDuv = 2162,
        CsidDominantWaveLength = 3051,
        CsidExcitationPurity = 3052,
        /// <summary>
        /// Strength values sit in the -4000 range, with each pseudo variant 100 below its plain
        /// counterpart, such as CsidStrengthX -4122 and CsidStrengthPseudoX -4222.
        /// </summary>
        CsidStrength = -4121,
        CsidStrengthX = -4122,
        CsidStrengthY = -4123,
        CsidStrengthZ = -4124,
        CsidStrengthPseudo = -4221,
        CsidStrengthPseudoX = -4222,
        CsidStrengthPseudoY = -4223,
        CsidStrengthPseudoZ = -4224,
        CsidMslH = 1701,
        CsidMslV = 1702,
        CsidMslC = 1703,
        CsidWlCie = 2201,
        CsidWlAstm = 2202,
        CsidWlHunter = 2203,
        CsidWlTaube = 2204,
        CsidWlStensby = 2205,
        CsidWlBerger = 2206,
        CsidWlAstmE31396C = 2207,
        CsidWlAstmE31396D50 = 2208,
        CsidWlAstmE31396D65 = 2209,
        CsidWlGanz = 2210,
        CsidYlD1925 = 2301,
        CsidYlAstmE31373 = 2302,
        CsidYlAstmE31396C = 2303,
        CsidYlAstmE31396D65 = 2304,
        CsidYlDlN6167C = 2305,
        CsidYlDlN6167D65 = 2306,
        CsidWbE313 = 2400,
        CsidTintClE = 2601,
        CsidTintAstmE31396C = 2607,
        CsidTintAstmE31396D50 = 2608,
        CsidTintAstmE31396D65 = 2609,
        CsidTintGanz = 2610,
        CsidStdDepth = 2701,
        CsidBrightnessTapPl = 2801,
        CsidBrightnessIso = 2802,
        CsidOpacityInfinite = 2901,
        CsidOpacityContrast = 2902,
        CsidHazeA = 2911,
        CsidHazeC = 2912,
        CsidRxC = 3001,
        CsidRxD65 = 3002,
        CsidRxA = 3003,
        CsidRyC = 3011,
        CsidRyD65 = 3012,
        CsidRyA = 3013,
        CsidRzC = 3021,
        CsidRzD65 = 3022,
        CsidRzA = 3023,
        CsidDensAb = 3031,
        CsidDensAg = 3032,
        CsidDensAr = 3033,
        CsidDensTb = 3041,
        CsidDensTg = 3042,
        CsidDensTr = 3043,
        /// <summary>
        /// Most items from here to CsidDDensTr negate an absolute item declared above, such as
        /// CsidDwiCie -2201 for CsidWlCie 2201 and CsidDrxA -3003 for CsidRxA 3003.
        /// </summary>
        CsidDwiCie = -2201,
        CsidDwiAstm = -2202,
        CsidDwiHunter = -2203,
        CsidDwiTaube = -2204,
        CsidDwiStensby = -2205,
        CsidDwiBerger = -2206,
        CsidDwiAstmE31396C = -2207,
        CsidDwiAstmE31396D50 = -2208,
        CsidDwiAstmE31396D65 = 2209,
        CsidDwiGanz = -2210,
        CsidDyiD1925 = -2301,
        CsidDyiAstmE31373 = -2302,
        CsidDyiAstmE31396C = -2303,
        CsidDyiAstmE31396D65 = -2304,
        CsidDyiDin6167C = -2305,
        CsidDyiDin6167D65 = -2306,
        CsidDwbE313 = -2400,
        CsidDTintCie = -2601,
        CsidDTintAstmE31396C = -2607,
        CsidDTintAstmE31396D50 = -2608,
        CsidDTintAstmE31396D65 = -2609,
        CsidDTintGanz = -2610,
        CsidDStdDepth = -2701,
        CsidDBrightnessTappi = -2801,
        CsidDBrightnessIso = -2802,
        CsidDOpacityInfinite = -2901,
        CsidDOpacityContrast = -2902,
        CsidDHazeA = -2911,
        CsidDHazeC = -2912,
        CsidDrxC = -3001,
        CsidDrxD65 = -3002,
        CsidDrxA = -3003,
        CsidDryC = -3011,
        CsidDryD65 = -3012,
        CsidDryA = -3013,
        CsidDrzC = -3021,
        CsidDrzD65 = -3020,
        CsidDrzA = -3023,
        CsidDDensAb = -3031,
        CsidDDensAg = -3032,
        CsidDDensAr = -3033,
        CsidDDensTb = -3041,
        CsidDDensTg = -3042,
        CsidDDensTr = -3043,
        CsidStrengthUser = -4000,
        CsidStrengthAppDec = -4101,
        CsidStrengthAppDed65 = -4102,
        CsidStrengthMaxAbs = -4103,
        CsidStrengthApparent = -4104,
        CsidStainTestC = -4231,
        CsidStainTestD65 = -4232,
        CsidGrayScaleC = -4241,
        CsidGrayScaleD65 = -4242,
        CsidGloss = 2120,
        /// <summary>
        /// The formula items take consecutive values from 2501 to 2503.
        /// </summary>
        CsidFormula01 = 2501,
        CsidFormula02 = 2502,
        CsidFormula03 = 2503
    }

    /// <summary>
    /// Stored as int, not ItemId, so casting it to ItemId may give a value with no named member; no
    /// check is made.
    /// </summary>
    public int SmnxItemId { get; }
    public int Digit { get; }
    public int StatisticsDigit { get; }

    /// <summary>
    /// Stores the three values unchanged and without checks; the get-only properties can't change
    /// afterwards, so changing any value means building a new item.
    /// </summary>
    public SmnxListItem(int smnxItemId, int digit, int statisticsDigit)
    {
        this.SmnxItemId = smnxItemId;
        this.Digit = digit;
        this.StatisticsDigit = statisticsDigit;
    }
}
