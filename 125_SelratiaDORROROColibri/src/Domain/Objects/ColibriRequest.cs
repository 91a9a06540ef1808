/*
 * Wraps a parsed CxF3 document plus an optional standard, substrate and physical sample. It
 * exposes request settings that are read lazily from the document's file information tags and from
 * its target or trial objects. Every property re-reads the document on each access and falls back
 * to a default instead of throwing when data is missing or unparsable.
 */
using System;
using System.Linq;
using static Selratia.DORRORO.Colibri.Domain.Constants.Enumerations;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF3;

namespace Selratia.DORRORO.Colibri.Domain.Objects;

public class ColibriRequest
{
    internal ColibriRequest(CxF cxF3, Standard? standard, Substrate? substrate, Standard? physicalSample)
    {
        // Only the document is mandatory: a null document throws here, while the other three may
        // stay null.
        CxF3 = cxF3 ?? throw new ArgumentNullException(nameof(cxF3));
        Standard = standard;
        Substrate = substrate;
        PhysicalSample = physicalSample;
    }

    internal CxF CxF3 { get; }
    internal Standard? Standard { get; }
    internal Substrate? Substrate { get; }
    internal Standard? PhysicalSample { get; }

    public string? Creator => CxF3.FileInformation?.Creator;

    public string? Description => CxF3.FileInformation?.Description;

    public DateTime? CreationDate
    {
        get
        {
            // A missing date becomes an empty string, which XmlConvert rejects. The catch turns
            // that, and any malformed date, into null.
            try
            {
                var utc = CxF3.FileInformation?.CreationDate ?? "";
                var date = System.Xml.XmlConvert.ToDateTime(utc, System.Xml.XmlDateTimeSerializationMode.Utc);
                return date;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }

    /// <summary>
    /// Tags are matched by exact, case-sensitive name, and the first match wins.
    /// </summary>
    public string? FileType => CxF3.FileInformation?.Tag?.FirstOrDefault(t => t.Name == "FileType")?.Value;

    public string? JobId => CxF3.FileInformation?.Tag?.FirstOrDefault(t => t.Name == "JobId")?.Value;

    public string? JobName => CxF3.FileInformation?.Tag?.FirstOrDefault(t => t.Name == "JobName")?.Value;

    public Guid ColibriRecipeId
    {
        get
        {
            var strId = CxF3.FileInformation?.Tag?.FirstOrDefault(t => t.Name == "ColibriRecipeId")?.Value;
            // On a missing or malformed tag, TryParse leaves Guid.Empty, which is returned.
            Guid.TryParse(strId, out Guid recipeId);
            return recipeId;
        }
    }

    public Guid TemplateOid
    {
        get
        {
            // A set override always wins over the TemplateId tag.
            if (TemplateOidOverride is not null)
                return TemplateOidOverride.Value;

            var strId = CxF3.FileInformation?.Tag?.FirstOrDefault(t => t.Name == "TemplateId")?.Value;
            Guid.TryParse(strId, out Guid recipeId);
            return recipeId;
        }
    }

    internal Guid? TemplateOidOverride { get; set; }

    public int NumRecipes
    {
        get
        {
            var value = CxF3.FileInformation?.Tag?.FirstOrDefault(t => t.Name == "NoOfRecipes")?.Value;
            var success = int.TryParse(value, out int result);
            // Falls back to 3 when the tag is absent or not an integer. For example, "five" gives
            // 3 while "0" gives 0.
            return !success ? 3 : result;
        }
    }

    public EvmeriaControlDeltaType DeltaType
    {
        get
        {
            var stringValue = CxF3.FileInformation?.Tag?.FirstOrDefault(t => t.Name == "DeltaType")?.Value;
            var deltaType = EvmeriaControlDeltaType.FromString(stringValue);
            return deltaType;
        }
    }

    /// <summary>
    /// Without a Trial object or thickness entry, the value defaults to 1. Only the first thickness
    /// entry is used.
    /// </summary>
    public double PhysicalSampleThickness => InternalPhysicalSampleThickness?.Value ?? 1;
    public EvmeriaControlThickness PhysicalSampleThicknessUnit => EvmeriaControlThickness.TryGetFromString(InternalPhysicalSampleThickness?.Units);

    private Thickness? InternalPhysicalSampleThickness
    {
        get
        {
            var t = CxF3.Resources?.ObjectCollection?.FirstOrDefault(oc => oc.ObjectType == "Trial")?.PhysicalAttributes?.Thickness?.FirstOrDefault();
            return t;
        }
    }

    /// <summary>
    /// Same rules as the physical sample, but read from the object typed Target.
    /// </summary>
    public double StandardSampleThickness => InternalStandardSampleThickness?.Value ?? 1;
    public EvmeriaControlThickness StandardSampleThicknessUnit => EvmeriaControlThickness.TryGetFromString(InternalStandardSampleThickness?.Units);

    private Thickness? InternalStandardSampleThickness
    {
        get
        {
            var t = CxF3.Resources?.ObjectCollection?.FirstOrDefault(oc => oc.ObjectType == "Target")?.PhysicalAttributes?.Thickness?.FirstOrDefault();
            return t;
        }
    }
}
