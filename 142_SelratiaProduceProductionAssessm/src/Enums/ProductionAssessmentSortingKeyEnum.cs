namespace Selratia.Produce.ProductionAssessment.Domain.Enums;

/// <summary>
/// Represents possible sorting keys for query execution for columns.
/// </summary>
public enum ProductionAssessmentSortingKeyEnum
{
    /// <summary>
    /// Query result's sorting key is the Targetname.
    /// SQL Column = ProductionAssessment.JobDetailTarget.TargetName
    /// </summary>
    Name,
    /// <summary>
    /// Query result's sorting key is the status.
    /// SQL Column = ProductionAssessment.JobDetail.Status
    /// </summary>
    Status,
    /// <summary>
    /// Query result's sorting key is the username.
    /// SQL Column = ProductionAssessment.JobDetailResult.UpdatedBy
    /// </summary>
    UserName,
    /// <summary>
    /// Query result's sorting key is the modification date.
    /// SQL Column = ProductionAssessment.JobDetail.ModificationDate
    /// </summary>
    ModificationDate,
    /// <summary>
    /// Query result's sorting key is a column in ProductionAssessment.JobDetailTargetProperty (dynamic property).
    /// SQL Column = ProductionAssessment.JobDetailTargetProperty.Value
    /// </summary>
    PropertyValue
}
