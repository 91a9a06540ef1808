using System.Diagnostics.CodeAnalysis;

namespace Selratia.Produce.ProductionAssessment.Domain.Exceptions;

/// <summary>
/// Responsible to centralized all messages for ProductionAssessment domain error exceptions
/// </summary>
[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "By design")]
public static class ErrorMetadata
{
    /// <summary>
    /// Generic error.
    /// </summary>
    public const string GENERIC_ERROR = "generic_error";

    /// <summary>
    /// Missing assessment identifier.
    /// </summary>
    public const string MISSING_ASSESSMENT_IDENTIFIER = "missing_assessment_identifier";

    /// <summary>
    /// Invalid assessment container type.
    /// </summary>
    public const string INVALID_ASSESSMENT_CONTAINER_TYPE = "invalid_assessment_container_type";

    /// <summary>
    /// Invalid assessment type.
    /// </summary>
    public const string INVALID_ASSESSMENT_TYPE = "invalid_assessment_type";

    /// <summary>
    /// Missing measurement.
    /// </summary>
    public const string MISSING_MEASUREMENT = "missing_measurement";

    /// <summary>
    /// invalid assessment identifier - no batchId.
    /// </summary>
    public const string INVALID_ASSESSMENT_IDENTIFIER_NO_BATCHID = "invalid_assessment_identifier_no_batchId";

    /// <summary>
    /// invalid assessment identifier - no sampleId.
    /// </summary>
    public const string INVALID_ASSESSMENT_IDENTIFIER_NO_SAMPLEID = "invalid_assessment_identifier_no_sampleId";

    /// <summary>
    /// invalid assessment identifier - no container type specified.
    /// </summary>
    public const string INVALID_ASSESSMENT_IDENTIFIER_NO_CONTAINERTYPE = "invalid_assessment_identifier_no_containertype";

    /// <summary>
    /// invalid assessment identifier - no assessment type specified.
    /// </summary>
    public const string INVALID_ASSESSMENT_IDENTIFIER_NO_ASSESSMENTTYPE = "invalid_assessment_identifier_no_assessmenttype";

    /// <summary>
    /// invalid fact conditions - no instrumentTypeId.
    /// </summary>
    public const string INVALID_FACT_CONDITIONS_NO_INSTRUMENTTYEPID = "invalid_fact_conditions_no_instrumentTypeId";

    /// <summary>
    /// invalid fact conditions - no instrumentSerialNumber.
    /// </summary>
    public const string INVALID_FACT_CONDITIONS_NO_INSTRUMENTSERIALNUMBER = "invalid_fact_conditions_no_instrumentSerialNumber";

    /// <summary>
    /// invalid fact conditions - no aperture.
    /// </summary>
    public const string INVALID_FACT_CONDITIONS_NO_APERTURE = "invalid_fact_conditions_no_aperture";

    /// <summary>
    /// missing spectral data
    /// </summary>
    public const string MISSING_SPECTRAL_DATA = "missing_spectral_data";

    /// <summary>
    /// missing color coordinates in LabCH
    /// </summary>
    public const string MISSING_COLORCOORDLABCH = "missing_colorcoordlabch";

    /// <summary>
    /// missing fact conditions
    /// </summary>
    public const string MISSING_FACT_CONDITIONS = "missing_fact_conditions";

    /// <summary>
    /// Measurement filter mismatch.
    /// </summary>
    public const string MEASUREMENT_FILTER_MISMATCH = "measurement_filter_mismatch";

    /// <summary>
    /// Measurement specularGeometryType mismatch.
    /// </summary>
    public const string MEASUREMENT_SPECULARGEOMETRYTYPE_MISMATCH = "measurement_speculargeometrytype_mismatch";

    /// <summary>
    /// Assessment job not found.
    /// </summary>
    public const string PA_JOBDETAIL_NOTFOUND = "pa_jobdetail_notfound";

    /// <summary>
    /// jobdetail - "batchId"
    /// </summary>
    public const string PA_JOBDETAIL_BATCHID = "pa_jobdetail_batchId";

    /// <summary>
    /// jobdetail - "sampleId"
    /// </summary>
    public const string PA_JOBDETAIL_SAMPLEID = "pa_jobdetail_sampleId";

    /// <summary>
    /// jobdetail - "containerType"
    /// </summary>
    public const string PA_JOBDETAIL_CONTAINERTYPE = "pa_jobdetail_containerType";

    /// <summary>
    /// jobdetail - "assessmenttype"
    /// </summary>
    public const string PA_JOBDETAIL_ASSESSMENTTYPE = "pa_jobdetail_assessmenttype";

    /// <summary>
    /// Over-black spectral data missing.
    /// </summary>
    public const string MISSING_OVERBLACK_SPECTRAL_DATA = "missing_over-black_spectral_data";

