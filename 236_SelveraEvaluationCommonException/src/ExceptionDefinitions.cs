/*
 * Defines a closed catalogue of error definitions, each pairing an enum member with a snake_case
 * code and a message, and keeps every one in a static registry keyed by that enum member. The
 * entries are static readonly instances built through the private constructor, which registers
 * each instance as it is created, so the set is fixed once the type has initialized. Exception
 * classes in this document pick one entry and hand it to DomainException together with an HTTP
 * status and optional additional data. GetAll exposes the registered entries for enumeration.
 */
namespace Selvera.Evaluation.Common.Exceptions;

/// <summary>
/// Members take implicit integer values from 0 in declaration order, so inserting one anywhere but
/// the end renumbers every member after it; each member has exactly one definition field below,
/// used as its registry key.
/// </summary>
public enum ExceptionTypeEnum
{
    GenericError,
    JobNotFound,
    TemplateNotFound,
    DuplicateTemplateName,
    DefaultTemplateNotDeletable,
    NoImportIlluminants,
    ImportParserError,
    NoColorsImported,
    UnsupportedFileFormat,
    InvalidCustomProperty,
    FileSizeExceeded,
    DuplicateJobTarget,
    NoMeasurementIlluminants,
    InvalidMeasuredColorRequest,
    EmptyMeasurementSpectrum,
    RequestValidationFailed,
    ImportedColorNotFound,
    UnsupportedMeasurementCondition,
    UnsupportedSpectrumFormat,
    UnsupportedColorCoordinateSpace,
    InvalidColorCoordinate,
    InvalidIlluminantObserver,
    ColorCoordinateOutOfRange,
    TargetColorNotFound,
    JobNotArchived,
    JobHistoryNotFound,
    JobArchived,
    ColorNameRequired,
    JobHasNoTargetStandard,
    QtxExportError,
    JobStandardNotFound,
    TemplateIncomplete,
    BatchNotFound,
    AmbiguousTarget,
    InvalidJobStateForOperation,
    JobTargetDeleteRequiresConfirmation,
    JobNameRequired,
    MeasurementNameSchemaRequired,
    NoSpectrumDefined,
    InvalidMeasurementSpectra,
    EmptyUserGroupList,
    UnresolvedJobName,
    BatchDeleteNotAllowedForJobStatus,
    BatchRenameNotAllowedForJobStatus,
    BatchNameAlreadyExists,
    JobHasNoTarget,
    JobStatusTransitionNotAllowed
}

public class ExceptionDefinitions
{
    /// <summary>
    /// Must stay declared above every definition field: static initializers run in textual order
    /// and each definition's constructor adds itself here, so a dictionary declared later would
    /// still be null and type initialization would fail.
    /// </summary>
    private static readonly Dictionary<ExceptionTypeEnum, ExceptionDefinitions> AllExceptions = new();

    /// <summary>
    /// Like every entry, its code is the lowercase snake_case form of its enum member's name.
    /// </summary>
    public static readonly ExceptionDefinitions GenericError = new(ExceptionTypeEnum.GenericError, "generic_error",
        "An unexpected error occured");

    /// <summary>
    /// Reached through JobNotFoundException, which goes via EntityNotFoundException, so it carries
    /// HTTP 404 and the job id text as additional data.
    /// </summary>
    public static readonly ExceptionDefinitions JobNotFound = new(ExceptionTypeEnum.JobNotFound, "job_not_found",
        "Job not found. Id: ");

    /// <summary>
    /// TemplateNotFoundException passes the template id string unchanged, unlike the Guid-based
    /// not-found types, still with HTTP 404.
    /// </summary>
    public static readonly ExceptionDefinitions TemplateNotFound = new(ExceptionTypeEnum.TemplateNotFound,
        "template_not_found", "Template not found. Id: ");

    /// <summary>
    /// DuplicateTemplateNameException attaches the clashing name as data and HTTP 409 Conflict.
    /// </summary>
    public static readonly ExceptionDefinitions DuplicateTemplateName = new(ExceptionTypeEnum.DuplicateTemplateName,
        "duplicate_template_name", "Template name already exists. Name: ");

    /// <summary>
    /// Its exception passes no additional data, so the message is a complete sentence without a
    /// trailing label.
    /// </summary>
    public static readonly ExceptionDefinitions DefaultTemplateNotDeletable = new(ExceptionTypeEnum.DefaultTemplateNotDeletable,
        "default_template_not_deletable", "The default template cannot be deleted.");

