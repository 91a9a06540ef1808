/*
 * Describes how one table's changed rows are written back: at most one insert, one update and one
 * delete stored procedure, each with its source columns. Create starts an empty description, and
 * the Add methods fill it in a chain; each query can be set only once. The JsonConstructor and
 * JsonProperty members let Json.NET serialize the three queries and the table name, and rebuild
 * the object through the four-argument constructor.
 */
using Selratia.Domain.Interfaces.Persistence;

using Newtonsoft.Json;

namespace Selratia.Persistence.SqlServer.Legacy
{
    public class UpdateDatasetParameter : IUpdateDatasetParameter
    {
        private UpdateDatasetQuery insert;
        private UpdateDatasetQuery update;
        private UpdateDatasetQuery delete;

        public static UpdateDatasetParameter Create(string tableName)
        {
            return new UpdateDatasetParameter(tableName);
        }

        private UpdateDatasetParameter(string tableName)
        {
            TableName = tableName;
        }
        
        [JsonConstructor]
        public UpdateDatasetParameter(UpdateDatasetQuery insert, UpdateDatasetQuery update, UpdateDatasetQuery delete, string tableName)
        {
            this.insert = insert;
            this.update = update;
            this.delete = delete;
            TableName = tableName;
        }

        /// <summary>
        /// Example: Create("T").AddInsertQuery("usp_Ins", "A", "B").AddDeleteQuery("usp_Del",
        /// "Id"). A second AddInsertQuery on the same object throws.
        /// </summary>
        public UpdateDatasetParameter AddInsertQuery(string storedProcedureName, params string[] sourceColumns)
        {
            CheckQueryIsNull(insert);

            insert = new UpdateDatasetQuery(storedProcedureName, sourceColumns);

            return this;
        }

        public UpdateDatasetParameter AddUpdateQuery(string storedProcedureName, params string[] sourceColumns)
        {
            CheckQueryIsNull(update);
            
            update = new UpdateDatasetQuery(storedProcedureName, sourceColumns);
    
            return this;
        }

        public UpdateDatasetParameter AddDeleteQuery(string storedProcedureName, params string[] sourceColumns)
        {
            CheckQueryIsNull(delete);
            
            delete = new UpdateDatasetQuery(storedProcedureName, sourceColumns);

            return this;
        }
        
        /// <summary>
        /// Passes only while the query is still unset. Otherwise it throws ArgumentException naming
        /// the procedure already set.
        /// </summary>
        private static void CheckQueryIsNull(IUpdateDatasetQuery query)
        {
            if (query != null) { throw new System.ArgumentException("query " + query.StoredProcedureName + " has been already set"); }
        }
        
        /// <summary>
        /// Exposed through the interface type. Deserialization fills the fields through the
        /// constructor that takes concrete UpdateDatasetQuery values.
        /// </summary>
        [JsonProperty] public IUpdateDatasetQuery Insert { get { return insert; } }
        [JsonProperty] public IUpdateDatasetQuery Update { get { return update; } }
        [JsonProperty] public IUpdateDatasetQuery Delete { get { return delete; } }
        [JsonProperty] public string TableName { get; }
    }
}
