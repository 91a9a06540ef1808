/*
 * Sample types numbered 0 to 13, most carrying a LocalizationTag that names the resource file
 * ENUM_SAMPLE_TYPE and a key for display text.
 */
#region Using Directives

using System.ComponentModel.DataAnnotations;
using Selratia.CustomProperties.Abstractions;

#endregion

namespace Selratia.Produce.Cq.Entities.Sample.Enums
{

    public enum CQSAMPLE_TYPEEnum
    {
        /// <summary>
        /// The resource key is Undefined, not the member name; CatalogShade, Calibration_Backing
        /// and StandardTemplate likewise use keys that differ from their names.
        /// </summary>
        [LocalizationTag(ResourceKey = "Undefined", ResourceFile = "ENUM_SAMPLE_TYPE")]
        Unspecified = 0,

        [LocalizationTag(ResourceKey = "Backing", ResourceFile = "ENUM_SAMPLE_TYPE")]
        Backing = 1,

        [LocalizationTag(ResourceKey = "Catalog_Shade", ResourceFile = "ENUM_SAMPLE_TYPE")]
        CatalogShade = 2,

        [LocalizationTag(ResourceKey = "Standard", ResourceFile = "ENUM_SAMPLE_TYPE")]
        Standard = 3,

        /// <summary>
        /// Target is the one member without a LocalizationTag, so no resource key is attached to
        /// it.
        /// </summary>
        Target = 4,

        [LocalizationTag(ResourceKey = "Predicted", ResourceFile = "ENUM_SAMPLE_TYPE")]
        Predicted = 5,

        [LocalizationTag(ResourceKey = "Real", ResourceFile = "ENUM_SAMPLE_TYPE")]
        Real = 6,

        [LocalizationTag(ResourceKey = "Calibration", ResourceFile = "ENUM_SAMPLE_TYPE")]
        Calibration = 7,

        [LocalizationTag(ResourceKey = "Calibration_BackingThickness", ResourceFile = "ENUM_SAMPLE_TYPE")]
        Calibration_Backing = 8,

        [LocalizationTag(ResourceKey = "Produced", ResourceFile = "ENUM_SAMPLE_TYPE")]
        Produced = 9,

        [LocalizationTag(ResourceKey = "Temporary", ResourceFile = "ENUM_SAMPLE_TYPE")]
        Temporary = 10,

        [LocalizationTag(ResourceKey = "JobLimitHolder", ResourceFile = "ENUM_SAMPLE_TYPE")]
        JobLimitHolder = 11,

        [LocalizationTag(ResourceKey = "Standard_Template", ResourceFile = "ENUM_SAMPLE_TYPE")]
        StandardTemplate = 12,

        [LocalizationTag(ResourceKey = "Whitebase", ResourceFile = "ENUM_SAMPLE_TYPE")]
        Whitebase = 13
    }
}
