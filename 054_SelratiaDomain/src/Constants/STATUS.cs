/*
 * Holds fixed Guid keys for server, client, external QC job, illuminant and application status
 * entries, plus a second class of keys for cache states, server queue metrics and a few view and
 * export options. Nothing here runs logic; each value is an identifier that other code compares
 * against, so the values, not the names, must stay stable. StatusKey repeats many of its keys
 * twice, once as a string constant and once as a Guid, and the two forms of each pair carry the
 * same text.
 */
using System;

namespace Selratia.Domain.Constants;

#region compile time constants

/// <summary>
/// Each field is created once during static initialization. The Guid string constructor accepts
/// both the braced and unbraced forms mixed here, in either letter case, and parses them to the
/// same value.
/// </summary>
public static class STATUS
{
    // for server
    public static readonly Guid LAST_DB_GARBAGE_COLLECT =
        new Guid("{7868EE7C-3909-4700-8866-CAD2E6DBC95A}");

    // for client
    public static readonly Guid COLORANTSET_CHANGE     = new Guid("224C4DEB-85BA-4DB8-A0B3-03F1FC8C9400");
    /// <summary>
    /// The external QC job keys form a group: request and response URL, a third URL, user,
    /// password, class, library and source. Changing one value points code at a different entry
    /// while the rest of the group still names the old ones.
    /// </summary>
    public static readonly Guid EXTERNAL_QC_JOB_REQUEST_URL
        = new Guid("{E3F5E58E-DC4F-496d-8B15-9B9C945F2AC4}");

    public static readonly Guid EXTERNAL_QC_JOB_RESPONSE_URL
        = new Guid("{E807EA66-7177-41df-8D61-48C7CAD4D4FD}");

    public static readonly Guid EXTERNAL_QC_JOB_QSIS_URL = new Guid("{58958BDD-C4AE-480b-AA11-2F28A9A689EB}");
    public static readonly Guid EXTERNAL_QC_JOB_USER = new Guid("{A1FBBF65-DBAD-4c89-9B6D-2C7EF983D012}");

    /// <summary>
    /// Only the key naming the password entry is defined here; no password value appears in this
    /// class.
    /// </summary>
    public static readonly Guid EXTERNAL_QC_JOB_PASSWORD
        = new Guid("{FDFFB40D-5C09-4950-A3E8-FF59F3A3A472}");

    public static readonly Guid EXTERNAL_QC_JOB_CLASS = new Guid("{269C394B-3D79-47f2-95ED-AF8C29484E47}");
    public static readonly Guid EXTERNAL_QC_JOB_DLL   = new Guid("{71E0EF8C-0C02-49d3-A1CE-95720590AB86}");

    // obsolete. kept for old sql files only
    public static readonly Guid EXTERNAL_QC_JOB_TEMPLATE_0
        = new Guid("{8647B5A8-91BD-439a-9DFF-CAB43F889CAC}");

    // obsolete. kept for old sql files only
    public static readonly Guid EXTERNAL_QC_JOB_TEMPLATE_1
        = new Guid("{34DE24FA-1199-436c-8F97-16F1D9756188}");

    // obsolete. kept for old sql files only
    public static readonly Guid EXTERNAL_QC_JOB_TEMPLATE_2
        = new Guid("{2148B7DB-70CA-4ea3-AA3E-71F9F7A9C796}");

    /// <summary>
    /// The source key belongs to the same external QC job group as the URL and credential keys
    /// above, even though it is declared after the obsolete template keys.
    /// </summary>
    public static readonly Guid EXTERNAL_QC_JOB_SOURCE = new Guid("{A6269D53-CD65-43f4-9ADF-A840C5A60A1F}");

    /// <summary>
    /// This value ends in four zero digits, unlike the other keys here; nothing in this class
    /// derives further keys from it.
    /// </summary>
    public static readonly Guid COLIBRI_SCHEDULER_BASE = new Guid("{26D3B7EE-7876-4E33-AA10-F5E0B41D0000}");

    /// <summary>
    /// Two separate keys distinguish the active and inactive sample name entries.
    /// </summary>
    public static readonly Guid QC_SAMPLE_NAMES      = new Guid("{AFA99657-AD45-47dd-AC03-BB1887F8A59B}");
    public static readonly Guid QC_SAMPLE_NAMES_INACTIVE = new Guid("{26BF1D20-206A-4924-97F5-A6A68F3C1C82}");

    public static readonly Guid COMPATIBLE_WARNING_LEVEL
        = new Guid("{0808237B-ACB7-4E0F-A30B-1E4DB542F74F}");

