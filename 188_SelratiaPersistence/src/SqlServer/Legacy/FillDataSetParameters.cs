/*
 * Pairs a target DataSet with an ordered list of queries, each naming the tables it fills. Create
 * starts with no queries, and AddFillDataSetQuery appends one and returns the same instance for
 * chaining; the Json constructor takes the queries ready-made.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Selratia.Domain.Interfaces;
using Selratia.Domain.Interfaces.Persistence;
using Newtonsoft.Json;

namespace Selratia.Persistence.SqlServer.Legacy
{
    public class FillDataSetParameters : IFillDataSetParameters
    {
        private readonly List<FillDataSetQuery> fillDataSetQueries;

        public static FillDataSetParameters Create(DataSet target)
        {
            return new FillDataSetParameters(target);
        }
        private FillDataSetParameters(DataSet target)
        {
            Target = target;
            fillDataSetQueries = new List<FillDataSetQuery>();
        }

        [JsonConstructor]
        public FillDataSetParameters(DataSet target, params FillDataSetQuery[] queries)
        {
            Target = target;
            // The array is copied into a list, so later changes to it do not reach this instance.
            fillDataSetQueries = queries.ToList();
        }

        public FillDataSetParameters AddFillDataSetQuery(string[] tableNames, Query query)
        {
            fillDataSetQueries.Add(FillDataSetQuery.Create(tableNames, query));
            return this;
        }

        public DataSet Target { get; }
        public IFillDataSetQuery[] Queries => fillDataSetQueries.Cast<IFillDataSetQuery>().ToArray();
    }
}