    /// <summary>
    /// The specified search mode is not enabled
    /// </summary>
    public const string PA_SEARCHMODE_NOT_ENABLED = "pa_search_mode_not_enabled";

    /// <summary>
    /// Job is not correctable - found in not acceptable state
    /// </summary>
    public const string PA_JOBDETAIL_NOT_ACCEPTABLE = "pa_jobdetail_not_acceptable";

    /// <summary>
    /// Error while accepting existing recipe.
    /// </summary>
    public const string ACCEPT_WITHOUT_CORRECTION = "accept_existing_problem";

    /// <summary>
    /// Error while sending correction data.
    /// </summary>
    public const string APPROVE_WITH_CORRECTION = "send_correction_problem";

    /// <summary>
    /// Can maximum capacity exceeded.
    /// </summary>
    public const string CAN_MAX_CAPACITY_EXCEEDED = "can_max_capacity_exceeded";

    /// <summary>
    /// Shade color not found.
    /// </summary>
    public const string SHADECOLOR_NOTFOUND = "shade_color_notfound";

    /// <summary>
    /// Invalid tolerance attribute oid.
    /// </summary>
    public const string INVALID_TOLERANCE_ATTRIBUTE = "invalid_tolerance";

    /// <summary>
    /// Duplicate name.
    /// </summary>
    public const string DUPLICATE_NAME = "duplicate_name";

    /// <summary>
    /// Ingredient not found.
    /// </summary>
    public const string INGREDIENT_NOT_FOUND = "ingredient_not_found";

    /// <summary>
    /// Found invalid fixed ingredients.
    /// </summary>
    public const string INVALID_FIXED_INGREDIENTS = "invalid_fixed_ingredients";

    /// <summary>
    /// Color quality job not found.
    /// </summary>
    public const string COLOR_QUALITY_JOB_NOT_FOUND = "color_quality_job_not_found";

    /// <summary>
    /// No spectral data for the target.
    /// </summary>
    public const string NO_SPECTRAL_DATA_FOR_TARGET = "no_spectral_data_for_target";

    /// <summary>
    /// Found missing custom properties
    /// </summary>
    public const string MISSING_CUSTOM_PROPERTIES = "missing_custom_properties";

    /// <summary>
    /// Invalid custom properties - no propertyTypeId.
    /// </summary>
    public const string INVALID_CUSTOM_PROPERTY_NO_PROPERTYTYPEID = "invalid_custom_property_no_propertyTypeId";

    /// <summary>
    /// Custom properties update not allowed.
    /// </summary>
    public const string CUSTOM_PROPERTY_UPDATE_NOT_ALLOWED = "custom_property_upd_not_allowed";

    /// <summary>
    /// Invalid custom property.
    /// </summary>
    public const string INVALID_CUSTOM_PROPERTY = "invalid_custom_property";

    /// <summary>
    /// One or more custom properties are missing
    /// </summary>
    public const string INVALID_CUSTOM_PROPERTY_IDS = "invalid_custom_property_ids";

    /// <summary>
    /// Invalid pagination.
    /// </summary>
    public const string INVALID_PAGINATION = "invalid_pagination";

    /// <summary>
    /// Invalid sorting.
    /// </summary>
    public const string INVALID_SORTING = "invalid_sorting";

    /// <summary>
    /// Invalid group status given.
    /// </summary>
    public const string INVALID_GROUP_STATUS = "invalid_group_status";

    /// <summary>
    /// Invalid group type given.
    /// </summary>
    public const string INVALID_GROUP_TYPE = "invalid_group_type";

    /// <summary>
    /// Problems while creating target measurements.
    /// </summary>
    public const string CREATE_TARGETMEASUREMENTS_PROBLEM = "create_targetmeasurements_problem";

    /// <summary>
    /// Problems while updating the job target.
    /// </summary>
    public const string UPDATE_JOBTARGET_PROBLEM = "update_jobtarget_problem";

    /// <summary>
    /// Invalid job status
    /// </summary>
    public const string INVALID_JOB_STATUS = "invalid_job_status";

    /// <summary>
    /// Invalid assessment job type.
    /// </summary>
    public const string INVALID_ASSESSMENTJOBTYPE = "invalid_assessment_job_type";

    /// <summary>
    /// Problems while deleting data.
    /// </summary>
    public const string DELETE_PROBLEM = "delete_problem";

    /// <summary>
    /// Invalid search type.
    /// </summary>
    public const string INVALID_SEARCH_TYPE = "invalid_search_type";

    /// <summary>
    /// Library element not found.
    /// </summary>
    public const string PA_LIBRARYELEMENT_NOTFOUND = "pa_libraryelement_notfound";

