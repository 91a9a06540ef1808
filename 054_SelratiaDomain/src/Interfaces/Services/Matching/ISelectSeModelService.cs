/*
 * Declares the choice of a ScientificEngineModel for a colorant set, given a model to prefer.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;

namespace Selratia.Domain.Interfaces.Services.Matching;

public interface ISelectSeModelService
{
  ScientificEngineModel Get(IReadOnlyColorantSet colorantSet, ScientificEngineModel priorityModel);
}