    /// <summary>
    /// InvalidCustomPropertyException accepts null data, so this entry may be raised with no value
    /// for its trailing label.
    /// </summary>
    public static readonly ExceptionDefinitions InvalidCustomProperty = new(ExceptionTypeEnum.InvalidCustomProperty,
        "invalid_custom_property", "Invalid custom property: ");

    /// <summary>
    /// Mirrors NoMeasurementIlluminants below: both take a job id with HTTP 400 and differ in code
    /// and one word of the message, so Code tells the two cases apart.
    /// </summary>
    public static readonly ExceptionDefinitions NoImportIlluminants = new(
        ExceptionTypeEnum.NoImportIlluminants,
        "no_import_illuminants",
        "Job has no tolerance illuminants configured. Cannot compute color coordinates. JobId: "
    );

    /// <summary>
    /// ImportParserErrorException may wrap the parser's exception but never attaches additional
    /// data.
    /// </summary>
    public static readonly ExceptionDefinitions ImportParserError = new(ExceptionTypeEnum.ImportParserError,
        "import_parser_error", "Exception thrown by import parser");

    public static readonly ExceptionDefinitions NoColorsImported = new(ExceptionTypeEnum.NoColorsImported,
        "no_colors_imported", "The file may be empty or undreadable. Try exporting it again from your source application and upload again");

    /// <summary>
    /// UnsupportedFileFormatException pairs it with the rejected file extension as data and HTTP
    /// 400.
    /// </summary>
    public static readonly ExceptionDefinitions UnsupportedFileFormat = new(ExceptionTypeEnum.UnsupportedFileFormat,
        "unsupported_file_format", "File format not supported. Extension: ");

    /// <summary>
    /// FileSizeExceededException refers to this field by its exact spelling and passes the maximum
    /// size text as data.
    /// </summary>
    public static readonly ExceptionDefinitions FileSizeExceeeded = new(ExceptionTypeEnum.FileSizeExceeded,
        "file_size_exceeded", "File size limit exceeded. Max size: ");

    public static readonly ExceptionDefinitions DuplicateJobTarget = new(ExceptionTypeEnum.DuplicateJobTarget,
        "duplicate_job_target", "Target already exists on job. Id: ");

    public static readonly ExceptionDefinitions NoMeasurementIlluminants = new(
        ExceptionTypeEnum.NoMeasurementIlluminants,
        "no_measurement_illuminants",
        "Job has no tolerance illuminants configured. Cannot compute measured color coordinates. JobId: "
    );

    /// <summary>
    /// Raised without data by InvalidMeasuredColorRequestException, with HTTP 400.
    /// </summary>
    public static readonly ExceptionDefinitions InvalidMeasuredColorRequest = new(
        ExceptionTypeEnum.InvalidMeasuredColorRequest,
        "invalid_measured_color_request",
        "Exactly one of SingleMeasurement or AveragedMeasurement must be provided."
    );

    /// <summary>
    /// EmptyMeasurementSpectrumException supplies the name of the empty field as data.
    /// </summary>
    public static readonly ExceptionDefinitions EmptyMeasurementSpectrum = new(
        ExceptionTypeEnum.EmptyMeasurementSpectrum,
        "empty_measurement_spectrum",
        "Measurement spectrum must contain at least one row. Field: "
    );

    public static readonly ExceptionDefinitions UnsupportedMeasurementCondition = new(
        ExceptionTypeEnum.UnsupportedMeasurementCondition,
        "unsupported_measurement_condition",
        "Measurement condition is not supported: "
    );

    public static readonly ExceptionDefinitions UnsupportedSpectrumFormat = new(
        ExceptionTypeEnum.UnsupportedSpectrumFormat,
        "unsupported_spectrum_format",
        "Measurement spectrum could not be processed: "
    );

    /// <summary>
    /// RequestValidationException supplies the whole validation error text as one data string.
    /// </summary>
    public static readonly ExceptionDefinitions RequestValidationFailed = new(
        ExceptionTypeEnum.RequestValidationFailed,
        "request_validation_failed",
        "Request validation failed: "
    );

    public static readonly ExceptionDefinitions ImportedColorNotFound = new(ExceptionTypeEnum.ImportedColorNotFound,
        "imported_color_not_found", "Imported color not found. Id: ");

    public static readonly ExceptionDefinitions UnsupportedColorCoordinateSpace = new(
        ExceptionTypeEnum.UnsupportedColorCoordinateSpace,
        "unsupported_color_coordinate_space",
        "Color coordinate space is not supported: "
    );

