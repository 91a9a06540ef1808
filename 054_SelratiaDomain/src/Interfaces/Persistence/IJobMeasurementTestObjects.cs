/*
 * Builds JobMeasurement objects from an L, a, b triple together with illuminant, observer,
 * spectrum format, specular and geometry types, instrument type and serial number. The two full
 * builders share the same leading parameters, and only the general one adds a trailing nullable
 * SeSampleKind. A third builder returns an empty print measurement.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.Interfaces.Persistence;

public interface IJobMeasurementTestObjects
{
   JobMeasurement CreateJobMeasurement( double l,
                                        double a,
                                        double b,
                                        StdIlluminant illuminant,
                                        StdObserver observer,
                                        ColorQualitySpectrumFormat spectrumFormat,
                                        SpecularType specularType,
                                        GeometryType geometryType,
                                        InstrumentType instrumentType,
                                        string instrumentSerialNumber,
                                        SeSampleKind? kubelkaMunkTransform );

   /// <summary>
   /// Takes the same parameters as CreateJobMeasurement minus the trailing SeSampleKind.
   /// </summary>
   JobMeasurement CreatePrintJobMeasurement( double l,
                                             double a,
                                             double b,
                                             StdIlluminant illuminant,
                                             StdObserver observer,
                                             ColorQualitySpectrumFormat spectrumFormat,
                                             SpecularType specularType,
                                             GeometryType geometryType,
                                             InstrumentType instrumentType,
                                             string instrumentSerialNumber );

   /// <summary>
   /// The id defaults to null, so it may be omitted.
   /// </summary>
   JobMeasurement CreateEmptyPrintMeasurement( int? id = null );
}
