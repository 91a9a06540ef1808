using Selratia.Specify.Domain.Models.SampleAggregate;

namespace Selratia.Domain.Interfaces.Domain;

/// <summary>
///     This interface was created to deal with
///     - Rollbacks involving Samples.
///     - <see cref="JobCondition.Initialize" />
///     <see cref="JobCondition.CreateSampleConverter" />
///     <see cref="JobCondition.CreateAliasFromSampleInternals" />
///     Do not use this interface to set or update a DomainCustomProperty. For that you dependency inject.
/// </summary>
public interface ISamplePoco : ISampleWithNameAndSolidRecipes
{
    /// <summary>
    /// Solvent and technical binder entries are added and removed as whole items.
    /// </summary>
    void AddSolvent();

    void RemoveSolvent();

    /// <summary>
    ///     Create Technical Binder for sample.
    /// </summary>
    void AddTechnicalBinder(double viscosity, double heavyInkViscosity, VISCOSITY_UNIT viscosityUnit);

    /// <summary>
    ///     Need this for <see cref="JobCondition.CreateSampleConverter()" />
    ///     Quote:
    ///     - because we cannot add a new item to an array<br />
    ///     - we remove the old one and create a new one.<br />
    ///     When dealing with of reverse formulation we call <see cref="SetViscosity" />a lot.
    ///     This was causing an issue where I was getting duplicate technical binders.
    /// </summary>
    void RemoveTechnicalBinder();

    string SeWarning { get; set; }
    string RecipeInfo { get; set; }
    /// <summary>
    /// The transient values are working state used during formulation.
    /// </summary>
    double TransientInkFilmThickness { get; set; }
    double TransientInkFilmThicknessMinimum { get; set; }
    /// <summary>
    /// Read-only thickness of the sample.
    /// </summary>
    double SampleThickness { get; }

    bool? GetMetallic();

    double? GetConcentration();

    double? GetTiter();

    double? GetViscosity();

    double? GetTopcoat();

    bool? GetSelectedCalibration();

    double? GetBatchAmount();

    int? GetContact();

    double? GetRenderCorrection();

    bool? GetManuallyChanged();

    double? GetSamplingAmount();

    double? GetContrast();

    /// <summary>
    /// Changing viscosity replaces the technical binder.
    /// </summary>
    void SetViscosity(double? newViscosity);

    bool IsInkMatch();
}
