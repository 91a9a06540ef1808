/*
 * Converts incoming Colibri wrapper DTOs into the calculation DTOs, passing their spectral double
 * arrays through AstmTable6ToTable5Converter whenever the wrapper's BandpassCorrected state calls
 * for it. Each ConvertIfRequired overload returns the converted DTO together with a flag saying
 * whether conversion applied. Calls run from list overloads down to single-item overloads, and
 * from there into the shared array helper and NeedsConversion. The class has no fields, so calls
 * are independent and can come in any order. Lists combine their flags in different ways: most use
 * the first item, ink measurements use Any and physical samples use All.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Compute.Abstractions.Enums;
using Selratia.ScientificEngine.Abstractions;
using Selratia.Compute.SelveraConversion.Infrastructure;

namespace Selratia.Computation.Matching.Calculation.CalcSe;

/// <summary>
///     Die Selratia.Compute-Schichten bzw. generell die Wissenschaftsschichten rechnen im <see cref="Wavelengths.Table5" />
///     Histogrammformat;
///     Gecrawlte Daten, die bereits mit dem Format <see cref="Wavelengths.Table6" /> gemessen wurden, werden aus den
///     <see cref="Selratia.CQ.Entities" />-Schichten im Format <see cref="BandpassCorrectedState.Corrected" />
///     an Calc gelegt; Hier werden die Daten dann separat behandelt
/// </summary>
public class Table6ToTable5Adjuster : ITable6ToTable5Adjuster
{
    /// <summary>
    ///     <para>Table6.Table5-Rawdaten werden hier umgerechnet</para>
    /// </summary>
    public (List<MeasuredSubstrateDto> MeasuredSubstrateDtos, bool IsBandpassCorrectionPerformed)
        ConvertIfRequired(List<ColibriMeasuredSubstrateDto> selratiaMeasuredSubstrateDtos)
    {
        // Each substrate is converted by its own BandpassCorrected state, but the returned flag
        // comes from the first result only. If the first substrate is Corrected and the second is
        // not, the flag is true while only the first was converted. An empty list returns an empty
        // list and false.
        var measuredSubstrateDtos = selratiaMeasuredSubstrateDtos.Select(ConvertIfRequired).ToList();
        var conversionWasPerformed = measuredSubstrateDtos.Count != 0 && measuredSubstrateDtos.First().IsBandpassCorrectionPerformed;
        return (measuredSubstrateDtos.Select(l => l.MeasuredSubstrateDto).ToList(), conversionWasPerformed);
    }

    /// <summary>
    /// Calibration samples follow the same first-item rule as the substrate list. Each sample keeps
    /// its own state for the conversion of its remission arrays.
    /// </summary>
    public (List<CalibrationSampleDto> CalibrationSampleDtos, bool IsBandpassCorrectionPerformed) ConvertIfRequired(
        List<ColibriCalibrationSampleDto> calibrationSamples)
    {
        var calibrationSampleDtos = calibrationSamples.Select(ConvertIfRequired).ToList();
        var wasConversionPerformed = calibrationSampleDtos.Count != 0 && calibrationSampleDtos.First().IsBandpassCorrectionPerformed;
        return (calibrationSampleDtos.Select(l => l.CalibrationSampleDto).ToList(),
            wasConversionPerformed);
    }

    /// <summary>
    /// Id, Thickness and ComponentConcentrations are carried over unchanged, and only the
    /// measurement spectra are converted. The flag is true if any measurement was converted, so
    /// measurements in the states Corrected and non-Corrected together yield true.
    /// </summary>
    private (InkCalibrationSampleDto InkCalibrationSampleDto, bool IsBandpassCorrectionPerformed) ConvertIfRequired(
        ColibriInkCalibrationSampleDto selratiaInkCalibrationSampleDto)
    {
        var measurementsWithConversionInformation = ConvertIfRequired(selratiaInkCalibrationSampleDto.Measurements);
        var convertedToTable5 = measurementsWithConversionInformation.Any(i => i.IsBandpassCorrectionPerformed);

        return (new InkCalibrationSampleDto(selratiaInkCalibrationSampleDto.Id, selratiaInkCalibrationSampleDto.Thickness,
            selratiaInkCalibrationSampleDto.ComponentConcentrations,
            measurementsWithConversionInformation.Select(i => i.InkCalibrationSampleMeasurementDto).ToList()), convertedToTable5);
    }

    /// <summary>
    /// Maps the measurements one to one and keeps their order, so position i of the result belongs
    /// to input measurement i.
    /// </summary>
    private List<(InkCalibrationSampleMeasurementDto InkCalibrationSampleMeasurementDto,
        bool IsBandpassCorrectionPerformed)> ConvertIfRequired(
        List<ColibriInkCalibrationSampleMeasurementDto> selratiaInkCalibrationSampleMeasurementDtos)
    {
        return selratiaInkCalibrationSampleMeasurementDtos.Select(ConvertIfRequired).ToList();
    }

    /// <summary>
    /// SubstrateId is kept. The spectrum goes through the ColibriSeSpectrumDto overload, and its
    /// flag is passed up unchanged.
    /// </summary>
    private (InkCalibrationSampleMeasurementDto InkCalibrationSampleMeasurementDto, bool IsBandpassCorrectionPerformed)
        ConvertIfRequired(ColibriInkCalibrationSampleMeasurementDto selratiaInkCalibrationSampleMeasurementDto)
    {
        var (spectrum, conversionPerformed) = ConvertIfRequired(selratiaInkCalibrationSampleMeasurementDto.RemissionMeasurement);

        return (new InkCalibrationSampleMeasurementDto(selratiaInkCalibrationSampleMeasurementDto.SubstrateId, spectrum),
            conversionPerformed);
    }

    /// <summary>
    /// The flag depends only on the state, not on the data. A Corrected spectrum with empty
    /// spectral_values reports true even though the converter is never called for an empty array.
    /// </summary>
    private (SpectrumDto Spectrumdto, bool IsBandpassCorrectionPerformed) ConvertIfRequired(
        ColibriSeSpectrumDto selratiaSeSpectrumDto)
    {
        var conversionNeeded = NeedsConversion(selratiaSeSpectrumDto.BandpassCorrected);
        return (selratiaSeSpectrumDto.SpectrumDto with
        {
            spectral_values = ConvertIfRequired(selratiaSeSpectrumDto.SpectrumDto.spectral_values,
                selratiaSeSpectrumDto.BandpassCorrected)
        }, conversionNeeded);
    }

    /// <summary>
    /// Both remission arrays use the sample's single BandpassCorrected state. Every other member of
    /// the record is carried over by the with expression.
    /// </summary>
    private (CalibrationSampleDto CalibrationSampleDto, bool IsBandpassCorrectionPerformed) ConvertIfRequired(
        ColibriCalibrationSampleDto calibrationSample)
    {
        var conversionNeeded = NeedsConversion(calibrationSample.BandpassCorrected);

        return (calibrationSample.CalibrationSampleDto with
        {
            remission_over_white = ConvertIfRequired(calibrationSample.CalibrationSampleDto.remission_over_white,
            calibrationSample.BandpassCorrected),
            remission_over_black = ConvertIfRequired(calibrationSample.CalibrationSampleDto.remission_over_black,
            calibrationSample.BandpassCorrected),
        }, conversionNeeded);
    }

    /// <summary>
    /// The with expression is applied to the Colibri wrapper itself. The converted SpectrumA and
    /// SpectrumB therefore only reach the result through AsCalcDeltaEInputDto. Both spectra share
    /// one state, so they are either both converted or both left as they are.
    /// </summary>
    public (CalcDeltaEInputDto CalcDeltaEInputDto, bool IsBandpassCorrectionPerformed) ConvertIfRequired(
        ColibriCalcDeltaEInputDto selratiaCalcDeltaEInputDto)
    {
        var conversionNeeded = NeedsConversion(selratiaCalcDeltaEInputDto.BandpassCorrected);

        return ((selratiaCalcDeltaEInputDto with
        {
            SpectrumA = ConvertIfRequired(selratiaCalcDeltaEInputDto.SpectrumA,
                selratiaCalcDeltaEInputDto.BandpassCorrected),
            SpectrumB = ConvertIfRequired(selratiaCalcDeltaEInputDto.SpectrumB,
                selratiaCalcDeltaEInputDto.BandpassCorrected),
        }).AsCalcDeltaEInputDto, conversionNeeded);
    }

    /// <summary>
    /// Only rw and rb are converted, using the wrapper's state. The rest of MeasuredSubstrateDto is
    /// copied by the with expression.
    /// </summary>
    public (MeasuredSubstrateDto MeasuredSubstrateDto, bool IsBandpassCorrectionPerformed) ConvertIfRequired(
        ColibriMeasuredSubstrateDto selratiaMeasuredSubstrateDto)
    {
        var conversionNeeded = NeedsConversion(selratiaMeasuredSubstrateDto.BandpassCorrected);

        return (selratiaMeasuredSubstrateDto.MeasuredSubstrateDto with
        {
            rw = ConvertIfRequired(selratiaMeasuredSubstrateDto.MeasuredSubstrateDto.rw,
            selratiaMeasuredSubstrateDto.BandpassCorrected),
            rb = ConvertIfRequired(selratiaMeasuredSubstrateDto.MeasuredSubstrateDto.rb,
            selratiaMeasuredSubstrateDto.BandpassCorrected),
        }, conversionNeeded);
    }

    /// <summary>
    /// TargetSampleDto is built through Copy and then given rw and rb by assignment instead of a
    /// with expression. Assigning to the new instance leaves the input's TargetSampleDto untouched.
    /// The converted arrays are computed from the input before the copy is made.
    /// </summary>
    public (TargetSampleDto TargetSampleDto, bool IsBandpassCorrectionPerformed) ConvertIfRequired(
        ColibriTargetSampleDto selratiaTargetSampleDto)
    {
        var rw = ConvertIfRequired(selratiaTargetSampleDto.TargetSampleDto.rw, selratiaTargetSampleDto.BandpassCorrected);
        var rb = ConvertIfRequired(selratiaTargetSampleDto.TargetSampleDto.rb, selratiaTargetSampleDto.BandpassCorrected);

        var conversionNeeded = NeedsConversion(selratiaTargetSampleDto.BandpassCorrected);
        var targetSampleDto = Copy(selratiaTargetSampleDto.TargetSampleDto);
        targetSampleDto.rw = rw;
        targetSampleDto.rb = rb;
        return (targetSampleDto, conversionNeeded);
    }

    /// <summary>
    /// SampleConfig, Contrast and Substrate are passed to the new TargetDto as they are. Only the
    /// color goes through the type dispatch, and its flag becomes the result's flag.
    /// </summary>
    public (TargetDto TargetDto, bool IsBandpassCorrectionPerformed) ConvertIfRequired(
        ColibriTargetDto selratiaTargetDto)
    {
        var (color, isConversionRequired) = ConvertIfRequired(selratiaTargetDto.Color);
        return (new TargetDto(selratiaTargetDto.SampleConfig, color, selratiaTargetDto.Contrast, selratiaTargetDto.Substrate),
            isConversionRequired);
    }

    public (ITargetColor TargetColor, bool IsBandpassCorrectionPerformed) ConvertIfRequired(
        ISelratiaTargetColor selratiaTargetDto)
    {
        // The concrete type decides the branch. ColibriColorWithColorInconsistencyDto and
        // ColibriColorWithMetamerismsDto are checked before the spectrum type, and any other
        // implementation ends in the exception below.
        if (selratiaTargetDto is ColibriColorWithColorInconsistencyDto colorWithColorInconsistencyDto)
        {
            var result = ConvertIfRequired(colorWithColorInconsistencyDto);
            return (result.ColorWithColorInconsistencyDto, result.IsBandpassCorrectionPerformed);
        }

        if (selratiaTargetDto is ColibriColorWithMetamerismsDto selratiaColorWithMetamerismsDto)
        {
            var result = ConvertIfRequired(selratiaColorWithMetamerismsDto);
            return (result.ColorWithMetamerismsDto, result.IsBandpassCorrectionPerformed);
        }

        if (selratiaTargetDto is ColibriColorWithSpectrumDto selratiaColorWithSpectrumDto)
        {
            var result = ConvertIfRequired(selratiaColorWithSpectrumDto);
            return (result.ColorWithSpectrumDto, result.IsBandpassCorrectionPerformed);
        }

        // Any ISelratiaTargetColor type not handled above is rejected rather than passed through
        // unconverted.
        throw new NotImplementedException($"Unknown type '{selratiaTargetDto.GetType()}'");
    }

    /// <summary>
    /// Returns the wrapped DTO unchanged and false whatever its BandpassCorrected state is. This
    /// type of color has no spectrum converted here.
    /// </summary>
    public
        (ColorWithColorInconsistencyDto ColorWithColorInconsistencyDto, bool IsBandpassCorrectionPerformed)
        ConvertIfRequired(ColibriColorWithColorInconsistencyDto selratiaColorWithColorInconsistencyDto)
    {
        return (selratiaColorWithColorInconsistencyDto.ColorWithColorInconsistencyDto, false);
    }

    /// <summary>
    /// Same as the color inconsistency overload: the wrapped DTO is returned as is and the flag is
    /// always false.
    /// </summary>
    public (ColorWithMetamerismsDto ColorWithMetamerismsDto, bool IsBandpassCorrectionPerformed) ConvertIfRequired(
        ColibriColorWithMetamerismsDto selratiaColorWithMetamerismsDto)
    {
        return (selratiaColorWithMetamerismsDto.ColorWithMetamerismsDto, false);
    }

    /// <summary>
    /// Only the spectrum array is converted. The flag comes straight from NeedsConversion, so a
    /// Corrected color with an empty spectrum still reports true.
    /// </summary>
    public (ColorWithSpectrumDto ColorWithSpectrumDto, bool IsBandpassCorrectionPerformed) ConvertIfRequired(
        ColibriColorWithSpectrumDto selratiaColorWithSpectrumDto)
    {
        return (selratiaColorWithSpectrumDto.ColorWithSpectrumDto with
        {
            spectrum = ConvertIfRequired(selratiaColorWithSpectrumDto.ColorWithSpectrumDto.spectrum,
            selratiaColorWithSpectrumDto.BandpassCorrected),
        }, NeedsConversion(selratiaColorWithSpectrumDto.BandpassCorrected));
    }

    /// <summary>
    /// Builds a new SampleConfigDto from its four values. A null argument throws
    /// NullReferenceException, so TargetSampleDto.config must be set.
    /// </summary>
    private SampleConfigDto Copy(SampleConfigDto sampleConfigDto)
    {
        return new SampleConfigDto(sampleConfigDto.topcoat_thickness, sampleConfigDto.target_titer,
            sampleConfigDto.has_optical_contact, sampleConfigDto.thickness);
    }

    /// <summary>
    /// Builds a new SampleFormulationDto from its five values. A null argument throws
    /// NullReferenceException, so TargetSampleDto.formulation must be set.
    /// </summary>
    private SampleFormulationDto Copy(SampleFormulationDto sampleFormulationDto)
    {
        return new SampleFormulationDto(sampleFormulationDto.batch_amount, sampleFormulationDto.dosage,
            sampleFormulationDto.by_volume, sampleFormulationDto.max_pigment_load_in_concentrate,
            sampleFormulationDto.is_volumetric);
    }

    /// <summary>
    /// coord_w_offset, pig, rb and rw are copied with ToArray, so the copy does not share those
    /// arrays with the input, and any of them being null throws ArgumentNullException. config and
    /// formulation are rebuilt through the Copy helpers. measurements, pigs, conc and the remaining
    /// members are assigned directly.
    /// </summary>
    private TargetSampleDto Copy(TargetSampleDto targetSampleDto)
    {
        return new TargetSampleDto(targetSampleDto.format)
        {
            conc = targetSampleDto.conc,
            config = Copy(targetSampleDto.config),
            contrast = targetSampleDto.contrast,
            coord_w_offset = targetSampleDto.coord_w_offset.ToArray(),
            has_gloss = targetSampleDto.has_gloss,
            formulation = Copy(targetSampleDto.formulation),
            is_contrast_optimization_disabled = targetSampleDto.is_contrast_optimization_disabled,
            is_transmission = targetSampleDto.is_transmission,
            measurements = targetSampleDto.measurements,
            pig = targetSampleDto.pig.ToArray(),
            pigs = targetSampleDto.pigs,
            rb = targetSampleDto.rb.ToArray(),
            rw = targetSampleDto.rw.ToArray(),
            substrate_index = targetSampleDto.substrate_index,
        };
    }

    public (List<PhysicalSampleDto> PhysicalSampleDtos, bool IsBandpassCorrectionPerformed) ConvertIfRequired(
        List<ColibriPhysicalSampleDto>? selratiaPhysicalSampleDtos)
    {
        // This is the only list overload that accepts null. A null list returns an empty list and
        // false instead of throwing.
        if (selratiaPhysicalSampleDtos == null) return (new List<PhysicalSampleDto>(), false);
        // Null entries are dropped before conversion, so the result can be shorter than the input:
        // [a, null, b] yields two PhysicalSampleDtos.
        var physicalSampleDtos = selratiaPhysicalSampleDtos
            .Where(j => j != null).Select(i => ConvertIfRequired(i)).ToList();
        // All() is used here, unlike the First() rule in the other list overloads. The flag is
        // true only if every non-null sample was converted. An empty list, or one with only null
        // entries, yields false.
        var conversionPerformed = physicalSampleDtos.Count != 0 &&
                                  physicalSampleDtos.All(i => i.IsBandpassCorrectionPerformed);
        return (physicalSampleDtos.Select(i => i.PhysicalSampleDto).ToList(), conversionPerformed);
    }

    public (List<SePhysicalSampleDto> SePhysicalSampleDtos, bool IsBandpassCorrectionPerformed) ConvertIfRequired(
        List<ColibriSePhysicalSampleDto> selratiaSePhysicalSampleDtos)
    {
        // Physical SE samples use the first-item rule. An empty list yields false, and each sample
        // is still converted by its own state.
        var sePhysicalSampleDtos = selratiaSePhysicalSampleDtos.Select(ConvertIfRequired).ToList();
        var wasBandpassCorrectionPerformed =
            sePhysicalSampleDtos.Count != 0 && sePhysicalSampleDtos.First().IsBandpassCorrectionPerformed;
        return (
            sePhysicalSampleDtos.Select(l => l.SePhysicalSampleDto).ToList(),
            wasBandpassCorrectionPerformed);
    }

    public (SePhysicalSampleDto SePhysicalSampleDto, bool IsBandpassCorrectionPerformed) ConvertIfRequired(
        ColibriSePhysicalSampleDto selratiaSePhysicalSampleDto)
    {
        // Both measured_color_spectrum and measured_contrast_spectrum use the wrapper's single
        // state. All other members come over through the with expression.
        var conversionNeeded = NeedsConversion(selratiaSePhysicalSampleDto.BandpassCorrected);
        return (selratiaSePhysicalSampleDto.SePhysicalSampleDto with
        {
            measured_color_spectrum = ConvertIfRequired(selratiaSePhysicalSampleDto.SePhysicalSampleDto.measured_color_spectrum,
            selratiaSePhysicalSampleDto.BandpassCorrected),
            measured_contrast_spectrum = ConvertIfRequired(selratiaSePhysicalSampleDto.SePhysicalSampleDto.measured_contrast_spectrum,
            selratiaSePhysicalSampleDto.BandpassCorrected),
        }, conversionNeeded);
    }

    public (List<BasicPigmentDto> BasicPigmentDtos, bool IsBandpassCorrectionPerformed) ConvertIfRequired(
        List<ColibriBasicPigmentDto> selratiaMeasuredSubstrateDtos)
    {
        // No spectral conversion takes place here. Each BasicPigmentDto is built from Config and
        // OpticalData.PigmentOpticalDataDto, and the flag is always false. An item with null
        // OpticalData throws NullReferenceException.
        return (selratiaMeasuredSubstrateDtos.Select(i => new BasicPigmentDto(i.Config, i.OpticalData.PigmentOpticalDataDto)).ToList(), false);
    }

    public (List<InkCalibrationSampleDto> InkCalibrationSampleDtos, bool IsBandpassCorrectionPerformed)
        ConvertIfRequired(List<ColibriInkCalibrationSampleDto> selratiaInkCalibrationSampleDto)
    {
        // Two rules are combined. Each ink sample's flag is the Any over its measurements, and the
        // list flag takes the first sample's result. With a first sample holding one Corrected
        // measurement among others, the list reports true.
        var inkCalibrationSampleDtos = selratiaInkCalibrationSampleDto.Select(ConvertIfRequired).ToList();

        var conversionPerformed = inkCalibrationSampleDtos.Count != 0 &&
                                  inkCalibrationSampleDtos.First().IsBandpassCorrectionPerformed;

        return (inkCalibrationSampleDtos.Select(l => l.InkCalibrationSampleDto).ToList(), conversionPerformed);
    }

    private (PhysicalSampleDto PhysicalSampleDto, bool IsBandpassCorrectionPerformed) ConvertIfRequired(
        ColibriPhysicalSampleDto selratiaPhysicalSampleDto)
    {
        // PhysicalSampleDto is rebuilt through its constructor, not a with expression. Only rw and
        // rb are converted, and the other values are passed on in constructor order. New members
        // added to PhysicalSampleDto must also be added to this call.
        var conversionPerformed = NeedsConversion(selratiaPhysicalSampleDto.BandpassCorrected);
        var physicalSampleDto = selratiaPhysicalSampleDto.PhysicalSampleDto;
        return (new PhysicalSampleDto(
            physicalSampleDto.measurements,
            physicalSampleDto.has_gloss,
            physicalSampleDto.config,
            physicalSampleDto.substrate_index,
            ConvertIfRequired(physicalSampleDto.rw, selratiaPhysicalSampleDto.BandpassCorrected),
            ConvertIfRequired(physicalSampleDto.rb, selratiaPhysicalSampleDto.BandpassCorrected),
            physicalSampleDto.pigs,
            physicalSampleDto.pig,
            physicalSampleDto.conc,
            physicalSampleDto.is_transmission,
            physicalSampleDto.name,
            physicalSampleDto.weight,
            physicalSampleDto.paste
        ), conversionPerformed);
    }

    /// <summary>
    /// An empty input yields Array.Empty instead of the input array. For any state other than
    /// Corrected, the same array instance is returned, so the output shares it with the input DTO.
    /// A null array throws NullReferenceException at the Length check.
    /// </summary>
    private double[] ConvertIfRequired(double[] data,
        BandpassCorrectedState bandpassCorrected)
    {
        if (data.Length == 0) return Array.Empty<double>();

        return NeedsConversion(bandpassCorrected)
            ? AstmTable6ToTable5Converter.Convert(data)
            : data;
    }

    private bool NeedsConversion(BandpassCorrectedState bandpassCorrected)
    {
        // Only BandpassCorrectedState.Corrected triggers the Table6 to Table5 conversion. Every other
        // state leaves the values untouched and reports no conversion.
        return bandpassCorrected == BandpassCorrectedState.Corrected;
    }
}
