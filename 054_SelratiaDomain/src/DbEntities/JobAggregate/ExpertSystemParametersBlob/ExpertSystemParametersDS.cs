using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Localization.Abstractions;
using Microsoft.ApplicationBlocks.UIProcess;

namespace Selratia.Domain.DbEntities.JobAggregate.ExpertSystemParametersBlob;

/// <summary>
/// Hand-kept members of the typed DataSet (the generated part is ExpertSystemParametersDS.Designer.cs):
/// optional columns read back as domain values, a missing one as its default.
/// </summary>
public partial class ExpertSystemParametersDS : IReadOnlyExpertSystemParameters
{
    // used by ExpertSystemParametersBO: the compressor reads and writes the blob
    // form; state and key are set only by the state-backed constructor, and FireChangedEvent does
    // nothing without them.
    private readonly IStreamCompressor streamCompressor;
    private readonly State state;
    private readonly string key;

    [DInject]
    public ExpertSystemParametersDS(IStreamCompressor streamCompressor, Literals literals) : this()
    {
        this.streamCompressor = streamCompressor;
        Literals = literals;
    }

    [Obsolete("Obsolete")]
    public ExpertSystemParametersDS(IStreamCompressor streamCompressor, Literals literals, SerializationInfo info, StreamingContext context) : this(info, context)
    {
        this.streamCompressor = streamCompressor;
        Literals = literals;
    }

    public ExpertSystemParametersDS(IStreamCompressor streamCompressor, Literals literals, State state, string key) : this(streamCompressor, literals)
    {
        this.state = state;
        this.key = key;
    }

    public ExpertSystemParametersDS(IStreamCompressor streamCompressor, Literals literals, string compressedData) : this(streamCompressor, literals)
    {
        Set(compressedData);
    }

    /// <summary>
    /// A copy whose rows start with no pending changes; state and key are not copied.
    /// </summary>
    public ExpertSystemParametersDS(IStreamCompressor streamCompressor, Literals literals, ExpertSystemParametersDS expertSystemParameters) : this(streamCompressor, literals)
    {
        Merge(expertSystemParameters);
        AcceptChanges();
    }

    /// <summary>
    /// The texts the screens show with the parameters.
    /// </summary>
    public Literals Literals { get; }

    /// <summary>
    /// Replaces the contents by the parameters of the compressed blob, brought up to the current
    /// schema.
    /// </summary>
    public void Set(string compressedData)
    {
        using (var stream = streamCompressor.DeCompressIntoStream(compressedData))
        {
            Set(new StreamReader(stream, Encoding.UTF8));
        }

        UpgradeDataset();
        AcceptChanges();
    }

    public void Set(ExpertSystemParametersDS expertSystemParameters)
    {
        Clear();
        Merge(expertSystemParameters);
        AcceptChanges();
        FireChangedEvent();
    }

    public void Set(TextReader stream)
    {
        Clear();
        ReadXml(stream);
        AcceptChanges();
        FireChangedEvent();
    }

    public string GetCompressedData()
    {
        return streamCompressor.Compress(this);
    }

    public override string ToString()
    {
        using (var stream = new MemoryStream())
        {
            WriteXml(stream);
            return Encoding.UTF8.GetString(stream.ToArray());
        }
    }

    /// <summary>
    /// Puts this set into the UI state under its key, so that other views see the change.
    /// </summary>
    public void FireChangedEvent()
    {
        if (state != null && key != null)
        {
            state[key] = this;
        }
    }

    #region IReadOnlyExpertSystemParameters (as ExpertSystemParameters holds them)

    /// <summary>
    /// The first application flagged as default, null without one.
    /// </summary>
    public IReadOnlyExpertApplication GetDefaultApplication()
    {
        return ExpertApplication.FirstOrDefault(a => a.RowState != System.Data.DataRowState.Deleted && !a.IsDefaultApplicationNull() && a.DefaultApplication);
    }

    /// <summary>
    /// The id of the default application, Guid.Empty without one.
    /// </summary>
    public Guid GetDefaultApplicationOid()
    {
        return GetDefaultApplication()?.ApplicationOid ?? Guid.Empty;
    }

    /// <summary>
    /// The parameters of the default application; without one, those of no application.
    /// </summary>
    public IReadOnlyCollection<IReadOnlyExpertSystemParameter> GetDefaultParameters()
    {
        var defaultOid = GetDefaultApplication()?.ApplicationOid ?? Guid.Empty;
        return ExpertSystemParameter
            .Where(p => p.RowState != System.Data.DataRowState.Deleted && p.Application_OID == defaultOid)
            .ToList();
    }

    /// <summary>
    /// Kept in the one Flags row; a missing row is added first, switched on when there are
    /// parameters.
    /// </summary>
    public bool IsExpertSystemSwitchedOn
    {
        get
        {
            CheckFlagsTable();
            return !Flags[0].IsSwitchedOnNull() && Flags[0].SwitchedOn;
        }
        set
        {
            CheckFlagsTable();
            Flags[0].SwitchedOn = value;
        }
    }

