/*
 * Each download type is a fixed instance that pairs a DownloadTypeEnum value with a delegate
 * returning its display name. The private constructor registers every instance in a static
 * dictionary keyed by that enum value. Lookup and enumeration both read that dictionary, so the
 * enum and the static fields must stay one to one.
 */
using System;
using System.Collections.Generic;

namespace Selratia.Domain.AnalyticEvents
{
    public class DownloadType
    {
        /// <summary>
        /// This field must stay declared above the instances, because static initializers run in
        /// textual order and each constructor adds to this dictionary; declared lower, it would
        /// still be null while the instances are built.
        /// </summary>
        private static readonly Dictionary<DownloadTypeEnum, DownloadType> EnumDictionary = new();

        public static readonly DownloadType PdfRecipe = new(DownloadTypeEnum.PdfRecipe, () => "PdfRecipe");
        public static readonly DownloadType DigiSwatch = new(DownloadTypeEnum.DigiSwatch, () => "DigiSwatch");
        public static readonly DownloadType CxF = new(DownloadTypeEnum.CxF, () => "CxF");
        public static readonly DownloadType Gse = new(DownloadTypeEnum.Gse, () => "Gse");
        public static readonly DownloadType InkMaker = new(DownloadTypeEnum.InkMaker, () => "InkMaker");
        public static readonly DownloadType Valetech = new(DownloadTypeEnum.Valetech, () => "Valetech");
        public static readonly DownloadType Inovex = new(DownloadTypeEnum.Inovex, () => "Inovex");
        public static readonly DownloadType DrGraphics = new(DownloadTypeEnum.DrGraphics, () => "DrGraphics");
        public static readonly DownloadType Fluid = new(DownloadTypeEnum.Fluid, () => "Fluid");

        #region Constructors

        private DownloadType(DownloadTypeEnum downloadTypeEnum, Func<string> displayNameDelegate)
        {
            Enum = downloadTypeEnum;
            DisplayNameDelegate = displayNameDelegate;

            // Dictionary.Add throws on a duplicate key, so two instances with the same enum value
            // would make the type initializer fail on first use of the class.
            EnumDictionary.Add(Enum, this);
        }

        #endregion

        #region Properties

        public DownloadTypeEnum Enum { get; }
        private Func<string> DisplayNameDelegate { get; }

        /// <summary>
        /// The delegate is invoked on every read, so the name is produced on each access rather
        /// than stored.
        /// </summary>
        public string DisplayName => DisplayNameDelegate.Invoke();

        #endregion

        #region Static

        /// <summary>
        /// Returns null for any enum value without a registered instance, for example a cast
        /// integer such as (DownloadTypeEnum)42.
        /// </summary>
        public static DownloadType GetFromEnumOrDefault(DownloadTypeEnum downloadTypeEnum)
        {
            return EnumDictionary.TryGetValue(downloadTypeEnum, out var downloadType) ? downloadType : null;
        }

        /// <summary>
        /// Returns the dictionary's own value collection, which currently holds the nine instances;
        /// Dictionary does not guarantee an order.
        /// </summary>
        public static IReadOnlyCollection<DownloadType> AllDownloadTypes()
        {
            return EnumDictionary.Values;
        }

        #endregion

        #region Enums

        /// <summary>
        /// Each member needs a matching static instance above, or GetFromEnumOrDefault returns null
        /// for it.
        /// </summary>
        public enum DownloadTypeEnum
        {
            PdfRecipe,
            DigiSwatch,
            CxF,
            Gse,
            InkMaker,
            Valetech,
            Inovex,
            DrGraphics,
            Fluid
        }

        #endregion
    }
}
