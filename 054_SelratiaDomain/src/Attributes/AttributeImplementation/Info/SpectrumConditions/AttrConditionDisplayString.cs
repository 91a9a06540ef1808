/*
 * Produces a human-readable description of the spectrum condition for a measurement.
 * CalculateValue needs both the facts condition and the raw spectrum array from watched
 * attributes. It wraps them in ConditionWrapper, which adapts them to
 * IReadonlyCommonSpectrumCondition, and then calls GetDisplayName on that interface. Each wrapper
 * getter translates one facts-condition property into the spectrometer-side type. Some values are
 * derived from others: the spectrum type comes from the geometry, the supplier from the instrument
 * type, and the format from the spectrum length.
 */
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DomainMethods.SampleAggregate;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Produce.Cq.Entities.Common.Enums;

namespace Selratia.Domain.Attributes.AttributeImplementation.Info.SpectrumConditions
{
  public class AttrConditionDisplayString : AttributeCore<string>
    , IJobMeasEvalAttr
  {
    private AttrFactsCondition attrFactsCondition;
    private AttrRawSpectrum attrRawSpectrum;


    protected override void InitDependencies()
    {
      this.attrFactsCondition = Context.GetOrCreateAttribute<AttrFactsCondition>();
      WatchDependencyChanges(attrFactsCondition);

      attrRawSpectrum = Context.GetOrCreateAttribute<AttrRawSpectrum>();
      WatchDependencyChanges(attrRawSpectrum);
    }

    protected override string CalculateValue()
    {
      var conditionInterface = attrFactsCondition.Value;
      var spectrum = attrRawSpectrum.Value;
      // Both inputs are needed, because the wrapper reads the spectrum length for the format;
      // missing either one yields "".
      if (conditionInterface is null || spectrum is null)
        return "";
      return new ConditionWrapper(conditionInterface, spectrum).GetDisplayName();
    }

    /// <summary>
    /// A read-only adapter built fresh for each calculation that answers spectrum-condition queries
    /// from one facts condition and one raw spectrum.
    /// </summary>
    private class ConditionWrapper : IReadonlyCommonSpectrumCondition
    {
      private readonly IFactsCondition factsCondition;
      private readonly double[] rawSpectrum;

      public ConditionWrapper(IFactsCondition factsCondition, double[] rawSpectrum)
      {
        this.factsCondition = factsCondition;
        this.rawSpectrum = rawSpectrum;
      }

      /// <summary>
      /// The spectrum type is taken from the geometry type, not stored separately.
      /// </summary>
      public SpectrumType GetSpectrumTypeOfMode() { return GetGeometryType().SpectrumType; }

      public SpecularGeometryType GetSpecularGeometryType()
      {
        return factsCondition.GetSpecularGeometryType();
      }

      public GeometryType GetGeometryType()
      {
        return factsCondition.GeometryType();
      }

      /// <summary>
      /// The format is inferred only from the number of values in the raw spectrum.
      /// </summary>
      public SpectrumFormat GetSpectrumFormat() { return SpectrumFormat.GetSpectrumFormatByValuesCount(rawSpectrum.Length); }

      public SpectrumOriginType GetSpectrumOriginType()
      {
        // This might seem unclean, since we do not hava  GetSpectrumOriginType(IFactsCondition) in SpectrumOriginTypeExtension,
        // But this is due to that it was unclear, what the Status attribute meant in a measurement for a reference condition.
        // (So, i didnt want to introduce/assign it twice)
        var measurementData = factsCondition as AbstractJobMeasurementData;
        // Only job measurement data carries an origin type, so other facts conditions report none.
        if (measurementData is null)
          return null;

        ColorQualitySpectrumOriginType? colorQualitySpectrumOriginType = measurementData.OriginType;
        if (colorQualitySpectrumOriginType is null)
          return null;
        return colorQualitySpectrumOriginType.ToSpectrumOriginType();
      }
      public string GetInstrumentSupplier()
      {
        // The supplier is read from the instrument type rather than from the facts condition
        // directly.
        return GetInstrumentType().InstrumentSupplier;
      }

      public InstrumentType GetInstrumentType()
      {
        return factsCondition.InstrumentType();
      }
      public string GetInstrumentSerialNumber() { return factsCondition.InstrumentSerialNumber; }
      public string GetAperture() { return factsCondition.Aperture; }
      public int? GetCutOff() { return factsCondition.CutOff; }

      public FilterTypeCombined GetFilterTypeCombined()
      {
        // A missing filter type maps to null instead of a combined filter type.
        ColorQualityFilterType? colorQualityFilterType = factsCondition.FilterType();
        if (colorQualityFilterType is null)
          return null;
        else return colorQualityFilterType.ToFilterTypeCombined();
      }

      public BandpassCorrectedState GetBandpassCorrectedState()
      {
        // A missing bandpass state is treated as Corrected.
        return factsCondition.BandpassCorrectedState?.ConvertToSpectrometer() ?? BandpassCorrectedState.Corrected;
      }
    }
  }
}
