using System;
using System.Collections.Generic;

namespace Selratia.ScientificEngine.Abstractions
{
    /// <summary>
    /// Input payload for a combined ink thickness + substrate calibration run.
    /// </summary>
    /// <param name="geometry">Measurement geometry used for all calibration samples.</param>
    /// <param name="calibration_samples">
    /// Calibration samples to use. Each sample's <c>substrate_id</c> must be non-null and present in
    /// <see cref="substrate_configs"/> for substrate-aware evaluation.
    /// </param>
    /// <param name="components">Basic pigment components defining the ink set.</param>
    /// <param name="substrate_configs">
    /// One config per known substrate type. Each config's <c>substrate_id</c> must be unique and
    /// correspond to the <c>substrate_id</c> of the calibration samples.
    /// </param>
    /// <param name="thickness_definition_ids">Zero or more IDs of ink thickness definitions to calibrate.</param>
    /// <param name="default_thickness">Fallback ink thickness when no definitions are provided.</param>
    /// <param name="light">
    /// Light settings (wavelength format, observer and illuminant) used for the calibration.
    /// </param>
    /// <param name="fixed_substrates">
    /// Known substrates to pin during calibration. Empty = fully dynamic discovery.
    /// </param>
    /// <param name="fixed_thicknesses">
    /// Known thicknesses to pin during calibration. Empty = all thicknesses free within the prior bounds.
    /// </param>
    /// <param name="bounds_profile_kind">Prior-bounds profile applied during calibration.</param>
    public record InkThicknessAndSubstrateCalibrationInputDto(
        Geometry geometry,
        List<InkCalibrationSampleDto> calibration_samples,
        List<BasicPigmentDto> components,                       
        List<InkSubstrateConfigDto> substrate_configs,
        List<Guid> thickness_definition_ids,
        double default_thickness,
        LightDto light,
        List<InkSubstrateDto> fixed_substrates,
        List<ThicknessDefinitionDto> fixed_thicknesses,
        BoundsProfileKind bounds_profile_kind
    );
}
