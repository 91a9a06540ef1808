/*
 * Grid row for one enumeration entry of a property type. Its properties are plain auto-properties
 * whose setters raise no change notification themselves.
 */
using Selratia.Domain.Abstractions.Interfaces;
using ObriLin.Core.Notification;

namespace Selratia.Ui.CustomPropertyEditor.Models;

public class PropertyEnumerationGridModel : AdvancedNotifyingObject, IEntity<Guid>, IHasReadableOid<Guid>
{
    public Guid Oid { get; set; }

    public string PropertyValue { get; set; }

    public string Label { get; set; }

    public int? SortOrder { get; set; }

    public string AllowedParentValuesRegEx { get; set; }

    public string UserGroupString { get; set; }
}