    /// <summary>
    /// Badly rated recipes are removed when there is a default application, the expert system
    /// is on and the application does not keep bad ingredients.
    /// </summary>
    public bool GetRemoveRecipesWithBadExpertRating()
    {
        var application = GetDefaultApplication();
        return application != null && IsExpertSystemSwitchedOn && !application.KeepBadIngredientsOrDefault;
    }

    #endregion

    private void CheckFlagsTable()
    {
        if (Flags.Count == 0)
        {
            Flags.AddFlagsRow(ExpertSystemParameter.Count > 0);
        }
    }

    /// <summary>
    /// Makes sure there is one default application: the first flagged one stays default, the
    /// others lose the flag; without a flagged one the first application becomes default.
    /// </summary>
    public void SetDefaultApplication()
    {
        var applications = ExpertApplication.Where(a => a.RowState != System.Data.DataRowState.Deleted).ToList();
        var defaultApplication = applications.FirstOrDefault(a => !a.IsDefaultApplicationNull() && a.DefaultApplication) ?? applications.FirstOrDefault();
        foreach (var application in applications)
        {
            var isDefault = application == defaultApplication;
            if (application.IsDefaultApplicationNull() || application.DefaultApplication != isDefault)
            {
                application.DefaultApplication = isDefault;
            }
        }
    }

    /// <summary>
    /// Takes the application out together with its parameters.
    /// </summary>
    public void RemoveApplication(Guid applicationOid)
    {
        foreach (var parameter in ExpertSystemParameter.Where(p => p.RowState != System.Data.DataRowState.Deleted && p.Application_OID == applicationOid).ToList())
        {
            parameter.Delete();
        }

        foreach (var application in ExpertApplication.Where(a => a.RowState != System.Data.DataRowState.Deleted && a.Application_OID == applicationOid).ToList())
        {
            application.Delete();
        }
    }

    public partial class ExpertSystemParameterRow : IReadOnlyExpertSystemParameter
    {
        public Guid ExpertKeyOid => ExpertKey_OID;

        double IReadOnlyExpertSystemParameter.DefaultValue => IsDefaultValueNull() ? 0.0 : DefaultValue;

        EXPERT_LIMITKIND IReadOnlyExpertSystemParameter.LimitKind => IsLimitKindNull() ? default : (EXPERT_LIMITKIND)LimitKind;

        string? IReadOnlyExpertSystemParameter.Memo => IsMemoNull() ? null : Memo;
    }

    public partial class ExpertApplicationRow : IReadOnlyExpertApplication
    {
        public Guid ApplicationOid => Application_OID;

        int IReadOnlyExpertApplication.TreatAs => IsTreatAsNull() ? 0 : TreatAs;

        /// <summary>
        /// False when the blob has no value, as the domain property's default.
        /// </summary>
        public bool KeepBadIngredientsOrDefault => !IsKeepBadIngredientsNull() && KeepBadIngredients;
    }

    public partial class ExposedRow
    {
        public Guid GetColorantSetOid1() => IsColorantSetOid1Null() ? Guid.Empty : ColorantSetOid1;

        public Guid GetColorantSetOid2() => IsColorantSetOid2Null() ? Guid.Empty : ColorantSetOid2;

        public string GetColorantSetAlias1() => IsColorantSetAlias1Null() ? null : ColorantSetAlias1;

        public string GetColorantSetAlias2() => IsColorantSetAlias2Null() ? null : ColorantSetAlias2;
    }

    /// <summary>
    /// Brings a blob written by an older schema up to the current one: each column the loaders
    /// read that the blob left empty gets the domain class's default (Exposed and
    /// KeepBadIngredients already read back their defaults, and a missing Flags row is added by
    /// ExpertSystemParameters itself).
    /// </summary>
    public void UpgradeDataset()
    {
        foreach (ExpertSystemParameterRow row in ExpertSystemParameter)
        {
            if (row.IsLimitKindNull()) row.LimitKind = 0;
            if (row.IsDefaultValueNull()) row.DefaultValue = 0.0;
            if (row.IsMemoNull()) row.Memo = string.Empty;
            if (row.IsExpertOption_OIDNull()) row.ExpertOption_OID = Guid.Empty;
            if (row.IsExpertGroup_OIDNull()) row.ExpertGroup_OID = Guid.Empty;
        }

        foreach (ExpertApplicationRow row in ExpertApplication)
        {
            if (row.IsNameNull()) row.Name = string.Empty;
            if (row.IsTreatAsNull()) row.TreatAs = 0;
            if (row.IsDefaultApplicationNull()) row.DefaultApplication = false;
        }

        foreach (FlagsRow row in Flags)
        {
            if (row.IsSwitchedOnNull()) row.SwitchedOn = true;
        }
    }
}
