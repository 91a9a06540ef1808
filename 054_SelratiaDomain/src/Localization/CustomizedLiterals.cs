/*
 * Gives display texts for standards, brands, sub-brands, brand items and brand statuses that a
 * user's custom naming map can rename, with resource strings as the fallback. On every property
 * read, it fetches the current IUserState from the service locator, takes that user's naming map
 * and looks up the tag. The lookup tries the current UI culture first, then en-US, then the
 * resource default. Nothing is cached, so each read repeats the whole lookup.
 */
using Selratia.Framework.CustomNaming;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using Selratia.Localization.Abstractions;
using System;
using System.Globalization;

namespace Selratia.Domain.Localization
{
    public static class CustomizedLiterals
    {
        /// <summary>
        /// Second culture tried when the current UI culture has no non-empty custom text for the
        /// tag.
        /// </summary>
        static readonly CultureInfo DefaultLanguage = new CultureInfo("en-US");

        public static string Standards => GetValueOrDefault("Standards", LiteralsResx.STANDARDS, GetUserState());
        public static string Standard => GetValueOrDefault("Standard", LiteralsResx.STANDARD, GetUserState());
        public static string Brands => GetValueOrDefault("Brands", LiteralsResx.BRANDS, GetUserState());
        public static string Brand => GetValueOrDefault("Brand", LiteralsResx.BRAND, GetUserState());
        public static string SubBrands => GetValueOrDefault("SubBrands", LiteralsResx.SubBrands, GetUserState());
        public static string SubBrand => GetValueOrDefault("SubBrand", LiteralsResx.SubBrand, GetUserState());
        public static string BrandItems => GetValueOrDefault("BrandItems", LiteralsResx.BrandItems, GetUserState());
        public static string BrandItem => GetValueOrDefault("BrandItem", LiteralsResx.BrandItem, GetUserState());

        public static string BrandStatusDevelopment => GetValueOrDefault("BrandStatus_Development", LiteralsResx.BrandLifeCycleStatusDevelopment, GetUserState());
        public static string BrandStatusApproved => GetValueOrDefault("BrandStatus_Approved", LiteralsResx.BrandLifeCycleStatusApproved, GetUserState());
        public static string BrandStatusArchived => GetValueOrDefault("BrandStatus_Archived", LiteralsResx.BrandLifeCycleStatusArchived, GetUserState());

        private static IUserState GetUserState()
        {
            // Gives null when no object factory is set.
            return ServiceLocator.ObjectFactory?.Create<IUserState>();
        }

        private static string GetValueOrDefault(string tag, string defaultValue, IUserState principal)
        {
            return GetValueOrDefault(tag, CultureInfo.CurrentUICulture, defaultValue, principal);
        }

        /// <summary>
        /// Empty strings count as missing. Example: UI culture de-DE and a "Brand" entry that only
        /// has en-US text gives the en-US text; if neither lookup gives non-empty text, the
        /// resource string passed as defaultValue is returned.
        /// </summary>
        private static string GetValueOrDefault(string tag, CultureInfo language, string defaultValue, IUserState userState)
        {
            var customNamingTable = GetCustomNamingMap(userState);

            var customLiteral = customNamingTable?[tag]?[language];
            if (!string.IsNullOrEmpty(customLiteral))
            {
                return customLiteral;
            }

            // Both lookups go through null-conditional indexing, so a missing map or tag entry
            // gives null here instead of throwing.
            var customLiteralDefault = customNamingTable?[tag]?[DefaultLanguage];
            if (!string.IsNullOrEmpty(customLiteralDefault))
            {
                return customLiteralDefault;
            }

            return defaultValue;
        }

        /// <summary>
        /// Any exception while reading the map is logged, if a logger can be created, and replaced
        /// by an empty map, so the property read itself does not throw.
        /// </summary>
        private static CustomNamingMap GetCustomNamingMap(IUserState userState)
        {
            try
            {
                return userState.GetCustomNamingMap();
            }

            catch (Exception ex)
            {
                ServiceLocator.ObjectFactory?.Create<IColibriLoggerSingleton>()?.Error("Could not read custom naming map.", ex);

                return new CustomNamingMap();
            }
        }
    }
}
