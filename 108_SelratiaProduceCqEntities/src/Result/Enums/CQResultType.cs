/*
 * Result types; each explicitly numbered member names its display text through a LocalizationTag
 * resource file and key.
 */
#region Using Directives

using System.ComponentModel.DataAnnotations;
using Selratia.CustomProperties.Abstractions;

#endregion

namespace Selratia.Produce.Cq.Entities.Result.Enums
{

    public enum CQResultType
    {
        [LocalizationTag(ResourceFile="ENUM_RESULTTYPE", ResourceKey ="COLORMATCH_TEMPLATE")]
        COLORMATCH_TEMPLATE = 0,
        [LocalizationTag(ResourceFile = "ENUM_RESULTTYPE", ResourceKey = "COLORMATCH")]
        COLORMATCH = 1,
        [LocalizationTag(ResourceFile = "ENUM_RESULTTYPE", ResourceKey = "QC_TEMPLATE")]
        QC_TEMPLATE = 2,
        [LocalizationTag(ResourceFile = "ENUM_RESULTTYPE", ResourceKey = "QC")]
        QC = 3,
        /// <summary>
        /// The numbering jumps from 3 to 101, 111 and 121, so these values cannot be found by
        /// counting on from the ones above.
        /// </summary>
        [LocalizationTag(ResourceFile = "ENUM_RESULTTYPE", ResourceKey = "COLORMATCH_DALTELIX")]
        COLORMATCH_DALTELIX = 101,
        [LocalizationTag(ResourceFile = "ENUM_RESULTTYPE", ResourceKey = "COLORMATCH_DALTELIX_FS")]
        COLORMATCH_DALTELIX_FS = 111,
        [LocalizationTag(ResourceFile = "ENUM_RESULTTYPE", ResourceKey = "INKMATCH")]
        INKMATCH = 121,
        [LocalizationTag(ResourceFile = "ENUM_RESULTTYPE", ResourceKey = "TEMPORARY")]
        TEMPORARY = 999,
        /// <summary>
        /// These are implicit after TEMPORARY = 999, so Unknown is 1000 and Comparison is 1007;
        /// none carries a LocalizationTag.
        /// </summary>
        Unknown, Measurement, Calibration, SubSpectralFunctionEvaluation, Migration, Primaries, Thickness, Comparison // values the Cq exchange mappers convert
    }

}
