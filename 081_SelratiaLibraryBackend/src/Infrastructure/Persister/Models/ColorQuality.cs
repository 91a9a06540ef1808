/*
 * Persistence model for a color quality record: template and production flags, a pass result and
 * score, state codes, owner, folder placement, Guid links to templates, target, substrate and
 * settings, and a collection of Property rows.
 */
namespace Selratia.Library.Backend.Infrastructure.Persister.Models;

public partial class ColorQuality
{
    /// <summary>
    /// Starts Properties as an empty set so it can be enumerated or added to without a null check.
    /// </summary>
    public ColorQuality()
    {
        Properties = new HashSet<Property>();
    }

    public Guid Oid { get; set; }

    public string? Name { get; set; }

    public string? BusinessId { get; set; }

    public string? ColorPreview { get; set; }

    public bool IsTemplate { get; set; }

    public bool IsReadyForProduction { get; set; }

    /// <summary>
    /// Passed is nullable, so a record can have no pass result besides true or false.
    /// </summary>
    public bool? Passed { get; set; }

    public double? Score { get; set; }

    public int JobTypeEnum { get; set; }

    public int CurrentState { get; set; }

    public DateTime CreationDate { get; set; }

    public DateTime? ModificationDate { get; set; }

    public string? ColibriUser { get; set; }

    public Guid ColibriUserOid { get; set; }

    public Guid? ClassicDesignOid { get; set; }

    public byte[]? TimeStamp { get; set; }

    /// <summary>
    /// The Folder navigation and the FolderOid key describe the same link, and both are nullable,
    /// so a record may sit in no folder.
    /// </summary>
    public Folder? Folder { get; set; }

    public Guid? FolderOid { get; set; }

    public string? FolderPath { get; set; }

    public int LastSequenceNumber { get; set; }

    public Guid? TargetOid { get; set; }

    public Guid? SubstrateOid { get; set; }

    public Guid? DefaultConditionOid { get; set; }

    public Guid? ColorQualityTemplateOid { get; set; }

    public Guid? SettingsOid { get; set; }

    public string? Status { get; set; }

    public int? PassedIndex { get; set; }

    public string? PassedColor { get; set; }

    public string? Memo { get; set; }

    public Guid? ColormatchTemplateOid { get; set; }

    public string? ColorQualityReportTemplatePath { get; set; }

    public Guid? ColorQualityReportTemplateOid { get; set; }

    public virtual ICollection<Property> Properties { get; set; }
}
