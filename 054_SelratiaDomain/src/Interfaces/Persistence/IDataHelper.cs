using System.Data;

namespace Selratia.Domain.Interfaces.Persistence;

/// <summary>
/// Wrapper to provide database actions.
/// </summary>
public interface IDataHelper
{
   /// <summary>
   /// Fills a data set according to the supplied parameters for a new data set.
   /// </summary>
   /// <param name="parameters">
   /// The parameters to use for the fill operation.
   /// </param>
   void FillDataset( IFillDataSetParameters parameters );

   /// <summary>
   /// Updates the database with changes made in a supplied data set via a
   /// classic transaction.
   /// </summary>
   /// <param name="classicTransaction">
   /// The InterdCN classic transaction type.
   /// </param>
   /// <param name="dataSet">
   /// The changed data set to use for the update operation.
   /// </param>
   /// <param name="parameters">
   /// Optional parameters to specify sources to ignore or modify during
   /// the update operation.
   /// </param>
   void UpdateDataset( ref IClassicTransaction classicTransaction,
                       DataSet dataSet,
                       params IUpdateDatasetParameter[] parameters );

   /// <summary>
   /// Executes a non-query against the database.
   /// </summary>
   /// <param name="query">
   /// The query to execute.
   /// </param>
   int ExecuteNonQuery( IQuery query );

   /// <summary>
   /// Executes multiple non queries.
   /// </summary>
   /// <param name="queries">List of queries to execute.</param>
   void ExecuteNonQueries( IList<IQuery> queries );

   /// <summary>
   /// Executes a query that returns one row.
   /// </summary>
   /// <param name="query">
   /// The query to execute.
   /// </param>
   object?[] ExecuteReaderOneRow( IQuery query );

   /// <summary>
   /// Executes a query that returns multiple rows of records.
   /// </summary>
   /// <param name="query">
   /// The query to issue to the data source.
   /// </param>
   object?[][] ExecuteReader( IQuery query );

   /// <summary>
   /// Checks whether the specified Colibri database connection is available using the specified user id and password
   /// or using an impersonating windows user.
   /// </summary>
   /// <param name="userId">Name of the user.</param>
   /// <param name="password">Password of the user.</param>
   bool CheckColibriUser( string userId, string password );
}