    /// <summary>
    /// Library element has no spectral data.
    /// </summary>
    public const string PA_LIBRARYELEMENT_NOSPECTRALDATA = "pa_libraryelement_nospectraldata";

    /// <summary>
    /// Invalid library element type.
    /// </summary>
    public const string INVALID_LIBRARYELEMENT_TYPE = "invalid_libraryelement_type";

    /// <summary>
    /// Missing library element.
    /// </summary>
    public const string MISSING_LIBRARYELEMENT = "missing_libraryelement";

    /// <summary>
    /// Correction permission missing.
    /// </summary>
    public const string CORRECTION_PERMISSION_MISSING = "correction_permission_missing";

    /// <summary>
    /// Measurement not allowed.
    /// </summary>
    public const string PA_MEASUREMENT_NOT_ALLOWED = "pa_measurement_not_allowed";

    /// <summary>
    /// Unsupported spectrum format.
    /// </summary>
    public const string UNSUPPORTED_SPECTRUM_FORMAT = "unsupported_spectrum_format";

    /// <summary>
    /// Missing measurement spectrum condition.
    /// </summary>
    public const string MEASUREMENT_SPECTRUM_CONDITION_MISSING = "measurement_spectrum_condition_missing";

    /// <summary>
    /// Physical sample missing.
    /// </summary>
    public const string PHYSICAL_SAMPLE_MISSING = "physical_sample_missing";

    /// <summary>
    /// Previous sample not measured.
    /// </summary>
    public const string PREVIOUS_SAMPLE_NOT_MEASURED = "previous_sample_not_measured";

    /// <summary>
    /// Error while approving a recipe without correction.
    /// </summary>
    public static readonly ErrorInfo ApproveWithoutCorrection = new(ACCEPT_WITHOUT_CORRECTION, "Error while approving recipe without correction");

    /// <summary>
    /// Error for assessment job not found.
    /// </summary>
    public static readonly ErrorInfo AssessmentJobNotFound = new(PA_JOBDETAIL_NOTFOUND, "Assessment job not found");

    /// <summary>
    /// Error for max capacity exceeded.
    /// </summary>
    public static readonly ErrorInfo CanCapacityExceeded = new(CAN_MAX_CAPACITY_EXCEEDED, "Can capacity exceeded");

    /// <summary>
    /// Error creating target measurements.
    /// </summary>
    public static readonly ErrorInfo CreateTargetMeasurements = new(CREATE_TARGETMEASUREMENTS_PROBLEM, "Error while creating target measurements");

    /// <summary>
    /// Error custom property update is not allowed
    /// </summary>
    public static readonly ErrorInfo CustomPropertiesUpdNotAllowed = new(CUSTOM_PROPERTY_UPDATE_NOT_ALLOWED, "Custom property update not allowed");

    /// <summary>
    /// Error custom property missing values
    /// </summary>
    public static readonly ErrorInfo CustomPropertyMissingValues = new(INVALID_CUSTOM_PROPERTY, "One or more custom properties are missing");

    /// <summary>
    /// Error while delete an entity
    /// </summary>
    public static readonly ErrorInfo DeleteOperation = new(DELETE_PROBLEM, "Error while deleting item");

    /// <summary>
    /// Error for invalid assessment job type.
    /// </summary>
    public static readonly ErrorInfo InvalidAssessmentJobType = new(INVALID_ASSESSMENTJOBTYPE, "Invalid assessment job type");

    /// <summary>
    /// Error invalid job status
    /// </summary>
    public static readonly ErrorInfo InvalidJobStatus = new(INVALID_JOB_STATUS, "Invalid job status");

    /// <summary>
    /// Error for measurement filter mismatch.
    /// </summary>
    public static readonly ErrorInfo MeasurementFilterMismatch = new(MEASUREMENT_FILTER_MISMATCH, "Measurement filter mismatch");

    /// <summary>
    /// Error for missing over-black spectral data.
    /// </summary>
    public static readonly ErrorInfo OverBlackSpectralDataMissing = new(MISSING_OVERBLACK_SPECTRAL_DATA, "Over-black spectral data missing");

    /// <summary>
    /// Error for invalid production assessment state.
    /// </summary>
    public static readonly ErrorInfo InvalidProductionAssessmentState = new(PA_JOBDETAIL_NOT_ACCEPTABLE, "Invalid production assessment state");

    /// <summary>
    /// Error for production assessment search mode not enabled.
    /// </summary>
    public static readonly ErrorInfo ProductionAssessmentSearchModeNotEnabled = new(PA_SEARCHMODE_NOT_ENABLED, "Search mode is not enabled");

    /// <summary>
    /// Error while approving a recipe with correction.
    /// </summary>
    public static readonly ErrorInfo ApproveWithCorrection = new(APPROVE_WITH_CORRECTION, "Error while approving recipe with correction");

