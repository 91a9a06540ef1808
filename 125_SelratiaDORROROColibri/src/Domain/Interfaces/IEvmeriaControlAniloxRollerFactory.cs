/*
 * Contract that turns a stored AniloxRoller into an EvmeriaControlAniloxRoller.
 */
using Selratia.DORRORO.Colibri.Domain.Objects;
using Selratia.Domain.DbEntities.ColorantSetAggregate;

namespace Selratia.DORRORO.Colibri.Domain.Interfaces;

public interface IEvmeriaControlAniloxRollerFactory
{
    EvmeriaControlAniloxRoller Create(AniloxRoller aniloxRoller);
}
