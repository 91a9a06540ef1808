/*
 * Immutable record that carries a calibrated substrate's spectrum array together with its
 * illuminant, observer, spectrum format values and geometry type, plus L, A, B, C and H values and
 * a filter type id.
 */
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Produce.Cq.Entities.Sample.Enums;

namespace Selratia.Produce.Cq.Entities.Result.Parameters;

/// <summary>
/// ScientificEngineSubstrateOid is nullable, so a substrate may have no such id. Record equality
/// compares Spectrum by array reference, not by element values.
/// </summary>
public record CqInkCalibratedSubstrateParameters(Guid? ScientificEngineSubstrateOid,
                                                 string Name,
                                                 double[] Spectrum,
                                                 CQStdIlluminantEnum Illuminant,
                                                 CQStdObserverEnum Observer,
                                                 int SpectrumFormatFirstValue,
                                                 int SpectrumFormatStep,
                                                 SpecularGeometryTypeEnum SpectralGeometryType,
                                                 double L,
                                                 double A,
                                                 double B,
                                                 double C,
                                                 double H,
                                                 string FilterTypeId);
