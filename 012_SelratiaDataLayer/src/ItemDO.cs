/*
 * Data-access class derived from DataLayerBase that declares no members.
 */
using Selratia.Biz.Datasets;
using Selratia.Persistence.SqlServer.Legacy;

namespace Selratia.DataLayer
{
    public class ItemDO : DataLayerBase
    {
    }
}
