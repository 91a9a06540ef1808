/*
 * Record holding key cl, initial value ini, a limit and a memo, with constructors that clip
 * strings or give empty defaults.
 */
namespace Selratia.ScientificEngine.Abstractions;

public record ExpertKeyDto(string cl, double ini, int limit, string memo)
{
    /// <summary>
    /// defval becomes ini; name keeps at most 9 characters and memo 255, so a 12-character name
    /// keeps its first 9.
    /// </summary>
    public ExpertKeyDto(string name, int limit, double defval, string memo) :
        this(name[..(name.Length < 9 ? name.Length : 9)], defval, limit, memo[..(memo.Length < 255 ? memo.Length : 255)])
    {
    }

    public ExpertKeyDto() : this("", 0.0, 0, "") { }
}
