/*
 * Persistence model for a colorant set: name, dates, folder and industry links, solvent, thickness
 * and viscosity defaults with unit codes, and join rows to its ingredients.
 */
namespace Selratia.Library.Backend.Infrastructure.Persister.Models;

public partial class ColorantSet
{
    public Guid Oid { get; set; }

    public string? Name { get; set; }

    public DateTime? CreationDate { get; set; }

    public DateTime? ModificationDate { get; set; }

    public Guid? FolderOid { get; set; }

    public Guid? IndustryOid { get; set; }

    public Guid? SubIndustryOid { get; set; }

    public string? SolventName { get; set; }

    /// <summary>
    /// Thickness is held as four separate nullable numbers plus a unit code, so any bound may be
    /// absent.
    /// </summary>
    public double? DefaultThickness { get; set; }

    public double? MinThickness { get; set; }

    public double? MaxThickness { get; set; }

    public double? ThicknessStep { get; set; }

    public int? DefaultThicknessUnit { get; set; }

    public double? DefaultViscosity { get; set; }

    public int? DefaultViscosityUnit { get; set; }

    public bool? HasViscosity { get; set; }

    /// <summary>
    /// Starts empty, so ingredients can be added without a null check.
    /// </summary>
    public virtual ICollection<ColorantSet_Ingredient> ColorantSetIngredients { get; set; } = new HashSet<ColorantSet_Ingredient>();
}
