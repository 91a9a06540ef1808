/*
 * Declares a handler that is given a batch of trackable entities together with the exception
 * raised while processing them.
 */
using Selratia.Domain.Abstractions.Interfaces;
using System;
using System.Collections.Generic;

namespace Selratia.Domain.Interfaces.Persistence.Handlers;

public interface IClientErrorHandler<TEntity> where TEntity : ITrackable
{
  void FatalError(IEnumerable<TEntity> entities, Exception e);
}
