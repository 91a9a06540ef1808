/*
 * Holds a quality control job as loaded for the library list: identity, name, memo, folder,
 * colour, status and custom properties. Each date setter normalises the DateTimeKind of the value
 * as it is stored. The life-cycle status is derived from the raw Status code on every read. Custom
 * properties are kept in a dictionary that callers fill directly. The read-only model view is
 * built from that dictionary on first request and then cached.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;

using Selratia.Framework;

using Selratia.CustomProperties.Abstractions.PublishedLanguage;

using Newtonsoft.Json;

using Selratia.Services.Concerns.Abstractions;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Domain.Tracking;

namespace Selratia.Domain.DbModelFragments.QualityControl;

public class LibraryQcJobDto : IPreviewJobBase, IHasCustomPropertiesAsString {
    /// <summary>
    /// Readonly reference: callers add to this instance, and it is never replaced.
    /// </summary>
    private readonly Dictionary<string, DomainCustomProperty> customProperties = new Dictionary<string, DomainCustomProperty>();

    private DateTime? creationDate;
    private DateTime? modificationDate;
    private Dictionary<string, CustomPropertyReadOnlyModel> customPropertiesAsString;

    public Guid Oid { get; set; }

    public string Name { get; set; }

    public string Memo { get; set; }
    public Guid? FolderOid { get; set; }
    public string GetColorPreview() {
        return ColorPreview;
    }

    public DateTime? CreationDate {
        get => creationDate;
        set {
            creationDate = value;
            // Runs after storing, so the getter returns the adjusted kind. Passing the field by
            // ref lets the helper change it in place, including when it is null.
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

    public int? Status { get; set; }

    /// <summary>
    /// Resolved on every read, so changing Status changes the result at once.
    /// </summary>
    public ILifeCycleStatus LifeCycleStatus => Constants.LifeCycleStatus.FromCodeOrDefault(Status);

    public Dictionary<string, DomainCustomProperty> CustomProperties => customProperties;

    public Dictionary<string, CustomPropertyReadOnlyModel> CustomPropertiesAsReadOnly {
        get {
            // Built once. Entries added to CustomProperties after the first read do not appear in
            // this view.
            return customPropertiesAsString ??= Selratia.Domain.Tracking.CustomPropertiesExtensions.CreateCustomPropertiesModels(CustomProperties);
        }
    }

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// CallerMemberName supplies the property name when this is called from a property without an
    /// argument.
    /// </summary>
    protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null) {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    /// <summary>
    /// Returns the same cached dictionary, so the first call to either member fixes its content.
    /// </summary>
    public IReadOnlyDictionary<string, CustomPropertyReadOnlyModel> GetPropertiesAsString() {
        return CustomPropertiesAsReadOnly;
    }
}
