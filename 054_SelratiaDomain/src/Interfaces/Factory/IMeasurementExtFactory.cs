/*
 * Declares copying, empty creation, parameterless creation and field-by-field creation of
 * MeasurementExt.
 */
using Selratia.Domain.DbEntities.SampleAggregate;

namespace Selratia.Domain.Interfaces.Factory
{
    public interface IMeasurementExtFactory
    {
        MeasurementExt Copy(MeasurementExt measurementExt);
        MeasurementExt CreateEmpty();
        /// <summary>
        /// All twenty arguments are nullable doubles, so unmeasured values can be passed as null;
        /// the 15, 45 and 75 suffixes repeat across the sparkle grade, area, int and lorvenex
        /// groups.
        /// </summary>
        MeasurementExt Create(double? graininess, double? coarseness, double? diffuseCoarseness, double? flop, double? sparkleGrade15, double? sparkleGrade45,
            double? sparkleGrade75, double? sparkleArea15, double? sparkleArea45, double? sparkleArea75, double? sparkleInt15, double? sparkleInt45, double? sparkleInt75,
            double? lorvenex15, double? lorvenex45, double? lorvenex75, double? glint25, double? glint75, double? gloss, double? brillianceIndex);

        MeasurementExt CreateMeasurementExt();
    }
}
