/*
 * Maps each MeasurementClassification value to one shared instance with a localized display name:
 * Undefined, Substrate, Target, Predicted and Physical. The constructor registers every instance
 * in a static dictionary declared above them, and FromEnumOrDefault reads it, returning Undefined
 * for values with no instance.
 */
using Selratia.Domain.Abstractions;
using Selratia.Localization.Abstractions;
using System;
using System.Collections.Generic;

namespace Selratia.Domain.Constants
{
    public class MeasurementClassificationType
    {
        /// <summary>
        /// Must precede the instance fields, since static initializers run in text order and each
        /// constructor adds to it; a repeated enum value would make Add throw.
        /// </summary>
        private static readonly Dictionary<MeasurementClassification, MeasurementClassificationType> dictionary =
            new Dictionary<MeasurementClassification, MeasurementClassificationType>();


        public static readonly MeasurementClassificationType Undefined = new MeasurementClassificationType(
            MeasurementClassification.Undefined, () => LiteralsResx.UNDEFINED);

        public static readonly MeasurementClassificationType Substrate = new MeasurementClassificationType(
            MeasurementClassification.Substrate, () => LiteralsResx.SUBSTRATE);

        public static readonly MeasurementClassificationType Target = new MeasurementClassificationType(
            MeasurementClassification.Target, () => LiteralsResx.TARGET);

        public static readonly MeasurementClassificationType Predicted = new MeasurementClassificationType(
            MeasurementClassification.Predicted, () => LiteralsResx.Predicted2);

        public static readonly MeasurementClassificationType Physical = new MeasurementClassificationType(
            MeasurementClassification.Physical, () => LiteralsResx.Physical);


        private MeasurementClassificationType(MeasurementClassification typeEnum, Func<string> displayNameDelegate)
        {
            TypeEnum = typeEnum;
            DisplayNameDelegate = displayNameDelegate;
            dictionary.Add(TypeEnum, this);
        }

        public MeasurementClassification TypeEnum { get; }

        private Func<string> DisplayNameDelegate { get; }

        public string DisplayName
        {
            // Evaluated on each read, so the name reflects LiteralsResx at call time. No ToString
            // override exists here, unlike ClassicPrintType.
            get { return DisplayNameDelegate.Invoke(); }
        }


        public static MeasurementClassificationType FromEnumOrDefault(MeasurementClassification measurementClassification)
        {
            // A value cast from an integer with no matching instance also lands on Undefined.
            if (!dictionary.TryGetValue(measurementClassification, out var classicPrintType))
                return Undefined;
            return classicPrintType;
        }
    }
}
