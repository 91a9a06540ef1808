/*
 * Maps each PrintMeasurementClassification value to one shared instance with a localized display
 * name: Undefined, Primary, Secondary, SpotColor, Substrate, Tertiary and GrayBalance. The private
 * constructor registers each instance in a static dictionary keyed by Classification, which backs
 * lookup and listing. Every fallback path, null, unknown value and GetDefault, yields Undefined,
 * unlike ClassicPrintType whose default is SpotColor.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Exceptions;
using Selratia.Localization.Abstractions;
using System;
using System.Collections.Generic;

namespace Selratia.Domain.Constants
{
    public class PrintMeasurementClassificationType
    {
        /// <summary>
        /// Declared above the instances so it exists when their constructors run; static
        /// initializers execute in text order.
        /// </summary>
        private static readonly Dictionary<PrintMeasurementClassification, PrintMeasurementClassificationType> Dictionary =
            new();


        public static readonly PrintMeasurementClassificationType Undefined = new PrintMeasurementClassificationType(
            PrintMeasurementClassification.Undefined, new System.Func<string>(() => LiteralsResx.UNDEFINED));


        public static readonly PrintMeasurementClassificationType Primary = new PrintMeasurementClassificationType(
            PrintMeasurementClassification.Primary, new System.Func<string>(() => LiteralsResx.Primary));


        public static readonly PrintMeasurementClassificationType Secondary = new PrintMeasurementClassificationType(
            PrintMeasurementClassification.Secondary,
            new System.Func<string>(() => LiteralsResx.Secondary));


        public static readonly PrintMeasurementClassificationType SpotColor = new PrintMeasurementClassificationType(
            PrintMeasurementClassification.SpotColor,
            new System.Func<string>(() => LiteralsResx.SpotColor));


        public static readonly PrintMeasurementClassificationType Substrate = new PrintMeasurementClassificationType(
            PrintMeasurementClassification.Substrate,
            new System.Func<string>(() => LiteralsResx.SUBSTRATE));


        public static readonly PrintMeasurementClassificationType Tertiary = new PrintMeasurementClassificationType(
            PrintMeasurementClassification.Tertiary, new System.Func<string>(() => LiteralsResx.Tertiary));


        public static readonly PrintMeasurementClassificationType GrayBalance = new PrintMeasurementClassificationType(
            PrintMeasurementClassification.GrayBalance,
            new System.Func<string>(() => LiteralsResx.GrayBalance));


        private PrintMeasurementClassificationType(PrintMeasurementClassification classification,
            Func<string> displayNameDelegate)
        {
            Classification = classification;
            DisplayNameDelegate = displayNameDelegate;
            // Add throws on a repeated classification, so each value can back only one instance.
            Dictionary.Add(Classification, this);
        }

        public PrintMeasurementClassification Classification { get; }

        private Func<string> DisplayNameDelegate { get; }

        public string DisplayName
        {
            // No ToString override is present, so string conversion gives the type name rather
            // than this text.
            get { return DisplayNameDelegate.Invoke(); }
        }


        public static PrintMeasurementClassificationType FromEnumOrDefault(PrintMeasurementClassification? classification)
        {
            // Null returns Undefined directly; a value goes through the non-nullable overload.
            if (classification != null) return FromEnumOrDefault(classification.Value);
            return Undefined;
        }

        public static PrintMeasurementClassificationType FromEnumOrDefault(PrintMeasurementClassification classification)
        {
            // Example: PrintMeasurementClassification.GrayBalance returns GrayBalance; an integer
            // cast to the enum with no instance returns Undefined.
            if (!Dictionary.TryGetValue(classification, out var classicPrintType))
                return Undefined;
            return classicPrintType;
        }

        public static IReadOnlyCollection<PrintMeasurementClassificationType> GetAll()
        {
            // Includes Undefined, so callers that offer choices may need to filter it.
            return Dictionary.Values;
        }

        public static PrintMeasurementClassificationType GetDefault()
        {
            // Same instance that the lookup methods return on a miss.
            return Undefined;
        }
    }
}
