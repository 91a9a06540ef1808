/*
 * Writes datasets to a database one at a time on a background thread, through a single-slot
 * hand-off. The constructor starts the worker at once. The worker polls every 10 ms until
 * TransferDataSet holds a dataset, takes it, clears the slot and writes it with
 * ColibriDatabase.WriteBackupData. When enabled, it also rebuilds the index and shrinks the
 * database for the previous table once the first table name changes. Callers feed datasets by
 * setting TransferDataSet, end the loop with Stop, and read TransferException to learn of a
 * failure. A dataset set before the worker has taken the previous one overwrites it.
 */
using System;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using System.Data;
using System.ComponentModel;
using System.Threading;
using System.Diagnostics;

using Selratia.Biz.Diagnostics.Windows;
using Selratia.Framework.Interfaces;
using Selratia.Domain.Abstractions.Factory;

namespace Selratia.Database
{
    internal class BackgroundDataSetWriter : BackgroundWorker
    {
        private readonly string connectionString;

        public BackgroundDataSetWriter(string connectionString, bool rebuildIndexAndShrinkDb = false)
        {
            this.transferDataSet   = null;
            this.transferException = null;
            this.goOn              = true;
            this.rebuildIndexShrinkDb = rebuildIndexAndShrinkDb;
            this.DoWork += new DoWorkEventHandler(this.BackgroundDataSetWriter_DoWork);

            // The worker is already polling the slot when the constructor returns.
            RunWorkerAsync();
            this.connectionString = connectionString;
        }

        protected DataSet  transferDataSet;
        protected Exception  transferException;
        private bool rebuildIndexShrinkDb = false;

        /// <summary>
        /// Loop flag: true from construction until Stop is called, checked both while waiting and
        /// before each write.
        /// </summary>
        protected bool goOn;

        private static readonly IColibriLogger Log =
            ServiceLocator.ObjectFactory?.Create<IColibriLogger>();

        private void BackgroundDataSetWriter_DoWork(object sender, DoWorkEventArgs e)
        {
            var elapsed = 0.0;
            DataSet? ds = null;
            try
            {
                if (Thread.CurrentThread.Name == null) Thread.CurrentThread.Name = "BackgroundDataSetWriter";

                var oldTableName = String.Empty;

                while (this.goOn)
                {
                    // Polls every 10 ms. Stop ends the wait even if nothing arrives, and a dataset
                    // still in the slot at that point is not written.
                    while (this.goOn && this.transferDataSet == null)
                        Thread.Sleep(10); // Nothing to write to db - sleep
                    if(this.goOn)
                    {
                        ds = this.transferDataSet;
                        // Clearing the slot right after taking the dataset lets the caller hand
                        // over the next one while this one is being written.
                        this.transferDataSet = null;
                        DateTime dtStart = DateTime.UtcNow;
                        ColibriDatabase.WriteBackupData(ds, this.connectionString);
                        // The previous table is processed only when the current first table's name
                        // differs from it. For example, after writing tables A, A, B, table A is
                        // processed once, when B arrives. The last table written gets no such pass
                        // inside this loop.
                        if (this.rebuildIndexShrinkDb && ds != null && ds.Tables.Count > 0 && !String.IsNullOrEmpty(oldTableName) && !oldTableName.Equals(ds.Tables[0].TableName))
                        {
                            ColibriDatabase.RebuildIndexOfTable(connectionString, oldTableName);
                            ColibriDatabase.ShrinkDb(connectionString, oldTableName);

                        }
                        if (ds != null && ds.Tables.Count > 0)
                            oldTableName = ds.Tables[0].TableName;

                        // Only write time is summed, not idle polling, and the total is logged
                        // once when the worker ends.
                        elapsed += DateTime.UtcNow.Subtract(dtStart).TotalMilliseconds;
                    }
                 }
                 return;
            }
            catch (Exception ex)
            {
                // On failure, the dataset being written is logged: its ZipEntryName extended
                // property if present, and its rows with errors. The exception is kept in
                // TransferException, and the worker ends.
                if (ds != null)
                {
                    IColibriLogger? log = ServiceLocator.ObjectFactory?.Create<IColibriLogger>();
                    if (ds.ExtendedProperties.ContainsKey("ZipEntryName"))
                    {
                        object value = ds.ExtendedProperties["ZipEntryName"];
                        log?.Error("ZipEntryName which caused the exception: " + value);
                    }
                    log?.Error(DebugHelper.DumpRowsWithErrors(ds));
                }
                this.transferException = ex;
                return;
            } finally {
                Log?.Info("Time for storing the DataSets in the database: " + elapsed + "ms");
            }
        }

        public void Stop()
        {
            this.goOn = false;
        }

        /// <summary>
        /// Setting this hands a dataset to the worker; the worker sets it back to null when it
        /// takes the dataset.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DataSet TransferDataSet
        {
            [DebuggerStepThrough]
            get
            {
                return this.transferDataSet;
            }

            [DebuggerStepThrough]
            set
            {
                this.transferDataSet = value;
            }
        }

        /// <summary>
        /// Null unless the worker failed, in which case it holds the exception that ended the loop.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Exception TransferException
        {
            [DebuggerStepThrough]
            get
            {
                return this.transferException;
            }

            [DebuggerStepThrough]
            set
            {
                this.transferException = value;
            }
        }
    }

}
