/*
 * Carries the filters for a recipe search. These are name and id text, a status code, an optional
 * CIELAB box, creation and modification date ranges, several three-state option flags, a viscosity
 * range, custom property filters and paging. The constructor copies every argument into a
 * read-only property without validation, so the object only transports values. Any interpretation
 * of null flags or ranges belongs to its consumer.
 */
namespace Selratia.Library.Backend.Adapters.Entities.Parameters;

public class RecipeSearchParameters
{
    /// <summary>
    /// Five bool? parameters and two double? parameters sit next to each other, so a positional
    /// caller that swaps any pair compiles without error but sends a different search. Named
    /// arguments avoid that.
    /// </summary>
    public RecipeSearchParameters(string? name, string? id, int? status, CieLabBoundingBox? labBoundaries, DateTime? creationDateStart, DateTime? creationDateEnd, DateTime? modificationDateStart, DateTime? modificationDateEnd, bool? doCorr, bool? searchOnLast, bool? excludeLeftOver, bool? useNonApprovedIngredients, double? minViscosity, double? maxViscosity, bool? doViscosityCorr, IList<PropertySearchParameter>? customProperties, int pageNumber, int pageSize)
    {
        this.Name = name;
        this.Id = id;
        this.Status = status;
        this.LabBoundaries = labBoundaries;
        this.CreationDateStart = creationDateStart;
        this.CreationDateEnd = creationDateEnd;
        this.ModificationDateStart = modificationDateStart;
        this.ModificationDateEnd = modificationDateEnd;
        this.DoCorr = doCorr;
        this.SearchOnLast = searchOnLast;
        this.ExcludeLeftOver = excludeLeftOver;
        this.UseNonApprovedIngredients = useNonApprovedIngredients;
        this.MinViscosity = minViscosity;
        this.MaxViscosity = maxViscosity;
        this.DoViscosityCorr = doViscosityCorr;
        this.CustomProperties = customProperties;
        this.PageNumber = pageNumber;
        this.PageSize = pageSize;
    }

    public string? Name { get; }
    public string? Id { get; }
    public int? Status { get; }
    public CieLabBoundingBox? LabBoundaries { get; }
    public DateTime? CreationDateStart { get; }
    public DateTime? CreationDateEnd { get; }
    public DateTime? ModificationDateStart { get; }
    public DateTime? ModificationDateEnd { get; }
    /// <summary>
    /// Each option flag has three states, so null is distinct from false and means the caller gave
    /// no value.
    /// </summary>
    public bool? DoCorr { get; }
    public bool? SearchOnLast { get; }
    public bool? ExcludeLeftOver { get; }
    public bool? UseNonApprovedIngredients { get; }
    /// <summary>
    /// The viscosity bounds are not compared, so MinViscosity may exceed MaxViscosity, and either
    /// may be null on its own.
    /// </summary>
    public double? MinViscosity { get; }
    public double? MaxViscosity { get; }
    public bool? DoViscosityCorr { get; }
    public IList<PropertySearchParameter>? CustomProperties { get; }
    public int PageNumber { get; }
    public int PageSize { get; }
}
