/*
 * Holds a save result: a count and a list of timestamp byte arrays, exposed through plain get/set
 * properties over private fields.
 */
using System.Collections.Generic;

namespace Selratia.Persistence.WebApiPersistence
{
    public class WebApiSaveResponse
    {
        private int count;
        private IList<byte[]> timeStamps;

        public int Count
        {
            get { return count; }
            set { count = value; }
        }

        public IList<byte[]> TimeStamps
        {
            get { return timeStamps; }
            set { timeStamps = value; }
        }
    }
}
