/*
 * Maps a predicted sample onto its DTO field by field.
 */
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal static class PredictedSampleToDtoExtension
{
    /// <summary>
    /// Scalars such as pigs, dosage, thickness, contrast_fit and recipe_code are copied as they
    /// are, each span goes through ToDto with an identity conversion, and coord_w and coord_w_fit
    /// use their own ToDto; unlike PredictedRecipeToDtoExtension, nothing is gathered into a List
    /// here.
    /// </summary>
    public static PredictedSampleDto ToDto(this ref PredictedSample blittableValue)
    {
        return new PredictedSampleDto
        (
            coord_w : blittableValue.coord_w.ToDto(),
            pigs : blittableValue.pigs, 
            pig : blittableValue.pig.ToDto((ref int x) => x), 
            conc : blittableValue.conc.ToDto((ref double x) => x), 
            paste : blittableValue.paste.ToDto((ref double x) => x), 
            dosage : blittableValue.dosage, 
            code : blittableValue.code.ToDto((ref int x) => x), 
            thickness : blittableValue.thickness, 
            contrast_fit : blittableValue.contrast_fit, 
            rw_fit : blittableValue.rw_fit.ToDto((ref double x) => x), 
            rb_fit : blittableValue.rb_fit.ToDto((ref double x) => x), 
            delta_w : blittableValue.delta_w.ToDto((ref double x) => x), 
            coord_w_fit : blittableValue.coord_w_fit.ToDto(), 
            recipe_code : blittableValue.recipe_code
        );
    }
}
