/*
 * Hands a copy of the job measurement list to the custom property validator service's
 * SetIdenticalPropertyTypeToTheSameInstance call. This handler does no other work.
 */
namespace Selratia.Persistence.Common.Handlers.JobMeasurementHandler;

using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Services;

public class SaveJobMeasurementPropertyHandler<TEntity> : GenericHandler<TEntity> where TEntity : JobMeasurement
{
  #region Members

  private readonly ICustomPropertyValidatorService customPropertyValidatorService;

  #endregion

  #region Cosntructors

  public SaveJobMeasurementPropertyHandler(ICustomPropertyValidatorService customPropertyValidatorService)
  {
    this.customPropertyValidatorService = customPropertyValidatorService;
  }

  #endregion

  #region methods

  protected override void DoWork(IList<TEntity> entities)
  {
    // A null list passes null to the service through the null-conditional instead of throwing
    // here. ToList builds a new List, so the service receives a List rather than the IList passed
    // in.
    customPropertyValidatorService.SetIdenticalPropertyTypeToTheSameInstance(entities?.ToList<TEntity>());
  }

  #endregion
}
