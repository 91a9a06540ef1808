/*
 * Declares a generic search hit: an object id, a sequence number and its typed DataRow.
 */
using System;
using System.Data;

namespace Selratia.Biz.Interfaces
{
    public interface ISearchItem<DataRowType> where DataRowType : DataRow
    {
        Guid OID { get; }
        int Sequence { get; }
        DataRowType SearchResultRow { get; }
    }
}
