/*
 * Holds a single editor flag, which is false until set.
 */
using Selratia.Domain.Abstractions;

namespace Selratia.Domain.DbEntities.Settings;

public class AniloxRollerEditorSettings
{
    [ModelProperty(PropertyAlias = "AuGe")]
    public bool AutoGenerateName { get; set; }
}
