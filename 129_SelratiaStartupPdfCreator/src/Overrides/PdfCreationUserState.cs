/*
 * Stands in for per-user session state when no interactive user exists. Every identity or
 * permission query returns an empty, null or negative answer, and every Save-required flag is
 * fixed at false. The settings, token and credential properties are plain auto-properties that
 * start null, with SessionId starting empty, and they keep whatever a caller assigns. Nothing is
 * read from or written to a store, so any state lasts only as long as the instance. Principal is
 * settable, but no member here derives anything from it. Each read of ColorQualityUserCache builds
 * a new cache, so data put into one read is gone on the next.
 */
using System.Collections.Generic;
using System.Security.Claims;
using Selratia.Biz.AppState;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.Search;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Framework.CustomNaming;
using Selratia.Domain.Tuples;
using System;

namespace Selratia.Startup.PdfCreator.Overrides
{
    /// <summary>
    /// Minimal user state placeholder for PDF processing where no interactive session exists.
    /// </summary>
    /// <remarks>
    /// Most members return defaults or empty values and should not be relied upon for user-specific logic.
    /// </remarks>
    public class PdfCreationUserState : IUserState
    {
        /// <summary>
        /// Current claims principal for the PDF request context.
        /// </summary>
        public ClaimsPrincipal Principal { get; set; }

        /// <summary>
        /// Session identifier; empty by default.
        /// </summary>
        public string SessionId { get; set; } = "";
        /// <summary>
        /// Starts null; nothing in this class reads or writes it.
        /// </summary>
        public string UserClipboard { get; set; }

        /// <summary>
        /// Group-level settings; PDF service does not persist these.
        /// </summary>
        public GroupSettings GroupSettings { get; set; }

        /// <summary>
        /// Always <c>false</c> because PDF service does not save group settings.
        /// </summary>
        public bool GroupSettingsSaveRequired => false;

        /// <summary>
        /// Library/navigation state settings placeholder.
        /// </summary>
        public LibraryStateSettings LibraryStateSettings { get; set; }

        /// <summary>
        /// Always <c>false</c> because PDF service does not save library/navigation state.
        /// </summary>
        public bool LibraryStateSettingSaveRequired => false;

        /// <summary>
        /// UI settings placeholder.
        /// </summary>
        public UiSettings UiSettings { get; set; }

        /// <summary>
        /// Always <c>false</c> because PDF service does not save UI state.
        /// </summary>
        public bool UiSettingSaveRequired => false;

        /// <summary>
        /// Widget settings placeholder.
        /// </summary>
        public WidgetSettings WidgetSettings { get; set; }

        /// <summary>
        /// Always <c>false</c> because PDF service does not save widget settings.
        /// </summary>
        public bool WidgetSettingSaveRequired => false;

        /// <summary>
        /// Search settings placeholder.
        /// </summary>
        public SearchSettings SearchSettings { get; set; }

        /// <summary>
        /// Always <c>false</c> because PDF service does not save search settings.
        /// </summary>
        public bool SearchSettingSaveRequired => false;

        /// <summary>
        /// Special settings container placeholder.
        /// </summary>
        public ThicknessDefinitionEditorSettings ThicknessDefinitionEditorSettings { get; set; }

        /// <summary>
        /// Always <c>false</c> because PDF service does not save thickness-definition-editor settings.
        /// </summary>
        public bool ThicknessDefinitionEditorSettingsSaveRequired => false;

        /// <summary>
        /// Special settings container placeholder.
        /// </summary>
        public AniloxRollerEditorSettings AniloxRollerEditorSettings { get; set; }

        /// <summary>
        /// Always <c>false</c> because PDF service does not save anilox-roller-editor settings.
        /// </summary>
        public bool AniloxRollerEditorSettingsSaveRequired => false;

        /// <summary>
        /// Special settings container placeholder.
        /// </summary>
        public AbsorbencyDefinitionEditorSettings AbsorbencyDefinitionEditorSettings { get; set; }

        /// <summary>
        /// Always <c>false</c> because PDF service does not save absorbency-definition-editor settings.
        /// </summary>
        public bool AbsorbencyDefinitionEditorSettingsSaveRequired => false;

        /// <summary>
        /// Always <c>false</c> because PDF service does not save color-quality settings.
        /// </summary>
        public bool ColorQualitySettingsSaveRequired => false;

        /// <summary>
        /// Color-quality settings placeholder.
        /// </summary>
        public ColorQualitySettings ColorQualitySettings { get; set; }

        /// <summary>
        /// Always <c>false</c> because PDF service does not save production-assessment settings.
        /// </summary>
        public bool ProductionAssessmentUserSettingsSaveRequired => false;

