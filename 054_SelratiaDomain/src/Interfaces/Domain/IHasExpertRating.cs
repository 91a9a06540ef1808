/*
 * Entity that reports its rating from the expert system.
 */
using Selratia.Domain.Constants;

namespace Selratia.Domain.Interfaces.Domain
{
    public interface IHasExpertRating
    {
        EXPERTSYSTEM_RATING GetExpertRating();
    }
}
