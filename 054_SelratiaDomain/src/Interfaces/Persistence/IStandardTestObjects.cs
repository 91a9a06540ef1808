/*
 * Creates Standard and MasterStandard objects for a StdIlluminantObserver, and most of these
 * methods also take a SpecularGeometryType.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.Interfaces.Persistence;

public interface IStandardTestObjects
{
   /// <summary>
   /// Takes a list of levels, whereas the singular Breakdown form below takes none.
   /// </summary>
   Standard CreateStandardWithBreakdowns( StdIlluminantObserver stdIlluminantObserver,
                                          IList<double> levels,
                                          SpecularGeometryType specularGeometryType );

   Standard CreateStandardWithBreakdown( StdIlluminantObserver stdIlluminantObserver,
                                         SpecularGeometryType specularGeometryType );
   Standard CreateStandard( StdIlluminantObserver stdIlluminantObserver,
                            SpecularGeometryType specularGeometryType );

   /// <summary>
   /// Overload without a geometry argument.
   /// </summary>
   Standard CreateStandard( StdIlluminantObserver stdIlluminantObserver );

   /// <summary>
   /// countDependent is a plain int; the signature alone does not restrict it to non-negative
   /// values.
   /// </summary>
   MasterStandard CreateMasterStandard( StdIlluminantObserver stdIlluminantObserver,
                                        SpecularGeometryType specularGeometryType,
                                        int countDependent );
}
