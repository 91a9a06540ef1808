/*
 * Exposes application-wide status and settings: a string store keyed by Guid, default observer and
 * illuminant choices, active and user-defined lights, export and change-log flags, QC sample
 * names, external QC job connection values, and external method rules and configurations.
 * AssureInitializationAsync and SetStatus are marked as not for use in clients, so client code
 * reads status through GetStatus only. Most values are plain properties, while the external QC and
 * external method values go through Get and Set method pairs.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.Tuples;

namespace Selratia.Domain.Interfaces.Biz;

public interface IColibriStatusPoco
{
    //do not use this in Clients
    Task<bool> AssureInitializationAsync(CancellationToken cancellationToken);

    /// <summary>
    /// Read side of the Guid-keyed status strings; SetStatus takes the same kind of key and a
    /// string value.
    /// </summary>
    string GetStatus(Guid key);

    //do not use this in Clients
    void SetStatus(Guid key, string value);

    OBSERVER DefaultObserver { get; set; }
    StdObserver DefaultStdObserver { get; set; }

    string? DefaultIlluminant { get; set; }

    StdIlluminant DefaultStdIlluminant { get; set; }

    /// <summary>
    /// ActiveIlluminants can be set, whereas AllIlluminants is read-only, so callers can change
    /// only the active choice.
    /// </summary>
    string[] ActiveIlluminants { get; set; }

    string[] AllIlluminants { get; }

    double[] UserDefinedLight1 { get; set; }

    double[] UserDefinedLight2 { get; set; }

    uint DefaultSyncMaxBatchSize { get; }

    /// <summary>
    /// Nullable, so callers must handle the case where no favoured illuminant/observer pairs are
    /// set.
    /// </summary>
    StdIlluminantObserver[]? DbFavouredStdIllObs { get; set; }

    bool UseExtendedDetailsView { get; set; }

    DboSchemaVersionInfo DbVersion { get; }

    CxF3ExportSettings CxF3ExportSettings { get; set; }

    bool ChangeLogEnabled { get; set; }

    IngredientUserGroupVisibility DefaultIngredientUserGroupVisibility { get; set; }

    bool IsQcSampleNameActive(string sampleName);

    SPECTRUM_COMPATIBILITY_WARNING GetCompatibleWarningLevel();

    IList<string> GetOverwriteCustomPropertiesIds();

    //QC
    List<string> GetAllQcSampleNames();

    //ExternalQcRequestModel
    string? GetClassNameOfExternalQcJob();
    /// <summary>
    /// Each of these getters may return null; setters exist only for the request, response and QSIS
    /// URLs and the source, so the class name, DLL name, user and password are read-only here.
    /// </summary>
    string? GetDllNameOfExternalQcJob();
    string? GetExternalQcJobRequestUrl();
    string? GetExternalQcJobResponseUrl();
    string? GetExternalQcJobQsisUrl();
    string? GetExternalQcJobUser();
    string? GetExternalQcJobPassword();
    string? GetExternalQcJobSource();

    void SetExternalQcJobRequestUrl(string? url);
    void SetExternalQcJobResponseUrl(string? url);
    void SetExternalQcJobQsisUrl(string? url);
    void SetExternalQcJobSource(string? source);

    //ExternalMethods
    List<ExternalMethodRule> GetExternalMethodRules();
    /// <summary>
    /// Rules are passed as a whole list, and configuration strings are stored and read per external
    /// Guid.
    /// </summary>
    void SetExternalMethodRules(List<ExternalMethodRule> rules);
    string? GetExternalConfiguration(Guid externalGuid);
    void SetExternalConfiguration(Guid externalGuid, string data);
}
