namespace Selratia.Domain.Constants;

/// <summary>
/// Specifies the result types. Each result type is following a target color in different mode and manner.
/// </summary>
/// <remarks>
/// Each result type is defined in the columns LabTarget, ResultID, ReferenceColor, CorrectedSolidRecipe and Job of the results.
/// In order to differentiate between the primary job that the sample was created with and the later, corrected version on of the job for a sample, the job ID is leading.
/// In this case Job stores the Job_OID of the measurement (primary) job, whereas the ReferenceColor stores the Job_OID of the secondary (correction) job. 
/// Different columns of the Results table are then utilized as follows:
/// <para>
/// | ID | Name             | LabTarget | Job (Job_OID) | Job_REF (ReferenceColor) | Job_CORR (CorrectedSolidRecipe)   |
/// | -- | ---------------- | --------- | ------------- | ------------------------ | --------------------------------- |
/// | 0  | COLORMATCH_TPL   | t         | j             |                          |                                   |
/// | 1  | COLORMATCH       | t         | j             | r                        |                                   |
/// | 2  | QC_TPL           | r         | j             | r                        |                                   |
/// | 3  | QC               | r         | j             | r                        |                                   |
/// </para>
/// </remarks>
public enum RESULT_TYPE
{
    /// <summary>
    /// Initial match/search for the target - no correction necessary
    /// </summary>
    COLORMATCH_TEMPLATE,

    /// <summary>
    /// Match of standard for correction - Result for Standard Evaluation
    /// </summary>
    COLORMATCH,

    /// <summary>
    /// QC Job Target evaluation (first without limits)
    /// </summary>
    QC_TEMPLATE,

    /// <summary>
    /// QC Job or QC Sequence created from the template (evaluation limits)
    /// </summary>
    QC,

    #region Results from Ramses

    /// <summary>
    /// Values from 101 upward are kept apart from the four core result types above; do not
    /// renumber, since stored rows hold these numbers.
    /// </summary>
    COLORMATCH_DALTELIX = 101,
    COLORMATCH_DALTELIX_FS = 111,
    INKMATCH = 121,

    #endregion

    /// <summary>
    /// Kept far from every other value so a temporary result never collides with a real result
    /// type.
    /// </summary>
    TEMPORARY = 999,
    Unknown, Measurement, Calibration, SubSpectralFunctionEvaluation, Migration, Primaries, Thickness, Comparison, // values the Cq exchange mappers convert
    ResultType_Producible,
    COLORTOL_RELATED,
    RECIPE,
    RASTERIMAGE,
    INK_COORDINATES_CAUGHT_NOT_REMAKEABLE,
    Physical,
    Target, DESIGN,
    RecipeMeasurement,
}
