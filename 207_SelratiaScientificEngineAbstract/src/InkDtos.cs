using System.Collections.Generic;

namespace Selratia.ScientificEngine.Abstractions
{
    /// <summary>
    /// Entrada agregada para o caso de uso de refinamento de dados ópticos de pigmentos de tinta.
    /// Reúne geometria do ensaio, amostras de calibração das camadas de tinta, definição dos pigmentos básicos,
    /// substratos, definições de espessura, espessura padrão, iluminação e o tipo de perfil de limites.
    /// </summary>
    public record InkOpticalDataRefinementInputDto(
        Geometry geometry,
        List<InkCalibrationSampleDto> calibration_samples,
        List<BasicPigmentDto> components,
        List<InkSubstrateDto> substrates,
        List<ThicknessDefinitionDto> thickness_definitions,
        double default_thickness,
        LightDto light,
        BoundsProfileKind bounds_profile_kind
    );

    /// <summary>
    /// Configuração de substrato, associada a um tipo de material.
    /// </summary>
    /// <param name="id">UUID único do substrato.</param>
    /// <param name="type">Tipo de material que caracteriza o substrato.</param>
    public record InkSubstrateConfigDto(
        System.Guid id,
        InkSubstrateType type
    );

    /// <summary>
    /// Calibração de substrato.
    /// </summary>
    /// <param name="remissions">Remissões medidas no substrato.</param>
    /// <param name="reflection_fractions">Curva de fração de reflexão calibrada.</param>
    /// <param name="optical_data">Dados ópticos do substrato.</param>
    public record InkSubstrateCalibrationDto(
        double[] remissions,
        double[] reflection_fractions,
        PigmentOpticalDataDto optical_data
    );

    /// <summary>
    /// Substrato completo (config + calibração).
    /// </summary>
    /// <param name="config">Configuração do substrato (ID + tipo).</param>
    /// <param name="calibration">Calibração do substrato.</param>
    public record InkSubstrateDto(
        InkSubstrateConfigDto config,
        InkSubstrateCalibrationDto calibration
    );

    /// <summary>
    /// Entrada para predição de reflectância de um substrato.
    /// </summary>
    /// <param name="substrate">Calibração do substrato.</param>
    /// <param name="geometry">Geometria do ensaio.</param>
    public record InkSubstratePredictionInputDto(
        InkSubstrateCalibrationDto substrate,
        Geometry geometry
    );

    /// <summary>
    /// Resultado de predição para um substrato.
    /// </summary>
    /// <param name="predicted_spectrum">Curva prevista para o substrato.</param>
    public record InkSubstratePredictionResultDto(
        double[] predicted_spectrum
    );
}
