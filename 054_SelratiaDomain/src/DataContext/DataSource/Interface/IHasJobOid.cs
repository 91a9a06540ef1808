/*
 * Exposes the identifying Guid of the job behind a data source.
 */
using System;

namespace Selratia.Domain.DataContext.DataSource.Interface
{
    public interface IHasJobOid
    {
        Guid JobOid { get;}
    }
}
