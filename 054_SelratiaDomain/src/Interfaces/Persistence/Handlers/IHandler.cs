/*
 * Declares one link in a chain of handlers: each link processes a list of entities and can be
 * given a successor, set through a write-only property.
 */
using System.Collections.Generic;

namespace Selratia.Domain.Interfaces.Persistence.Handlers;

public interface IHandler<TEntity> where TEntity : class
{
  IHandler<TEntity> Successor { set; }
  void Process(IList<TEntity> entities);
}
