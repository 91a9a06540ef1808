/*
 * Records a session as an application user name with an optional timestamp, each written through
 * SetValuePersistent.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;
using System;

namespace Selratia.Domain.DbEntities.SystemManagement
{
    public class CNWSession : ModelBase
    {
        private string colibriUsername;
        private DateTime? dateTime;

        [ModelProperty(PropertyAlias = "CoUsNa")]
        public string ColibriUsername
        {
            get { return colibriUsername; }
            set { SetValuePersistent(ref colibriUsername, value, nameof(ColibriUsername)); }
        }

        /// <summary>
        /// Declared with new, so reading DateTime through a ModelBase-typed reference does not
        /// reach this value.
        /// </summary>
        [ModelProperty(PropertyAlias = "DaTi")]
        public new DateTime? DateTime
        {
            get { return dateTime; }
            set { SetValuePersistent(ref dateTime, value, nameof(DateTime)); }
        }
    }
}
