/*
 * Runs a transaction held on a server behind a web API as a small state machine. The constructor
 * gives it a new sequential Guid as Oid, Begin sends a begin request with that Oid, and then one
 * of Commit or Rollback sends the matching end request and clears Oid. Each request blocks until
 * it finishes. Any call out of order logs the three state values and throws OperationFailed.
 */
using Selratia.Framework.Architecture;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Framework.SequentialGuids;
using Selratia.Persistence.WebApiPersistence.Client.Repositories;
using Selratia.Framework.Interfaces;
using System;
using Selratia.Domain.Exceptions;

namespace Selratia.Persistence.SqlServer.Legacy
{
    /// <remarks>
    /// Transaction id is uset as transaction Oid to transfer
    /// </remarks>
    public class ClassicWebApiTransaction : IClassicTransaction
    {
        private readonly IColibriLogger logger;
        private readonly ClassicRepositoryWebApiAccess classicRepositoryWebApiAccess;
        /// <summary>
        /// Once committed or rollBacked is true, every later Begin, Commit or Rollback throws.
        /// </summary>
        private bool committed;
        private bool rollBacked;
        public Guid Oid { get; private set; }
        public bool Began { get; private set; }

        public ClassicWebApiTransaction(ClassicRepositoryWebApiAccess classicRepositoryWebApiAccess, IColibriLogger logger)
        {
            Check.ArgumentNullCheck(classicRepositoryWebApiAccess, nameof(classicRepositoryWebApiAccess), ".ctor");
            this.classicRepositoryWebApiAccess = classicRepositoryWebApiAccess;
            this.logger = logger;
            // This Oid is the transaction id sent with each request until it is cleared.
            this.Oid = SequentialGuidCreator.NewGuid();
            Began = false;
            committed = false;
            rollBacked = false;
        }

        public void Begin()
        {
            if (rollBacked || committed || Began)
            {
                logger.ErrorFormat("wrong transaction state: began={0}, rollbacked={1} committed={2}", Began, rollBacked, committed);
                throw new OperationFailed();
            }

            Check.ArgumentNullCheck(Oid, nameof(Oid), nameof(Begin));

            // Began is set before the request, so if the request throws, the object still counts
            // as begun and a second Begin throws.
            Began = true;
            this.classicRepositoryWebApiAccess.UpdateDataSetBeginTransactionAsync(this.Oid, System.Threading.CancellationToken.None).Wait();
        }

        public void Commit()
        {
            if (rollBacked || committed || !Began)
            {
                logger.ErrorFormat("wrong transaction state: began={0}, rollbacked={1} committed={2}", Began, rollBacked, committed);
                throw new OperationFailed();
            }

            Check.ArgumentNullCheck(Oid, nameof(Oid), nameof(Commit));

            // Set before the request, so a failed commit request cannot be retried or followed by
            // Rollback on this object.
            committed = true;
            this.classicRepositoryWebApiAccess.UpdateDataSetCommitTransactionAsync(this.Oid, System.Threading.CancellationToken.None).Wait();
            SetAsNoMoreValid();
        }

        public void Rollback()
        {
            if (rollBacked || committed || !Began)
            {
                logger.ErrorFormat("wrong transaction state: began={0}, rollbacked={1} committed={2}", Began, rollBacked, committed);
                throw new OperationFailed();
            }

            Check.ArgumentNullCheck(Oid, nameof(Oid), nameof(Rollback));

            rollBacked = true;
            // Task.Run with a task-returning lambda unwraps the inner task, so Wait also waits for
            // the remote rollback to finish.
            System.Threading.Tasks.Task.Run(() => {
                return this.classicRepositoryWebApiAccess.UpdateDataSetRollBackTransactionAsync(this.Oid, System.Threading.CancellationToken.None);
            }).Wait();
            SetAsNoMoreValid();
        }

        /// <summary>
        /// Dispose sends nothing, so a begun transaction that is never committed or rolled back
        /// gets no end request from this object.
        /// </summary>
        public void Dispose()
        {
           //do nothing
        }

        private void SetAsNoMoreValid()
        {
            // After Commit or Rollback, Oid reads as Guid.Empty, so a finished transaction no
            // longer exposes its server id.
            Oid = Guid.Empty;
        }
    }
}
