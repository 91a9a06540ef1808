/*
 * A key plus two optional Guid references, with no navigation properties to follow.
 */
using System;

namespace Selratia.Specify.Infrastructure.Persistence.Entities
{
    public class Result
    {
        public Guid ResultOidRep { get; set; }

        public Guid? StandardSampleOid { get; set; }

        public Guid? FolderOid { get; set; }
    }
}
