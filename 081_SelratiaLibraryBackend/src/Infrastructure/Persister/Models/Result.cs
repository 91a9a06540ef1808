/*
 * Persistence model for a result row: identified by ResultOidRep, ResultOid and Sequence, placed
 * in a folder, linked to four samples by role, and carrying parameter sets both as text and as
 * matching Oid columns.
 */
namespace Selratia.Library.Backend.Infrastructure.Persister.Models;

public partial class Result
{
    /// <summary>
    /// Result has no collection navigations to set up, so the constructor is empty.
    /// </summary>
    public Result() { }

    public Guid ResultOidRep { get; set; }

    public Guid ResultOid { get; set; }

    public int Sequence { get; set; }

    public int? AResultType { get; set; }

    public string? Name { get; set; }

    public string? Memo { get; set; }

    public Guid? FolderOid { get; set; }

    public Guid? IndustryOid { get; set; }

    public Guid? SubIndustryOid { get; set; }

    /// <summary>
    /// ColorantSet here is only a nullable Guid, not a navigation to the ColorantSet model.
    /// </summary>
    public Guid? ColorantSet { get; set; }

    public string? Light { get; set; }

    public Guid? StandardSampleOid { get; set; }

    public Guid? TargetSampleOid { get; set; }

    public Guid? PredictedSampleOid { get; set; }

    public Guid? PhysicalSampleOid { get; set; }

    public int? LifecycleStatus { get; set; }

    public string? TemplateData { get; set; }

    public string? CombinatoricsParameters { get; set; }

    public string? FormulationParameters { get; set; }

    public string? CalculationParameters { get; set; }

    public string? ExpertSystemParameters { get; set; }

    public string? ReportSettings { get; set; }

    public DateTime? CreationDate { get; set; }

    public DateTime? ModificationDate { get; set; }

    public string? ColibriUser { get; set; }

    public string? ColorPreview { get; set; }

    public string? ResultCode { get; set; }

    public string? Category { get; set; }

    public int? SortOrder { get; set; }

    public bool? UsePhysSampleInCorrection { get; set; }

    public int? RecipeType { get; set; }

    /// <summary>
    /// Each parameter set has a text column above and an Oid column here; both are nullable and
    /// nothing in this class ties one to the other.
    /// </summary>
    public Guid? TemplateDataOid { get; set; }

    public Guid? CombinatoricsParametersOid { get; set; }

    public Guid? FormulationParametersOid { get; set; }

    public Guid? CalculationParametersOid { get; set; }

    public Guid? ExpertSystemParametersOid { get; set; }

    /// <summary>
    /// These four sample navigations match the four Result collections on Sample, one per role.
    /// </summary>
    public virtual Folder? FolderO { get; set; }

    public virtual Sample? PhysicalSampleO { get; set; }

    public virtual Sample? PredictedSampleO { get; set; }

    public virtual Sample? StandardSampleO { get; set; }

    public virtual Sample? TargetSampleO { get; set; }
}