    /// <summary>
    /// InvalidColorCoordinateException's only constructor requires an inner exception, so this
    /// entry always arrives with its cause attached.
    /// </summary>
    public static readonly ExceptionDefinitions InvalidColorCoordinate = new(
        ExceptionTypeEnum.InvalidColorCoordinate,
        "invalid_color_coordinate",
        "Color coordinate values could not be processed: "
    );

    public static readonly ExceptionDefinitions InvalidIlluminantObserver = new(ExceptionTypeEnum.InvalidIlluminantObserver,
        "invalid_illuminant_observer", "The illuminant observer value is not valid for the operation.");

    public static readonly ExceptionDefinitions ColorCoordinateOutOfRange = new(
        ExceptionTypeEnum.ColorCoordinateOutOfRange,
        "color_coordinate_out_of_range",
        "Color coordinate value is out of the allowed range: "
    );

    public static readonly ExceptionDefinitions TargetColorNotFound = new(ExceptionTypeEnum.TargetColorNotFound,
        "target_color_not_found", "Target color not found. Id: ");

    /// <summary>
    /// Goes out as 409 Conflict, while JobHistoryNotFound below goes out as 404 through
    /// EntityNotFoundException, with an optional version suffix on the id.
    /// </summary>
    public static readonly ExceptionDefinitions JobNotArchived = new(ExceptionTypeEnum.JobNotArchived,
        "job_not_archived", "Job must be archived before it can be restored. Id: ");

    public static readonly ExceptionDefinitions JobHistoryNotFound = new(ExceptionTypeEnum.JobHistoryNotFound,
        "job_history_not_found", "No archived history found to restore. Id: ");

    /// <summary>
    /// JobArchivedException sends this with the job id and HTTP 409 Conflict.
    /// </summary>
    public static readonly ExceptionDefinitions JobArchived = new(ExceptionTypeEnum.JobArchived, "job_archived",
        "Archived jobs cannot be duplicated. Id: ");

    public static readonly ExceptionDefinitions ColorNameRequired = new(ExceptionTypeEnum.ColorNameRequired,
        "color_name_required",
        "Color name is required to create a target color from a measurement.");

    public static readonly ExceptionDefinitions JobHasNoTargetStandard = new(ExceptionTypeEnum.JobHasNoTargetStandard,
        "job_has_no_target_standard", "Job has no target standard to export. Id: ");

    /// <summary>
    /// Its exception uses HTTP 400, unlike JobStatusTransitionNotAllowed and JobHasNoTarget, which
    /// use 409.
    /// </summary>
    public static readonly ExceptionDefinitions InvalidJobStateForOperation = new(
        ExceptionTypeEnum.InvalidJobStateForOperation,
        "invalid_job_state_for_operation",
        "Job has invalid state for the requested operation. Id: "
    );

    /// <summary>
    /// Its exception passes the target id, not a job id, with HTTP 400.
    /// </summary>
    public static readonly ExceptionDefinitions JobTargetDeleteRequiresConfirmation = new(
        ExceptionTypeEnum.JobTargetDeleteRequiresConfirmation,
        "job_target_delete_requires_confirmation",
        "Job target delete requires confirmation. Reason: Target has batches. Target Id: "
    );

    /// <summary>
    /// Carries no data; QtxExportErrorException can wrap the write failure as the inner exception.
    /// </summary>
    public static readonly ExceptionDefinitions QtxExportError = new(ExceptionTypeEnum.QtxExportError,
        "qtx_export_error", "Failed to write the QTX export file.");

    public static readonly ExceptionDefinitions JobStandardNotFound = new(ExceptionTypeEnum.JobStandardNotFound,
        "job_standard_not_found", "Job has no resolvable standard target. Id: ");

    public static readonly ExceptionDefinitions TemplateIncomplete = new(ExceptionTypeEnum.TemplateIncomplete,
        "template_incomplete",
        "Template is missing required configuration (MeasurementControl, MeasurementSettings, or SavingSettings) needed to create a job. Id: ");

    /// <summary>
    /// BatchNotFoundException sends this with the batch Guid as text and HTTP 404.
    /// </summary>
    public static readonly ExceptionDefinitions BatchNotFound = new(ExceptionTypeEnum.BatchNotFound,
        "batch_not_found", "Batch not found. Id: ");

