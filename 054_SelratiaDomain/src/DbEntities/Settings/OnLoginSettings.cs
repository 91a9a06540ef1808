/*
 * A login-time option: the parameterless constructor leaves OpenLibrary false, and the other
 * constructor sets it.
 */
using Selratia.Domain.Abstractions;

namespace Selratia.Domain.DbEntities.Settings;

public class OnLoginSettings
{
    public OnLoginSettings()
    {

    }

    public OnLoginSettings(bool openLibrary)
    {
        OpenLibrary = openLibrary;
    }

    [ModelProperty(PropertyAlias = "OpLib")]
    public bool OpenLibrary { get; set; }
}