    // Illuminant Observer Stuff
    public static readonly Guid DEFAULT_OBSERVER     = new Guid("{5AE916C2-1C62-490B-9491-EE7993D4265A}");
    /// <summary>
    /// Default observer, illuminant and light mode are three independent keys, so a default for one
    /// can be read without the others.
    /// </summary>
    public static readonly Guid DEFAULT_ILLUMINANT   = new Guid("{94CDDC59-9C1B-4DEF-BF48-5D53C8BC3EDD}");
    public static readonly Guid DEFAULT_LIGHT_MODE   = new Guid("{E1473920-EC2E-46A1-BE6D-6E599EB42C39}");
    /// <summary>
    /// Active illuminants and all illuminants are distinct keys, so the two lists never share an
    /// entry.
    /// </summary>
    public static readonly Guid ACTIVE_ILLUMINANTS   = new Guid("{B7F0682E-3809-4F12-B1FA-D1EF9F569575}");
    public static readonly Guid ALL_ILLUMINANTS      = new Guid("{C5773248-BDAF-4915-9933-0E85A9ECA3DF}");
    /// <summary>
    /// The two user light keys differ only by the number in their names. Their values are unrelated
    /// Guids, so no arithmetic leads from one to the other.
    /// </summary>
    public static readonly Guid USER_LIGHT_1         = new Guid("{E0B3183A-D0B7-47DD-9327-8807C6333953}");
    public static readonly Guid USER_LIGHT_2         = new Guid("{4786476B-15BF-4BE0-AE38-5513BD3FFCDA}");

    // Colibri App Settings OIDs

    #region App status

    public static readonly Guid SchemaVersion = new Guid("{1789A399-7369-48E5-B303-05574E7A1F04}");

    /// <summary>
    /// Schema version and stored procedure version have separate keys, so either can be checked
    /// without the other.
    /// </summary>
    public static readonly Guid StoredProceduresVersion
        = new Guid("{E16A7389-34FB-454F-A4AB-FF54B0ED2168}");

    /// <summary>
    /// Major, Minor, Build and Revision are separate keys named after the four parts of a
    /// System.Version, with Flags beside them. Reading a full version needs all four entries.
    /// </summary>
    public static readonly Guid Major = new Guid("{22A69CBE-2BFA-4638-B4DF-646BA265ACFD}");
    public static readonly Guid Minor = new Guid("{CA7E1672-EFEB-4BC7-9021-223AF8187D27}");
    public static readonly Guid Build = new Guid("{69FD54DA-3F52-4AA3-8D80-DF45111AE29F}");
    public static readonly Guid Revision = new Guid("{401E85B5-BC54-4B69-9CDF-902BBB11054D}");
    public static readonly Guid Flags = new Guid("{FCBC33CC-1849-4A91-8BE1-21ECB3B78C47}");

    #endregion

    public static Guid DefaultSyncMaxBatchSize = new Guid("{A243D8CB-0CA1-464F-8FC4-F37A24522C4B}");

    //OnDuplicateCustomPropertyValue
    public static readonly Guid OverwriteCustomProperties = new Guid("{A3EF52B1-23E2-445C-AF64-A71091F96D1B}");
    /// <summary>
    /// The key carries only identity; whether change logging is on is held in the entry it names,
    /// not in this class.
    /// </summary>
    public static readonly Guid ChangeLogEnabled = new Guid("{98302FFF-639B-4BC9-8AF7-13BB3A43217A}");
    
    public static readonly Guid DefaultIngredientUserGroupVisibility = new Guid("{FC9C2DE4-FA0B-4A57-BDE6-4DC6CAE68A5A}");
}

