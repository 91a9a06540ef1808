/*
 * Calculates the spot color tone value of a spot-color patch with the injected calculator. Its
 * inputs are the patch's own spectrum, the spectrum in the fulltone context, the substrate
 * spectrum and the illuminant/observer. CalculateValue checks the CMYK print metadata first and
 * the inputs after; every failed check returns a NaN compound result, most of them with a debug
 * log. The fulltone spectrum lives in another context, so it is looked up on each calculation and
 * watched once found. AttrSpotColorToneValueIncrease builds on this value.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework;

namespace Selratia.Domain.Attributes.AttributeImplementation.Density;

public class AttrSpotColorToneValue(
    IColibriLoggerSingleton logger,
    ISpotColorToneValueCalculator spotColorToneValueCalculator ) :
    LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr {
    private AttrSpectrum attrSpectrum = null!;
    private AttrFulltoneContext attrFulltoneContext = null!;
    private AttrSubstrateSpectrum attrSubstrateSpectrum = null!;
    private AttrIlluminantObserver attrIlluminantObserver = null!;
    private AttrJobMeasMetaDataCmykPrint attrJobMeasMetaDataCmykPrint = null!;
    /// <summary>
    /// Remembers which fulltone AttrSpectrum has already been watched, so the watch is added once
    /// per distinct attribute instance.
    /// </summary>
    private AttrSpectrum? watchedFulltoneSpectrum;

    protected override void InitDependencies() {
        attrSpectrum = Context.GetOrCreateAttribute<AttrSpectrum>();
        WatchDependencyChanges( attrSpectrum );

        attrFulltoneContext = Context.GetOrCreateAttribute<AttrFulltoneContext>();
        WatchDependencyChanges( attrFulltoneContext );
        attrSubstrateSpectrum = Context.GetOrCreateAttribute<AttrSubstrateSpectrum>();
        WatchDependencyChanges( attrSubstrateSpectrum );
        attrJobMeasMetaDataCmykPrint = Context.GetOrCreateAttribute<AttrJobMeasMetaDataCmykPrint>();
        WatchDependencyChanges( attrJobMeasMetaDataCmykPrint );
        attrIlluminantObserver = Context.GetOrCreateAttribute<AttrIlluminantObserver>();
        WatchDependencyChanges( attrIlluminantObserver );
    }

    protected override AttrResultCompoundDouble CalculateValue() {
        //input parameters
        JobMeasurementMetaDataCmykPrint? cmykMetaData = attrJobMeasMetaDataCmykPrint?.Value;
        IlluminantObserver? illuminantObserver = attrIlluminantObserver?.Value;
        ColibriSpectrumDto? redSpectrumDto = attrSpectrum?.Value;
        // The fulltone context may have no value yet, which leaves the fulltone spectrum null
        // until a later recalculation.
        AttrSpectrum? attrFulltoneSpectrum = attrFulltoneContext?.Value?.GetOrCreateAttribute<AttrSpectrum>();
        // ReferenceEquals keeps repeated calculations from registering the same watch again. A
        // different instance, coming from a changed fulltone context, gets a new watch.
        if( attrFulltoneSpectrum != null && !ReferenceEquals( attrFulltoneSpectrum, watchedFulltoneSpectrum ) ) {
            WatchDependencyChanges( attrFulltoneSpectrum );
            watchedFulltoneSpectrum = attrFulltoneSpectrum;
        }
        ColibriSpectrumDto? fulltoneSpectrumDto = attrFulltoneSpectrum?.Value;
        ColibriSpectrumDto? substrateSpectrumDto = attrSubstrateSpectrum?.Value;

        //validity checks
        if( cmykMetaData == null ) {
            logger.Debug( "cmykMetaData is null." );
            return CalcDoubleResultCompound( double.NaN );
        }

        if( !cmykMetaData.IsSpotColor() ) {
            logger.Debug( "not a spot color." );
            return CalcDoubleResultCompound( double.NaN );
        }

        // A fulltone id of -1, a missing breakdown level or a level equal to 100.0 each give NaN.
        // Unlike the other checks, this one writes no log.
        if( cmykMetaData.FulltoneId is -1 || cmykMetaData.BreakdownLevel is null || cmykMetaData.BreakdownLevel.Equal( 100.0 ) ) {
            return CalcDoubleResultCompound( double.NaN );
        }

        // All three spectra need spectral data and the illuminant/observer must be present. The
        // calculator then receives the fulltone, substrate and patch spectra in that order.
        if( redSpectrumDto?.SpectrumDto?.SpectralData == null || fulltoneSpectrumDto?.SpectrumDto?.SpectralData == null || substrateSpectrumDto?.SpectrumDto?.SpectralData == null || illuminantObserver == null) {
            logger.Debug( "Missing attributes for spot color tone value, cannot calculate value." );
            return CalcDoubleResultCompound( double.NaN );
        }

        //calculate value
        double sctv = spotColorToneValueCalculator.Sctv( fulltoneSpectrumDto.SpectrumDto, substrateSpectrumDto.SpectrumDto,
            redSpectrumDto.SpectrumDto, illuminantObserver );

        return CalcDoubleResultCompound( sctv );
    }
}
