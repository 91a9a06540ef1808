/*
 * Groups instrument types with the ordered list of calibration data types each group uses, and
 * picks a default calibration data type for a given instrument. Each static field is one group.
 * The instances are not registered in any dictionary, so Default checks the groups one by one in a
 * fixed chain. When a group matches, the default is the first entry of its list, so list order as
 * well as membership decides the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Spectrometer.Abstractions.Constants;
using Konicaminolta;

namespace KonicaMinoltaCmSdk
{
    public class SpectrometerCalibrationDataType
    {
        /// <summary>
        /// Two-entry list with white first, so CALDATA_WHITE is the default for this instrument.
        /// </summary>
        public static readonly SpectrometerCalibrationDataType KonicaMinoltaCm25Cg = new SpectrometerCalibrationDataType(new List<InstrumentType>()
        {
            InstrumentType.KonicaMinoltaCm25CG
        }, new List<CalDataType>()
        {
            CalDataType.CALDATA_WHITE,
            CalDataType.CALDATA_BLACK
        });

        /// <summary>
        /// Both 26d variants share this list, and CALDATA_WHITE1 leads it, so each gets WHITE1 as
        /// the default.
        /// </summary>
        public static readonly SpectrometerCalibrationDataType KonicaMinoltaCm26Dg26D = new SpectrometerCalibrationDataType(new List<InstrumentType>()
        {
            InstrumentType.KonicaMinoltaCm26dG,
            InstrumentType.KonicaMinoltaCm26d
        }, new List<CalDataType>()
        {
            CalDataType.CALDATA_WHITE1,
            CalDataType.CALDATA_BLACK1,
            CalDataType.CALDATA_WHITE2,
            CalDataType.CALDATA_BLACK2
        });

        public static readonly SpectrometerCalibrationDataType KonicaMinoltaCm25D23D = new SpectrometerCalibrationDataType(new List<InstrumentType>()
        {
            InstrumentType.KonicaMinoltaCm25d, InstrumentType.KonicaMinoltaCm23d
        }, new List<CalDataType>()
        {
            CalDataType.CALDATA_WHITE,
            CalDataType.CALDATA_BLACK
        });


        /// <summary>
        /// Six numbered white and black pairs. WHITE1 comes first, so it is the M6 default.
        /// </summary>
        public static readonly SpectrometerCalibrationDataType KonicaMinoltaCmM6 = new SpectrometerCalibrationDataType(new List<InstrumentType>()
        {
            InstrumentType.KonicaMinoltaCmM6
        }, new List<CalDataType>()
        {
            CalDataType.CALDATA_WHITE1,
            CalDataType.CALDATA_BLACK1,
            CalDataType.CALDATA_WHITE2,
            CalDataType.CALDATA_BLACK2,
            CalDataType.CALDATA_WHITE3,
            CalDataType.CALDATA_BLACK3,
            CalDataType.CALDATA_WHITE4,
            CalDataType.CALDATA_BLACK4,
            CalDataType.CALDATA_WHITE5,
            CalDataType.CALDATA_BLACK5,
            CalDataType.CALDATA_WHITE6,
            CalDataType.CALDATA_BLACK6
        });

        /// <summary>
        /// Besides the plain white and black entries, this list has T_ and G_ entries.
        /// CALDATA_WHITE stays first and is the default.
        /// </summary>
        public static readonly SpectrometerCalibrationDataType KonicaMinoltaCm36Dg = new SpectrometerCalibrationDataType(new List<InstrumentType>()
        {
            InstrumentType.KonicaMinoltaCm36dG
        }, new List<CalDataType>()
        {
            CalDataType.CALDATA_WHITE,
            CalDataType.CALDATA_BLACK,
            CalDataType.CALDATA_T_WHITE,
            CalDataType.CALDATA_T_BLACK,
            CalDataType.CALDATA_G_WHITE30,
            CalDataType.CALDATA_G_WHITE20,
            CalDataType.CALDATA_G_WHITE85,
            CalDataType.CALDATA_G_BLACK85,
            CalDataType.CALDATA_G_BLACK20,
        });

        /// <summary>
        /// Covers only KonicaMinoltaCm36d. The G variant belongs to KonicaMinoltaCm36Dg above.
        /// </summary>
        public static readonly SpectrometerCalibrationDataType KonicaMinoltaCm36D = new SpectrometerCalibrationDataType(new List<InstrumentType>()
        {
            InstrumentType.KonicaMinoltaCm36d
        }, new List<CalDataType>()
        {
            CalDataType.CALDATA_WHITE1,
            CalDataType.CALDATA_BLACK1,
            CalDataType.CALDATA_WHITE2,
            CalDataType.CALDATA_BLACK2,
            CalDataType.CALDATA_G_WHITE,
            CalDataType.CALDATA_G_BLACK,
        });

        public static readonly SpectrometerCalibrationDataType KonicaMinoltaCm3700APlus = new SpectrometerCalibrationDataType(new List<InstrumentType>()
        {
            InstrumentType.KONICA_MINOLTA_CM_3700APlus
        }, new List<CalDataType>()
        {
            CalDataType.CALDATA_WHITE,
            CalDataType.CALDATA_BLACK,
            CalDataType.CALDATA_T_WHITE,
            CalDataType.CALDATA_T_BLACK,
            CalDataType.CALDATA_G_WHITE,
            CalDataType.CALDATA_G_BLACK,
            CalDataType.CALDATA_G_BASE
        });

        /// <summary>
        /// The instrument types this group applies to; Default tests membership with Contains.
        /// </summary>
        public readonly List<InstrumentType> InstrumentTypes;
        /// <summary>
        /// The group's calibration data types, in order. Default returns the first element, so
        /// reordering the list changes the default.
        /// </summary>
        public readonly List<CalDataType> Compatibility;

        private SpectrometerCalibrationDataType(List<InstrumentType> instrumentTypes, List<CalDataType> compatibility)
        {
            this.InstrumentTypes = instrumentTypes;
            this.Compatibility = compatibility;
        } 

        /// <summary>
        /// Tests the groups in declaration order and returns the first entry of the first matching
        /// group. Each instrument type appears in exactly one group, so the order would matter only
        /// if a type were added to two. For example, KonicaMinoltaCm36d misses the first five
        /// groups, since the 36Dg group lists only KonicaMinoltaCm36dG. It then matches
        /// KonicaMinoltaCm36D, giving CALDATA_WHITE1. First() would throw on an empty list, but
        /// every list here has entries.
        /// </summary>
        public static CalDataType? Default(InstrumentType instrumentType)
        {
            if (KonicaMinoltaCm25Cg.InstrumentTypes.Contains(instrumentType))
            {
                return KonicaMinoltaCm25Cg.Compatibility.First();
            }
            else if (KonicaMinoltaCm26Dg26D.InstrumentTypes.Contains(instrumentType))
            {
                return KonicaMinoltaCm26Dg26D.Compatibility.First();
            }
            else if (KonicaMinoltaCm25D23D.InstrumentTypes.Contains(instrumentType))
            {
                return KonicaMinoltaCm25D23D.Compatibility.First();
            }
            else if (KonicaMinoltaCmM6.InstrumentTypes.Contains(instrumentType))
            {
                return KonicaMinoltaCmM6.Compatibility.First();
            }
            else if (KonicaMinoltaCm36Dg.InstrumentTypes.Contains(instrumentType))
            {
                return KonicaMinoltaCm36Dg.Compatibility.First();
            }
            else if (KonicaMinoltaCm36D.InstrumentTypes.Contains(instrumentType))
            {
                return KonicaMinoltaCm36D.Compatibility.First();
            }
            else if (KonicaMinoltaCm3700APlus.InstrumentTypes.Contains(instrumentType))
            {
                return KonicaMinoltaCm3700APlus.Compatibility.First();
            }
            // Any instrument type outside every group yields null, which is why the return type is
            // nullable.
            return null;
        }
    }
}