/// <summary>
/// The const strings are compile-time constants, so they can appear where C# demands one, such as
/// attribute arguments or switch case labels; a readonly Guid cannot. The matching Guid fields
/// below serve code that compares Guid values directly.
/// </summary>
public static class StatusKey
{
	/// <summary>
	/// The folder cache status keys share one prefix and differ only in their last four hex digits.
	/// Each string here has a Guid twin below with the same text, so an edit must change both or
	/// the two forms of the key will disagree.
	/// </summary>
	public const string UnknownFolderCacheStatusOidString = "224C4DEB-85BA-4db8-A0B3-03F1FC8C9300";
	public const string BackingFolderCacheStatusOidString = "224C4DEB-85BA-4db8-A0B3-03F1FC8C9301";
	public const string CatalogFolderCacheStatusOidString = "224C4DEB-85BA-4db8-A0B3-03F1FC8C9302";
	public const string StandardFolderCacheStatusOidString = "224C4DEB-85BA-4db8-A0B3-03F1FC8C9303";
	public const string ResultFolderCacheStatusOidString = "224C4DEB-85BA-4db8-A0B3-03F1FC8C9304";
	public const string TemplateFolderCacheStatusOidString = "224C4DEB-85BA-4db8-A0B3-03F1FC8C9305";
	public const string CalibrationFolderCacheStatusOidString = "224C4DEB-85BA-4db8-A0B3-03F1FC8C9307";
	public const string CalibrationBackingFolderCacheStatusOidString = "224C4DEB-85BA-4db8-A0B3-03F1FC8C9308";
	public const string BrandFolderCacheStatusOidString = "224C4DEB-85BA-4db8-A0B3-03F1FC8C9309";
	public const string JobFolderCacheStatusOidString = "224C4DEB-85BA-4db8-A0B3-03F1FC8C9310";
	public const string CanFolderCacheStatusOidString = "224C4DEB-85BA-4db8-A0B3-03F1FC8C9311";
	public const string ProductionDataFolderCacheStatusOidString = "224C4DEB-85BA-4db8-A0B3-03F1FC8C9312";
	public const string QcMethodFolderCacheStatusOidString = "224C4DEB-85BA-4db8-A0B3-03F1FC8C9313";
	public const string JobTemplateFolderCacheStatusOidString = "224C4DEB-85BA-4db8-A0B3-03F1FC8C9314";
	public const string ColorantSetFolderCacheStatusOidString = "224C4DEB-85BA-4db8-A0B3-03F1FC8C9315";
	public const string QcJobsFolderCacheStatusOidString = "224C4DEB-85BA-4db8-A0B3-03F1FC8C9316";
	public const string SpectroMeterFolderCacheStatusOidString = "224C4DEB-85BA-4db8-A0B3-03F1FC8C9317";
	public const string StandardTemplateFolderCacheStatusOidString = "224C4DEB-85BA-4db8-A0B3-03F1FC8C9318";
    public const string ReportTemplateFolderCacheStatusOidString = "224C4DEB-85BA-4db8-A0B3-03F1FC8C9320";
    public const string ProductTemplateFolderCacheStatusOidString = "224C4DEB-85BA-4db8-A0B3-03F1FC8C9321";
    public const string ColorQualityFolderCacheStatusOidString = "224C4DEB-85BA-4db8-A0B3-03F1FC8C9322";
    public const string ColorQualityTemplateFolderCacheStatusOidString = "224C4DEB-85BA-4db8-A0B3-03F1FC8C9323";
    public const string ColorChartFolderCacheStatusOidString = "224C4DEB-85BA-4db8-A0B3-03F1FC8C9324";
    public const string ColorQualityReportTemplateFolderCacheStatusOidString = "224C4DEB-85BA-4db8-A0B3-03F1FC8C9325";

	/// <summary>
	/// Server load and queue metric keys; each has a Guid twin further down whose name replaces the
	/// String suffix with Guid.
	/// </summary>
	public const string EstimatedNumCalcThreadsGuidString = "183EFA83-311C-4934-A955-9AA95E2059FB";
	public const string EstimatedNumCalcNodesGuidString = "40F938B9-0055-47B6-A7A7-F81DC8781B3E";
	public const string LastServerUpdateGuidString = "EC985070-0756-4A46-B04A-150FED46E328";
	public const string RequestQueueUpdatedAtGuidString = "F49BF4E7-FF1B-434C-9641-85BF4E44BE8C";
	public const string AnswerQueueUpdatedAtGuidString = "294F5DBD-6515-4364-93FC-DCDA0F922A90";
	public const string RequestQueueSizeInBytesGuidString = "8F602F05-B126-4A0C-A287-2E5AEAC8C3F6";
	public const string AnswerQueueSizeInBytesGuidString = "400A4EDD-F3FF-4AE4-AA74-8742BC79B809";
	/// <summary>
	/// For the message count keys the string names end in String without Guid, while their twins
	/// end in Guid, so searching by the shared stem finds both.
	/// </summary>
	public const string NumMessagesInRequestQueueString = "9C915A9D-AF78-49F7-9221-37A979C68A69";
	public const string NumMessagesInAnswerQueueString = "274181B6-A680-4798-A2B3-3B1A20716BA4";
	public const string NumActiveMessageCountInRequestQueueString = "DA0202FA-A347-45D3-9EBF-B1E1FFC33CB9";
	public const string NumActiveMessageCountInAnswerQueueString = "F596582F-9FA5-4359-A79D-A9727F937892";
	public const string NumDeadLetterMessagesInRequestQueueString = "DFA34544-BF48-4C96-A1C0-8FD1EBCA7831";
	public const string NumDeadLetterMessagesInAnswerQueueString = "065B7801-BF64-4C8F-8A06-BA7AD016513D";
	public const string NumScheduledMessageCountInRequestQueueString = "6131A012-5CD5-4F3A-8A40-21149241ED0A";
	public const string NumScheduledMessageCountInAnswerQueueString = "4A0AB878-45B2-402D-94EA-92290413A90C";

