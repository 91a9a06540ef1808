/*
 * Wraps one SqlConnection and the SqlTransaction begun on it as a single-use transaction, driven
 * by Begin, then one of Commit or Rollback, then Dispose. Began, hasBeenCommitted and
 * hasBeenRollbacked form its state. Calls made out of that order log the state and throw
 * OperationFailed, except Rollback before Begin, which is ignored. Commit and Rollback close the
 * connection, and Dispose releases both the transaction and the connection.
 */
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Framework.Architecture;
using Selratia.Framework.Interfaces;
using Microsoft.Data.SqlClient;
using System;
using System.Data;

namespace Selratia.Persistence.SqlServer.Legacy
{
    /// <summary>
    /// Classic Sql Transaction is a class capable of transactions.
    /// The most important feature is the Begin() function which may or may not return
    /// an exception. To be safe it is better to wrap it up with a try catch block.
    /// </summary>
    public class ClassicSqlTransaction : IClassicTransaction, IDisposable
    {
        #region Fields

        private readonly IColibriLogger logger;

        /// <summary>
        /// Set before the server call in Commit and Rollback. A commit or rollback that throws
        /// still leaves the object finished, and any further Commit or Rollback throws
        /// OperationFailed.
        /// </summary>
        private bool hasBeenCommitted;
        private bool hasBeenRollbacked;

        /// <summary>
        /// Its inner SqlConnection can be replaced by SetConnectionPoolingDisabled, so read
        /// SqlConnection through the property below rather than keeping an earlier reference.
        /// </summary>
        private SqlColibriConnection AssociatedConnection { get; }

        /// <summary>
        /// Becomes true only after a transaction was obtained; a Begin that throws leaves it false,
        /// which turns a following Rollback into a no-op.
        /// </summary>
        public  bool Began { get; private set; }

        public SqlConnection SqlConnection => AssociatedConnection.SqlConnection;

        /// <summary>
        /// Null until Begin succeeds. Commands meant to join the transaction need both this and
        /// SqlConnection.
        /// </summary>
        public SqlTransaction? SqlTransaction { get; private set; }

        #endregion

        #region Ctor

        /// <summary>
        /// Only builds the connection object; nothing is opened until Begin. A null or empty
        /// connection string fails the argument check before any logging.
        /// </summary>
        public ClassicSqlTransaction(string? connectionString, IColibriLogger logger)
        {
            Check.ArgumentStringIsNotNullOrEmpty(connectionString, nameof(connectionString), ".ctor");
            this.logger = logger;
            AssociatedConnection = new SqlColibriConnection(connectionString, logger);
            Began = false;
            hasBeenCommitted = false;
            hasBeenRollbacked = false;
        }

        #endregion

        #region Methods

        public void Begin()
        {
            logger.Debug("Begin");

            // Begin is allowed once per instance, and never after a commit or rollback, since the
            // flags are never reset.
            if (hasBeenRollbacked || hasBeenCommitted || Began)
            {
                logger.ErrorFormat("wrong transaction state: began={0}, rollbacked={1} commited={2}", Began, hasBeenRollbacked, hasBeenCommitted);
                throw new OperationFailed();
            }

            SqlColibriConnection connection = AssociatedConnection;
            // Opens only when the connection is neither open nor connecting, so a connection
            // already opened through the public SqlConnection is used as it is.
            if (!connection.IsOpen() && !connection.IsConnecting())
            {
                logger.Debug("open connection");
                connection.Open();
            }
            try
            {
                logger.Debug("begin transaction");
                SqlTransaction = AssociatedConnection.BeginSqlTransaction();
            }
            catch (SqlException)
            {
                // This is just a sanity check for some db-version that has a very particular behaviour, might have been deprecated.
                logger.Debug("begin transaction failed reset connection pooling disabled");
                // The connection is replaced by the one SqlHelper returns and the begin is tried
                // once more. A second SqlException propagates and leaves Began false.
                AssociatedConnection.SetConnectionPoolingDisabled();
                SqlTransaction = AssociatedConnection.BeginSqlTransaction();
            }

            Began = true;
        }

        public void Commit()
        {
            logger.Debug("Commit");

            if (hasBeenRollbacked || hasBeenCommitted || !Began)
            {
                logger.ErrorFormat("wrong transaction state: began={0}, rollbacked={1} commited={2}", Began, hasBeenRollbacked, hasBeenCommitted);
                throw new OperationFailed();
            }

            hasBeenCommitted = true;
            // SqlTransaction is non-null here because Began is set only after it was assigned.
            SqlTransaction!.Commit();
            // Closed right after the commit; another transaction needs a new instance.
            AssociatedConnection.Close();
        }

        public void Rollback()
        {
            logger.Debug("Rollback");

            if (!Began)
            {
                // Defensive: if Begin() threw, guard code may still call Rollback in a catch block — treat as a no-op.
                logger.Warn("Rollback called but transaction was never started; ignoring.");
                return;
            }

            if (hasBeenRollbacked || hasBeenCommitted)
            {
                logger.ErrorFormat("wrong transaction state: began={0}, rollbacked={1} commited={2}", Began, hasBeenRollbacked, hasBeenCommitted);
                throw new OperationFailed();
            }

            hasBeenRollbacked = true;
            SqlTransaction!.Rollback();
            AssociatedConnection.Close();
        }

        /// <summary>
        /// Works in any state, including before Begin: the transaction is disposed only if one
        /// exists, and the connection is disposed every time.
        /// </summary>
        public void Dispose()
        {
            SqlTransaction?.Dispose();
            AssociatedConnection.Dispose();
        }

        #endregion

        #region ClassicSqlConnection


        /// <summary>
        /// Thin holder of the current SqlConnection that logs creation, closing and disposal, with
        /// the password removed from the logged connection string.
        /// </summary>
        private class SqlColibriConnection
        {
            #region Fields

            private readonly IColibriLogger log;
            /// <summary>
            /// Not readonly because SetConnectionPoolingDisabled reassigns it.
            /// </summary>
            private SqlConnection sqlConnection;

            #endregion

            #region Ctor

            public SqlColibriConnection(string aConnectionString, IColibriLogger log)
            {
                this.log = log;
                log.DebugFormat("SqlColibriConnection() {0}", ConnectionStringService.ConnectionStringWithoutPassword(aConnectionString));
                sqlConnection = new SqlConnection(aConnectionString);
            }

            #endregion

            #region Methods 

            public void Dispose()
            {
                log.DebugFormat("Dispose() State: {0}", sqlConnection.State);
                sqlConnection.Dispose();
            }

            public SqlTransaction BeginSqlTransaction()
            {
                return sqlConnection.BeginTransaction();
            }

            public void SetConnectionPoolingDisabled()
            {
                // Whatever SqlHelper returns becomes the connection that all later calls here,
                // including Close and Dispose, act on.
                sqlConnection = SqlHelper.GetConnectionPoolingDisabled(sqlConnection);
            }

            public void Close()
            {
                log.Debug("Close()");
                sqlConnection.Close();
            }

            public void Open()
            {
                sqlConnection.Open();
            }

            public bool IsOpen()
            {
                return sqlConnection.State == ConnectionState.Open;
            }

            public bool IsConnecting()
            {
                return sqlConnection.State == ConnectionState.Connecting;
            }

            public SqlConnection SqlConnection => sqlConnection;

            #endregion
        }

        #endregion
    }
}
