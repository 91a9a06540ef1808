/*
 * Keeps a set of login sessions, each mapping a session GUID to a lower-cased user name and the
 * UTC time it was added. A session counts as valid for one hour: lookups skip older entries,
 * DeleteExpiredSessions removes them, and DeleteSession removes a given session at once. Session
 * IDs arrive as strings and are matched against the GUID's default text form.
 */
using Selratia.BusinessLayer;
using Selratia.Domain.Constants;
using Selratia.Biz.Datasets;
using Selratia.Framework.SequentialGuids;


namespace Selratia.BusinessObject
{
    public class CNWSessionSet : BaseSet<
            CNWSessionDS,
            CNWSessionDS.CNWSessionDataTable,
            CNWSessionDS.CNWSessionRow,
            CNWSessionSet, CNWSession>
    {
        #region Constructors

        private CNWSessionSet() : base()
        { 
        }

        internal CNWSessionSet(CNWSessionDS.CNWSessionDataTable cnwSessionDataTable, CNWSessionBO parentBO) 
            : base(cnwSessionDataTable, parentBO)
        {
        }

        #endregion

        #region Custom CNWSessionSet methods

        public void AddCNWSession(string colibriUsername, System.Guid sessionID)
        {
            CNWSession element = new CNWSession(this);
            // The name is lower-cased with the invariant culture; a null name throws here.
            element.DataRow.ColibriUsername = colibriUsername.ToLowerInvariant() ;
            element.DataRow.DateTime = System.DateTime.UtcNow;
            element.DataRow.CNWSession_OID = sessionID;
        }

        public string GetUserForSession(string sessionID)
        {
            foreach (CNWSession element in listOfInstances)
            {
                // Guid.ToString() gives the lower-case hyphenated form, so sessionID must be
                // passed in that form to match.
                if (element.DataRow.CNWSession_OID.ToString() == sessionID)
                {
                    System.TimeSpan elapsed = System.DateTime.UtcNow.Subtract(element.DataRow.DateTime);
                    System.TimeSpan maximum = new System.TimeSpan(1, 0, 0);
                    // Example: a session added at 10:00 UTC and looked up at 10:59 is 59 minutes
                    // old, so the name is returned; at 11:01 the entry is skipped and, with no
                    // other match, null is returned.
                    if (elapsed < maximum)
                    {
                        return element.DataRow.ColibriUsername;
                    }
                }
            }
            return null;
        }

        public void DeleteSession(string sessionID)
        {
            // The loop counts down and indexes i - 1, so if delete() removes an element from
            // listOfInstances, the positions still to visit do not shift.
            for (int i = listOfInstances.Count; i > 0; i--)
            {
                if (listOfInstances[i - 1].DataRow.CNWSession_OID.ToString() == sessionID)
                {
                    listOfInstances[i - 1].delete();
                }
            }
        }

        public void DeleteExpiredSessions()
        {
            for (int i = listOfInstances.Count; i > 0; i--)
            {
                System.TimeSpan elapsed = System.DateTime.UtcNow.Subtract(listOfInstances[i - 1].DataRow.DateTime);
                System.TimeSpan maximum = new System.TimeSpan(1, 0, 0);
                if (elapsed > maximum)
                {
                    listOfInstances[i - 1].delete();
                }
            }
        }
        #endregion
    }
}
