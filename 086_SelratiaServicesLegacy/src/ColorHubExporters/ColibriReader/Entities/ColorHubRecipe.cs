/*
 * Builds an export-ready recipe from a stored result. It checks required fields, copies identity
 * and folder data, filters the predicted ingredient lines and enriches them from the colorant set,
 * and picks one set of CIELAB values. The constructor throws for a result without a colorant set,
 * a creation date or a formulation type. RejectReason is the only settable member.
 */
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;

namespace Selratia.Services.Legacy.ColorHubExporters.ColibriReader.Entities;

public class ColorHubRecipe {
  /// <summary>
  /// Concentrations below this count as zero and are left out of Ingredients; for example, 0.000005
  /// is dropped and 0.00001 is kept.
  /// </summary>
  private const double MinIngredientAmount = 0.00001;

  public ColorHubRecipe(ColorantSet cs, Result recipe, string system, string product, string collection) {
    if (recipe.ColorantSetOid.HasValue == false) {
      throw new Exception("Result (Colibri recipe) has invalid values: Colorant Set Oid missing");
    }

    if (recipe.CreationDate == default) {
      throw new Exception("Result (Colibri recipe) has invalid values: CreationDate missing");
    }

    if (recipe.FormulationParameters?.FormulationType.HasValue != true) {
      throw new Exception("Result (Colibri recipe) has invalid values: FormulationParameters or FormulationType missing");
    }

    this.System = system;
    this.Product = product;
    this.Collection = collection;

    this.Oid = recipe.Oid;
    this.Name = recipe.Name;
    this.Id = recipe.ResultCode;
    this.ColorPreview = recipe.ColorPreview;
    // First() throws if the predicted sample has no measurement or no over-white spectrum.
    this.SpectralData = recipe.PredictedSample.Measurements.First().SpectraOverWhite.First().SpectralData; // Spectrum of the first channel that is over white (instead of over black).
    this.ColorantSetOid = recipe.ColorantSetOid.Value;
    this.CreationDate = recipe.CreationDate;
    // FolderOid stays Guid.Empty when the result has no folder.
    if (recipe.FolderOid.HasValue) {
      this.FolderOid = recipe.FolderOid.Value;
    }

    if (recipe.FormulationParameters.FormulationType.HasValue) {
      this.FormulationType = (int)recipe.FormulationParameters.FormulationType.Value;
    }

    this.Ingredients = new List<ColorHubIngredient>();
    foreach (SolidRecipe solidRecipe in recipe.PredictedSample.SolidRecipes)
    {
      // A null concentration makes this comparison false, so it enters the block and is then
      // skipped by the HasValue check below.
      if (!(solidRecipe.FormulationConcentration < MinIngredientAmount)) {
        if (!solidRecipe.FormulationConcentration.HasValue) {
          continue;
        }

        string productCode = "";
        double density = double.NaN;
        string colorPreview = "";
        if (recipe.ColorantSetOid.HasValue) {
          // Single throws unless exactly one colorant set entry matches, so every kept ingredient
          // must appear once in the set.
          Ingredient ingredient = cs.ColorantSetIngredient.Single(csI => solidRecipe.IngredientOid == csI.IngredientOid)
                                    .Ingredient;
          productCode = ingredient.ProductCode;

          if (ingredient.Density != null) {
            density = ingredient.Density.Value;
          }

          colorPreview = ingredient.DisplayColorOverWhiteBlack;
        }

        ColorHubIngredient chIngredient = new ColorHubIngredient(solidRecipe.IngredientOid, solidRecipe.IngredientName, solidRecipe.FormulationConcentration.Value, (int)solidRecipe.IngredientType, productCode, density, colorPreview);
        this.Ingredients.Add(chIngredient);
      }
    }

    // CIELAB values come from the physical sample first, then the predicted sample, then the
    // target sample. Missing components become NaN. If all three samples are null, the values stay
    // 0.
    if (recipe.PhysicalSample != null) {
      this.CieL = recipe.PhysicalSample.L ?? double.NaN;
      this.CieA = recipe.PhysicalSample.a ?? double.NaN;
      this.CieB = recipe.PhysicalSample.b ?? double.NaN;
    } else if (recipe.PredictedSample != null) {
      this.CieL = recipe.PredictedSample.L ?? double.NaN;
      this.CieA = recipe.PredictedSample.a ?? double.NaN;
      this.CieB = recipe.PredictedSample.b ?? double.NaN;
    } else if (recipe.TargetSample != null) {
      this.CieL = recipe.TargetSample.L ?? double.NaN;
      this.CieA = recipe.TargetSample.a ?? double.NaN;
      this.CieB = recipe.TargetSample.b ?? double.NaN;
    }
  }

  public Guid Oid { get; }
  public string Name { get; }
  public string Id { get; }
  public string System { get; }
  public string Product { get; }
  public string Collection { get; }
  public string ColorPreview { get; }
  public Guid ColorantSetOid { get; }
  public IList<ColorHubIngredient> Ingredients { get; }
  public double[] SpectralData { get; }
  public DateTime CreationDate { get; }
  public int FormulationType { get; }
  public Guid FolderOid { get; }

  /// <summary>
  /// The constructor does not set this; it stays null unless a caller assigns it.
  /// </summary>
  public string? RejectReason { get; set; }

  public double CieL { get; }
  public double CieA { get; }
  public double CieB { get; }
}
