/*
 * Builds MeasurementExt entities, either blank or filled with 20 nullable appearance values. Every
 * filled instance starts as a blank from the base class's parameterless Create(). The private
 * static Set then writes all 20 values onto it. Copy reads those values from an existing instance,
 * and Create takes them as arguments, so Set is the one place that maps values to properties.
 * CreateEmpty and CreateMeasurementExt both return the bare base instance.
 */
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Framework.Architecture;

namespace Selratia.Biz.Factories.SampleAggregate
{
    /// <summary>
    /// Creates and copies the extended appearance measurements: graininess, coarseness, flop,
    /// sparkle, LORVENEX, glint, gloss and brilliance index.
    /// </summary>
    public class MeasurementExtFactory : EntityFactoryBase<MeasurementExt>, IMeasurementExtFactory
    {
        #region Create methods

        /// <summary>
        /// Produces a new instance carrying the source's 20 values, leaving the source unchanged.
        /// Any other MeasurementExt property stays as the base Create() left it on the new object.
        /// </summary>
        public MeasurementExt Copy(MeasurementExt measurementExt)
        {
            // Only a null source is screened; the values themselves are not range-checked.
            Check.ArgumentNullCheck(measurementExt, nameof(measurementExt), "Copy");

            MeasurementExt newMeasurementExt = Create();
            // Arguments follow Set's parameter order exactly. Since all are double?, a swapped
            // pair such as SparkleGrade45 and SparkleArea45 would compile and store values in the
            // wrong properties.
            Set(newMeasurementExt, measurementExt.Graininess, measurementExt.Coarseness, measurementExt.DiffuseCoarseness,
                measurementExt.Flop, measurementExt.SparkleGrade15, measurementExt.SparkleGrade45, measurementExt.SparkleGrade75,
                measurementExt.SparkleArea15, measurementExt.SparkleArea45, measurementExt.SparkleArea75,
                measurementExt.SparkleInt15, measurementExt.SparkleInt45, measurementExt.SparkleInt75,
                measurementExt.LORVENEX15, measurementExt.LORVENEX45, measurementExt.LORVENEX75,
                measurementExt.Glint25, measurementExt.Glint75, measurementExt.Gloss, measurementExt.BrillianceIndex
            );

            return newMeasurementExt;
        }

        /// <summary>
        /// Returns the blank base instance without calling Set, giving the same result as
        /// CreateMeasurementExt.
        /// </summary>
        public MeasurementExt CreateEmpty()
        {
            return Create();
        }

        /// <summary>
        /// Takes the values in Set's parameter order and passes them straight through. A null
        /// argument is written as null, while the other arguments are still assigned.
        /// </summary>
        public MeasurementExt Create(double? graininess, double? coarseness, double? diffuseCoarseness, double? flop, double? sparkleGrade15, double? sparkleGrade45, double? sparkleGrade75, double? sparkleArea15, double? sparkleArea45, double? sparkleArea75, double? sparkleInt15, double? sparkleInt45, double? sparkleInt75, double? lorvenex15, double? lorvenex45, double? lorvenex75, double? glint25, double? glint75, double? gloss, double? brillianceIndex)
        {
            MeasurementExt measurementExt = Create();
            Set(measurementExt, graininess, coarseness, diffuseCoarseness, flop, sparkleGrade15, sparkleGrade45, sparkleGrade75, sparkleArea15, sparkleArea45, sparkleArea75, sparkleInt15, sparkleInt45, sparkleInt75, lorvenex15, lorvenex45, lorvenex75, glint25, glint75, gloss, brillianceIndex);
            return measurementExt;
        }

        /// <summary>
        /// Same result as CreateEmpty: the base class's blank instance, with no values set.
        /// </summary>
        public MeasurementExt CreateMeasurementExt()
        {
            return Create();
        }

        /// <summary>
        /// Writes every one of the 20 parameters onto the given instance, nulls included. Its
        /// assignment order differs from its parameter order, with LORVENEX and Glint set before
        /// the sparkle values, so match by name when adding a value. Being static, it touches only
        /// the instance passed in.
        /// </summary>
        private static void Set(
            MeasurementExt toBeSet, double? graininess, double? coarseness, double? diffuseCoarseness, double? flop,
            double? sparkleGrade15, double? sparkleGrade45, double? sparkleGrade75, double? sparkleArea15,
            double? sparkleArea45, double? sparkleArea75, double? sparkleInt15, double? sparkleInt45, double? sparkleInt75,
            double? lorvenex15, double? lorvenex45, double? lorvenex75, double? glint25, double? glint75,
            double? gloss, double? brillianceIndex
            )
        {
            toBeSet.Graininess = graininess;
            toBeSet.Coarseness = coarseness;
            toBeSet.DiffuseCoarseness = diffuseCoarseness;
            toBeSet.Flop = flop;
            toBeSet.LORVENEX15 = lorvenex15;
            toBeSet.LORVENEX45 = lorvenex45;
            toBeSet.LORVENEX75 = lorvenex75;
            toBeSet.Glint25 = glint25;
            toBeSet.Glint75 = glint75;
            toBeSet.SparkleGrade15 = sparkleGrade15;
            toBeSet.SparkleGrade45 = sparkleGrade45;
            toBeSet.SparkleGrade75 = sparkleGrade75;
            toBeSet.SparkleArea15 = sparkleArea15;
            toBeSet.SparkleArea45 = sparkleArea45;
            toBeSet.SparkleArea75 = sparkleArea75;
            toBeSet.SparkleInt15 = sparkleInt15;
            toBeSet.SparkleInt45 = sparkleInt45;
            toBeSet.SparkleInt75 = sparkleInt75;
            toBeSet.Gloss = gloss;
            toBeSet.BrillianceIndex = brillianceIndex;
        }

        #endregion
    }
}
