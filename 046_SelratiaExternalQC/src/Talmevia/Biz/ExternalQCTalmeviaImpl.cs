/*
 * Holds the state for one external QC lookup: the job list, a loading flag and an error message,
 * and raises change notifications for the UI. Each remote call builds a new adapter from the
 * shared configuration and passes this object along with it. GetFp sets Loading to true, swaps the
 * whole job list for the adapter's result, then sets Loading back to false. The persistence
 * members inherited from the base business object are not supported and throw.
 */
using Selratia.BusinessObject;
using Selratia.ExternalQC.Talmevia.Adapter;
using Selratia.Framework.Collections;
using System;
using System.Collections.Generic;
using System.Data;
using Selratia.Biz.Interfaces;

namespace Selratia.ExternalQC.Talmevia.Biz
{
    /// <summary>
    /// Acts as a view model rather than a stored business object, which is why OID, Save and
    /// RowState throw.
    /// </summary>
    public class ExternalQCTalmeviaImpl : BOImpl
    {
        private bool loading;
        private readonly ExternalQcTalmeviaConfiguration configuration;
        /// <summary>
        /// The same collection instance is exposed by Jobs and never reassigned, so a grid bound to
        /// it stays bound; only its contents are replaced.
        /// </summary>
        private ObservableCollectionSafe<JobImpl> jobs = new ObservableCollectionSafe<JobImpl>();
        private string errorMessage = "";

        public ExternalQCTalmeviaImpl()
        {
            configuration = new ExternalQcTalmeviaConfiguration();
        }

        #region RemoteMethodsPublic

        /// <summary>
        /// Creates a fresh adapter on every call instead of caching one, so configuration edits
        /// made in between are passed to the next call.
        /// </summary>
        public List<JobImpl> GetJobCollection(string key)
        {
            return TalmeviaExternalQCAdapter.CreateTalmeviaExternalQCAdapter(configuration).GetJobCollection(key, this,false);
        }

        #endregion

        #region Properties

        public string ErrorMessage
        {
            get { return errorMessage; }
            // Notifies on every assignment, even of an unchanged text, so each assignment can
            // trigger a separate error display.
            set
            {
                errorMessage = value;
                Changed("ErrorMessage");
            }
        }

        public bool Loading
        {
            get { return loading; }
            set
            {
                // Skips the notification when the value is unchanged, so listeners see only real
                // transitions.
                if (loading == value) return;
                loading = value;
                Changed("Loading");
            }
        }

        public ObservableCollectionSafe<JobImpl> Jobs
        {
            get { return jobs; }
        }

        #endregion

        #region RemoteMethods

        /// <summary>
        /// Loading is raised before the fetch and cleared after it, so listeners can show a busy
        /// state while GetJobCollection runs.
        /// </summary>
        public void GetFp(string fpNummer)
        {
            Loading = true;
            // ReplaceRange swaps the contents in one step rather than clearing and adding item by
            // item.
            Jobs.ReplaceRange(GetJobCollection(fpNummer));
            Loading = false;
        }

        #endregion

        #region NurBasisObjektStehenDaWiebereigenschaftsfelder

        public override Guid OID
        {
            get { throw new NotSupportedException(); }
        }

        public override bool Save()
        {
            throw new NotSupportedException();
        }

        public override DataRowState RowState
        {
            get { throw new NotSupportedException(); }
        }

        #endregion
        
        /// <summary>
        /// Uses a new adapter built from the same configuration, as GetJobCollection does.
        /// </summary>
        public void SendJob(IJob job)
        {
            TalmeviaExternalQCAdapter.CreateTalmeviaExternalQCAdapter(configuration).SendJob(job,this);
        }
    }
}
