/*
 * Represents a colour standard in the library with its identity, colour coordinates, contrast,
 * sample type, life-cycle status and custom properties. Typed wrappers for the sample type and
 * life-cycle status are derived from the stored enums on each read. Three property collections are
 * kept out of UI serialisation. The read-only model view, built from CustomProperties on first
 * access and then cached, carries no such attribute. Colour preview reads through the interface
 * return an empty string instead of null.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;

using Selratia.Framework;

using Selratia.CustomProperties.Abstractions.PublishedLanguage;


using Selratia.Services.Concerns.Abstractions;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Domain.Tracking;

using Newtonsoft.Json;
using Selratia.Framework.Synchronization;

namespace Selratia.Domain.DbModelFragments.Standards;

public class LibraryStandardDto : IPreviewStandard, IHasCustomPropertiesAsString {
    private readonly LockObject propertyDictionaryLockObject = new LockObject();

    /// <summary>
    /// Not readonly, because the CustomProperties setter can replace the whole dictionary.
    /// </summary>
    private Dictionary<string, DomainCustomProperty> customProperties = new Dictionary<string, DomainCustomProperty>();

    private DateTime? creationDate;
    private DateTime? modificationDate;
    private Dictionary<string, CustomPropertyReadOnlyModel> customPropertiesAsString;

    public Guid Oid { get; set; }

    public string Name { get; set; }

    public string MyId { get; set; }

    public double? L { get; set; }

    public double? a { get; set; }

    public double? b { get; set; }

    public double? C { get; set; }

    public double? h { get; set; }

    public double? Contrast { get; set; }

    public double? Lrv { get; set; }

    public string Memo { get; set; }

    public DateTime? CreationDate {
        get => creationDate;
        set {
            creationDate = value;
            // Runs after the value is stored, so the getter always returns the adjusted kind; the
            // by-ref call also handles null.
            DateTimeExtensions.UpdateDateTimeKind(ref creationDate);
        }
    }

    public DateTime? ModificationDate {
        get => modificationDate;
        set {
            modificationDate = value;
            DateTimeExtensions.UpdateDateTimeKind(ref modificationDate);
        }
    }

    public string ColorPreview { get; set; }

    public SAMPLE_TYPE SampleTypeEnum { get; set; }

    /// <summary>
    /// Resolved from SampleTypeEnum on every read, so it follows the stored enum immediately.
    /// </summary>
    public SampleType SampleTypeTypeSafe => SampleType.FromEnumOrDefault(SampleTypeEnum);

    public SampleLifeCycleStatusEnum SampleLifeCycleStatusEnum { get; set; }

    /// <summary>
    /// Also resolved on each read, from SampleLifeCycleStatusEnum.
    /// </summary>
    public SampleLifeCycleStatus SampleLifeCycleStatus => SampleLifeCycleStatus.GetStatusOrDefault(SampleLifeCycleStatusEnum);

    /// <summary>
    /// Set by callers and never read by this class. It is excluded from UI serialisation like the
    /// two members below.
    /// </summary>
    [DoNotSerializeToUi]
    public IEnumerable<Property> Properties { get; set; }

    [DoNotSerializeToUi]
    public List<DomainCustomProperty> DomainProperties { get; set; }

    [DoNotSerializeToUi]
    public Dictionary<string, DomainCustomProperty> CustomProperties {
        get => customProperties;
        // Replacing the dictionary does not reset the cached read-only view. After a first read,
        // that view keeps the models of the earlier dictionary.
        set {
            customProperties = value;
        }
    }

    public Dictionary<string, CustomPropertyReadOnlyModel> CustomPropertiesAsReadOnly {
        get {
            // Built once from whichever dictionary is current at the first read, then returned
            // unchanged.
            return customPropertiesAsString ??= Selratia.Domain.Tracking.CustomPropertiesExtensions.CreateCustomPropertiesModels(CustomProperties);
        }
    }

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// CallerMemberName supplies the name of the calling property when no argument is passed.
    /// </summary>
    protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null) {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
    public Guid? FolderOid { get; set; }
    string Interfaces.Domain.IEntityWithColorPreview.GetColorPreview() {
        // Null becomes an empty string, so callers using the interface never receive null.
        return ColorPreview ?? "";
    }

    /// <summary>
    /// Returns the same cached view as CustomPropertiesAsReadOnly.
    /// </summary>
    public IReadOnlyDictionary<string, CustomPropertyReadOnlyModel> GetPropertiesAsString() {
        return CustomPropertiesAsReadOnly;
    }
}
