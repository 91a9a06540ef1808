/*
 * Passes the whole batch to the custom-property validator, which makes identical property types
 * share one instance before the jobs are saved.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Services;
using System.Collections.Generic;
using System.Linq;

namespace Selratia.Persistence.Common.Handlers.ColorQualityHandler;

public class SaveJobPropertyHandler<TEntity> : GenericHandler<TEntity> where TEntity : ColorQuality
{
    private ICustomPropertyValidatorService customPropertyValidatorService;

    public SaveJobPropertyHandler(ICustomPropertyValidatorService customPropertyValidatorService)
    {
        this.customPropertyValidatorService = customPropertyValidatorService;
    }

    protected override void DoWork(IList<TEntity> entities)
    {
        // A null batch becomes an empty list, so the validator always receives a non-null List;
        // ToList also copies the entries into a new list.
        customPropertyValidatorService.SetIdenticalPropertyTypeToTheSameInstance(entities?.ToList() ?? new List<TEntity>());
    }
}
