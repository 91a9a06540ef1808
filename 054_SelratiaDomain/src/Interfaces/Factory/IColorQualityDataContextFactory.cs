/*
 * Turns a color quality job and a layout tab type id into data contexts.
 */
using System;
using System.Collections.Generic;

using Selratia.Domain.DataContext;
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Domain.Interfaces.Factory
{
    public interface IColorQualityDataContextFactory
    {
        /// <summary>
        /// Returns a list of contexts. isReportView defaults to false.
        /// </summary>
        IList<IColibriDataContext> CreateDataContextsFromOids(Guid aJobLayoutTabTypeOid, ColorQuality aColorQuality, bool isReportView = false);

        /// <summary>
        /// Returns a single context rather than a list, built from the same two inputs.
        /// </summary>
        IColibriDataContext CreateDataContextTemplatesFromOids(Guid aJobLayoutTabTypeOid, ColorQuality aColorQuality);
    }
}