    /// <summary>
    /// These three option keys have twins too, but the Guid block lists them in a different order,
    /// so match pairs by name, not by position.
    /// </summary>
    public const string DbFavouredStdIllObsOidString = "A2194F4A-97A8-458D-BE53-17DAF18EB25F";
    public const string UseExtendedDetailsViewOidString = "7EF1A7E2-1203-4866-B052-C43CAFD3E2C3";
    public const string CxF3ExportSettingsOidString = "9636709C-529D-43C2-9E91-66F30DBE9B2C";

	/// <summary>
	/// The spectrum condition, property type and user group cache keys exist only as Guids, with no
	/// string twins, so they cannot be used where a compile-time constant is required.
	/// </summary>
	public static readonly Guid SpectrumConditionCacheStatusGuid = new Guid("80009540-91A8-4FC5-9F8B-F39D7938CA85");
	public static readonly Guid PropertyTypeCacheStatusGuid = new Guid("FA7E312D-8E0D-4282-A95C-D7FA3EA7EC86");
	public static readonly Guid ColibriUserGroupCacheStatusGuid = new Guid("EF42B73F-D2B3-4F18-B5C9-67B05C57002B");

	/// <summary>
	/// Same text as the string constants above, parsed during static initialization. The lowercase
	/// segment in each value does not matter, because Guid parsing ignores letter case.
	/// </summary>
	public static readonly Guid UnknownFolderCacheStatusGuid = new Guid("224C4DEB-85BA-4db8-A0B3-03F1FC8C9300");
	public static readonly Guid BackingFolderCacheStatusGuid = new Guid("224C4DEB-85BA-4db8-A0B3-03F1FC8C9301");
	public static readonly Guid CatalogFolderCacheStatusGuid = new Guid("224C4DEB-85BA-4db8-A0B3-03F1FC8C9302");
	public static readonly Guid StandardFolderCacheStatusGuid = new Guid("224C4DEB-85BA-4db8-A0B3-03F1FC8C9303");
	public static readonly Guid ResultFolderCacheStatusGuid = new Guid("224C4DEB-85BA-4db8-A0B3-03F1FC8C9304");
	public static readonly Guid TemplateFolderCacheStatusGuid = new Guid("224C4DEB-85BA-4db8-A0B3-03F1FC8C9305");
	public static readonly Guid CalibrationFolderCacheStatusGuid = new Guid("224C4DEB-85BA-4db8-A0B3-03F1FC8C9307");
	public static readonly Guid CalibrationBackingFolderCacheStatusGuid = new Guid("224C4DEB-85BA-4db8-A0B3-03F1FC8C9308");
	public static readonly Guid BrandFolderCacheStatusGuid = new Guid("224C4DEB-85BA-4db8-A0B3-03F1FC8C9309");
	public static readonly Guid JobFolderCacheStatusGuid = new Guid("224C4DEB-85BA-4db8-A0B3-03F1FC8C9310");
	public static readonly Guid CanFolderCacheStatusGuid = new Guid("224C4DEB-85BA-4db8-A0B3-03F1FC8C9311");
	public static readonly Guid ProductionDataFolderCacheStatusGuid = new Guid("224C4DEB-85BA-4db8-A0B3-03F1FC8C9312");
	public static readonly Guid QcMethodFolderCacheStatusGuid = new Guid("224C4DEB-85BA-4db8-A0B3-03F1FC8C9313");
	public static readonly Guid JobTemplateFolderCacheStatusGuid = new Guid("224C4DEB-85BA-4db8-A0B3-03F1FC8C9314");
	public static readonly Guid ColorantSetFolderCacheStatusGuid = new Guid("224C4DEB-85BA-4db8-A0B3-03F1FC8C9315");
	public static readonly Guid QcJobsFolderCacheStatusGuid = new Guid("224C4DEB-85BA-4db8-A0B3-03F1FC8C9316");
	public static readonly Guid SpectroMeterFolderCacheStatusGuid = new Guid("224C4DEB-85BA-4db8-A0B3-03F1FC8C9317");
	public static readonly Guid StandardTemplateFolderCacheStatusGuid = new Guid("224C4DEB-85BA-4db8-A0B3-03F1FC8C9318");
    public static readonly Guid ReportTemplateFolderCacheStatusGuid = new Guid("224C4DEB-85BA-4db8-A0B3-03F1FC8C9320");
    public static readonly Guid ProductTemplateFolderCacheStatusGuid = new Guid("224C4DEB-85BA-4db8-A0B3-03F1FC8C9321");
    public static readonly Guid ColorQualityFolderCacheStatusGuid = new Guid("224C4DEB-85BA-4db8-A0B3-03F1FC8C9322");
    public static readonly Guid ColorQualityTemplateFolderCacheStatusGuid = new Guid("224C4DEB-85BA-4db8-A0B3-03F1FC8C9323");
    public static readonly Guid ColorChartFolderCacheStatusGuid = new Guid("224C4DEB-85BA-4db8-A0B3-03F1FC8C9324");
    public static readonly Guid ColorQualityReportTemplateFolderCacheStatusGuid = new Guid("224C4DEB-85BA-4db8-A0B3-03F1FC8C9325");

