/*
 * Groups basic pigments with one measured substrate, light, model, an optical-contact flag,
 * concentration and thickness.
 */
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.Computation.Matching.Calculation.CalcSe;

public record PigmentColorsSeRequest(
  List<ColibriBasicPigmentDto> Pigments,
  ColibriMeasuredSubstrateDto Substrates,
  LightDto LightSpec,
  PredictionModel Model,
  bool HasOpticalContact,
  double Conc,
  double Thickness
);
