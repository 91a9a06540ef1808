/*
 * Reports which shades were added and which rejected; NoResult is true whenever nothing was added,
 * however many were rejected.
 */
using Selratia.ColorHub.Domain.ShadeAggregate;

namespace Selratia.ColorHub.Domain.ColorAggregate;

public class AddShadeResult
{
    public AddShadeResult(IList<Shade> added, IList<Shade> rejected)
    {
        Added = added;
        Rejected = rejected;
    }

    public IList<Shade> Added { get;}
    public IList<Shade> Rejected { get;}

    public bool NoResult()
    {
        return Added.Count == 0;
    }
}
