/*
 * Holds user name and settings-type sets for settings searches on top of FilterSet; both stay null
 * until something is first added or assigned.
 */
namespace Selratia.Domain.EntitySearchParameters;

using System.Collections.Generic;
using Abstractions;
using Selratia.Domain.Constants;
using Selratia.Framework.Architecture;

public class SettingsFilterSet : FilterSet
{
    private HashSet<string>? userName;
    private HashSet<SettingsType>? settingsType;

    [ModelProperty(PropertyAlias = "un")]
    public HashSet<string>? UserName
    {
        get => userName;
        set => userName = value;
    }

    [ModelProperty(PropertyAlias = "st")]
    public HashSet<SettingsType>? SettingsType
    {
        get => settingsType;
        set => settingsType = value;
    }

    public void AddSettingsType(SettingsType searchSettings)
    {
        // Created on first use; adding the same settings type again has no effect.
        settingsType ??= [];

        settingsType.Add(searchSettings);
    }

    public void AddUserName(string userId)
    {
        // Hands userId to Check.ArgumentNullCheck along with the parameter and method names,
        // before wrapping it in a one-element array for AddUserNames.
        Check.ArgumentNullCheck(userId, nameof(userId), nameof(AddUserName));

        AddUserNames([userId]);
    }

    public void AddUserNames(IReadOnlyCollection<string> userIds)
    {
        this.userName ??= [];

        // Names already present are skipped.
        this.userName.UnionWith(userIds);
    }
}
