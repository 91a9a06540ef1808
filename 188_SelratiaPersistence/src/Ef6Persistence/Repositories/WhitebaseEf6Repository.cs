/*
 * Serves Whitebase entities by reusing the shared sample repository base. It forwards every
 * constructor dependency unchanged and supplies only the query predicates.
 */
using System;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Persistence.Ef6Persistence.GenericRepository;
using LinqKit;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading;

namespace Selratia.Persistence.Ef6Persistence.Repositories
{
   public class WhitebaseEf6Repository: GenericAbstractSampleForSubstrateAndWhitebaseEf6Repository<Whitebase>, IWhitebaseRepository
   {
      public WhitebaseEf6Repository(IEntityRepository<Whitebase, Guid> entityRepository,
         ISpectrumConditionCache spectrumConditionCache,
         IReportSettingsRelationService<Whitebase> reportSettingsRelationService,
         CounterIdEf6Repository counterIdEf6Repository
                                   , ICustomPropertyService customPropertyService, IUserDbConnection userDbConnection)
         : base(entityRepository, spectrumConditionCache, reportSettingsRelationService,
                counterIdEf6Repository, customPropertyService, userDbConnection)
      {
      }

      /// <summary>
      /// The filter set passes through RemoveEmptyGuids before the primary-key and name predicates
      /// are built from it. No other Whitebase-specific conditions are added.
      /// </summary>
      protected override IList<Expression<Func<Whitebase, bool>>> GetPredicateExpression(FilterSet filterSet, CancellationToken cancellationToken)
      {
         RemoveEmptyGuids(filterSet);
         return GetPrimaryKeyAndNameExpressions<Whitebase>(filterSet);
      }
   }
}