        /// <summary>
        /// Production-assessment settings placeholder.
        /// </summary>
        public ProductionAssessmentUserSettings ProductionAssessmentUserSettings { get; set; }

        /// <summary>
        /// Special settings container placeholder.
        /// </summary>
        public SpectrometerSettings SpectrometerSettings { get; set; }

        /// <summary>
        /// Always <c>false</c> because PDF service does not save spectrometer settings.
        /// </summary>
        public bool SpectrometerSettingsSaveRequired => false;

        /// <summary>
        /// Import/export settings placeholder.
        /// </summary>
        public UserImportExportSettings UserImportExportSettings { get; set; }

        /// <summary>
        /// Web API database access JWT.
        /// </summary>
        public string WebApiDbAccessJwt { get; set; }

        /// <summary>
        /// Web API database access refresh token.
        /// </summary>
        public string WebApiDbAccessRefreshToken { get; set; }

        /// <summary>
        /// Concern JWT; never set here.
        /// </summary>
        public string ConcernJwt { get; }

        /// <summary>
        /// Custom naming map placeholder.
        /// </summary>
        public CustomNamingMap CustomNaming { get; set; }

        /// <summary>
        /// Held like the other auto-properties: they start null, and no member of this class uses
        /// them.
        /// </summary>
        public string SqlUserIdPrivileged { get; set; }
        public string SqlPasswordPrivileged { get; set; }

        /// <summary>
        /// The user Settings Server settings.
        /// </summary>
        public SettingsServerSettingsDto SettingsServerSettings { get; set; }

        /// <summary>
        /// Last external url path visited.
        /// </summary>
        public string ExternalUrlLastPath { get; set; }

        /// <summary>
        /// Returns an empty user id for non-interactive PDF rendering context.
        /// </summary>
        public string GetUserId()
        {
            // Constant for every call and every instance, so anything keyed by user id sees all
            // PDF requests as one user.
            return "";
        }

        public string GetDisplayName()
        {
            // Delegates to GetUserId, so the two always agree and changing GetUserId changes this
            // too.
            return GetUserId();
        }

        /// <summary>
        /// Returns <c>false</c> because PDF generation does not use interactive login state.
        /// </summary>
        public bool IsLoggedIn()
        {
            // Constant regardless of Principal or any token assigned to this instance.
            return false;
        }

        /// <summary>
        /// Returns <c>null</c> because PDF generation does not maintain a user-specific DB connection.
        /// </summary>
        public IUserDbConnection GetCurrentUserDbConnection()
        {
            // Callers that use the connection must handle null, since this never returns an
            // instance.
            return null;
        }

        /// <summary>
        /// Returns an empty group list.
        /// </summary>
        public IList<Guid> GetUserGroups()
        {
            // A new list is created on each call, so a caller adding to it changes nothing held
            // here.
            return new List<Guid>();
        }

        /// <summary>
        /// Returns <c>null</c> to indicate no explicit time-zone context.
        /// </summary>
        public TimeZoneInfo GetUserTimeZone()
        {
            // Callers converting times must handle null rather than assume a zone is available.
            return null;
        }

        /// <summary>
        /// Returns an empty GUID placeholder.
        /// </summary>
        public Guid GetUserOid()
        {
            // Guid.Empty equals default(Guid), so this matches any uninitialised Guid a caller
            // compares it with.
            return Guid.Empty;
        }

        /// <summary>
        /// Returns <c>false</c> because PDF requests have no group context.
        /// </summary>
        public bool IsInColibriGroup(Guid groupOid)
        {
            // The argument is ignored; every group id, Guid.Empty included, gives false.
            return false;
        }

        /// <summary>
        /// Returns an empty DB schema value.
        /// </summary>
        public string GetSchema()
        {
            // Constant empty value; no schema is derived from the principal or the settings.
            return "";
        }

        /// <summary>
        /// Returns an empty permissions list.
        /// </summary>
        public IList<Guid> GetPermissions()
        {
            // Fresh empty list on each call, so no permission check can succeed through this
            // instance.
            return new List<Guid>();
        }

        /// <summary>
        /// Returns <c>false</c> because folder-type permissions are not evaluated in PDF rendering context.
        /// </summary>
        public bool HasColibriPermissionForFolderType(FolderType folderType)
        {
            // Returns false for every folder type, denying all folder-type access in this context.
            return false;
        }

        /// <summary>
        /// No-op because PDF processing does not maintain a user principal.
        /// </summary>
        public void UpdatePrincipalFromToken(string accessToken)
        {
        }

        /// <summary>
        /// Minimal color-quality user cache placeholder; values are not reused across PDF requests.
        /// </summary>
        public IColorQualityUserCache ColorQualityUserCache => new ColorQualityUserCache();
    }
}