    /// <summary>
    /// Error for shade color not found.
    /// </summary>
    public static readonly ErrorInfo ShadeColorNotFound = new(SHADECOLOR_NOTFOUND, "Shade color not found");

    /// <summary>
    /// Error for invalid tolerance attribute oid.
    /// </summary>
    public static readonly ErrorInfo InvalidToleranceAttributeOid = new(INVALID_TOLERANCE_ATTRIBUTE, "Invalid tolerance attribute oid");

    /// <summary>
    /// Error for update target assessment job.
    /// </summary>
    public static readonly ErrorInfo UpdateAssessmentJobTarget = new(UPDATE_JOBTARGET_PROBLEM, "Error while updating job target");

    /// <summary>
    /// Error for generic error case
    /// </summary>
    public static readonly ErrorInfo Generic = new(GENERIC_ERROR, "An error occurred while processing the request");

    /// <summary>
    /// Error for library element not found case
    /// </summary>
    public static readonly ErrorInfo LibraryElementNotFound = new(PA_LIBRARYELEMENT_NOTFOUND, "Library element not found");

    /// <summary>
    /// Error for library element has no spectral data case
    /// </summary>
    public static readonly ErrorInfo LibraryElementSpectralDataMissing = new(PA_LIBRARYELEMENT_NOSPECTRALDATA, "No spectral data");

    /// <summary>
    /// Error for re-measurement is not allowed without edit-sample permission.
    /// </summary>
    public static readonly ErrorInfo MeasurementNotAllowed = new(PA_MEASUREMENT_NOT_ALLOWED, "Re-measurement not allowed without edit-sample permission");

    /// <summary>
    /// Error for measurement SpecularGeometryType mismatch.
    /// </summary>
    public static readonly ErrorInfo MeasurementSpecularGeometryTypeMismatch = new(MEASUREMENT_SPECULARGEOMETRYTYPE_MISMATCH, "Incompatible geometry for measurement (change spectrometer)!");

    /// <summary>
    /// Error for duplicate name.
    /// </summary>
    public static readonly ErrorInfo DuplicateName = new(DUPLICATE_NAME, "Name already exists!");

    /// <summary>
    /// Ingredient not found.
    /// </summary>
    public static readonly ErrorInfo IngredientNotFound = new(INGREDIENT_NOT_FOUND, "Ingredient not found!");

    /// <summary>
    /// Invalid fixed ingredients.
    /// </summary>
    public static readonly ErrorInfo InvalidFixedIngredients = new(INVALID_FIXED_INGREDIENTS, "Fixed ingredient is not present in the recipe!");

    /// <summary>
    /// Error for color quality job not found.
    /// </summary>
    public static readonly ErrorInfo ColorQualityJobNotFound = new(COLOR_QUALITY_JOB_NOT_FOUND, "Color quality job not found!");

    /// <summary>
    /// Found an error attempting to calculate matching about spectral data that do not exist.
    /// </summary>
    public static readonly ErrorInfo NoSpectralDataForTarget = new(NO_SPECTRAL_DATA_FOR_TARGET, "There is no spectral data for the target AND the targetId of the request was not found inside of the existing job for the assessment.");

    /// <summary>
    /// Error for token is missing correction permission
    /// </summary>
    public static readonly ErrorInfo CorrectionPermissionMissing = new(CORRECTION_PERMISSION_MISSING, "Recipe correction permission missing");

    /// <summary>
    /// Error for unsupported spectrum format.
    /// </summary>
    public static readonly ErrorInfo UnsupportedSpectrumFormat = new(UNSUPPORTED_SPECTRUM_FORMAT, "Unsupported spectrum format");

    /// <summary>
    /// Error for physical sample missing.
    /// </summary>
    public static readonly ErrorInfo PhysicalSampleMissing = new(PHYSICAL_SAMPLE_MISSING, "Physical sample missing");

    /// <summary>
    /// Error for previous sample not measured.
    /// </summary>
    public static readonly ErrorInfo PreviousSampleNotMeasured = new(PREVIOUS_SAMPLE_NOT_MEASURED, "Previous sample not measured");

    /// <summary>
    /// Error for missing sample id in assessment identifier.
    /// </summary>
    public static readonly ErrorInfo MissingSampleId = new(INVALID_ASSESSMENT_IDENTIFIER_NO_SAMPLEID, "Assessment identifier has no sample id");

    /// <summary>
    /// Error for missing measurement spectrum condition.
    /// </summary>
    public static readonly ErrorInfo MeasurementSpectrumConditionMissing = new(MEASUREMENT_SPECTRUM_CONDITION_MISSING, "Measurement spectrum condition missing");
}
