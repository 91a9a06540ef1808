/*
 * Immutable holder that pairs a shade id, current name and property key with the new alias it
 * should receive; every value is fixed by the constructor.
 */
namespace Selratia.ColorHub.Services;

internal class ShadeRenameCandidate
{
    public ShadeRenameCandidate(Guid id, string shadeName, string shadePropertyKey, string newAlias)
    {
        Id = id;
        ShadeName = shadeName;
        ShadePropertyKey = shadePropertyKey;
        NewAlias = newAlias;
    }

    public Guid Id { get; }
    public string ShadeName { get; }
    public string ShadePropertyKey { get; }
    public string NewAlias { get; }
}
