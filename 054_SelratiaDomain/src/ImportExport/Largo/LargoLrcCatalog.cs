/*
 * Settable record, derived from ModelBase, for a catalog: a name plus two string fields.
 */
using Selratia.Domain.Abstractions.Tracking;
using System;

namespace Selratia.Domain.ImportExport.Largo
{
    public class LargoLrcCatalog : ModelBase
    {
        public String CatalogName { get; set; }
        public String Unknown1 { get; set; }
        public String Unknown2 { get; set; }
    }
}
