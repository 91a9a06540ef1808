/*
 * Base contract: a Guid OID, a bool-returning Save, Reload and a settable IsNew flag.
 */
using System;

namespace Selratia.Biz.Interfaces
{
    public interface IBO
    {
        Guid OID { get; }
        bool Save();
        void Reload();

        bool IsNew { get; set; }
    }
}
