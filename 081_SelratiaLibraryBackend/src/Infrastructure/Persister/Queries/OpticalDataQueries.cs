/*
 * Fetches OpticalData rows whose Oid, or whose IngredientOid, is in a caller-supplied set of
 * Guids. The two queries are compiled once into static fields and reached only through the two
 * public static wrappers.
 */
using Selratia.Library.Backend.Infrastructure.Persister.Contexts;
using Selratia.Library.Backend.Infrastructure.Persister.Models;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Selratia.Library.Backend.Infrastructure.Persister.Queries
{
    public class OpticalDataQueries
    {
        /// <summary>
        /// The compiled query is built once per process and reused on every call with a new context
        /// and set, so the LINQ expression is not translated again each time.
        /// </summary>
        private static readonly Func<DbSearchContext, ISet<Guid>, IEnumerable<OpticalData>> LoadOpticalDataByOids = EF.CompileQuery(
            (DbSearchContext context, ISet<Guid> oids) => context.OpticalData.Where(o => oids.Contains(o.Oid)));

        private static readonly Func<DbSearchContext, ISet<Guid>, IEnumerable<OpticalData>>
            LoadOpticalDataByIngredientOids = EF.CompileQuery((DbSearchContext context, ISet<Guid> oids) =>
                context.OpticalData
                    .Where(o => oids.Contains(o.IngredientOid)));

        /// <summary>
        /// Despite the singular name, this takes a set and matches rows on their own Oid.
        /// </summary>
        public static IEnumerable<OpticalData> GetOpticalDataByOid(DbSearchContext context, ISet<Guid> oids) =>
            LoadOpticalDataByOids(context, oids);

        /// <summary>
        /// Matches on IngredientOid, so one ingredient can return several rows.
        /// </summary>
        public static IEnumerable<OpticalData> GetOpticalDataByIngredientOids(DbSearchContext context,
            ISet<Guid> oids) =>
            LoadOpticalDataByIngredientOids(context, oids);
    }
}