    /// <summary>
    /// AmbiguousTargetException passes the job id with HTTP 400.
    /// </summary>
    public static readonly ExceptionDefinitions AmbiguousTarget =
        new(ExceptionTypeEnum.AmbiguousTarget, "ambiguous_target",
            "Job has more than one Target; TargetId must be specified. JobId: ");

    public static readonly ExceptionDefinitions JobNameRequired = new(ExceptionTypeEnum.JobNameRequired,
        "job_name_required", "Job name is required to create a job from a template.");

    public static readonly ExceptionDefinitions MeasurementNameSchemaRequired = new(
        ExceptionTypeEnum.MeasurementNameSchemaRequired,
        "measurement_name_schema_required",
        "Measurement name schema is required.");

    /// <summary>
    /// The message ends in a space even though the matching detail argument is optional and
    /// defaults to null.
    /// </summary>
    public static readonly ExceptionDefinitions NoSpectrumDefined = new(
        ExceptionTypeEnum.NoSpectrumDefined,
        "no_spectrum_defined",
        "The measurement has no spectrum for the requested specular component. ");

    public static readonly ExceptionDefinitions InvalidMeasurementSpectra = new(
        ExceptionTypeEnum.InvalidMeasurementSpectra,
        "invalid_measurement_spectra",
        "Measurement spectra are inconsistent: ");

    /// <summary>
    /// EmptyUserGroupListException accepts null data for this entry.
    /// </summary>
    public static readonly ExceptionDefinitions EmptyUserGroupList = new(
        ExceptionTypeEnum.EmptyUserGroupList,
        "empty_user_group_list",
        "The user does not belong to an _Evaluation user group.");

    public static readonly ExceptionDefinitions UnresolvedJobName = new(
        ExceptionTypeEnum.UnresolvedJobName,
        "unresolved_job_name",
        "The job name schema resolved to an empty job name.");

    /// <summary>
    /// The delete and rename entries share wording, and each goes out with the batch id and HTTP
    /// 409 Conflict.
    /// </summary>
    public static readonly ExceptionDefinitions BatchDeleteNotAllowedForJobStatus = new(
        ExceptionTypeEnum.BatchDeleteNotAllowedForJobStatus,
        "batch_delete_not_allowed_for_job_status",
        "A batch can only be deleted while its job is in Basic or Setup status. Batch Id: ");

    public static readonly ExceptionDefinitions BatchRenameNotAllowedForJobStatus = new(
        ExceptionTypeEnum.BatchRenameNotAllowedForJobStatus,
        "batch_rename_not_allowed_for_job_status",
        "A batch can only be renamed while its job is in Basic or Setup status. Batch Id: ");

    /// <summary>
    /// Both this and JobStatusTransitionNotAllowed go out with the job id and HTTP 409 Conflict.
    /// </summary>
    public static readonly ExceptionDefinitions JobHasNoTarget = new(ExceptionTypeEnum.JobHasNoTarget,
        "job_has_no_target", "A job needs a target defined to be moved from Setup to Production. Id: ");

    public static readonly ExceptionDefinitions JobStatusTransitionNotAllowed = new(
        ExceptionTypeEnum.JobStatusTransitionNotAllowed,
        "job_status_transition_not_allowed",
        "The requested job status transition is not allowed. Id: ");

    /// <summary>
    /// Identifies the batch by name rather than id, since the clash is about the name; HTTP 409.
    /// </summary>
    public static readonly ExceptionDefinitions BatchNameAlreadyExists = new(
        ExceptionTypeEnum.BatchNameAlreadyExists,
        "batch_name_already_exists",
        "A batch with this name already exists in the job. Name: ");

    /// <summary>
    /// Private, so only the fields above create instances; Dictionary.Add throws on a repeated enum
    /// member, which would abort type initialization and make every later use of the class throw
    /// TypeInitializationException.
    /// </summary>
    private ExceptionDefinitions(ExceptionTypeEnum exceptionType, string code, string message)
    {
        ExceptionType = exceptionType;
        Code = code;
        Message = message;

        AllExceptions.Add(exceptionType, this);
    }

    /// <summary>
    /// Returns the dictionary's live value collection, not a copy; it holds one entry per
    /// definition field and does not change after type initialization.
    /// </summary>
    public static IEnumerable<ExceptionDefinitions> GetAll()
    {
        return AllExceptions.Values;
    }

    public ExceptionTypeEnum ExceptionType { get; }

    public string Code { get; }

    public string Message { get; }
}
