/*
 * Startup options are held in a ModelBase whose properties carry short aliases through
 * ModelProperty. Most of them are plain auto-properties, except ShowSplashScreen, which goes
 * through SetValuePersistent, and two read-only flags derived from their companion strings. The
 * principal extensions cast an IPrincipal to ClaimsPrincipal and read the language or default
 * folder group claims, treating a failed cast as having no claims. A dedicated exception type
 * describes a principal that is not a ClaimsPrincipal.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Claims;
using System.Security.Principal;
using Selratia.Domain;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Tuples;

namespace Selratia.Domain.AppState
{
    public class CommandLineArguments : ModelBase
    {
        #region Backing Fields

        private bool showSplashScreen;

        #endregion

        #region Properties

        [ModelProperty(PropertyAlias = "ShSpSc")]
        public bool ShowSplashScreen
        {
            get => showSplashScreen;
            // This is the only property that routes its setter through SetValuePersistent with a
            // backing field; the other setters just store the value.
            set => SetValuePersistent(ref showSplashScreen, value);
        }

        [ModelProperty(PropertyAlias = "NoPrJi")]
        public bool NoPreJit { get; set; }

        [ModelProperty(PropertyAlias = "DaPa")]
        public string DatabasePath { get; set; }

        [ModelProperty(PropertyAlias = "Us")]
        public string Userid { get; set; }

        [ModelProperty(PropertyAlias = "Pa")]
        public string Password { get; set; }

        [ModelProperty(PropertyAlias = "EnPa")]
        public string EncryptedPassword { get; set; }

        [ModelProperty(PropertyAlias = "Se")]
        public string Sessionid { get; set; }

        [ModelProperty(PropertyAlias = "LiFi")]
        public string LicenseFile { get; set; }

        [ModelProperty(PropertyAlias = "Sk")]
        public string Skin { get; set; }

        [ModelProperty(PropertyAlias = "StOi")]
        public string StandardOid { get; set; }

        [ModelProperty(PropertyAlias = "JoOi")]
        public string JobOid { get; set; }

        [ModelProperty(PropertyAlias = "CoStOi")]
        public string CorrectStandardOid { get; set; }

        [ModelProperty(PropertyAlias = "BaFi")]
        public string BackupFile { get; set; }

        [ModelProperty(PropertyAlias = "IgIm")]
        public bool IgpImport { get; set; }

        [ModelProperty(PropertyAlias = "ConStr")]
        public string ConnectionString { get; set; }

        [ModelProperty(PropertyAlias = "EnEx")]
        public bool EnterpriseExport { get; set; }

        [ModelProperty(PropertyAlias = "EnExPeFo")]
        public bool EnterpriseExportPerFolder { get; set; }

        [ModelProperty(PropertyAlias = "EnExFo")]
        public string EnterpriseExportFolder { get; set; }

        [ModelProperty(PropertyAlias = "HeXs")]
        public string HeaderXslt { get; set; }

        [ModelProperty(PropertyAlias = "FoXs")]
        public string FooterXslt { get; set; }

        [ModelProperty(PropertyAlias = "De")]
        public string Delimiter { get; set; }

        [ModelProperty(PropertyAlias = "EnExK")]
        public bool EnterpriseExportK { get; set; }

        [ModelProperty(PropertyAlias = "ExFi")]
        public string ExportFile { get; set; }

        /// <summary>
        /// Derived and read-only: true whenever BlobSpyString is neither null nor empty.
        /// </summary>
        [ModelProperty(PropertyAlias = "BlSp")]
        public bool BlobSpy => !string.IsNullOrEmpty(BlobSpyString);

        [ModelProperty(PropertyAlias = "BlSpSt")]
        public string BlobSpyString { get; set; }

        /// <summary>
        /// Derived and read-only: true whenever CodeString is neither null nor empty.
        /// </summary>
        [ModelProperty(PropertyAlias = "Co")]
        public bool Code => !string.IsNullOrEmpty(CodeString);

        [ModelProperty(PropertyAlias = "CodStr")]
        public string CodeString { get; set; }

        [ModelProperty(PropertyAlias = "EnIm")]
        public bool EnterpriseImport { get; set; }

        [ModelProperty(PropertyAlias = "ImFi")]
        public string ImportFile { get; set; }

        [ModelProperty(PropertyAlias = "EnImFo")]
        public string EnterpriseImportFolder { get; set; }

        [ModelProperty(PropertyAlias = "ImStSh")]
        public string ImportStyleSheet { get; set; }

        [ModelProperty(PropertyAlias = "ImTeMa")]
        public string ImportTemplateMapping { get; set; }

        [ModelProperty(PropertyAlias = "ImFoMa")]
        public string ImportFolderMapping { get; set; }

        [ModelProperty(PropertyAlias = "ImOp")]
        public string ImportOptions { get; set; }

        [ModelProperty(PropertyAlias = "Fix")]
        public bool Fixate { get; set; }

        [ModelProperty(PropertyAlias = "Fil")]
        public string File { get; set; }

        [ModelProperty(PropertyAlias = "DirectShutdown")]
        public bool DirectShutdown { get; set; }

        #endregion
    }

    public static class PrincipalExtension
    {
        public static ClaimsPrincipal GetClaimsPrincipal(this IPrincipal principal)
        {
            // Yields null instead of throwing when the principal is null or is some other
            // IPrincipal implementation.
            return principal as ClaimsPrincipal;
        }

        public static string GetClaimValueSecure(this IPrincipal principal, string claimType)
        {
            // Only the primary Identity is searched here, whereas the lookups below go through
            // ClaimsPrincipal.Claims and so cover every identity.
            var identity = principal.GetClaimsPrincipal()?.Identity as ClaimsIdentity;
            if (identity == null)
            {
                return null;
            }

            // SingleOrDefault throws InvalidOperationException if the identity holds two claims of
            // this type, unlike the FirstOrDefault lookups further down.
            return identity.Claims.SingleOrDefault(c => c.Type == claimType)?.Value;
        }

        /// <summary>
        /// Returns null for a null principal or an empty language claim, and also for any exception
        /// thrown while mapping the code to a language or culture.
        /// </summary>
        public static CultureInfo TryGetCultureOrDefault(this IPrincipal principal)
        {
            if (principal == null)
            {
                return null;
            }

            // The null check above keeps the ArgumentNullException inside
            // GetUserLanguageClaimValue from being reached here.
            var userLanguageClaimValue = principal.GetUserLanguageClaimValue();
            if (string.IsNullOrEmpty(userLanguageClaimValue))
            {
                return null;
            }

            try
            {
                return ColibriLanguage.FromCodeOrDefault(userLanguageClaimValue).GetCultureInfo();
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static CultureInfo GetUserLanguage(this IPrincipal principal)
        {
            var userLanguage = principal.GetUserLanguageClaimValue();
            // Falls back to "en" when the claim is empty; a non-empty value goes to the
            // CultureInfo constructor without validation, and nothing here catches what it may
            // throw.
            return new CultureInfo(string.IsNullOrEmpty(userLanguage) ? "en" : userLanguage);
        }

        public static string GetUserLanguageClaimValue(this IPrincipal principal)
        {
            ArgumentNullException.ThrowIfNull(principal, nameof(principal));
            // Returns the first language claim found across all identities, or an empty string
            // when there is none or the principal is not a ClaimsPrincipal.
            return principal.GetClaimsPrincipal()?.Claims?.FirstOrDefault(x => x.Type == "http://cyvavo.com/claims/language")?.Value ?? "";
        }

        public static Guid? GetFolderAccessDefaultGroupClaimValue(this IPrincipal principal)
        {
            ArgumentNullException.ThrowIfNull(principal, nameof(principal));

            var folderAccessDefaultGroupClaim = principal.GetClaimsPrincipal()?.Claims?
                .FirstOrDefault(x => x.Type == "http://cyvavo.com/claims/folderaccessdefaultgroup")?.Value ?? "";

            // Returns null both when the claim is absent and when its value does not parse as a
            // Guid; the empty-string fallback just makes TryParse fail.
            if (Guid.TryParse(folderAccessDefaultGroupClaim, out Guid guid))
            {
                return guid;
            }

            return null;
        }

        /// <summary>
        /// Returns null rather than an empty sequence for a principal that is not a
        /// ClaimsPrincipal, so callers must check for null.
        /// </summary>
        public static IEnumerable<Claim> GetClaims(this IPrincipal principal)
        {
            return principal.GetClaimsPrincipal()?.Claims;
        }
    }

    public class PrincipalNotOfTypeClaimsPrincipalException : Exception
    {
        /// <summary>
        /// The default message explains the likely cause, and passing a message replaces it
        /// entirely.
        /// </summary>
        public PrincipalNotOfTypeClaimsPrincipalException(string message = "Principal was not of type ClaimsPrincipal. This exception can occur, if a timer is started or an event is triggered, before the CompositionRoot is fully initialized. This is not allowed.")
        : base(message)
        {
        }
    }
}
