/*
 * Read-only grid fields for a colorant set; unlike the other reduced row types that carry dates,
 * both of its dates are nullable.
 */
using System;

namespace Selratia.Ui.Grid.SyncReduced
{
    public interface ISyncReducedColorantSet
    {
        Guid Oid { get; }

        string Name { get; }
        string Memo { get; }

        string Info { get;  }

        string SolventName { get; }

        string TechnicalBinderName { get;  }
        DateTime? CreationDate { get;  }
        DateTime? ModificationDate { get;  }
    }
}
