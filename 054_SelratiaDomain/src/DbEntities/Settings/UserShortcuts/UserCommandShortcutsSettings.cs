/*
 * One user keyboard shortcut: a command kind, a key code id and an optional target entity, stored
 * as public fields with short aliases. The typed CommandType and KeyCode views are derived from
 * the stored ids on each read and marked Transient.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;

namespace Selratia.Domain.DbEntities.Settings.UserShortcuts;

public class UserCommandShortcutsSettings : ModelBase
{
    [ModelProperty(PropertyAlias = "CmdTyEn")]
    public CommandTypeEnum CommandTypeEnum;

    [ModelProperty(PropertyAlias = "KCdeId")]
    public string KeyCodeId;

    [ModelProperty(PropertyAlias = "EnOid")]
    public Guid? EntityOid;

    [ModelProperty(PropertyAlias = "EnName")]
    public string EntityName;

    /// <summary>
    /// Blank shortcut: the Undefined command, the default key code's id and no target entity.
    /// </summary>
    public static UserCommandShortcutsSettings CreateNew()
    {
        return new UserCommandShortcutsSettings(
            CommandTypeEnum.Undefined,
            ShortcutKeyCode.Default.Id,
            null,
            null);
    }

    public UserCommandShortcutsSettings(
        CommandTypeEnum commandTypeEnum,
        string keyCodeId,
        Guid? entityOid,
        string entityName)
    {
        // Every construction, CreateNew included, draws a fresh Oid, so two shortcuts with equal
        // field values still get different Oids.
        Oid = Guid.NewGuid();
        this.CommandTypeEnum = commandTypeEnum;
        KeyCodeId = keyCodeId;
        EntityOid = entityOid;
        EntityName = entityName;
    }

    /// <summary>
    /// An enum value with no registered CommandType resolves to CommandType.Undefined rather than
    /// failing.
    /// </summary>
    [Transient]
    public CommandType CommandType => CommandType.FromIdOrDefault(CommandTypeEnum);

    [Transient]
    public ShortcutKeyCode KeyCode => ShortcutKeyCode.FromIdOrDefault(KeyCodeId);
}
