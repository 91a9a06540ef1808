using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Domain.DbEntities.SystemManagement
{
    /// <summary>
    /// Single named status value.
    /// </summary>
    public class Status : ModelBase
    {
        private string statusValue;

        [ModelProperty(PropertyAlias = "StVa")]
        public string StatusValue
        {
            get { return statusValue; }
            set { SetValuePersistent(ref statusValue, value, nameof(StatusValue)); }
        }
    }
}
