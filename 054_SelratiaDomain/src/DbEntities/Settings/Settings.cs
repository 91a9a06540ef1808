/*
 * A settings record that ties a user name and a device id to a SettingsType and a string blob.
 * Every property setter goes through SetValuePersistent, and the class implements IRoot and
 * IDeletable.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Domain;

namespace Selratia.Domain.DbEntities.Settings;

public class Settings : ModelBase, IRoot, IDeletable
{
    private string userName;
    [ModelProperty(PropertyAlias = "un")]
    public string UserName
    {
        get => userName;
        set => SetValuePersistent(ref userName, value);
    }

    private string deviceId;
    [ModelProperty(PropertyAlias = "di")]
    public string DeviceId
    {
        get => deviceId;
        set => SetValuePersistent(ref deviceId, value);
    }

    private string settingsBlob;
    [ModelProperty(PropertyAlias = "sb")]
    public string SettingsBlob
    {
        get => settingsBlob;
        set => SetValuePersistent(ref settingsBlob, value);
    }

    private SettingsType settingsType;
    [ModelProperty(PropertyAlias = "st")]
    public SettingsType SettingsType
    {
        get => settingsType;
        set => SetValuePersistent(ref settingsType, value);
    }

    /// <summary>
    /// Assigns TrackingState directly instead of going through a setter helper. It only marks the
    /// record and clears none of its values.
    /// </summary>
    public void SetTrackingStateToDeleted()
    {
        TrackingState = TrackingState.Deleted;
    }
}
