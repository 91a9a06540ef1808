namespace Selratia.ScientificEngine.Abstractions;

/// <summary>
/// Predicted sample.
/// </summary>
/// <param name="coord_w">Non-linearly transformed CIEL*a*b* coordinates.</param>
/// <param name="pigs">Number of pigments used.</param>
/// <param name="pig">Pigment codes.</param>
/// <param name="conc">Concentration of pigments x_i (%).</param>
/// <param name="paste">Concentration of pastes.</param>
/// <param name="dosage">Dosage (%).</param>
/// <param name="code">Codes of pigments and pastes.</param>
/// <param name="thickness">Thickness (cm).</param>
/// <param name="contrast_fit">Value of the fit of predicted to original contrast.</param>
/// <param name="rw_fit">Predicted spectrum of white contrast card background.</param>
/// <param name="rb_fit">Predicted spectrum of black contrast card background.</param>
/// <param name="delta_w">Estate C difference f(w) between predicted and target value.</param>
/// <param name="coord_w_fit">Linear transformation on Y of the predicted sample.</param>
/// <param name="recipe_code">Color formula code.</param>
public record PredictedSampleDto(
    LabChDto coord_w,
    int pigs,
    int[] pig,
    double[] conc,
    double[] paste,
    double dosage,
    int[] code,
    double thickness,
    double contrast_fit,
    double[] rw_fit,
    double[] rb_fit,
    double[] delta_w,
    LabChDto coord_w_fit,
    int recipe_code)
{
    /// <summary>
    /// Computed from rw_fit on every read rather than stored, so it always equals that array's
    /// length; a record built with a 31-value rw_fit reports 31. Reading it throws a
    /// NullReferenceException when rw_fit is null, and rb_fit may hold a different length, since
    /// nothing here ties the two together.
    /// </summary>
    public int format => rw_fit.Length;
}
