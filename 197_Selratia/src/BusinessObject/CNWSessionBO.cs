/*
 * Defines the business object for one session record and the business object that owns the session
 * dataset. CNWSessionBO builds its CNWSessionSet from the dataset's CNWSession table in Init, and
 * each CNWSession wraps one row of that table together with its parent set.
 */
using Selratia.BusinessLayer;
using Selratia.Domain.Constants;
using Selratia.Biz.Datasets;
using Selratia.Framework.SequentialGuids;


namespace Selratia.BusinessObject
{
    public class CNWSession : Base<CNWSessionDS,
                                   CNWSessionDS.CNWSessionDataTable,
                                   CNWSessionDS.CNWSessionRow,
                                   CNWSessionSet, CNWSession>
    {
        #region Construction

        private CNWSession() : base()
        { 
        }

        /// <summary>
        /// Creates a fresh row from the parent set's table and gives it a new sequential GUID;
        /// callers can still set row fields afterwards, as AddCNWSession does.
        /// </summary>
        public CNWSession(CNWSessionSet parentSet) : base(parentSet.DataTable.NewCNWSessionRow(), parentSet, SequentialGuidCreator.NewGuid())
        {
        }

        public CNWSession(CNWSessionDS.CNWSessionRow cnwSessionRow, CNWSessionSet parentSet)
            : base(cnwSessionRow, parentSet)
        {
        }

        #endregion
    }

    public class CNWSessionBO : BaseBO<CNWSessionDS>
    {
        protected CNWSessionSet cnwSessionSet;

        #region Construction

        public CNWSessionBO() : base()
        {

        }

        public CNWSessionBO(CNWSessionDS cnwSessionDS) : base(cnwSessionDS)
        {
        }

        #endregion


        #region Init

        protected override void Init()
        {
            // The CNWSessionSet property returns this field, so it stays null until Init has run.
            cnwSessionSet = new CNWSessionSet(dataSet.CNWSession, this);
        }

        #endregion 


        #region CNWSessionSet

        public CNWSessionSet CNWSessionSet
        {
            get { return cnwSessionSet; }
        }


        #endregion
    }
}
