/*
 * Carries one color quality for a library listing and implements IPreviewColorQuality, with both
 * date setters normalizing through DateTimeExtensions.UpdateDateTimeKind. Custom properties arrive
 * as DomainCustomProperties. On first read they become a dictionary of read-write models keyed by
 * PropertyTypeId, built under a lock and cached. The read-only dictionary is built from that one
 * and cached as well.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Tracking;
using Selratia.Framework.Synchronization;

namespace Selratia.Domain.DbModelFragments.Folder;

public class LibraryColorQualityDto : IPreviewColorQuality
{
    public Guid Oid { get; set; }
    public string? Name { get; set; }
    public Guid? FolderOid { get; set; }
    public string? ColorPreview { get; set; }

    public string? GetColorPreview() => ColorPreview;
    /// <summary>
    /// Marks calculated based on this one
    /// </summary>
    public bool IsTemplate { get; set; }
    public string? BusinessId { get; set; }
    public string? Memo { get; set; }

    private DateTime creationDate;

    public DateTime CreationDate
    {
        get => creationDate;
        set
        {
            creationDate = value;
            // Assigning first and then passing the field by ref makes the helper's adjustment land
            // in the stored value that the getter returns.
            DateTimeExtensions.UpdateDateTimeKind(ref creationDate);
        }
    }

    private DateTime? modificationDate;

    public DateTime? ModificationDate
    {
        get => modificationDate;
        set
        {
            modificationDate = value;
            DateTimeExtensions.UpdateDateTimeKind(ref modificationDate);
        }
    }
    public JobTypeEnum JobTypeEnum { get; set; }
    public JobStatusTypeEnum CurrentStatusType { get; set; }
    public Constants.JobStatusType CurrentStatusAsType => Constants.JobStatusType.FromEnumOrDefault(CurrentStatusType);
    public string? ColibriUser { get; set; }
    public int LastSequenceNumber { get; set; }
    public int? PassedIndex { get; set; }
    public string? PassedColor { get; set; }

    [DoNotSerializeToUi]
    public IEnumerable<Property>? Properties
    {
        get;
        set;
    }

    [Transient]
    public List<ColorQualityDomainCustomProperty>? DomainCustomProperties
    {
        get;
        set;
    }

    [Transient]
    [DoNotSerializeToUi]
    public Dictionary<string, CustomPropertyReadWriteModel> CustomPropertiesAsReadWrite
    {
        get
        {
            lock (propertyDictionaryLockObject)
            {
                // Once built, the cached dictionary is returned as is, so setting
                // DomainCustomProperties after the first read does not change it.
                if (customProperties != null)
                {
                    return customProperties;
                }
                // A null DomainCustomProperties yields an empty dictionary.
                var all = DomainCustomProperties?.ToArray() ?? Array.Empty<ColorQualityDomainCustomProperty>();
                // Null entries, blank PropertyTypeId values and null Type values are skipped, and
                // a PropertyTypeId that appears twice makes ToDictionary throw ArgumentException.
                // Example: ids "gloss", "  " and "gloss" throw, while "gloss" and "  " give the
                // single key "gloss".
                customProperties = all.Where(i => string.IsNullOrWhiteSpace(i?.PropertyTypeId) == false && i.Type != null)
                    .ToDictionary(p => p.PropertyTypeId!, ColorQualityDomainCustomPropertyBase.ToReadWrite);
                return customProperties;
            }
        }
    }

    public Dictionary<string, CustomPropertyReadOnlyModel> CustomPropertiesAsReadOnly
    {
        get
        {
            // Cached with ??= outside the lock and built from the read-write dictionary via
            // CreateCustomPropertiesModels, so it also keeps its first result.
            return customPropertiesAsReadOnly ??= CustomPropertiesAsReadWrite.CreateCustomPropertiesModels();
        }
    }

    private LockObject propertyDictionaryLockObject = new LockObject();
    private Dictionary<string, CustomPropertyReadWriteModel>? customProperties;
    private Dictionary<string, CustomPropertyReadOnlyModel>? customPropertiesAsReadOnly;

    public event PropertyChangedEventHandler? PropertyChanged;

    protected virtual void OnPropertyChanged([CallerMemberName] string? propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
