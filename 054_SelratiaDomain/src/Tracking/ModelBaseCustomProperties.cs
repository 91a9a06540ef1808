/*
 * Adds custom properties to a model, stored by string key, with a read-only projection of them. A
 * helper gives every property new guids and ties it to this record's Oid.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Abstractions.Interfaces;

namespace Selratia.Domain.Tracking;

public class ModelBaseCustomProperties : ModelBase, IHasCustomProperties, IHasCustomPropertiesAsString, IHasReadableOid<Guid>
{

    private Dictionary<string, DomainCustomProperty> customProperties = new();

    [ReverseNavigationProperty(PropertyAlias = "CuPr")]
    [DoNotSerializeToUi]
    public Dictionary<string, DomainCustomProperty> CustomProperties
    {
        get => customProperties;
        // The setter accepts null, and CreateNewCustomPropertyGuids tolerates that.
        set => customProperties = value;
    }
    
    [Transient(PropertyAlias = "CuPrAsSt")]
    public Dictionary<string, CustomPropertyReadOnlyModel> CustomPropertiesAsReadOnly => ((IHasCustomProperties) this).CreateCustomPropertiesModels();
    
    /// <summary>
    /// RecordOid is copied from Oid at the time of the call, so the call must come after the
    /// owner's Oid is final. Nothing happens when the dictionary is null or empty.
    /// </summary>
    protected void CreateNewCustomPropertyGuids(bool setTrackingStateAdded)
    {
        if (CustomProperties != null && CustomProperties.Count > 0)
        {
            foreach (var customProperty in CustomProperties.Values)
            {
                customProperty.CreateNewGuids(setTrackingStateAdded);
                customProperty.RecordOid = Oid;
            }
        }
    }
}
