namespace Selratia.Domain.Constants
{
    /// <summary>
    /// Enum for the colorimetric sample type
    /// </summary>
    public enum COLORIMETRY_SAMPLE_TYPE
    {
        /// <summary>
        /// Sample type for white reduction, also known as opaque samples
        /// </summary>
        WHITE_REDUCTION = 0,

        /// <summary>
        /// Sample type for transparent inks (assumes air as white having very low number of scattering inits()
        /// </summary>
        TRANSPARENT_INK = 1,

        /// <summary>
        /// Sample type for transmission measurements, special for paper backside measurements
        /// </summary>
        TRANSMISSION = 2,

        /// <summary>
        /// Sample type for white reduction measurements when scattering pigments are involved.
        /// Lot of white is added to samples. Formula for K/S calcualtion is different
        /// </summary>
        WHITE_REDUCTION_WITH_SCATTERING_PIGMENTS = 3,
        //Formula : K/S = ((1-Rd)^2/Rd ) * ((1-Rinf)^2/Rinf ) * 1/C

        /// <summary>
        /// In case of textiles and paper printings on can alternatively measure
        /// the m2/Kg-L-value /in case of textile after final (yellowish) backing color(s).
        /// Sheets are always identical in mass/m2 or samples are backed by blackened paper.
        /// </summary>
        FULLSHADE = 4,

        /// <summary>
        /// In case of textiles and paper printings totally black text fill be calculated with K/S
        /// </summary>
        TEXTILE_PAPER = 5,
        Unknown, Original, Target, Copy, Ink, Solution, // values the Cq exchange mappers convert
        ColorimetricCalculationOnly,
        COLORANT,
        Standard,
        SUBSTRATE, USER_ENTERED,
        COATED, ILLUMINANT_D50_10, PREDICTED, PROCESS_REFERENCE_FROM_MMCHUB, shade,
        THICKNESS_DEFINITION,
    }
}