	/// <summary>
	/// Twins of the metric strings above, in the same order.
	/// </summary>
	public static readonly Guid EstimatedNumCalcThreadsGuid = new Guid("183EFA83-311C-4934-A955-9AA95E2059FB");
	public static readonly Guid EstimatedNumCalcNodesGuid = new Guid("40F938B9-0055-47B6-A7A7-F81DC8781B3E");
	public static readonly Guid LastServerUpdateGuid = new Guid("EC985070-0756-4A46-B04A-150FED46E328");
	public static readonly Guid RequestQueueUpdatedAtGuid = new Guid("F49BF4E7-FF1B-434C-9641-85BF4E44BE8C");
	public static readonly Guid AnswerQueueUpdatedAtGuid = new Guid("294F5DBD-6515-4364-93FC-DCDA0F922A90");
	public static readonly Guid RequestQueueSizeInBytesGuid = new Guid("8F602F05-B126-4A0C-A287-2E5AEAC8C3F6");
	public static readonly Guid AnswerQueueSizeInBytesGuid = new Guid("400A4EDD-F3FF-4AE4-AA74-8742BC79B809");
	public static readonly Guid NumMessagesInRequestQueueGuid = new Guid("9C915A9D-AF78-49F7-9221-37A979C68A69");
	public static readonly Guid NumMessagesInAnswerQueueGuid = new Guid("274181B6-A680-4798-A2B3-3B1A20716BA4");
	public static readonly Guid NumActiveMessageCountInRequestQueueGuid = new Guid("DA0202FA-A347-45D3-9EBF-B1E1FFC33CB9");
	public static readonly Guid NumActiveMessageCountInAnswerQueueGuid = new Guid("F596582F-9FA5-4359-A79D-A9727F937892");
	public static readonly Guid NumDeadLetterMessagesInRequestQueueGuid = new Guid("DFA34544-BF48-4C96-A1C0-8FD1EBCA7831");
	public static readonly Guid NumDeadLetterMessagesInAnswerQueueGuid = new Guid("065B7801-BF64-4C8F-8A06-BA7AD016513D");
	public static readonly Guid NumScheduledMessageCountInRequestQueueGuid = new Guid("6131A012-5CD5-4F3A-8A40-21149241ED0A");
	public static readonly Guid NumScheduledMessageCountInAnswerQueueGuid = new Guid("4A0AB878-45B2-402D-94EA-92290413A90C");

    public static readonly Guid UseExtendedDetailsViewGuid = new Guid("7EF1A7E2-1203-4866-B052-C43CAFD3E2C3");

	public static readonly Guid DbFavouredStdIllObsGuid = new Guid("A2194F4A-97A8-458D-BE53-17DAF18EB25F");
	public static readonly Guid CxF3ExportSettingsGuid = new Guid("9636709C-529D-43C2-9E91-66F30DBE9B2C");


	/// <summary>
	/// Stands alone: it has no string twin and matches none of the STATUS keys.
	/// </summary>
	public static readonly Guid DboSchemaVersionStatus = new Guid("{2342592A-2708-4530-8F6E-C0F9B57A75A3}");
}

#endregion
